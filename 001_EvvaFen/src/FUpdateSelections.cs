/*
 * Runs an import in two steps. ImportFiles stages the rows as pending updates and returns one row
 * per account they landed on. Accept then passes that table to CImportHandler.AcceptImport, while
 * starting another import or closing the form first drops the pending stage through CancelImport.
 * Choosing an interface refills the entity list, which sets the folder and lists its matching
 * files, all of them checked. During an import boolImporting locks the controls and a 200 ms timer
 * copies CImport.ImportMessage into the status label. The cancel button and a close attempt set
 * the static boolCancelImport.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.Import;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen
{
    /// <summary>
    /// The import dialog: the import interfaces, the entity and the files of the chosen one, and
    /// the start of an import. The rows land as pending updates; the accounts they landed on are
    /// listed, and Accept adds them to the balances (Import unchecked leaves an account out).
    /// CImport reads the cancel flag and, for database sources, the script chosen here.
    /// </summary>
    public partial class FUpdateSelections : Form
    {
        /// <summary>
        /// Cleared at the start of each import and set by the cancel button or by closing the form
        /// during an import.
        /// </summary>
        public static bool boolCancelImport;
        public static string strScript = "";

        private readonly ComboBox comboImport = new ComboBox();
        private readonly ComboBox comboEntity = new ComboBox();
        private readonly TextBox textFolder = new TextBox();
        private readonly Button buttonFolder = new Button();
        private readonly CheckedListBox listFiles = new CheckedListBox();
        private readonly CheckBox checkFilterDate = new CheckBox();
        private readonly DateTimePicker dateFrom = new DateTimePicker();
        private readonly DateTimePicker dateTo = new DateTimePicker();
        private readonly Button buttonImport = new Button();
        private readonly Button buttonCancelImport = new Button();
        private readonly Label labelStatus = new Label();
        private readonly DataGridView gridAccounts = new DataGridView();
        private readonly Label labelNotImported = new Label();
        private readonly Button buttonDetails = new Button();
        private readonly Button buttonAccept = new Button();
        private readonly Button buttonClose = new Button();
        /// <summary>
        /// A Windows Forms timer: its Tick runs on the UI thread and only between Start and Stop in
        /// buttonImport_Click.
        /// </summary>
        private readonly Timer timerStatus = new Timer { Interval = 200 };

        /// <summary>
        /// Starts empty so the combo can still be bound when loading fails. The whole table is
        /// passed to ImportFiles.
        /// </summary>
        private DataTable dtImportInterfaces = new DataTable();
        /// <summary>
        /// Null means no pending import. A non-null table is a staged import that Accept or
        /// DropPendingImport must settle.
        /// </summary>
        private DataTable dtAccounts;
        /// <summary>
        /// True only while ImportFiles runs. SetButtons and FormClosing both depend on it.
        /// </summary>
        private bool boolImporting;

        public FUpdateSelections()
        {
            Text = AppSetting.resourceManager.GetString("FUpdateSelections_Text");
            ClientSize = new Size(900, 620);
            MinimumSize = new Size(760, 560);
            StartPosition = FormStartPosition.CenterParent;
            BackColor = AppSetting.colorBackground;
            Font = AppSetting.fontStandard;

            AddLabel("FUpdateSelections_labelImport", 15);
            comboImport.SetBounds(120, 12, 360, 21);
            comboImport.DropDownStyle = ComboBoxStyle.DropDownList;
            // This also fires when Load binds the list, so the first interface is shown without
            // any user action.
            comboImport.SelectedIndexChanged += (s, e) => ShowImportInterface();

            AddLabel("FUpdateSelections_labelEntity", 45);
            comboEntity.SetBounds(120, 42, 360, 21);
            comboEntity.DropDownStyle = ComboBoxStyle.DropDownList;
            comboEntity.SelectedIndexChanged += (s, e) => ShowEntityPath();

            AddLabel("FUpdateSelections_labelFolder", 75);
            textFolder.SetBounds(120, 72, 730, 21);
            textFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // A folder typed by hand is listed when the box loses focus or Enter is pressed.
            textFolder.Leave += (s, e) => ListFiles();
            textFolder.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ListFiles(); };
            buttonFolder.SetBounds(856, 71, 32, 23);
            buttonFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonFolder.Text = "...";
            buttonFolder.Click += buttonFolder_Click;

            listFiles.SetBounds(12, 102, 876, 150);
            listFiles.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            listFiles.CheckOnClick = true;

            checkFilterDate.SetBounds(12, 262, 220, 21);
            checkFilterDate.Text = AppSetting.resourceManager.GetString("FUpdateSelections_checkFilterDate");
            // The pickers are usable only while the filter is on. Their values are still passed to
            // ImportFiles together with the flag.
            checkFilterDate.CheckedChanged += (s, e) => { dateFrom.Enabled = dateTo.Enabled = checkFilterDate.Checked; };
            dateFrom.SetBounds(240, 262, 120, 21);
            dateTo.SetBounds(370, 262, 120, 21);
            dateFrom.Format = dateTo.Format = DateTimePickerFormat.Short;
            dateFrom.Enabled = dateTo.Enabled = false;

            buttonImport.SetBounds(12, 292, 110, 27);
            buttonImport.Text = AppSetting.resourceManager.GetString("FUpdateSelections_buttonImport");
            buttonImport.Click += buttonImport_Click;
            buttonCancelImport.SetBounds(128, 292, 110, 27);
            buttonCancelImport.Text = AppSetting.resourceManager.GetString("FUpdateSelections_buttonCancelImport");
            buttonCancelImport.Enabled = false;
            // Only raises the flag; the import itself has to notice it.
            buttonCancelImport.Click += (s, e) => boolCancelImport = true;
            labelStatus.SetBounds(250, 292, 638, 27);
            labelStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelStatus.TextAlign = ContentAlignment.MiddleLeft;

            gridAccounts.SetBounds(12, 328, 876, 208);
            gridAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridAccounts.AllowUserToAddRows = false;
            gridAccounts.AllowUserToDeleteRows = false;
            gridAccounts.RowHeadersVisible = false;
            gridAccounts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridAccounts.MultiSelect = false;
            gridAccounts.BackgroundColor = AppSetting.colorBackground;
            gridAccounts.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Column setup runs again after every bind, because each import binds a new table.
            gridAccounts.DataBindingComplete += (s, e) => SetupGridAccounts();
            gridAccounts.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) ShowDetails(); };
            CAppFunctions.DataGridViewStandard(gridAccounts, true);

            labelNotImported.SetBounds(12, 542, 876, 36);
            labelNotImported.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labelNotImported.ForeColor = AppSetting.colorNegativeNumerics;

            buttonDetails.SetBounds(12, 584, 110, 27);
            buttonDetails.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonDetails.Text = AppSetting.resourceManager.GetString("FUpdateSelections_buttonDetails");
            buttonDetails.Click += (s, e) => ShowDetails();
            buttonAccept.SetBounds(662, 584, 110, 27);
            buttonAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonAccept.Text = AppSetting.resourceManager.GetString("FUpdateSelections_buttonAccept");
            buttonAccept.Click += buttonAccept_Click;
            buttonClose.SetBounds(778, 584, 110, 27);
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.Text = AppSetting.resourceManager.GetString("FUpdateSelections_buttonClose");
            buttonClose.Click += (s, e) => Close();

            timerStatus.Tick += (s, e) => labelStatus.Text = CImport.ImportMessage;

            Controls.AddRange(new Control[] { comboImport, comboEntity, textFolder, buttonFolder, listFiles, checkFilterDate, dateFrom, dateTo,
                buttonImport, buttonCancelImport, labelStatus, gridAccounts, labelNotImported, buttonDetails, buttonAccept, buttonClose });
            Load += FUpdateSelections_Load;
            FormClosing += FUpdateSelections_FormClosing;
            // Run once here with no pending table and no import: Import and Close are enabled,
            // Accept and Details are not.
            SetButtons();
        }

        private void AddLabel(string key, int top)
        {
            // Each label is 105 wide and starts 3 px below its input's top, so it ends before the
            // inputs at x=120 and lines up with their text.
            Controls.Add(new Label { Bounds = new Rectangle(12, top, 105, 18), Text = AppSetting.resourceManager.GetString(key) });
        }

        private void FUpdateSelections_Load(object sender, EventArgs e)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();
                // If this fails, the table stays empty and the combo is bound with no interface to
                // choose.
                dtImportInterfaces = CImportHandler.GetImportInterfaces();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error FUpdateSelections_Load", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            comboImport.DisplayMember = "ImportName";
            comboImport.ValueMember = "ImportInterfaceID";
            comboImport.DataSource = dtImportInterfaces;
        }

        private DataRow SelectedImportInterface()
        {
            // Null when nothing is selected, so the callers stop early.
            return (comboImport.SelectedItem as DataRowView)?.Row;
        }

        /// <summary>
        /// A database source has no files; an interface that imports several entities takes its
        /// folder and filter from its own settings and the entity from each row. Otherwise the
        /// entities are the interface's paths (all entities when it has none).
        /// </summary>
        private void ShowImportInterface()
        {
            DataRow importInterface = SelectedImportInterface();
            // Cleared first so the previous interface's entities do not remain when this one
            // fails. Clearing can fire ShowEntityPath, which returns at once on a null entity.
            comboEntity.DataSource = null;
            if (importInterface == null)
            {
                return;
            }
            bool boolWithoutFile = CImportHandler.IsSourceWithoutFile(importInterface["Type"].ToString());
            bool boolMultipleEntities = Convert.ToBoolean(importInterface["ImportMultipleEntities"]);
            textFolder.Enabled = buttonFolder.Enabled = listFiles.Enabled = !boolWithoutFile;
            // A disabled entity combo makes ShowEntityPath return early, so an entity's path
            // cannot overwrite the interface's own folder.
            comboEntity.Enabled = !boolMultipleEntities;
            try
            {
                DataTable dtEntities = CImportHandler.GetPaths(importInterface);
                // An interface without paths falls back to all entities. Those rows have no Path
                // or FileFilter column, so the folder becomes empty and the filter falls back to
                // *.*.
                if (dtEntities.Rows.Count == 0)
                {
                    dtEntities = CImportHandler.GetEntities();
                }
                comboEntity.DisplayMember = "EntityName";
                comboEntity.ValueMember = "EntityID";
                comboEntity.DataSource = dtEntities;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error ShowImportInterface", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (boolMultipleEntities)
            {
                // The folder and, through FileFilter, the filter come from the interface itself.
                textFolder.Text = importInterface["ImportMultipleEntitiesPath"].ToString();
                ListFiles();
            }
            else
            {
                ShowEntityPath();
            }
        }

        private void ShowEntityPath()
        {
            DataRowView entity = comboEntity.SelectedItem as DataRowView;
            if (entity == null || !comboEntity.Enabled)
            {
                return;
            }
            // A source without files, or an entity list without a Path column, gives an empty
            // folder. ListFiles then finds no such directory and leaves the list empty.
            textFolder.Text = listFiles.Enabled && entity.Row.Table.Columns.Contains("Path") ? entity["Path"].ToString() : "";
            ListFiles();
        }

        private string FileFilter()
        {
            DataRow importInterface = SelectedImportInterface();
            string strFilter = "";
            if (importInterface != null && Convert.ToBoolean(importInterface["ImportMultipleEntities"]))
            {
                strFilter = importInterface["ImportMultipleEntitiesFileFilter"].ToString();
            }
            else if (comboEntity.SelectedItem is DataRowView entity && entity.Row.Table.Columns.Contains("FileFilter"))
            {
                strFilter = entity["FileFilter"].ToString();
            }
            // A filter of " *.csv " becomes "*.csv", and an empty one becomes "*.*", which lists
            // every file.
            return strFilter.Trim() == "" ? "*.*" : strFilter.Trim();
        }

        /// <summary>
        /// The files in the folder that match the path's filter, all checked.
        /// </summary>
        private void ListFiles()
        {
            listFiles.Items.Clear();
            // A database source (list disabled) or a folder that does not exist leaves the list
            // empty.
            if (!listFiles.Enabled || !Directory.Exists(textFolder.Text))
            {
                return;
            }
            listFiles.BeginUpdate();
            try
            {
                // The files are added sorted by full path, each one checked.
                foreach (string strFile in Directory.GetFiles(textFolder.Text, FileFilter()).OrderBy(f => f))
                {
                    listFiles.Items.Add(strFile, true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error ListFiles", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after the catch, so the list is redrawn even when reading the folder failed.
            listFiles.EndUpdate();
        }

        private void buttonFolder_Click(object sender, EventArgs e)
        {
            // The dialog opens at the folder already typed in.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = textFolder.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textFolder.Text = dialog.SelectedPath;
                    ListFiles();
                }
            }
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            DataRow importInterface = SelectedImportInterface();
            if (importInterface == null)
            {
                return;
            }
            // The checked full paths. For a database source the list is disabled and empty, and
            // the file check below is skipped.
            List<string> files = listFiles.CheckedItems.Cast<string>().ToList();
            if (listFiles.Enabled && files.Count == 0)
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FUpdateSelections_MB_Text_NoFiles"), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // With no entity selected, -1 is passed.
            int intEntityID = comboEntity.SelectedValue == null ? -1 : Convert.ToInt32(comboEntity.SelectedValue);
            // An earlier stage that was never accepted is dropped first, so two stages never exist
            // at once.
            DropPendingImport();
            boolCancelImport = false;
            boolImporting = true;
            SetButtons();
            timerStatus.Start();
            Cursor = Cursors.WaitCursor;
            try
            {
                // The end date is moved to its last tick: a To date of the 31st becomes the 31st
                // at 23:59:59.9999999, so the whole last day is included. The From date starts at
                // midnight.
                dtAccounts = CImportHandler.ImportFiles(dtImportInterfaces, Convert.ToInt32(importInterface["ImportInterfaceID"]), files, intEntityID, checkFilterDate.Checked, dateFrom.Value.Date, dateTo.Value.Date.AddDays(1).AddTicks(-1));
                gridAccounts.DataSource = dtAccounts;
                // The list ends with a comma. "1001,1002, " trims to "1001,1002," and then to
                // "1001,1002".
                labelNotImported.Text = CImport.strNotImportedAccounts.Trim() == "" ? "" :
                    AppSetting.resourceManager.GetString("FUpdateSelections_NotImportedAccounts") + ": " + CImport.strNotImportedAccounts.Trim().TrimEnd(',');
                // A cancelled import ends without this message.
                if (dtAccounts.Rows.Count == 0 && !boolCancelImport)
                {
                    // Rows left out as already imported leave no account behind, so their count is told here.
                    MessageBox.Show(AppSetting.resourceManager.GetString("FUpdateSelections_MB_Text_NothingImported")
                        + (CImport.intExcludedTransactions > 0 ? "\r\n" + AppSetting.resourceManager.GetString("FUpdateSelections_columnExcluded") + ": " + CImport.intExcludedTransactions : ""),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AppSetting.resourceManager.GetString("FUpdateSelections_MB_Header_ImportError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs whether the import succeeded, failed or was cancelled, so the controls are
                // always unlocked again.
                Cursor = Cursors.Default;
                timerStatus.Stop();
                labelStatus.Text = "";
                boolImporting = false;
                SetButtons();
            }
        }

        private void buttonAccept_Click(object sender, EventArgs e)
        {
            // Commits an Import checkbox still being edited, so the count and AcceptImport see the
            // latest choice.
            gridAccounts.EndEdit();
            // Sums Rows over the checked accounts only: accounts with 10 rows (checked) and 5 rows
            // (unchecked) report 10.
            int intRows = dtAccounts.Rows.Cast<DataRow>().Where(r => Convert.ToBoolean(r["Import"])).Sum(r => Convert.ToInt32(r["Rows"]));
            Cursor = Cursors.WaitCursor;
            CImportHandler.AcceptImport(dtAccounts);
            Cursor = Cursors.Default;
            // Dropping the table after acceptance keeps DropPendingImport from calling
            // CancelImport on the accepted import later.
            dtAccounts = null;
            gridAccounts.DataSource = null;
            labelNotImported.Text = "";
            SetButtons();
            MessageBox.Show(AppSetting.resourceManager.GetString("FUpdateSelections_MB_Text_Accepted") + ": " + intRows, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Relists the folder, with every file checked again.
            ListFiles();
        }

        /// <summary>
        /// The new rows of the selected account, before they are accepted.
        /// </summary>
        private void ShowDetails()
        {
            if (gridAccounts.CurrentRow == null || dtAccounts == null)
            {
                return;
            }
            FImportedTrans.boolFBrowseExcluded = false;
            DataRow account = ((DataRowView)gridAccounts.CurrentRow.DataBoundItem).Row;
            // The update IDs are joined as text, for example 12 and 13 become "12,13", and are
            // passed with the account's ID. The dialog is modal.
            new FBrowseImported(string.Join(",", CImport.ImportedUpdateIDs), account["AccountID"].ToString()).ShowDialog(this);
        }

        private void SetupGridAccounts()
        {
            foreach (DataGridViewColumn column in gridAccounts.Columns)
            {
                // The header comes from a resource key built from the column name, for example
                // FUpdateSelections_columnRows. A missing resource returns null, and the column
                // name is used instead.
                column.HeaderText = AppSetting.resourceManager.GetString("FUpdateSelections_column" + column.Name) ?? column.Name;
                // Only the Import checkbox can be edited.
                column.ReadOnly = column.Name != "Import";
                if (column.ValueType == typeof(decimal))
                {
                    column.DefaultCellStyle.Format = "N2";
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
            }
            // The ID columns stay in the table because ShowDetails reads AccountID and the whole
            // table goes to AcceptImport.
            foreach (string strHidden in new[] { "EntityID", "ReconGroupID", "AccountID" })
            {
                if (gridAccounts.Columns.Contains(strHidden))
                {
                    gridAccounts.Columns[strHidden].Visible = false;
                    // Mono shares the fill width among hidden columns too.
                    gridAccounts.Columns[strHidden].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                }
            }
        }

        private void SetButtons()
        {
            // An import that returned no accounts leaves Accept and Details disabled, but its
            // empty table still counts as a stage for DropPendingImport.
            bool boolPending = dtAccounts != null && dtAccounts.Rows.Count > 0;
            // Close and a new import are blocked while an import runs.
            comboImport.Enabled = buttonImport.Enabled = buttonClose.Enabled = !boolImporting;
            buttonCancelImport.Enabled = boolImporting;
            buttonAccept.Enabled = buttonDetails.Enabled = boolPending && !boolImporting;
        }

        /// <summary>
        /// Updates that were imported but not accepted are dropped with their rows.
        /// </summary>
        private void DropPendingImport()
        {
            // CancelImport runs only when a staged table exists.
            if (dtAccounts != null)
            {
                CImportHandler.CancelImport();
                dtAccounts = null;
                gridAccounts.DataSource = null;
                labelNotImported.Text = "";
            }
        }

        private void FUpdateSelections_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing during an import only asks the import to stop and refuses the close. The
            // user has to close again once it has finished.
            if (boolImporting)
            {
                boolCancelImport = true;
                e.Cancel = true;
                return;
            }
            // Closing without accepting drops the staged updates.
            DropPendingImport();
        }
    }
}
