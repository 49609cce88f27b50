/*
 * Lists the recon groups with their entity and the name of the column-settings profile each one
 * points to, and lets the user give a group another profile. Loading runs when the form loads and
 * again after every edit: a fresh table is filled by the query, groups the user may not see are
 * removed, and the grid is bound and labelled. Choosing a group by the button or a double-click
 * resets the static intNewColumnsSettingsID to 0 and opens FColumnsSettings modally on the group's
 * current profile. A positive value in the field after that dialog closes is written to the group,
 * and the list is then reloaded with the same group selected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen
{
    /// <summary>
    /// The recon groups and their column-settings profiles. Column settings opens FColumnsSettings
    /// on the selected group's profile; the profile it hands back through intNewColumnsSettingsID
    /// (on Save and close) becomes the group's profile.
    /// </summary>
    public partial class FReconGroups : Form
    {
        /// <summary>
        /// Set by FColumnsSettings on Save and close; 0 when it was closed another way.
        /// </summary>
        public static int intNewColumnsSettingsID;

        private readonly DataGridView dataGridView1 = new DataGridView();
        private readonly Button buttonColumnsSettings = new Button();
        private readonly Button buttonClose = new Button();
        /// <summary>
        /// Replaced on every load rather than refilled, so the grid is always rebound to a new
        /// table.
        /// </summary>
        private DataTable dtReconGroups = new DataTable();

        public FReconGroups()
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(700, 450);
            Font = AppSetting.fontStandard;

            // The initial width matters for the anchored close button: in a 700-wide panel it ends
            // at 690, so it keeps a 10 px right margin as the form is resized.
            Panel panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 44, Width = ClientSize.Width };
            buttonColumnsSettings.SetBounds(8, 8, 160, 28);
            buttonClose.SetBounds(600, 8, 90, 28);
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            panelButtons.Controls.Add(buttonColumnsSettings);
            panelButtons.Controls.Add(buttonClose);

            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.ReadOnly = true;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.MultiSelect = false;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            CAppFunctions.DataGridViewStandard(dataGridView1, true);
            Controls.Add(dataGridView1);
            // Order matters for docking: the panel, added last, is laid out first and takes the
            // bottom 44 px, and the Fill grid then takes only what remains instead of running
            // under the buttons.
            Controls.Add(panelButtons);

            buttonColumnsSettings.Click += buttonColumnsSettings_Click;
            // RowIndex is -1 for the header row, so double-clicking a column header does not open
            // the dialog.
            dataGridView1.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) buttonColumnsSettings_Click(s, e); };
            buttonClose.Click += (s, e) => Close();
            // Escape presses buttonClose, which closes the form.
            CancelButton = buttonClose;

            SetupLang();
            // Loaded when shown: Mono binds the grid again then, and the column setup made in the constructor was lost.
            Load += (s, e) => LoadReconGroups();
        }

        private void SetupLang()
        {
            this.Text = AppSetting.resourceManager.GetString("FReconGroups_Text");
            buttonColumnsSettings.Text = AppSetting.resourceManager.GetString("FReconGroups_buttonColumnsSettings");
            buttonClose.Text = AppSetting.resourceManager.GetString("FReconGroups_buttonClose");
        }

        /// <summary>
        /// The recon groups the user may see, with the name of each group's profile.
        /// </summary>
        private void LoadReconGroups(int selectReconGroupID = -1)
        {
            // A new table each time keeps Fill from appending the reloaded rows to the old ones,
            // which would list every group twice.
            dtReconGroups = new DataTable();
            // The inner join drops groups whose entity is missing. The left join keeps groups
            // without a profile, and they show an empty profile name. DISTINCT collapses repeated
            // ID and name pairs from ColumnsSettings, so a group is listed once as long as its
            // profile's rows share one name.
            string strSQL = @"SELECT
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  ReconGroups.ColumnsSettingsID AS 'ColumnsSettingsID',
  Entities.EntityName AS 'EntityName',
  ReconGroups.ReconGroupName AS 'ReconGroupName',
  Profiles.ColumnsSettingsName AS 'ColumnsSettingsName'
FROM dbo.ReconGroups INNER JOIN
  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID LEFT OUTER JOIN
  (SELECT DISTINCT ColumnsSettingsID, ColumnsSettingsName FROM dbo.ColumnsSettings) AS Profiles ON ReconGroups.ColumnsSettingsID = Profiles.ColumnsSettingsID
ORDER BY Entities.EntityName ASC, ReconGroups.ReconGroupName ASC";
            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCmd = new SqlCommand(strSQL, sqlConnection);
                sqlConnection.Open();
                SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
                da.Fill(dtReconGroups);
                sqlConnection.Close();
                da.Dispose();
            }
            catch (Exception Err)
            {
                // The error is only shown, and the method goes on to bind whatever the table
                // holds.
                MessageBox.Show(Err.Message, "Error LoadReconGroups", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Filtering applies only to users without access to all entities. A null list means
            // there is nothing to remove.
            if (!AppSetting.userCredentials.PermissionToAllEntities && AppSetting.userCredentials.ReconGroupsNoPermission != null)
            {
                // Select() returns a separate array of rows, so removing rows from the table
                // inside this loop does not disturb the enumeration. Enumerating Rows directly
                // while removing would throw.
                foreach (DataRow row in dtReconGroups.Select())
                {
                    if (AppSetting.userCredentials.ReconGroupsNoPermission.Contains(Convert.ToInt32(row["ReconGroupID"])))
                    {
                        dtReconGroups.Rows.Remove(row);
                    }
                }
            }

            dataGridView1.DataSource = dtReconGroups;
            // The ID columns stay in the table, hidden, because the click handler reads both from
            // the bound row.
            dataGridView1.Columns["ReconGroupID"].Visible = false;
            dataGridView1.Columns["ColumnsSettingsID"].Visible = false;
            dataGridView1.Columns["EntityName"].HeaderText = AppSetting.resourceManager.GetString("FReconGroups_DGV1_EntityName");
            dataGridView1.Columns["ReconGroupName"].HeaderText = AppSetting.resourceManager.GetString("FReconGroups_DGV1_ReconGroupName");
            dataGridView1.Columns["ColumnsSettingsName"].HeaderText = AppSetting.resourceManager.GetString("FReconGroups_DGV1_ColumnsSettingsName");
            // With no rows there is nothing to edit, so the button is disabled.
            buttonColumnsSettings.Enabled = dtReconGroups.Rows.Count > 0;

            // The default of -1 matches no group, so the grid keeps its first row current. A real
            // ID moves the selection to that group. Row i of the table is row i of the grid
            // because the grid has just been bound to this table in its query order.
            for (int i = 0; i < dtReconGroups.Rows.Count; i++)
            {
                if (Convert.ToInt32(dtReconGroups.Rows[i]["ReconGroupID"]) == selectReconGroupID)
                {
                    // A visible column is used because a hidden cell cannot become the current
                    // cell.
                    dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells["EntityName"];
                }
            }
        }

        private void buttonColumnsSettings_Click(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentRow == null)
            {
                return;
            }

            // The bound item is a DataRowView because the grid's source is a DataTable.
            DataRowView row = (DataRowView)dataGridView1.CurrentRow.DataBoundItem;
            int reconGroupID = Convert.ToInt32(row["ReconGroupID"]);
            // A group with no profile has NULL here and is passed to the dialog as 0.
            int columnsSettingsID = row["ColumnsSettingsID"] == DBNull.Value ? 0 : Convert.ToInt32(row["ColumnsSettingsID"]);

            // Reset before the dialog opens, so a value left over from an earlier dialog is not
            // taken as this dialog's answer.
            intNewColumnsSettingsID = 0;
            FColumnsSettings fColumnsSettings = new FColumnsSettings(columnsSettingsID);
            fColumnsSettings.ShowDialog(this);

            // Only a positive ID is stored. A dialog closed without Save and close leaves 0, and
            // the group keeps its profile.
            if (intNewColumnsSettingsID > 0)
            {
                UpdateReconGroupColumnsSettings(reconGroupID, intNewColumnsSettingsID);
            }

            // The list reloads after every dialog, changed or not, and the edited group stays
            // selected.
            LoadReconGroups(reconGroupID);
        }

        /// <summary>
        /// Gives the recon group the column-settings profile; FOpenTrans reads it when the group's
        /// tab loads.
        /// </summary>
        public static void UpdateReconGroupColumnsSettings(int reconGroupID, int columnsSettingsID)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                // Parameterized update of one group. An ID that matches no row updates nothing and
                // raises no error.
                SqlCommand sqlCmd = new SqlCommand("UPDATE dbo.ReconGroups SET ColumnsSettingsID = @ColumnsSettingsID WHERE ReconGroupID = @ReconGroupID", sqlConnection);
                sqlCmd.Parameters.AddWithValue("@ColumnsSettingsID", columnsSettingsID);
                sqlCmd.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                sqlConnection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlConnection.Close();
            }
            catch (Exception Err)
            {
                // Failures are shown but not thrown, so the caller carries on and reloads as
                // usual.
                MessageBox.Show(Err.Message, "Error UpdateReconGroupColumnsSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
