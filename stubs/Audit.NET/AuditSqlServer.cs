// Replacement for Audit.SqlServer (Audit.NET's SQL Server provider), which no registry here serves:
// only the members that 004_MiteVio calls. It inserts one row per event through System.Data.SqlClient.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Audit.Core;

namespace Audit.SqlServer
{
    /// <summary>A table column filled from each event.</summary>
    public class CustomColumn
    {
        public CustomColumn(string name, Func<AuditEvent, object> value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public Func<AuditEvent, object> Value { get; set; }
    }
}

namespace Audit.SqlServer.Providers
{
    /// <summary>Stores each event as one row of Schema.TableName: the JSON column plus the custom columns.</summary>
    public class SqlDataProvider : AuditDataProvider
    {
        public string ConnectionString { get; set; }

        public string Schema { get; set; }

        public string TableName { get; set; }

        public string IdColumnName { get; set; }

        public string JsonColumnName { get; set; }

        public List<CustomColumn> CustomColumns { get; set; } = new List<CustomColumn>();

        /// <summary>Accepted for the caller's sake: this provider never creates the schema.</summary>
        public bool SetDatabaseInitializerNull { get; set; }

        public override object InsertEvent(AuditEvent auditEvent, object extraFields)
        {
            StringBuilder columns = new StringBuilder("[" + JsonColumnName + "]");
            StringBuilder values = new StringBuilder("@json");
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("@json", auditEvent.ToJson(extraFields));
                for (int i = 0; i < CustomColumns.Count; i++)
                {
                    columns.Append(", [" + CustomColumns[i].Name + "]");
                    values.Append(", @c" + i);
                    command.Parameters.AddWithValue("@c" + i, CustomColumns[i].Value(auditEvent) ?? DBNull.Value);
                }

                string table = string.IsNullOrEmpty(Schema) ? "[" + TableName + "]" : "[" + Schema + "].[" + TableName + "]";
                command.CommandText = "INSERT INTO " + table + " (" + columns + ") OUTPUT INSERTED.[" + IdColumnName + "] VALUES (" + values + ")";
                connection.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
