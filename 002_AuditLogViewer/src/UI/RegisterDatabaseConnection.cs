/*
 * Lists the database connections found in the registry for two products and checks the chosen one
 * through DatabaseConnection.CheckConnection, passing the viewers it was given. On close,
 * RestoreConnection receives the final Result and the connection string captured when the dialog
 * was created. Result starts as Cancel and becomes OK only after a successful check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AuditLogViewer.Persistence;
using MiteVio;

namespace AuditLogViewer.UI
{
    /// <summary>
    /// Lets the user pick one of the connections the products stored in the registry. The
    /// dialog only closes with OK once the chosen database holds dbo.AuditLog.
    /// </summary>
    public partial class RegisterDatabaseConnection : Form
    {
        /// <summary>
        /// In the same order as the items of the list box.
        /// </summary>
        private List<DatabaseConnectionProperties> Connections { get; } = new List<DatabaseConnectionProperties>();
        /// <summary>
        /// The initializer runs during construction, before any check in this dialog, so this holds
        /// the connection string in use before the dialog opened.
        /// </summary>
        private string PreviousConnectionString { get; } = AuditLogReader.ConnectionString;
        private IEntryViewer EntryViewer { get; }
        private IDataSourceViewer DataSourceViewer { get; }
        /// <summary>
        /// This is kept apart from Form.DialogResult; its Cancel default covers closing with
        /// Cancel, Escape or the close box.
        /// </summary>
        public DialogResult Result { get; private set; } = DialogResult.Cancel;

        public RegisterDatabaseConnection(IEntryViewer entryViewer, IDataSourceViewer dataSourceViewer)
        {
            InitializeComponent();
            EntryViewer = entryViewer;
            DataSourceViewer = dataSourceViewer;
        }

        private void RegisterDatabaseConnection_Load(object sender, EventArgs e)
        {
            // Items are added in a fixed order, Konto then Bokslut, and AddConnection keeps
            // Connections in step with the list box indexes.
            if (RegisterReader.IsKontoInRegistry)
            {
                AddConnection("Elravik Konto", () => RegisterReader.KontoConnectionProperties);
            }

            if (RegisterReader.IsBokslutInRegistry)
            {
                AddConnection("Elravik Bokslut", () => RegisterReader.BokslutConnectionProperties);
            }

            // The count is zero when neither product is present or both reads threw; OK is then
            // disabled, so OkButton_Click cannot run.
            if (Connections.Count == 0)
            {
                connectionsLabel.Text = "No connections are stored in the registry.";
                okButton.Enabled = false;
            }
            else
            {
                // Selecting the first item lets OK work without the user clicking the list first.
                connectionListBox.SelectedIndex = 0;
            }
        }

        private void AddConnection(string product, Func<DatabaseConnectionProperties> readConnection)
        {
            try
            {
                // Reading happens before anything is added, so a throw leaves both Connections and
                // the list box unchanged and their indexes stay aligned.
                var properties = readConnection();
                Connections.Add(properties);
                connectionListBox.Items.Add($"{product}: {properties.Server} / {properties.Database}");
            }
            catch (Exception)
            {
                // RegisterReader throws when a value it needs is missing.
                MessageBox.Show($"The {product} connection stored in the registry is incomplete.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (connectionListBox.SelectedIndex < 0)
            {
                return;
            }

            // When the check fails, the dialog stays open so the user can pick another connection
            // or cancel.
            if (DatabaseConnection.CheckConnection(Connections[connectionListBox.SelectedIndex], EntryViewer, DataSourceViewer))
            {
                // Result is set before Close because FormClosed reads it.
                Result = DialogResult.OK;
                Close();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void RegisterDatabaseConnection_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed runs on every way of closing, so RestoreConnection always sees the final
            // Result.
            DatabaseConnection.RestoreConnection(Result, PreviousConnectionString);
        }
    }
}
