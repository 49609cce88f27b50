using System;
using System.Data.SqlClient;
using AuditLogViewer.Persistence;
using MiteVio;
using Xunit;

namespace Tests.AuditLogViewer
{
    /// <summary>
    /// The EvvaFen database behind the SQL Server stand-in (scripts/db-start.sh), as the viewer's
    /// connection dialog would describe it. EVVAFEN_TEST_CONNECTION overrides the default.
    /// </summary>
    internal static class AuditLogTestDatabase
    {
        public static string ConnectionString =>
            Environment.GetEnvironmentVariable("EVVAFEN_TEST_CONNECTION")
            ?? "Data Source=127.0.0.1,1433;Initial Catalog=EvvaFen2;User Id=sa;Password=sa";

        /// <summary>
        /// The connection as typed into the DatabaseConnection dialog, optionally on another database.
        /// </summary>
        public static DatabaseConnectionProperties ConnectionProperties(string database = null)
        {
            var builder = new SqlConnectionStringBuilder(ConnectionString);
            return new DatabaseConnectionProperties
            {
                Server = builder.DataSource,
                Database = database ?? builder.InitialCatalog,
                Timeout = 10,
                UseWindowsAuthentication = false,
                UserName = builder.UserID,
                Password = builder.Password,
            };
        }

        /// <summary>
        /// A database on the same server that has no dbo.AuditLog: master, which SQL Server always
        /// has and the stand-in maps to PostgreSQL's own database.
        /// </summary>
        public const string DatabaseWithoutAuditLog = "master";

        /// <summary>
        /// Checks the EvvaFen database as the connection dialog does and fails plainly when the
        /// stand-in is not there.
        /// </summary>
        public static string Connect()
        {
            var connectionString = ConnectionProperties().GetConnectionString();
            var status = AuditLogReader.SetAndCheckConnectionString(connectionString);
            Assert.True(status == AuditLogReader.ConnectionStatus.OK,
                $"The EvvaFen database is not usable ({status}) at '{ConnectionString}': start PostgreSQL and the " +
                "SQL Server stand-in with scripts/db-start.sh, or set EVVAFEN_TEST_CONNECTION.");
            return connectionString;
        }
    }

    /// <summary>
    /// AuditLogReader and MiteVio.AuditLog keep their settings in static members, so the tests
    /// that use them do not run side by side.
    /// </summary>
    [CollectionDefinition("MiteVio.AuditLog", DisableParallelization = true)]
    public class AuditLogCollection
    {
    }
}
