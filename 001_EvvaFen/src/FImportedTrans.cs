/*
 * When the form loads, LoadUpdates fills the updates grid. It then calls LoadAccounts, which fills
 * the accounts grid and ends in SetButtons. The same chain runs again after either filter changes
 * and after each undo. The undo handlers act on the selected update through
 * CTransactionUpdateHandler.Instance. ReportUndo then judges success from the state it reads back
 * and reloads the list. The static boolFBrowseExcluded is cleared before each browse started here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.GUI.UndoUpdate;

namespace EvvaFen
{
    /// <summary>
    /// The list of imported updates with the accounts each one updated; it opens FBrowseImported
    /// for one update and account, and undoes an update (its rows, its share of the balances and
    /// the reconciliations they are in) or only its reconciliations, as the profile allows.
    /// FBrowseImported shows the excluded rows of the latest import when boolFBrowseExcluded is set.
    /// </summary>
    public partial class FImportedTrans : Form
    {
        /// <summary>
        /// Static, so any form that opens FBrowseImported sees the same value. Browse resets it to
        /// false before each open.
        /// </summary>
        public static bool boolFBrowseExcluded;

        private readonly CheckBox checkOnlyMine = new CheckBox();
        private readonly NumericUpDown numericMaxCount = new NumericUpDown();
        private readonly DataGridView gridUpdates = new DataGridView();
        private readonly DataGridView gridAccounts = new DataGridView();
        private readonly Button buttonBrowse = new Button();
        private readonly Button buttonUndoReconciled = new Button();
        private readonly Button buttonUndoUpdate = new Button();
        private readonly Button buttonClose = new Button();

        public FImportedTrans()
        {
            Text = AppSetting.resourceManager.GetString("FImportedTrans_Text");
            ClientSize = new Size(980, 640);
            MinimumSize = new Size(800, 560);
            StartPosition = FormStartPosition.CenterParent;
            BackColor = AppSetting.colorBackground;
            Font = AppSetting.fontStandard;

            checkOnlyMine.SetBounds(12, 12, 220, 21);
            checkOnlyMine.Text = AppSetting.resourceManager.GetString("FImportedTrans_checkOnlyMine");
            // Each filter change queries the database again. The count ranges from 1 to 100000 and
            // starts at 100.
            checkOnlyMine.CheckedChanged += (s, e) => LoadUpdates();
            Label labelMaxCount = new Label { Bounds = new Rectangle(250, 14, 110, 18), Text = AppSetting.resourceManager.GetString("FImportedTrans_labelMaxCount") };
            numericMaxCount.SetBounds(360, 12, 80, 21);
            numericMaxCount.Minimum = 1;
            numericMaxCount.Maximum = 100000;
            numericMaxCount.Value = 100;
            numericMaxCount.ValueChanged += (s, e) => LoadUpdates();

            SetupGrid(gridUpdates);
            gridUpdates.SetBounds(12, 40, 956, 330);
            gridUpdates.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gridUpdates.SelectionChanged += (s, e) => LoadAccounts();
            // DataBindingComplete follows each DataSource assignment, so headers, hidden columns
            // and formats are reapplied on every reload.
            gridUpdates.DataBindingComplete += (s, e) => SetupColumns(gridUpdates, new[] { "PathInfo", "UserID", "ImportInterfaceID", "FileSize" });

            SetupGrid(gridAccounts);
            gridAccounts.SetBounds(12, 378, 956, 214);
            gridAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // A RowIndex of -1 is a double-click on the header, which is ignored.
            gridAccounts.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Browse(); };
            gridAccounts.DataBindingComplete += (s, e) => SetupColumns(gridAccounts, new[] { "AccountID", "AccountType" });

            buttonBrowse.SetBounds(12, 602, 130, 27);
            buttonBrowse.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonBrowse.Text = AppSetting.resourceManager.GetString("FImportedTrans_buttonBrowse");
            buttonBrowse.Click += (s, e) => Browse();
            buttonUndoReconciled.SetBounds(570, 602, 150, 27);
            buttonUndoReconciled.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonUndoReconciled.Text = AppSetting.resourceManager.GetString("FImportedTrans_buttonUndoReconciled");
            buttonUndoReconciled.Click += buttonUndoReconciled_Click;
            buttonUndoUpdate.SetBounds(726, 602, 130, 27);
            buttonUndoUpdate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonUndoUpdate.Text = AppSetting.resourceManager.GetString("FImportedTrans_buttonUndoUpdate");
            buttonUndoUpdate.Click += buttonUndoUpdate_Click;
            buttonClose.SetBounds(862, 602, 106, 27);
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.Text = AppSetting.resourceManager.GetString("FImportedTrans_buttonClose");
            buttonClose.Click += (s, e) => Close();

            Controls.AddRange(new Control[] { checkOnlyMine, labelMaxCount, numericMaxCount, gridUpdates, gridAccounts, buttonBrowse, buttonUndoReconciled, buttonUndoUpdate, buttonClose });
            // The first query runs when the form loads, not in the constructor.
            Load += (s, e) => LoadUpdates();
        }

        private static void SetupGrid(DataGridView grid)
        {
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.BackgroundColor = AppSetting.colorBackground;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            CAppFunctions.DataGridViewStandard(grid, true);
        }

        private static void SetupColumns(DataGridView grid, string[] hidden)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                // A missing resource key makes GetString return null, and the column name is used
                // as the header. Example: a Rows column with no "FImportedTrans_columnRows" entry
                // shows "Rows".
                column.HeaderText = AppSetting.resourceManager.GetString("FImportedTrans_column" + column.Name) ?? column.Name;
                column.Visible = !hidden.Contains(column.Name);
                // Mono shares the fill width among hidden columns too.
                column.AutoSizeMode = column.Visible ? DataGridViewAutoSizeColumnMode.NotSet : DataGridViewAutoSizeColumnMode.None;
                // Decimal columns show two decimals in the current culture and are right-aligned.
                if (column.ValueType == typeof(decimal))
                {
                    column.DefaultCellStyle.Format = "N2";
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
            }
        }

        private CTransactionUpdate SelectedUpdate()
        {
            // Null when no row is current or the bound item is not a CTransactionUpdate.
            return gridUpdates.CurrentRow?.DataBoundItem as CTransactionUpdate;
        }

        /// <summary>
        /// The latest updates, all users' or only the user's own.
        /// </summary>
        private void LoadUpdates()
        {
            try
            {
                // The login check runs before every query, and any exception it throws goes to the
                // same message box.
                CLoginHandler.CheckUserLogInDate();
                // A null user ID asks for all users' updates. The count is capped by the numeric
                // filter.
                gridUpdates.DataSource = CTransactionUpdateHandler.Instance.GetTransactionUpdates(checkOnlyMine.Checked ? AppSetting.intUserID : (int?)null, (int)numericMaxCount.Value);
            }
            catch (Exception ex)
            {
                // The inner exception's message is shown when there is one. The grid keeps its
                // previous data, and LoadAccounts still runs below.
                MessageBox.Show(ex.InnerException?.Message ?? ex.Message, "Error LoadUpdates", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LoadAccounts();
        }

        /// <summary>
        /// The accounts of the selected update with the balance each would have after its undo.
        /// </summary>
        private void LoadAccounts()
        {
            CTransactionUpdate update = SelectedUpdate();
            List<InfoGridItem> accounts = new List<InfoGridItem>();
            if (update != null)
            {
                try
                {
                    // One item per detail row. BalanceAfterUndo is Balance minus Sum; for example,
                    // a balance of 1,000.00 with an update sum of 250.00 gives 750.00.
                    accounts = CTransactionUpdateHandler.Instance.GetUpdateDetails(new List<int> { update.UpdateID }).Select(d => new InfoGridItem
                    {
                        Entity = d.EntityName,
                        ReconGroup = d.ReconGroupName,
                        AccountID = d.AccountID,
                        AccountName = d.Account,
                        CurrentBalance = d.Balance,
                        Sum = d.Sum,
                        BalanceAfterUndo = d.Balance - d.Sum,
                        AccountType = d.AccountType
                    }).ToList();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.InnerException?.Message ?? ex.Message, "Error LoadAccounts", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // An empty list when no update is selected or the query failed, so the grid clears
            // instead of showing the previous update's accounts.
            gridAccounts.DataSource = accounts;
            SetButtons();
        }

        /// <summary>
        /// Undo is for profiles that may undo updates, limited to the user's own imports when the
        /// profile says so.
        /// </summary>
        private void SetButtons()
        {
            CTransactionUpdate update = SelectedUpdate();
            var permission = AppSetting.userCredentials?.ProfilePermission;
            // Example: a profile limited to its own imports, with an update whose UserID differs
            // from intUserID, gets false, and both undo buttons stay disabled.
            bool boolMayUndo = update != null && permission != null && permission.HandleUndoUpdateBalance
                && (!permission.HandleUndoUpdateBalanceOnlyForTheirOwnImports || update.UserID == AppSetting.intUserID);
            buttonUndoUpdate.Enabled = boolMayUndo;
            // Short-circuiting on boolMayUndo guarantees update and permission are non-null before
            // they are read.
            buttonUndoReconciled.Enabled = boolMayUndo && update.IsReconciled && permission.HandleUndoReconciled;
            // Browse needs a current account row as well as an update.
            buttonBrowse.Enabled = gridAccounts.CurrentRow != null;
        }

        private void Browse()
        {
            CTransactionUpdate update = SelectedUpdate();
            InfoGridItem account = gridAccounts.CurrentRow?.DataBoundItem as InfoGridItem;
            if (update == null || account == null)
            {
                return;
            }
            // Browsing from this form always shows the update's own rows, not the excluded ones.
            boolFBrowseExcluded = false;
            new FBrowseImported(update.UpdateID.ToString(), account.AccountID.ToString()).ShowDialog(this);
        }

        private void buttonUndoUpdate_Click(object sender, EventArgs e)
        {
            // The button is enabled only when SetButtons found a selected update, so update is not
            // null here.
            CTransactionUpdate update = SelectedUpdate();
            // The message lists each account's current and after-undo balance. The cast holds
            // because LoadAccounts always assigns a List<InfoGridItem>.
            string strText = AppSetting.resourceManager.GetString("FImportedTrans_MB_Text_UndoUpdate") + "\r\n\r\n" + update.ImportName + " " + update.FileName + ", " + update.UpdateDate + "\r\n"
                + string.Join("\r\n", ((List<InfoGridItem>)gridAccounts.DataSource).Select(a => a.AccountName + ": " + a.CurrentBalance.ToString("N2") + " -> " + a.BalanceAfterUndo.ToString("N2")));
            if (update.IsReconciled)
            {
                // An extra warning is added when the update's rows are in reconciliations.
                strText += "\r\n\r\n" + AppSetting.resourceManager.GetString("FImportedTrans_MB_Text_UndoUpdateReconciled");
            }
            if (MessageBox.Show(strText, AppSetting.resourceManager.GetString("FImportedTrans_MB_Header_Undo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            Cursor = Cursors.WaitCursor;
            CTransactionUpdateHandler.Instance.UndoUpdateID(update.UpdateID);
            Cursor = Cursors.Default;
            // A full undo counts as done when the update can no longer be read back.
            ReportUndo(CTransactionUpdateHandler.Instance.GetTransactionUpdateFromSingleUpdateID(update.UpdateID) == null);
        }

        private void buttonUndoReconciled_Click(object sender, EventArgs e)
        {
            CTransactionUpdate update = SelectedUpdate();
            if (MessageBox.Show(AppSetting.resourceManager.GetString("FImportedTrans_MB_Text_UndoReconciled") + "\r\n\r\n" + update.ImportName + " " + update.FileName + ", " + update.UpdateDate,
                AppSetting.resourceManager.GetString("FImportedTrans_MB_Header_Undo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            Cursor = Cursors.WaitCursor;
            CTransactionUpdateHandler.Instance.UndoReconciledUpdate(update.UpdateID);
            Cursor = Cursors.Default;
            // Undoing only the reconciliations keeps the update. It counts as done when the
            // re-read update is no longer flagged as reconciled.
            ReportUndo(!CTransactionUpdateHandler.Instance.GetTransactionUpdateFromSingleUpdateID(update.UpdateID).IsReconciled);
        }

        /// <summary>
        /// The handler swallows undo errors, so the result is read back from the database.
        /// </summary>
        private void ReportUndo(bool boolDone)
        {
            // A failure gets its own message, because the handler does not report it.
            if (!boolDone)
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FImportedTrans_MB_Text_UndoFailed"), AppSetting.resourceManager.GetString("FImportedTrans_MB_Header_Undo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The list reloads in both cases, so the grid shows the state read back from the
            // database.
            LoadUpdates();
        }
    }
}
