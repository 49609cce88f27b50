/*
 * Checks that AuditLogReader.SetAndCheckConnectionString refuses two unusable databases with the
 * matching status, and that DatabaseConnection.GetStatusMessage turns each status into text naming
 * the problem. Both tests replace the reader's static connection, which is why they share the
 * non-parallel collection.
 */
using AuditLogViewer.Persistence;
using AuditLogViewer.UI;
using MiteVio;
using Xunit;

namespace Tests.AuditLogViewer
{
    /// <summary>
    /// The check behind the connection dialogs on databases it must refuse.
    /// </summary>
    [Collection("MiteVio.AuditLog")]
    public class DatabaseConnectionTests
    {
        [Fact]
        public void ConnectionCheck_OnAnUnreachableServer_ReportsUnableToConnect()
        {
            // Port 1 on the local host, where no database server is expected; the two-second
            // timeout keeps the failing attempt short.
            var properties = new DatabaseConnectionProperties
            {
                Server = "127.0.0.1,1",
                Database = "EvvaFen2",
                Timeout = 2,
                UseWindowsAuthentication = false,
                UserName = "sa",
                Password = "sa",
            };

            var status = AuditLogReader.SetAndCheckConnectionString(properties.GetConnectionString());

            Assert.Equal(AuditLogReader.ConnectionStatus.UnableToConnect, status);
            // The message is built from the properties, so it names the database and the server.
            Assert.StartsWith("Could not connect to the database EvvaFen2 on the server 127.0.0.1,1.", DatabaseConnection.GetStatusMessage(status, properties));
        }

        [Fact]
        public void ConnectionCheck_OnADatabaseWithoutAuditLog_ReportsTheMissingTable()
        {
            // Connecting first makes the test fail with the clear setup message when the server is
            // down, instead of with a wrong status.
            AuditLogTestDatabase.Connect();
            var properties = AuditLogTestDatabase.ConnectionProperties(AuditLogTestDatabase.DatabaseWithoutAuditLog);

            var status = AuditLogReader.SetAndCheckConnectionString(properties.GetConnectionString());

            Assert.Equal(AuditLogReader.ConnectionStatus.TableMissingInDatabase, status);
            Assert.Contains("has no audit log", DatabaseConnection.GetStatusMessage(status, properties));
        }
    }
}
