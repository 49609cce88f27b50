/*
 * Lets the user choose, edit, reorder, add and delete column-settings profiles stored in
 * dbo.ColumnsSettings. Each profile is a set of rows sharing one ColumnsSettingsID and name, with
 * one row per grid column. The profile list is read into dtColumnsSettingsInfo and the combo in
 * the same order, so the combo's SelectedIndex is used as a row index into that table. The
 * selected profile's rows go into dtColumnsSettings, which the grid is bound to, and the code
 * treats a table row index and a grid row index as the same. Edits, row moves and filter choices
 * change only dtColumnsSettings and enable the Save button; saving either renumbers Order and
 * updates the selected profile or, after Add, inserts the rows under a new ID. The save-and-close
 * button (button1) finally hands the chosen profile ID to FReconGroups through a static field.
 */
using DevExpress.XtraSplashScreen;
using EvvaFen.BusinessLogic.Login;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen
{
    public partial class FColumnsSettings : Form
    {
        /// <summary>
        /// Profile ID to select first; not updated when the user picks another profile, but set to
        /// a profile just inserted.
        /// </summary>
        int intColumnsSettingsID = 0;
        /// <summary>
        /// True from construction until the end of Load, so the combo's change handler does nothing
        /// while Load fills the combo and loads the grid itself; afterwards any change of the
        /// combo's index reloads the grid.
        /// </summary>
        bool _startup;
        /// <summary>
        /// One row per profile, holding ID and name, in the same order as the combo items, so
        /// toolStripComboBox1.SelectedIndex is used directly as a row index here; both are rebuilt
        /// together by LoadColumnsSettingsProfiles.
        /// </summary>
        DataTable dtColumnsSettingsInfo;
        /// <summary>
        /// Rows of the selected profile, one per grid column, ordered by Order and bound to
        /// dataGridView1; it also carries the FilterSettings and Order fields that are not shown
        /// but are written back on save.
        /// </summary>
        DataTable dtColumnsSettings;
        /// <summary>
        /// True from Add until the new profile is inserted or Add is cancelled; while it is set,
        /// the save handlers insert under a new ID instead of updating the selected profile.
        /// </summary>
        bool boolNewProfile;
        /// <summary>
        /// Snapshot of dtColumnsSettings taken when Add is clicked, used by the Add cancel button
        /// to restore the table.
        /// </summary>
        DataTable dtColumnsSettingsTemp;
        /// <summary>
        /// Set by the save-and-close button so InsertNewColumnsSettings and UpdateColumnsSettings
        /// skip reloading a form that is about to close.
        /// </summary>
        bool boolExit = false;
        /// <summary>
        /// Static so FColumnFilter can read the current filter text and leave its result here;
        /// dataGridView1_CellContentClick fills it before showing that dialog and copies it back
        /// afterwards.
        /// </summary>
        public static string strFilterSettings;

        /// <summary>
        /// Only stores the profile to preselect; nothing is read from the database until Load, and
        /// _startup stays true until Load has finished.
        /// </summary>
        public FColumnsSettings(int iColumnsSettingsID)
        {
            InitializeComponent();
            _startup = true;
            intColumnsSettingsID = iColumnsSettingsID;
        }
        private void FColumnSetting_Load(object sender, EventArgs e)
        {
            //dtColumnsSettingsInfo
            dtColumnsSettingsInfo = new DataTable();
            dtColumnsSettingsInfo.Columns.Add("ColumnsSettingsID", typeof(int));
            dtColumnsSettingsInfo.Columns.Add("ColumnsSettingsName", typeof(string));
            // Runs while _startup is true, so selecting the profile here does not start a second
            // load through the combo handler.
            LoadColumnsSettingsProfiles();
            //dtColumnsSettings
            dtColumnsSettings = new DataTable();
            // Without generated columns only the six designer columns appear; FilterSettings and
            // Order stay in the table but not on screen.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.Columns["ColumnName"].DataPropertyName = "ColumnName";
            dataGridView1.Columns["GridColumnName"].DataPropertyName = "GridColumnName";
            dataGridView1.Columns["ShowColumn"].DataPropertyName = "ShowColumn";
            dataGridView1.Columns["IsEditable"].DataPropertyName = "IsEditable";
            dataGridView1.Columns["IsFiltered"].DataPropertyName = "IsFiltered";
            // The profile query returns no FSettings field, so this link column shows only the
            // text that code writes into its cells.
            dataGridView1.Columns["FSettings"].DataPropertyName = "FSettings";
            // Needs the combo selection made by LoadColumnsSettingsProfiles, since it reads the
            // selected index to pick the profile ID.
            LoadColumnsSettings();
            //dtColumnsSettingsTemp
            dtColumnsSettingsTemp = new DataTable();

            // Column 5 is FSettings; it is taken out of fill sizing and held at 100 pixels while
            // the other columns share the remaining width by fill weight.
            dataGridView1.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridView1.Columns[5].Width = 100;
            this.button3.Enabled = false;
            // The Add cancel button is shown only while a new profile is being entered.
            this.toolStripButton4.Visible = false;

            boolNewProfile = false;
            // From here on a change of the selected profile reloads the grid through
            // toolStripComboBox1_SelectedIndexChanged.
            _startup = false;

            SetupLang();
            SetupForm();
            // Disables the name box when the preselected profile is one of the five default
            // profiles.
            CheckIfDefaultProfile();
        }
        private void SetupForm()
        {
            CAppFunctions.DataGridViewStandard(dataGridView1, true);
            this.toolStrip1.Font = AppSetting.fontStandard;
            this.toolStripComboBox1.Font = AppSetting.fontStandard;
            this.toolStripTextBox1.Font = AppSetting.fontStandard;
            // Mono sizes the name box by its hosted text box, which it otherwise leaves a few pixels wide.
            this.toolStripTextBox1.TextBox.MinimumSize = new Size(194, 0);
            this.button1.Font = AppSetting.fontStandard;
            this.button2.Font = AppSetting.fontStandard;
            this.button3.Font = AppSetting.fontStandard;

        }
        /// <summary>
        /// Linear search of dtColumnsSettings by its ColumnName field, returning the table row
        /// index, which callers also use as the grid row index. Returns -1 when the name is absent,
        /// for example GetRow("Ref") on a profile without a Ref row.
        /// </summary>
        private int GetRow(string strColumnName)
        {
            for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
            {
                if (dtColumnsSettings.Rows[i]["ColumnName"].ToString() == strColumnName)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Rebuilds the profile list: the table and the combo items are cleared and refilled row by
        /// row so their indexes stay paired, then the combo is set to the profile whose ID equals
        /// intColumnsSettingsID.
        /// </summary>
        private void LoadColumnsSettingsProfiles()
        {
            dtColumnsSettingsInfo.Clear();
            toolStripComboBox1.Items.Clear();
            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();
                SqlCommand sqlCmd = sqlConnection.CreateCommand();
                // ColumnsSettings holds one row per column per profile; DISTINCT on ID and name
                // reduces that to one row per profile as long as all rows of a profile carry the
                // same name, which the insert and update methods keep by writing the name on every
                // row. Sorting by name sets the combo order.
                sqlCmd.CommandText =
                @"SELECT DISTINCT
                  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID',
                  ColumnsSettings.ColumnsSettingsName AS 'ColumnsSettingsName'
                FROM dbo.ColumnsSettings
                ORDER BY ColumnsSettingsName";
                sqlCmd.CommandType = CommandType.Text;
                SqlDataReader reader = sqlCmd.ExecuteReader();
                int i = 0;
                // Stays 0 when intColumnsSettingsID matches no profile, so the first profile by
                // name is chosen. Example: profiles listed as A (ID 4), B (ID 2), C (ID 9) with
                // intColumnsSettingsID 9 give index 2; with 7 they give 0.
                int intSelectedIndex = 0;
                while (reader.Read())
                {
                    dtColumnsSettingsInfo.Rows.Add(reader["ColumnsSettingsID"], reader["ColumnsSettingsName"].ToString());
                    toolStripComboBox1.Items.Add(reader["ColumnsSettingsName"].ToString());

                    if (intColumnsSettingsID == Convert.ToInt32(reader["ColumnsSettingsID"]))
                    {
                        intSelectedIndex = i;
                    }
                    i++;
                }
                reader.Close();
                sqlConnection.Close();

                // With no profiles no index is set, and LoadColumnsSettings then loads nothing.
                if (dtColumnsSettingsInfo.Rows.Count != 0)
                {
                    // After Load, this selection goes through
                    // toolStripComboBox1_SelectedIndexChanged, which loads the grid for the chosen
                    // profile as well.
                    toolStripComboBox1.SelectedIndex = intSelectedIndex;
                }
            }
            catch (Exception Err)
            {
                // On a failure the combo keeps whatever rows were read before it, and this method
                // sets no index.
                MessageBox.Show(Err.Message, "Error LoadColumnsSettingsProfiles", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Refills dtColumnsSettings with the selected profile's rows in Order sequence, binds the
        /// grid, copies the profile name into the name box, writes link text for filtered rows and
        /// reapplies the cell locks. The table is cleared first so no rows of the previous profile
        /// remain.
        /// </summary>
        private void LoadColumnsSettings()
        {
            dtColumnsSettings.Clear();
            // No profile is selected when none could be listed, and there is nothing to load.
            if (toolStripComboBox1.SelectedIndex < 0)
            {
                return;
            }
            string strSQL;
            strSQL =
            @"SELECT
                  ColumnsSettings.ColumnName AS 'ColumnName',
                  ColumnsSettings.GridColumnName AS 'GridColumnName',
                  ColumnsSettings.ShowColumn AS 'ShowColumn',
                  ColumnsSettings.IsEditable AS 'IsEditable',
                  ColumnsSettings.IsFiltered AS 'IsFiltered',
                  ColumnsSettings.FilterSettings AS 'FilterSettings',
                  ColumnsSettings.[Order] AS 'Order'
                FROM dbo.ColumnsSettings
                WHERE
                  ColumnsSettings.ColumnsSettingsID = @ColumnsSettingsID 
                ORDER BY ColumnsSettings.[Order] ASC";

            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();
                SqlCommand sqlCmd = new SqlCommand(strSQL, sqlConnection);
                sqlCmd.CommandTimeout = 3600;
                // The ID comes from the info row at the combo's index, relying on the pairing kept
                // by LoadColumnsSettingsProfiles.
                sqlCmd.Parameters.AddWithValue("@ColumnsSettingsID", Convert.ToInt32(dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsID"]));

                SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
                da.Fill(dtColumnsSettings);
                // Bound once the table has its columns: Mono leaves the cells unbound otherwise.
                dataGridView1.DataSource = dtColumnsSettings;
                sqlConnection.Close();
                da.Dispose();
            }
            catch (Exception Err)
            {
                MessageBox.Show(Err.Message, "Error LoadColumnsSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Setting the name raises toolStripTextBox1_TextChanged whenever the text differs,
            // which enables Save; the assignment of button3.Enabled below undoes that.
            toolStripTextBox1.Text = dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsName"].ToString();
            // Grid row i is taken to show table row i; only rows with IsFiltered true get the link
            // text, and the other FSettings cells stay empty.
            for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
            {
                if (Convert.ToBoolean(dtColumnsSettings.Rows[i]["IsFiltered"]) == true)
                {
                    dataGridView1.Rows[i].Cells["FSettings"].Value = AppSetting.resourceManager.GetString("FColumnsSettings_DGV1_FilterSettingsClick");
                }
            }

            // När man kör med New eller Default så vill man inte ha spara knappen enabled
            button3.Enabled = false;
            // Runs on every load because binding creates grid rows that have none of the per-cell
            // read-only flags and colours.
            SetupGrid();
        }
        /// <summary>
        /// Locks fixed cells by row name through EnableDisableCell. Every name listed must be
        /// present in the loaded profile, because GetRow returns -1 for a missing one and Rows[-1]
        /// is out of range. The checkbox cells locked here are the ones whose glyphs
        /// dataGridView1_CellPainting hides, so a change to one list needs the same change in the
        /// other.
        /// </summary>
        private void SetupGrid()
        {
            // Account keeps its grid name and its filter editable; only its visibility and
            // editability are fixed.
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Account")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Account")].Cells["ShowColumn"], false);

            EnableDisableCell(this.dataGridView1.Rows[GetRow("ReconID")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("ReconID")].Cells["ShowColumn"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("ReconID")].Cells["IsFiltered"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("ReconID")].Cells["FSettings"], false);

            EnableDisableCell(this.dataGridView1.Rows[GetRow("ReconDate")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("ReconDate")].Cells["ShowColumn"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("ReconDate")].Cells["IsFiltered"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("ReconDate")].Cells["FSettings"], false);

            EnableDisableCell(this.dataGridView1.Rows[GetRow("UserName")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("UserName")].Cells["ShowColumn"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("UserName")].Cells["IsFiltered"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("UserName")].Cells["FSettings"], false);

            EnableDisableCell(this.dataGridView1.Rows[GetRow("Flag")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Flag")].Cells["IsFiltered"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Flag")].Cells["FSettings"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Flag")].Cells["ShowColumn"], false);

            EnableDisableCell(this.dataGridView1.Rows[GetRow("RSelect")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("RSelect")].Cells["IsFiltered"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("RSelect")].Cells["FSettings"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("RSelect")].Cells["ShowColumn"], false);

            EnableDisableCell(this.dataGridView1.Rows[GetRow("Amount")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Amount")].Cells["IsFiltered"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Amount")].Cells["FSettings"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Amount")].Cells["ShowColumn"], false);

            // Amount2 keeps ShowColumn editable, unlike Amount.
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Amount2")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Amount2")].Cells["IsFiltered"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Amount2")].Cells["FSettings"], false);

            // These rows keep showing, filtering and filter settings editable; only IsEditable is
            // locked.
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Date1")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Date2")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Notes")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Period")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("RefType")].Cells["IsEditable"], false);
            EnableDisableCell(this.dataGridView1.Rows[GetRow("Ref")].Cells["IsEditable"], false);
        }
        /// <summary>
        /// Hides the checkbox of locked cells: for each listed pair of row name and column index it
        /// paints only the background and marks the event handled, so no glyph is drawn. The fore
        /// colour set by EnableDisableCell does not hide a checkbox glyph, which is why this
        /// handler is needed. Column indexes follow the designer order: 2 ShowColumn, 3 IsEditable,
        /// 4 IsFiltered.
        /// </summary>
        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Skips the header row (-1) and the first column; the type test below then limits the
            // work to the checkbox columns.
            if (e.ColumnIndex > 0 && e.RowIndex > -1)
            {
                if (this.dataGridView1.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                {
                    // Each GetRow call scans the whole table, so one painted checkbox cell can
                    // cost up to 29 scans; a row missing from the profile gives -1 and never
                    // matches.
                    if (((e.RowIndex == GetRow("Account")) && (e.ColumnIndex == 2)) ||
                        ((e.RowIndex == GetRow("Account")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Period")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Date1")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Date2")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("RefType")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Ref")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Amount")) && (e.ColumnIndex == 2)) ||
                        ((e.RowIndex == GetRow("Amount")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Amount")) && (e.ColumnIndex == 4)) ||
                        ((e.RowIndex == GetRow("Amount2")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Amount2")) && (e.ColumnIndex == 4)) ||
                        ((e.RowIndex == GetRow("Notes")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Flag")) && (e.ColumnIndex == 2)) ||
                        ((e.RowIndex == GetRow("Flag")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("Flag")) && (e.ColumnIndex == 4)) ||
                        ((e.RowIndex == GetRow("ReconID")) && (e.ColumnIndex == 2)) ||
                        ((e.RowIndex == GetRow("ReconID")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("ReconID")) && (e.ColumnIndex == 4)) ||
                        ((e.RowIndex == GetRow("ReconDate")) && (e.ColumnIndex == 2)) ||
                        ((e.RowIndex == GetRow("ReconDate")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("ReconDate")) && (e.ColumnIndex == 4)) ||
                        ((e.RowIndex == GetRow("UserName")) && (e.ColumnIndex == 2)) ||
                        ((e.RowIndex == GetRow("UserName")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("UserName")) && (e.ColumnIndex == 4)) ||
                        ((e.RowIndex == GetRow("RSelect")) && (e.ColumnIndex == 1)) ||
                        ((e.RowIndex == GetRow("RSelect")) && (e.ColumnIndex == 2)) ||
                        ((e.RowIndex == GetRow("RSelect")) && (e.ColumnIndex == 3)) ||
                        ((e.RowIndex == GetRow("RSelect")) && (e.ColumnIndex == 4)))
                    {
                        e.PaintBackground(e.CellBounds, false);
                        e.Handled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Commits a checkbox click at once, so CellValueChanged fires while the clicked cell is
        /// still current rather than when the user leaves it; the value-changed handler reads
        /// CurrentCell to tell which column changed.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.dataGridView1.IsCurrentCellDirty)
            {
                this.dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        /// <summary>
        /// Any committed change enables Save. When the current cell is IsFiltered (column 4), the
        /// row's FSettings link text is set or cleared to follow the new value, read from the table
        /// row at the same index.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changes reported for the header row come with index -1 and are ignored.
            if (e.RowIndex == -1)
            {
                return;
            }
            this.button3.Enabled = true;
            try
            {
                DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)dataGridView1.Rows[e.RowIndex].Cells["IsFiltered"];
                if ((dataGridView1.CurrentCell.ColumnIndex == 4) && Convert.ToBoolean(dtColumnsSettings.Rows[e.RowIndex]["IsFiltered"]) == true)
                {
                    dataGridView1.Rows[e.RowIndex].Cells["FSettings"].Value = AppSetting.resourceManager.GetString("FColumnsSettings_DGV1_FilterSettingsClick");
                }
                else if ((dataGridView1.CurrentCell.ColumnIndex == 4) && Convert.ToBoolean(dtColumnsSettings.Rows[e.RowIndex]["IsFiltered"]) == false)
                {
                    dataGridView1.Rows[e.RowIndex].Cells["FSettings"].Value = "";
                }
                // Repaints so the changed link text shows at once.
                this.dataGridView1.Refresh();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Deletes the selected profile after three checks: it must not be a default profile, no
        /// ReconGroups row may refer to its ID, and the user must confirm. All rows of the profile
        /// go in one DELETE, then the list and grid are reloaded.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {//Delete Profile
            // The name is padded with eight spaces so Substring(0, 8) works on short names.
            // Example: "Default_SV" gives "DEFAULT_" and is refused, while "Def" gives "DEF     "
            // and passes. Any name starting with Default_ in any case is blocked, not only the
            // five names checked in CheckIfDefaultProfile.
            if (((toolStripComboBox1.Text.ToUpper() + "        ").Substring(0, 8)).ToUpper() == "DEFAULT_") //All standard profiles names begins with Default
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text1_DeleteProfile_1") + toolStripComboBox1.Text + AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text2_DeleteProfile_1"),
                AppSetting.resourceManager.GetString("FColumnsSettings_MB_Header_DeleteProfile_1"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            DataTable dtSettings = new DataTable();
            // Read from the info row at the combo's index before any dialog is shown.
            object columnsSettingsID = dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsID"];
            string sqlSelect = @"SELECT 
                  ReconGroups.ColumnsSettingsID AS 'ColumnsSettingsID'
                FROM dbo.ReconGroups
                WHERE
                  ReconGroups.ColumnsSettingsID = @ColumnsSettingsID";
            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCmd = new SqlCommand(sqlSelect, sqlConnection);
                sqlCmd.CommandTimeout = 3600;
                sqlCmd.Parameters.AddWithValue("@ColumnsSettingsID", columnsSettingsID);
                sqlConnection.Open();
                SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
                da.Fill(dtSettings);
                sqlConnection.Close();
                da.Dispose();
            }
            catch (Exception Err)
            {
                // If this lookup fails, dtSettings stays empty and the flow goes on to the
                // confirmation below.
                MessageBox.Show(Err.Message, "Error GetColumnSettingsID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Any ReconGroups row that uses this profile blocks the delete.
            if (dtSettings.Rows.Count != 0)
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_DeleteProfile_2"),
                AppSetting.resourceManager.GetString("FColumnsSettings_MB_Header_DeleteProfile_2"), MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }
            try
            {
                if (MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text1_DeleteProfile_3") + toolStripComboBox1.Text + AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text2_DeleteProfile_3"),
                    AppSetting.resourceManager.GetString("FColumnsSettings_MB_Header_DeleteProfile_3"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    // Removes every column row with this ID, that is, the whole profile.
                    string strSql = "DELETE FROM  dbo.ColumnsSettings WHERE ColumnsSettings.ColumnsSettingsID = @ColumnsSettingsID";
                    try
                    {
                        CLoginHandler.CheckUserLogInDate();
                        SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                        SqlCommand sqlCmd = new SqlCommand(strSql, sqlConnection);
                        sqlCmd.CommandTimeout = 3600;
                        sqlCmd.Parameters.AddWithValue("@ColumnsSettingsID", dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsID"]);
                        sqlConnection.Open();
                        sqlCmd.ExecuteNonQuery();
                        sqlConnection.Close();
                    }
                    catch (Exception Err)
                    {
                        MessageBox.Show(Err.Message, "Error DeleteColumnsSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
            }
            catch
            {
                return;
            }
            // intColumnsSettingsID may still be the deleted ID; then no row matches and the first
            // profile by name is selected.
            LoadColumnsSettingsProfiles();
            LoadColumnsSettings();
        }
        /// <summary>
        /// Enters new-profile mode: the profile combo, Add and Delete are disabled, the name box
        /// and cancel button are shown, and the name is set to NewProfile. The new profile starts
        /// as the rows now in the grid, because saving inserts dtColumnsSettings as it stands.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {//Add
            dtColumnsSettingsTemp.Clear();
            this.toolStripTextBox1.Enabled = true;
            this.toolStripLabel2.Visible = true;
            this.toolStripTextBox1.Visible = true;
            this.toolStripButton4.Visible = true;
            this.toolStripComboBox1.Enabled = false;
            this.toolStripButton1.Enabled = false;
            button3.Enabled = true;
            this.toolStripButton3.Enabled = false;
            boolNewProfile = true;
            // This also raises TextChanged, which enables Save just as the earlier line does.
            this.toolStripTextBox1.Text = "NewProfile";
            toolStripTextBox1.Focus();
            // Copy takes structure and rows, so the cancel button can restore the table as it was
            // when Add was clicked.
            dtColumnsSettingsTemp = dtColumnsSettings.Copy();
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (toolStripTextBox1.Text.Trim() == "")
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_SaveProfile"),
                AppSetting.resourceManager.GetString("FColumnsSettings_MB_Header_SaveProfile"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (boolNewProfile == true)
            {
                if (CheckColumnSettingNameExist(-1, this.toolStripTextBox1.Text.Trim()) == true)
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_NameAlreadyExists"));
                    return;
                }
                InsertNewColumnsSettings();
            }
            else
            {
                if (CheckColumnSettingNameExist(Convert.ToInt32(dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsID"]), this.toolStripTextBox1.Text.Trim()) == true)
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_NameAlreadyExists"));
                    return;
                }
                UpdateColumnsSettings();
            }
        }
        /// <summary>
        /// Leaves new-profile mode: the grid is unbound, dtColumnsSettings is replaced by the
        /// snapshot from Add and bound again, the toolbar is restored and boolNewProfile cleared.
        /// The reloads at the end then refill the table from the database for the profile chosen by
        /// intColumnsSettingsID.
        /// </summary>
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            // Unbound first so the grid is not showing the table while it is cleared and replaced.
            this.dataGridView1.DataSource = null;
            dtColumnsSettings.Clear();
            // A new table object, so the grid has to be bound to it again below.
            dtColumnsSettings = dtColumnsSettingsTemp.Copy();

            this.dataGridView1.Refresh();
            this.toolStripLabel2.Visible = false;
            this.toolStripButton4.Visible = false;
            this.toolStripComboBox1.Enabled = true;
            this.toolStripButton1.Enabled = true;
            button3.Enabled = false;
            this.toolStripButton3.Enabled = true;
            dataGridView1.DataSource = dtColumnsSettings;
            this.dataGridView1.Refresh();
            boolNewProfile = false;
            LoadColumnsSettingsProfiles();
            LoadColumnsSettings();
        }
        /// <summary>
        /// Writes the grid's current state back to the selected profile: Order is renumbered 1 to n
        /// from the current row order, then each row is updated by ColumnName and profile ID over
        /// one open connection. Example: after Notes is moved from third to second place, Notes
        /// gets Order 2 and the row that was second gets 3.
        /// </summary>
        private void UpdateColumnsSettings()
        {
            try
            {
                // Renumbering here is what makes moves done with MoveRowUp and MoveRowDown last;
                // the Order of rows that were not moved is rewritten as well.
                for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
                {
                    dtColumnsSettings.Rows[i]["Order"] = i + 1;
                }
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
                {
                    SqlCommand sqlCmd = new SqlCommand(
                        "UPDATE dbo.ColumnsSettings set " +
                            "ColumnsSettingsName = @ColumnsSettingsName, " +
                            "GridColumnName = @GridColumnName, " +
                            "ShowColumn = @ShowColumn, " +
                            "IsEditable = @IsEditable, " +
                            "IsFiltered = @IsFiltered, " +
                            "FilterSettings = @FilterSettings, " +
                            "[Order] = @Order " +
                            "WHERE " +
                            "ColumnName = @ColumnName AND " +
                            "ColumnsSettingsID = @ColumnsSettingsID", sqlConnection);
                    sqlCmd.CommandTimeout = 3600;
                    // The same name is written on every row, which keeps one name per ID for the
                    // DISTINCT profile query.
                    sqlCmd.Parameters.AddWithValue("@ColumnsSettingsName", toolStripTextBox1.Text.Trim());
                    sqlCmd.Parameters.AddWithValue("@GridColumnName", dtColumnsSettings.Rows[i]["GridColumnName"].ToString());
                    sqlCmd.Parameters.AddWithValue("@ShowColumn", Convert.ToBoolean(dtColumnsSettings.Rows[i]["ShowColumn"]));
                    sqlCmd.Parameters.AddWithValue("@IsEditable", Convert.ToBoolean(dtColumnsSettings.Rows[i]["IsEditable"]));
                    sqlCmd.Parameters.AddWithValue("@IsFiltered", Convert.ToBoolean(dtColumnsSettings.Rows[i]["IsFiltered"]));
                    sqlCmd.Parameters.AddWithValue("@FilterSettings", dtColumnsSettings.Rows[i]["FilterSettings"].ToString());
                    sqlCmd.Parameters.AddWithValue("@ColumnName", dtColumnsSettings.Rows[i]["ColumnName"].ToString());
                    sqlCmd.Parameters.AddWithValue("@ColumnsSettingsID", Convert.ToInt32(dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsID"]));
                    sqlCmd.Parameters.AddWithValue("@Order", Convert.ToInt32(dtColumnsSettings.Rows[i]["Order"]));
                    sqlCmd.ExecuteNonQuery();

                }
                sqlConnection.Close();
            }
            catch (Exception Err)
            {
                MessageBox.Show(Err.Message, "Error UpdateColumnsSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Skipped when the form is about to close after the save-and-close button.
            if (boolExit == false)
            {
                // The reload selects by intColumnsSettingsID, which holds only the initial or the
                // last inserted profile; button3_Click then moves the combo to the saved name.
                LoadColumnsSettingsProfiles();
                LoadColumnsSettings();
                this.dataGridView1.Refresh();
                this.button3.Enabled = false;
            }
        }
        /// <summary>
        /// Saves dtColumnsSettings as a new profile under an ID one above the highest stored ID,
        /// then leaves new-profile mode and reloads with the new profile selected. If the ID lookup
        /// fails, nothing is inserted.
        /// </summary>
        private void InsertNewColumnsSettings()
        {
            int intName = 0;

            DataTable dtColumnsSettingsID = new DataTable();

            string strSQL =
            @"SELECT DISTINCT
                  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID'
                FROM dbo.ColumnsSettings
                ORDER BY ColumnsSettings.ColumnsSettingsID DESC
                ";
            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCmd = new SqlCommand(strSQL, sqlConnection);
                sqlCmd.CommandTimeout = 3600;
                sqlConnection.Open();
                SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
                da.Fill(dtColumnsSettingsID);
                sqlConnection.Close();
                da.Dispose();
            }
            catch (Exception Err)
            {
                MessageBox.Show(Err.Message, "Error InsertNewColumnsSettings1", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // No stored profiles gives ID 1; otherwise the first row of the descending list holds
            // the highest ID. Example: stored IDs 1, 2 and 5 give 6.
            if (dtColumnsSettingsID.Rows.Count == 0)
            {
                intName = 1;
            }
            else
            {
                intName = Convert.ToInt32(dtColumnsSettingsID.Rows[0]["ColumnsSettingsID"]) + 1;
            }
            try
            {
                for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
                {
                    // Same renumbering as in UpdateColumnsSettings, so the new profile keeps the
                    // order shown in the grid.
                    dtColumnsSettings.Rows[i]["Order"] = i + 1;
                }
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
                {
                    strSQL = "INSERT INTO dbo.ColumnsSettings (ColumnsSettingsID, ColumnsSettingsName, ColumnName, GridColumnName, ShowColumn, IsEditable, IsFiltered, FilterSettings, [Order]) VALUES(@ColumnsSettingsID, @ColumnsSettingsName, @ColumnName, @GridColumnName, @ShowColumn, @IsEditable, @IsFiltered, @FilterSettings, @Order)";
                    SqlCommand sqlCmd = new SqlCommand(strSQL, sqlConnection);
                    sqlCmd.CommandTimeout = 3600;
                    // Every row gets the same new ID and name, which makes them one profile.
                    sqlCmd.Parameters.AddWithValue("@ColumnsSettingsID", intName);
                    sqlCmd.Parameters.AddWithValue("@ColumnName", dtColumnsSettings.Rows[i]["ColumnName"].ToString());
                    sqlCmd.Parameters.AddWithValue("@ColumnsSettingsName", toolStripTextBox1.Text.Trim());
                    sqlCmd.Parameters.AddWithValue("@GridColumnName", dtColumnsSettings.Rows[i]["GridColumnName"].ToString());
                    sqlCmd.Parameters.AddWithValue("@ShowColumn", Convert.ToBoolean(dtColumnsSettings.Rows[i]["ShowColumn"]));
                    sqlCmd.Parameters.AddWithValue("@IsEditable", Convert.ToBoolean(dtColumnsSettings.Rows[i]["IsEditable"]));
                    sqlCmd.Parameters.AddWithValue("@IsFiltered", Convert.ToBoolean(dtColumnsSettings.Rows[i]["IsFiltered"]));
                    sqlCmd.Parameters.AddWithValue("@FilterSettings", dtColumnsSettings.Rows[i]["FilterSettings"].ToString());
                    sqlCmd.Parameters.AddWithValue("@Order", Convert.ToInt32(dtColumnsSettings.Rows[i]["Order"]));
                    sqlCmd.ExecuteNonQuery();

                }
                sqlConnection.Close();
                // The new profile is the one to select and to hand to FReconGroups.
                intColumnsSettingsID = intName;
            }
            catch (Exception Err)
            {
                MessageBox.Show(Err.Message, "Error InsertNewColumnsSettings2", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // With boolExit set the form closes without this reset, and boolNewProfile stays true,
            // which button1_Click reads when it chooses the ID to return.
            if (boolExit == false)
            {
                this.toolStripButton4.Visible = false;
                this.toolStripComboBox1.Enabled = true;
                this.toolStripButton1.Enabled = true;
                button3.Enabled = false;
                this.toolStripButton3.Enabled = true;
                boolNewProfile = false;
                LoadColumnsSettingsProfiles();
                LoadColumnsSettings();
            }
        }
        /// <summary>
        /// Makes one cell read-only or editable. Disabling sets text and background both to
        /// WhiteSmoke, so any text vanishes into its background; enabling copies the column's
        /// default colours back into the cell style. Every call in this form passes false.
        /// </summary>
        private void EnableDisableCell(DataGridViewCell dc, bool enabled)
        {
            dc.ReadOnly = !enabled;
            if (enabled)
            {
                dc.Style.BackColor = dc.OwningColumn.DefaultCellStyle.BackColor;
                dc.Style.ForeColor = dc.OwningColumn.DefaultCellStyle.ForeColor;
            }
            else
            {
                dc.Style.BackColor = System.Drawing.Color.WhiteSmoke;
                dc.Style.ForeColor = System.Drawing.Color.WhiteSmoke;
            }
        }
        /// <summary>
        /// Moves the row of the first selected cell one place up in the table and keeps the same
        /// column selected on its new row. A DataRow has no way to change position, so its values
        /// are copied into a new row, the old row is removed and the new one inserted at the index
        /// above.
        /// </summary>
        private void MoveRowUp(DataGridView dgv, DataTable dt)
        {
            if (dgv.Rows.Count == 0)
                return;

            int columnIndex = dgv.SelectedCells[0].OwningColumn.Index;
            int rowIndex = dgv.SelectedCells[0].OwningRow.Index;

            // Row 0 cannot move up. Example: a selection on row 3 moves that row to 2.
            if (rowIndex < 1)
                return;

            var row = dt.Rows[rowIndex];
            var newRow = dt.NewRow();
            newRow.ItemArray = row.ItemArray;
            dt.Rows.Remove(row);
            dt.Rows.InsertAt(newRow, rowIndex - 1);

            dgv.ClearSelection();
            dgv.Rows[rowIndex - 1].Cells[columnIndex].Selected = true;
            // Enables Save because the new order is stored only when Order is renumbered on save.
            this.button3.Enabled = true;
            this.dataGridView1.Refresh();
            // The inserted row gets new grid cells without the per-cell locks, so they are applied
            // again.
            SetupGrid();
        }
        /// <summary>
        /// Mirror of MoveRowUp. Example: with 5 rows, a selection on row 2 moves it to 3, while a
        /// selection on row 4, the last, changes nothing.
        /// </summary>
        private void MoveRowDown(DataGridView dgv, DataTable dt)
        {
            var rowCount = dgv.Rows.Count;

            if (rowCount == 0)
                return;

            int columnIndex = dgv.SelectedCells[0].OwningColumn.Index;
            int rowIndex = dgv.SelectedCells[0].OwningRow.Index;

            if (rowIndex == rowCount - 1)
                return;

            var row = dt.Rows[rowIndex];
            var newRow = dt.NewRow();
            newRow.ItemArray = row.ItemArray;
            dt.Rows.Remove(row);
            dt.Rows.InsertAt(newRow, rowIndex + 1);

            dgv.ClearSelection();
            dgv.Rows[rowIndex + 1].Cells[columnIndex].Selected = true;
            this.button3.Enabled = true;
            this.dataGridView1.Refresh();
            SetupGrid();
        }
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            MoveRowUp(dataGridView1, dtColumnsSettings);
        }
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            MoveRowDown(dataGridView1, dtColumnsSettings);
        }
        /// <summary>
        /// Ignored during Load; afterwards a new selection updates whether the name box is enabled
        /// and reloads the grid.
        /// </summary>
        private void toolStripComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_startup == false)
            {
                CheckIfDefaultProfile();
                LoadColumnsSettings();
            }
        }
        /// <summary>
        /// Disables the name box for the five built-in default names, compared without case, so
        /// they cannot be renamed. Other names starting with Default_, such as Default_DE, can
        /// still be renamed even though Delete refuses them.
        /// </summary>
        private void CheckIfDefaultProfile()
        {
            if (toolStripComboBox1.Text.ToUpper() == "DEFAULT_EN" || toolStripComboBox1.Text.ToUpper() == "DEFAULT_SV" || toolStripComboBox1.Text.ToUpper() == "DEFAULT_NO" || toolStripComboBox1.Text.ToUpper() == "DEFAULT_DK" || toolStripComboBox1.Text.ToUpper() == "DEFAULT_FI")
            {
                toolStripTextBox1.Enabled = false;
            }
            else
            {
                toolStripTextBox1.Enabled = true;
            }
        }
        /// <summary>
        /// Raised both by typing and by code that sets the name, such as LoadColumnsSettings and
        /// Add.
        /// </summary>
        private void toolStripTextBox1_TextChanged(object sender, EventArgs e)
        {
            this.button3.Enabled = true;
        }
        /// <summary>
        /// Closes without writing anything and without setting
        /// FReconGroups.intNewColumnsSettingsID.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        { //Cancel
            this.Close();
        }
        /// <summary>
        /// Saves pending changes when Save is enabled, then hands the profile ID to
        /// FReconGroups.intNewColumnsSettingsID and closes. With Save disabled nothing is written
        /// before the ID is handed over. The name checks return early and keep the form open.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        { //Save&Close
            // Set before saving so the insert or update skips its reload.
            boolExit = true;
            if (button3.Enabled == true)
            {
                if (this.toolStripTextBox1.Text.Trim() == "")
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_SaveProfile"),
                    AppSetting.resourceManager.GetString("FColumnsSettings_MB_Header_SaveProfile"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (boolNewProfile == true)
                {
                    if (CheckColumnSettingNameExist(-1, this.toolStripTextBox1.Text.Trim()) == true)
                    {
                        MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_NameAlreadyExists"));
                        return;
                    }
                    InsertNewColumnsSettings();
                }
                else
                {
                    if (CheckColumnSettingNameExist(Convert.ToInt32(dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsID"]), this.toolStripTextBox1.Text.Trim()) == true)
                    {
                        MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_NameAlreadyExists"));
                        return;
                    }
                    UpdateColumnsSettings();
                }
            }

            // After inserting a new profile without reloading, the combo still points at the
            // profile the copy was taken from, so the new profile's ID is taken from the insert.
            FReconGroups.intNewColumnsSettingsID = boolNewProfile ? intColumnsSettingsID : Convert.ToInt32(dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsID"]);
            this.Close();
        }
        /// <summary>
        /// Opens FColumnFilter for a click in the FSettings column. The row's stored filter text is
        /// passed through the static strFilterSettings, and the returned text is written back into
        /// FilterSettings of the same table row. The row comes from the first selected cell, not
        /// from the event's row index, and Save is enabled afterwards even if the dialog changed
        /// nothing.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Cleared first, so after an ignored click the static field holds an empty string.
            strFilterSettings = "";
            int rowAmount = 0;
            try
            {
                // A column index of -1, or an empty selection on the next line, throws and ends in
                // the catch below, which ignores the click.
                if (this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName != "FSettings")
                {
                    return;
                }
                rowAmount = this.dataGridView1.SelectedCells[0].OwningRow.Index;
            }
            catch
            {
                return;
            }
            strFilterSettings = dtColumnsSettings.Rows[rowAmount]["FilterSettings"].ToString();
            FColumnFilter fColumnFilter = new FColumnFilter();
            fColumnFilter.ShowDialog(this);
            // strFilterSettings now holds whatever text the dialog left there.
            dtColumnsSettings.Rows[rowAmount]["FilterSettings"] = strFilterSettings;
            button3.Enabled = true;
        }
        /// <summary>
        /// Overwrites the designer texts with strings from AppSetting.resourceManager, looked up by
        /// fixed keys.
        /// </summary>
        private void SetupLang()
        {
            this.Text = AppSetting.resourceManager.GetString("FColumnsSettings_Text");
            this.toolStripButton5.Text = AppSetting.resourceManager.GetString("FColumnsSettings_toolStripButton5");
            this.toolStripButton6.Text = AppSetting.resourceManager.GetString("FColumnsSettings_toolStripButton6");
            this.toolStripLabel1.Text = AppSetting.resourceManager.GetString("FColumnsSettings_toolStripLabel1");
            this.toolStripButton1.Text = AppSetting.resourceManager.GetString("FColumnsSettings_toolStripButton1");
            this.toolStripButton3.Text = AppSetting.resourceManager.GetString("FColumnsSettings_toolStripButton3");
            this.toolStripLabel2.Text = AppSetting.resourceManager.GetString("FColumnsSettings_toolStripLabel2");
            this.toolStripButton4.Text = AppSetting.resourceManager.GetString("FColumnsSettings_toolStripButton4");
            this.button3.Text = AppSetting.resourceManager.GetString("FColumnsSettings_button3");
            this.button2.Text = AppSetting.resourceManager.GetString("FColumnsSettings_button2");
            this.button1.Text = AppSetting.resourceManager.GetString("FColumnsSettings_button1");
            dataGridView1.Columns["ColumnName"].HeaderText = AppSetting.resourceManager.GetString("FColumnsSettings_DGV1_ColumnName");
            dataGridView1.Columns["GridColumnName"].HeaderText = AppSetting.resourceManager.GetString("FColumnsSettings_DGV1_GridColumnName");
            dataGridView1.Columns["ShowColumn"].HeaderText = AppSetting.resourceManager.GetString("FColumnsSettings_DGV1_ShowColumn");
            dataGridView1.Columns["IsEditable"].HeaderText = AppSetting.resourceManager.GetString("FColumnsSettings_DGV1_IsEditable");
            dataGridView1.Columns["IsFiltered"].HeaderText = AppSetting.resourceManager.GetString("FColumnsSettings_DGV1_IsFiltered");
            // Mono looks columns up by name with case, so the name is spelt as the designer has it.
            dataGridView1.Columns["FSettings"].HeaderText = AppSetting.resourceManager.GetString("FColumnsSettings_DGV1_Fsettings");
        }
        /// <summary>
        /// Saves without closing: it checks that the name is not empty and not used by another
        /// profile, then inserts or updates. Because the reload inside those methods selects by
        /// intColumnsSettingsID, the profile name is set on the combo afterwards.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {//Save
            if (this.toolStripTextBox1.Text.Trim() == "")
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_SaveProfile"),
                AppSetting.resourceManager.GetString("FColumnsSettings_MB_Header_SaveProfile"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Kept before saving, since the reload in InsertNewColumnsSettings or
            // UpdateColumnsSettings rewrites the name box.
            string strProfileName = this.toolStripTextBox1.Text.Trim();

            if (boolNewProfile == true)
            {
                if (CheckColumnSettingNameExist(-1, this.toolStripTextBox1.Text.Trim()) == true)
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_NameAlreadyExists"));
                    return;
                }
                InsertNewColumnsSettings();
            }
            else
            {
                if (CheckColumnSettingNameExist(Convert.ToInt32(dtColumnsSettingsInfo.Rows[toolStripComboBox1.SelectedIndex]["ColumnsSettingsID"]), this.toolStripTextBox1.Text.Trim()) == true)
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FColumnsSettings_MB_Text_NameAlreadyExists"));
                    return;
                }
                UpdateColumnsSettings();
            }
            // With the drop-down list style, setting Text selects the item with that text, and the
            // combo's change handler then loads that profile.
            this.toolStripComboBox1.Text = strProfileName;
        }
        /// <summary>
        /// Returns true when another profile already has the name, compared without case by
        /// upper-casing both sides; the name box is then focused and its text selected for
        /// correction. An ID of -1 means there is no profile to exclude, as for a new profile; any
        /// other ID is excluded so a profile can keep its own name on update. Example: renaming
        /// profile 4 to "sales" fails if profile 7 is named Sales, but passes if only profile 4 has
        /// that name. A query error shows a message and returns false.
        /// </summary>
        private bool CheckColumnSettingNameExist(int columnsSettingsID, string nameToCheck)
        {
            DataTable dtCheckName = new DataTable();
            string strSQL;
            if (columnsSettingsID == -1)
            {
                try
                {
                    strSQL = @"SELECT DISTINCT
                  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID'
                FROM dbo.ColumnsSettings
                WHERE
                  UPPER(ColumnsSettings.ColumnsSettingsName) LIKE @NameToCheck";

                    CLoginHandler.CheckUserLogInDate();
                    SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                    SqlCommand sqlCmd = new SqlCommand(strSQL, sqlConnection);
                    sqlCmd.CommandTimeout = 3600;
                    sqlCmd.Parameters.AddWithValue("@NameToCheck", nameToCheck.ToUpper());
                    sqlConnection.Open();

                    SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
                    da.Fill(dtCheckName);
                    if (dtCheckName.Rows.Count > 0)
                    {
                        toolStripTextBox1.Focus();
                        toolStripTextBox1.SelectAll();
                        return true;
                    }
                    sqlConnection.Close();
                    da.Dispose();
                }
                catch (Exception Err)
                {
                    MessageBox.Show(Err.Message, "Error CheckColumnSettingNameExist", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            else
            {
                try
                {
                    strSQL = @"SELECT DISTINCT
                  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID'
                FROM dbo.ColumnsSettings
                WHERE
                  ColumnsSettings.ColumnsSettingsID != @ColumnsSettingsID AND 
                  UPPER(ColumnsSettings.ColumnsSettingsName) LIKE @NameToCheck";

                    CLoginHandler.CheckUserLogInDate();
                    SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                    SqlCommand sqlCmd = new SqlCommand(strSQL, sqlConnection);
                    sqlCmd.CommandTimeout = 3600;
                    sqlCmd.Parameters.AddWithValue("@ColumnsSettingsID", columnsSettingsID);
                    sqlCmd.Parameters.AddWithValue("@NameToCheck", nameToCheck.ToUpper());
                    sqlConnection.Open();

                    SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
                    da.Fill(dtCheckName);
                    if (dtCheckName.Rows.Count > 0)
                    {
                        toolStripTextBox1.Focus();
                        toolStripTextBox1.SelectAll();
                        return true;
                    }
                    sqlConnection.Close();
                    da.Dispose();
                }
                catch (Exception Err)
                {
                    MessageBox.Show(Err.Message, "Error CheckColumnSettingNameExist", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }


    }
}
