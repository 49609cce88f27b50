/*
 * Creates a database with a unique name on the test server, runs the program's schema script in it
 * batch by batch, offers query helpers for the tests, and drops the database on Dispose. Every
 * helper opens its own connection and closes it before returning. Parameters are passed as
 * alternating name and value arguments.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

namespace Tests.Batch
{
    /// <summary>
    /// A database of its own for the batch jobs (they import every background interface and
    /// reconcile every background group they find): created on the test server, loaded with the
    /// program's schema script batch by batch, and dropped afterwards.
    /// </summary>
    public sealed class BatchDatabase : IDisposable
    {
        /// <summary>
        /// Eight hex digits of a new GUID keep databases from separate runs or test classes from
        /// clashing.
        /// </summary>
        public readonly string Name = "EvvaFenBatch" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly string ConnectionString;

        public BatchDatabase()
        {
            // Runs on the server-level connection, since the database's own connection string does
            // not exist yet.
            Execute(TestSession.ConnectionString, "CREATE DATABASE " + Name);
            ConnectionString = new SqlConnectionStringBuilder(TestSession.ConnectionString) { InitialCatalog = Name }.ConnectionString;
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Batch", "EvvaFen.sql"));
            // GO is a separator for client tools, not for the server, so the script is split on
            // lines holding only GO (case-sensitive); for example "CREATE TABLE A ...\nGO\nCREATE
            // PROCEDURE P ..." yields two batches, and blank pieces are skipped.
            foreach (string batch in Regex.Split(schema, @"^\s*GO\s*$", RegexOptions.Multiline))
            {
                if (batch.Trim() != "") Execute(ConnectionString, batch);
            }
        }

        private static void Execute(string connectionString, string sql)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        private SqlCommand Command(SqlConnection connection, string sql, object[] nameValuePairs)
        {
            SqlCommand command = new SqlCommand(sql, connection);
            // Names sit at even indexes and values right after them; an odd count fails on i + 1,
            // and a null value is sent as DBNull so SQL receives NULL.
            for (int i = 0; i < nameValuePairs.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1] ?? DBNull.Value);
            }

            return command;
        }

        public object Scalar(string sql, params object[] nameValuePairs)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = Command(connection, sql, nameValuePairs))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public DataTable Table(string sql, params object[] nameValuePairs)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = Command(connection, sql, nameValuePairs))
            {
                DataTable table = new DataTable();
                // Fill opens and closes the connection itself, so no Open call is needed here.
                new SqlDataAdapter(command).Fill(table);
                return table;
            }
        }

        /// <summary>
        /// The SQL must return a value such as the new row's id; a query that returns no rows gives
        /// null, which converts to 0.
        /// </summary>
        public int Insert(string sql, params object[] nameValuePairs) => Convert.ToInt32(Scalar(sql, nameValuePairs));

        public void Dispose()
        {
            // Pooled connections stay open on the database, and DROP DATABASE fails while any
            // connection uses it.
            SqlConnection.ClearAllPools();
            Execute(TestSession.ConnectionString, "DROP DATABASE " + Name);
        }
    }
}
