namespace MiteVio
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// This reads the AuditLog table in a given database and compiles <see cref="Entry"/> objects out of it.
    /// </summary>
    public static class AuditLogReader
    {
        /// <summary>
        /// Gets the connection string off last client used.
        /// </summary>
        public static string ConnectionString { get; private set; }

        /// <summary>
        /// Gets the application off last database used.
        /// </summary>
        public static Applications Application { get; private set; }

        /// <summary>
        /// Sets new connection string and tells if it is a bokslut or konto database. 
        /// </summary>
        /// <param name="connectionString">The string indicating which database to connect to and read.</param>
        /// <returns>A <see cref="ConnectionStatus"/> to describe if the connection was successful.</returns>
        public static ConnectionStatus SetAndCheckConnectionString(string connectionString)
        {
            // Stays TableMissingInDatabase unless a dbo.AuditLog row is seen in the schema
            // listing.
            ConnectionStatus status = ConnectionStatus.TableMissingInDatabase;
            // Stored before any check, so GetMatchingEntries uses this string even when this
            // method reports a failure.
            ConnectionString = connectionString;

            // An empty or null string fails here, before any connection attempt.
            if (connectionString == null || connectionString.Equals(string.Empty))
            {
                return ConnectionStatus.UnableToConnect;
            }

            using (var conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                }
                catch (Exception)
                {
                    return ConnectionStatus.UnableToConnect;
                }

                // Find out whether it is a konto or bokslut database.
                try
                {
                    // Only the dbo schema counts. If neither marker table is found, Application
                    // keeps its value from the previous call. If both are found, the row listed
                    // later decides.
                    foreach (DataRow row in conn.GetSchema("Tables").Rows)
                    {
                        // Find a specific Konto-table
                        if (row["TABLE_SCHEMA"].ToString().Equals("dbo") && row["TABLE_NAME"].ToString().Equals("ReconTransHistoryOp"))
                        {
                            Application = Applications.Konto;
                        }

                        // Find a specific Bokslut-table
                        if (row["TABLE_SCHEMA"].ToString().Equals("dbo") && row["TABLE_NAME"].ToString().Equals("AbsenceSubstitute"))
                        {
                            Application = Applications.Bokslut;
                        }

                        // Find table AuditLog
                        if (row["TABLE_SCHEMA"].ToString().Equals("dbo") && row["TABLE_NAME"].ToString().Equals("AuditLog"))
                        {
                            status = ConnectionStatus.OK;
                        }
                    }
                }
                catch (Exception)
                {
                    // Schema read errors are reported as Unknown, not UnableToConnect, because the
                    // connection itself succeeded.
                    return ConnectionStatus.Unknown;
                }
                finally
                {
                    conn.Close();
                }
            }

            return status;
        }

        /// <summary>
        /// Connect to the database, compile a query out of the criteria and return the result as a list of <see cref="Entry"/> objects.
        /// </summary>
        /// <param name="searchCriteria">
        /// A <see cref="SearchCriteria"/> object that specifies data and entry types for entries to look for.
        /// </param>
        /// <returns>A list of entries matching the specified search criteria.</returns>
        public static List<Entry> GetMatchingEntries(SearchCriteria searchCriteria)
        {
            List<Entry> entries = new List<Entry>();
            // Built before the connection opens, so a criteria error is raised without touching
            // the database.
            string sql = searchCriteria.ToSql();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                try
                {
                    conn.Open();

                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        var reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            // Column names must match the select list in SearchCriteria.ToSql.
                            // With the LEFT JOIN, an entry with no Users row has a null UserName,
                            // which becomes an empty string.
                            var entry = new Entry
                            {
                                UserName = reader["UserName"].ToString(),
                                TimeStampUTC = Convert.ToDateTime(reader["TimeStamp"]),
                                EntryType = reader["EntryType"].ToString(),
                                JsonData = reader["JsonData"].ToString(),
                            };

                            entries.Add(entry);
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }

            return entries;
        }

        /// <summary>
        /// Statuses for the connection string provided.
        /// </summary>
        public enum ConnectionStatus
        {
            /// <summary>
            /// The performed check passed as planned.
            /// </summary>
            OK,
            
            /// <summary>
            /// Checked connection string could not connect to the database.
            /// </summary>
            UnableToConnect,
            
            /// <summary>
            /// The table for reading in the database could not be found.
            /// </summary>
            TableMissingInDatabase,
            
            /// <summary>
            /// Unsure of connection status.
            /// </summary>
            Unknown,
        }

        /// <summary>
        /// The bokslut or konto products.
        /// </summary>
        public enum Applications
        {
            /// <summary>
            /// Konto application.
            /// </summary>
            Konto,

            /// <summary>
            /// Bokslut application instance.
            /// </summary>
            Bokslut,
        }
    }
}
