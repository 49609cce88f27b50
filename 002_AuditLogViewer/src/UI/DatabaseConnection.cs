using System;
using System.Windows.Forms;
using AuditLogViewer.Persistence;
using MiteVio;

namespace AuditLogViewer.UI
{
    /// <summary>
    /// Lets the user type in the database connection. The dialog only closes with OK once the
    /// database has been reached and holds dbo.AuditLog.
    /// </summary>
    public partial class DatabaseConnection : Form
    {
        /// <summary>
        /// Static, so the next change of data source starts from what was typed last.
        /// </summary>
        private static DatabaseConnectionProperties ConnectionProperties { get; } = new DatabaseConnectionProperties();
        /// <summary>
        /// The connection in use when the dialog opened, put back if the dialog is cancelled.
        /// </summary>
        private string PreviousConnectionString { get; } = AuditLogReader.ConnectionString;
        private IEntryViewer EntryViewer { get; }
        private IDataSourceViewer DataSourceViewer { get; }
        public DialogResult Result { get; private set; } = DialogResult.Cancel;

        public DatabaseConnection(IEntryViewer entryViewer, IDataSourceViewer dataSourceViewer)
        {
            InitializeComponent();
            EntryViewer = entryViewer;
            DataSourceViewer = dataSourceViewer;
            connectionPropertyGrid.SelectedObject = ConnectionProperties;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (CheckConnection(ConnectionProperties, EntryViewer, DataSourceViewer))
            {
                Result = DialogResult.OK;
                Close();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DatabaseConnection_FormClosed(object sender, FormClosedEventArgs e)
        {
            RestoreConnection(Result, PreviousConnectionString);
        }

        /// <summary>
        /// Checks the connection and tells the viewers about it when it holds the audit log;
        /// otherwise tells the user what is wrong. Also used by RegisterDatabaseConnection.
        /// </summary>
        internal static bool CheckConnection(DatabaseConnectionProperties properties, IEntryViewer entryViewer, IDataSourceViewer dataSourceViewer)
        {
            Cursor.Current = Cursors.WaitCursor;
            var status = AuditLogReader.SetAndCheckConnectionString(properties.GetConnectionString());
            Cursor.Current = Cursors.Default;

            if (status != AuditLogReader.ConnectionStatus.OK)
            {
                MessageBox.Show(GetStatusMessage(status, properties), "Data source", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            entryViewer.ClearEntriesList();
            dataSourceViewer.SetDataSource($"{properties.Server} / {properties.Database}");
            return true;
        }

        /// <summary>
        /// SetAndCheckConnectionString keeps even a failed connection string, so a cancelled
        /// dialog puts back the one that was in use.
        /// </summary>
        internal static void RestoreConnection(DialogResult result, string previousConnectionString)
        {
            if (result != DialogResult.OK && previousConnectionString != null
                && previousConnectionString != AuditLogReader.ConnectionString)
            {
                AuditLogReader.SetAndCheckConnectionString(previousConnectionString);
            }
        }

        /// <summary>
        /// Plain words for a status other than OK.
        /// </summary>
        internal static string GetStatusMessage(AuditLogReader.ConnectionStatus status, DatabaseConnectionProperties properties)
        {
            switch (status)
            {
                case AuditLogReader.ConnectionStatus.UnableToConnect:
                    return $"Could not connect to the database {properties.Database} on the server {properties.Server}. " +
                           "Check the server and database names and the login.";
                case AuditLogReader.ConnectionStatus.TableMissingInDatabase:
                    return $"The database {properties.Database} on {properties.Server} has no audit log (the table dbo.AuditLog is missing).";
                default:
                    return $"Connected to {properties.Server}, but could not read which tables the database {properties.Database} holds.";
            }
        }
    }
}
