/*
 * Manages the transaction grid of the open-transactions form: it loads a group's open or
 * reconciled transactions, builds columns from the group's stored column settings, applies click
 * filters, and keeps the checkmarks in the RSelect column in step with totals.
 * LoadOpenTransactions hands loading to a background worker, while LoadReconTransactions fills the
 * grid directly and then runs UpdateColumnSettings; ApplyColumnSettings builds on
 * UpdateColumnSettings to set visibility and sorting. SummarizeSelectedAmount turns the current
 * marks into counts, sums, button states and the per-account table dtGridInfo, and checkAll and
 * RestoreSelectedTransaction call it after changing marks. Form fields carry state between these
 * methods: the selection counters, the checked and focused TransIDs, and the filterColumns and
 * editColumns lists. Most steps also act on the split child view when the grid is split.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvvaFen.GUI;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using EvvaFen.BusinessLogic;

namespace EvvaFen
{
    public partial class FOpenTrans : System.Windows.Forms.Form
    {
        /// <summary>
        /// In order to keep checkmarks and selections we must store it before doing any dataSource operations.
        /// </summary>
        private void RestoreSelectedTransaction()
        {
            // When storage is not local, the checked TransIDs are read from COpenTransHandler for
            // the current group and replace whatever checkedRows held; otherwise the list already
            // in the field is reused.
            if (!storeLocal)
            {
                checkedRows = COpenTransHandler.Instance.ReadCheckedTransactions(reconGroupId);
            }
            if (checkedRows != null && checkedRows.Count > 0)
            {
                // Rows whose TransID is in the list are marked, and rows not in it keep their
                // current RSelect value because nothing is cleared here. Totals are then
                // recomputed so the per-account grid and the buttons match the restored marks.
                DataTable dtTransactions = dataGrid.DataSource as DataTable;
                foreach (DataRow row in dtTransactions.Rows)
                {
                    if (checkedRows.Contains(Convert.ToInt64(row["TransID"])))
                    {
                        row["RSelect"] = true;
                    }
                }
                SummarizeSelectedAmount();
            }
            else
            {
                // With nothing checked, the per-account summary is emptied directly rather than
                // recomputed.
                dtGridInfo.Rows.Clear();
            }
            if (!storeLocal)
            {
                // Item1 is the focused TransID for the main view and Item2 the one for the split
                // child view.
                Tuple<long, long> selectedTx = COpenTransHandler.Instance.ReadSelectedTransaction(reconGroupId);
                selectedTransactionID = selectedTx.Item1;
                selectedTransactionID2 = selectedTx.Item2;
            }
            // found1 tells the split-view search below whether the main view already took the
            // first ID, so that search can fall back to it.
            bool found1 = false;
            // Restore selected row context
            if (selectedTransactionID != 0)
            {
                // The loop index is used as the row handle. A match clears other selections so
                // only the restored row stays selected, and the first match ends the search; a
                // zero ID skips the search and leaves focus where the grid put it.
                for (int i = 0; i < dataView.DataRowCount; i++)
                {
                    if (Convert.ToInt64((dataView.GetRow(i) as DataRowView)["TransID"]) == selectedTransactionID)
                    {
                        dataView.ClearSelection();
                        dataView.FocusedRowHandle = i;
                        dataView.SelectRow(i);
                        found1 = true;
                        break;
                    }
                }
            }
            NiceScrollUp(dataView);

            if (IsGridSplitted)
            {
                GridView dataView2 = gridSplitContainer1.SplitChildView as GridView;

                // Restore selected row context
                if (selectedTransactionID2 != 0 || !found1)
                {
                    // The second view is searched when it has its own saved ID or when the main
                    // view did not contain the first one. In that case the first ID may be focused
                    // here instead, so a transaction filtered out of the main view can still be
                    // shown in the split view; whichever match comes first ends the loop.
                    for (int i = 0; i < dataView2.DataRowCount; i++)
                    {
                        DataRowView row = dataView2.GetRow(i) as DataRowView;
                        if (Convert.ToInt64(row["TransID"]) == selectedTransactionID2)
                        {
                            dataView2.ClearSelection();
                            dataView2.FocusedRowHandle = i;
                            dataView2.SelectRow(i);
                            break;
                        }
                        if (!found1 && Convert.ToInt64(row["TransID"]) == selectedTransactionID)
                        {
                            dataView2.ClearSelection();
                            dataView2.FocusedRowHandle = i;
                            dataView2.SelectRow(i);
                            break;
                        }

                    }
                    NiceScrollUp(dataView2);
                }
            }
            UpdateSelectedLables();
        }

        /// <summary>
        /// A database null counts as unchecked, so rows whose RSelect was never set read as false;
        /// other values go through Convert.ToBoolean.
        /// </summary>
        private bool convertDBValueToBoolean(object dbBoolean)
        {
            if (dbBoolean == DBNull.Value)
            {
                return false;
            }
            return Convert.ToBoolean(dbBoolean);
        }

        /// <summary>
        /// Sets RSelect on every data row under a group row, recursing into nested groups. With
        /// select null, the value is the inverse of the first data row's current mark, and that
        /// value is passed on and returned through the recursion so the whole group is toggled as
        /// one: marks true, false become false, false. The value applied is returned to the caller.
        /// </summary>
        private bool SelectAllGroupedItems(GridView view, int groupRowHandle, bool? select)
        {
            for (int i = 0; i < view.GetChildRowCount(groupRowHandle); i++)
            {
                if (view.IsGroupRow(view.GetChildRowHandle(groupRowHandle, i)))
                {
                    select = SelectAllGroupedItems(view, view.GetChildRowHandle(groupRowHandle, i), select);
                }
                else
                {
                    DataRowView row = (view.GetRow(view.GetChildRowHandle(groupRowHandle, i)) as DataRowView);
                    if (!select.HasValue)
                    {
                        // Only the first data row decides; once select has a value, later rows are
                        // overwritten with it whatever their own state.
                        select = !convertDBValueToBoolean(row["RSelect"]);
                    }
                    (view.GetRow(view.GetChildRowHandle(groupRowHandle, i)) as DataRowView).Row["RSelect"] = select;
                }
            }
            return (bool)select;
        }

        /// <summary>
        /// Rebuilds the split view in the requested synchronization mode.
        /// StoreSelectedTransaction(false) is called before the split view is torn down, and layout
        /// stays suspended around the switch so the grid is not redrawn halfway.
        /// </summary>
        private void SynchronizeSplittedViews(bool synchronize)
        {
            gridSplitContainer1.SuspendLayout();
            StoreSelectedTransaction(false);
            // Both branches hide the split view, change SynchronizeViews and show it again, so the
            // flag is never changed while a split view is on screen.
            if (synchronize)
            {
                gridSplitContainer1.HideSplitView(); // hide the unsync split view avoid releated crash
                gridSplitContainer1.SynchronizeViews = DevExpress.Utils.DefaultBoolean.True;
                gridSplitContainer1.ShowSplitView(); // show the sync split view
            }
            else
            {
                gridSplitContainer1.HideSplitView(); // hide the sync split view avoid releated crash
                gridSplitContainer1.SynchronizeViews = DevExpress.Utils.DefaultBoolean.False;
                gridSplitContainer1.ShowSplitView(); // show the unsync split view
            }
            // Both views are refreshed so each re-reads its rows under the new mode before layout
            // resumes.
            gridSplitContainer1.View.RefreshData();
            gridSplitContainer1.SplitChildView.RefreshData();
            gridSplitContainer1.ResumeLayout();
        }

        /// <summary>
        /// Starts an asynchronous load of a group's open transactions. Each call takes a new
        /// request number from LoadOpenTransactionsCount. While an earlier load still runs, the
        /// call pumps messages, which can let a newer call run and raise the counter, and the older
        /// call then gives up. For example, call A gets 5 and waits, call B gets 6 and starts the
        /// worker, and when A resumes it sees 6, not 5, and returns.
        /// </summary>
        private void LoadOpenTransactions(int ReconGroup)
        {
            int thisRequest = ++LoadOpenTransactionsCount; // increment by 1 and store it
            reconGroupId = ReconGroup;
            // Mode and selection state are reset for the new group before loading; Reconcile and
            // Undo stay disabled until SummarizeSelectedAmount or checkAll enables them.
            ShowRecociled = false;
            tsbtnReconcile.Enabled = false;
            tsbtnUndoReconcile.Enabled = false;
            iSelectCount = 0;
            dSelectAmount = 0;
            AppSetting.intSelectedReconGroup = ReconGroup;
            // The worker argument is packed by position: group, request number and, added below,
            // the progress dialog.
            List<object> workerParameterList = new List<object>();
            workerParameterList.Add(ReconGroup);
            workerParameterList.Add(thisRequest);

            tsbtnExportToAccount.Visible = CAppFunctions.CheckExportToAccountIDIsEnable(ReconGroup);
            
            while (loadTransactionsWorker.IsBusy)
            {
                Application.DoEvents();
            } // wait for probably running previous LoadOpenTransaction running
            if (thisRequest != LoadOpenTransactionsCount)
            {
                return; // Someone has already fired another request, give up with this
            }
            // We must show up the FUpdateDialog before we start the loadTransactionsWorker, or else we may loose the loadTransactionsWorker_RunWorkerCompleted event!
            updateDialog = new EvvaFen.GUI.FUpdateDialog(AppSetting.resourceManager.GetString("FOpenTrans_loadTrans"), FUpdateDialog.UpdateDialogTypes.Loading);
            updateDialog.Show(this); // Dialog to block user input during update of the grid

            // The dialog joins the argument list so the worker receives the same instance that
            // blocks user input.
            workerParameterList.Add(updateDialog);
            loadTransactionsWorker.RunWorkerAsync(workerParameterList);
            Application.DoEvents();  // Neccesary for the showing up of FUpdateDialog here!
        }

        /// <summary>
        /// Loads reconciled transactions synchronously. LoadReconDate is called with the date combo
        /// first, and the date text is read from that combo afterwards to pick the rows.
        /// </summary>
        private void LoadReconTransactions(int ReconGroup)
        {
            CReconcileGrid.LoadReconDate(tscbReconDate, ReconGroupId);
            CReconcileGrid reconGrid = new CReconcileGrid();
            DataTable dtReconTrans = reconGrid.LoadReconGroupTransReconciled(ReconGroupId, tscbReconDate.Text);
            AppSetting.intSelectedReconGroup = ReconGroup;
            iSelectCount = 0;
            iRowCount = dtReconTrans.Rows.Count;
            // An empty result disables the check and filter buttons. The recon date controls are
            // only ever made visible here, never hidden, so after an empty load they keep their
            // earlier state.
            if (dtReconTrans.Rows.Count == 0)
            {
                tsbtnCheckAll.Enabled = false;
                tsbtnUncheckAll.Enabled = false;
                tsbtnFilter.Enabled = false;
            }
            else
            {
                tsbtnCheckAll.Enabled = true;
                tsbtnUncheckAll.Enabled = true;
                tsbtnFilter.Enabled = true;
                tslblReconDateTitle.Visible = true;
                tscbReconDate.Visible = true;
            }
            toolStripLabel2.Text = AppSetting.resourceManager.GetString("FMain_toolStripLabel2_Recon");
            tsbtnReconcile.Visible = false;
            tsbtnReconcile.Enabled = false;
            // Undo is shown only for profiles with HandleUndoReconciled and starts disabled;
            // checking rows through checkAll enables it again.
            tsbtnUndoReconcile.Visible = AppSetting.userCredentials.ProfilePermission.HandleUndoReconciled;
            tsbtnUndoReconcile.Enabled = false;
            iSelectCount = 0;
            dSelectAmount = 0;
            // Clear grid text and filters
            dtGridInfo.Rows.Clear();
            // The filter is cleared before the data source is swapped, so a filter from the
            // previous table is not carried onto the new one. Column settings are applied after
            // the swap so they act on the new table's columns.
            dataView.ActiveFilterString = "";
            dataGrid.DataSource = dtReconTrans;
            UpdateColumnSettings(false);
            UpdateGridInfo();
            SetupUserRights();  // Måste komma sist, eftersom viss tidigare funktionalitet måste överskuggas av rättigheterna
        }

        /// <summary>
        /// Filters or removes the filter on for selected cells in the grid.
        /// </summary>
        private bool SetColumnFilter(GridColumn column, object cellValue, GridColumn dateColumn, object rowDateCell)
        {
            // Check if settings for column filtersettings exist
            DataTable dtColFilter = (new CReconcileGrid()).GetFilterSettings(reconGroupId, column.FieldName);
            // A non-null settings table is read from its first row only. When its ResetTrans flag
            // is set, checkAll(false) clears the marks before the filter narrows the rows.
            if (dtColFilter != null && dtColFilter.Columns.Contains("ResetTrans") && dtColFilter.Rows[0]["ResetTrans"] != DBNull.Value && Convert.ToBoolean(dtColFilter.Rows[0]["ResetTrans"])) 
            {
                // The option to reset transactions is activated -> clear all marked transactions
                checkAll(false);
            }
            // Called after the optional reset and before the filter changes which rows are shown.
            StoreSelectedTransaction(true);

            string filter = "";
            // For date columns, a null cell filters on "is null". ReconDate compares the full time
            // down to five fractional digits of a second, and other date columns compare only the
            // yyyy-MM-dd part.
            if (column.ColumnType == typeof(DateTime))
            {
                if (cellValue == DBNull.Value)
                {
                    filter = string.Format("[{0}] is null", column.FieldName);
                }
                else if (column.FieldName == "ReconDate")
                {
                    filter = string.Format("[{0}] = #{1}#", column.FieldName, Convert.ToDateTime(cellValue).ToString("yyyy-MM-dd HH:mm:ss.fffff"));
                }
                else
                {
                    filter = string.Format("[{0}] = #{1}#", column.FieldName, Convert.ToDateTime(cellValue).ToString("yyyy-MM-dd"));
                }
            }
            else if (column.FieldName == "RSelect")
            {
                // RSelect filters on the boolean's text, True or False.
                filter = string.Format("[{0}] = {1}", column.FieldName, Convert.ToBoolean(cellValue));
            }
            else
            {
                // For a Daily column, the row's date column gets its own filter for that row's
                // day, so the result is limited to one day on top of the column filter.
                if (dtColFilter != null && Convert.ToBoolean(dtColFilter.Rows[0]["Daily"]))
                {
                    // Filter is daily -> Set a specific date cell in the particular row as daily filter
                    string dateFilter = string.Format("[{0}] = #{1}#", dateColumn.FieldName, Convert.ToDateTime(rowDateCell).ToString("yyyy-MM-dd"));
                    dateColumn.FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(dateFilter);
                }
                // Without settings, or with UseFilterPos off, the filter is an exact match on the
                // cell.
                if (dtColFilter == null || !Convert.ToBoolean(dtColFilter.Rows[0]["UseFilterPos"]))
                {
                    if (cellValue == DBNull.Value)
                    {
                        filter = string.Format("[{0}] Is Null", column.FieldName);
                    }
                    else if (column.FieldName == "Amount" || column.FieldName == "Amount2")
                    {
                        // Amounts match both signs: a cell of -12.50 gives "[Amount] = '12.50' Or
                        // [Amount] = '-12.50'", so an amount and its opposite show together.
                        decimal amount = Math.Abs(Convert.ToDecimal(cellValue));
                        filter = string.Format("[{0}] = '{1}' Or [{0}] = '{2}'", column.FieldName, (amount), amount * -1);
                    }
                    else
                    {
                        // Single quotes are doubled for the filter syntax, so it's becomes
                        // 'it''s'.
                        filter = string.Format("[{0}] = '{1}'", column.FieldName, cellValue.ToString().Replace("'", "''"));
                    }
                }
                else if (Convert.ToBoolean(dtColFilter.Rows[0]["UseStartPos"])) // Start positions used
                {
                    // Retrieve filter start position from database table
                    int iStartPos = Convert.ToInt32(dtColFilter.Rows[0]["StartPos"]);
                    // Matches a prefix of the first StartPos characters, or the whole text if it
                    // is shorter: StartPos 4 with ABC123 gives StartsWith([col], 'ABC1'). A null
                    // cell leaves the filter empty.
                    if (cellValue != DBNull.Value)
                    {
                        filter = string.Format("StartsWith([{0}], '{1}')",
                            column.FieldName, cellValue.ToString().Substring(0, Math.Min(iStartPos, cellValue.ToString().Length)).Replace("'", "''"));
                    }
                }
                else if (Convert.ToBoolean(dtColFilter.Rows[0]["UseEndPos"])) // End positions used
                {
                    // Retrieve filter end position from database table
                    int iEndPos = Convert.ToInt32(dtColFilter.Rows[0]["EndPos"]);
                    if (cellValue != DBNull.Value)
                    {
                        // Matches a suffix of the last EndPos characters, and Math.Max keeps the
                        // start at 0 for shorter text: EndPos 2 with ABC123 gives '23', and EndPos
                        // 9 gives the whole text. If UseFilterPos is on but neither the start nor
                        // the end flag is set, the filter stays empty.
                        string cellAsString = cellValue.ToString();
                        filter = string.Format("EndsWith([{0}], '{1}')",
                            column.FieldName, cellAsString.Substring(Math.Max(cellAsString.Length - iEndPos, 0)).Replace("'", "''"));
                    }
                }
            }
            // Clicking the same value twice toggles the filter. An identical filter string removes
            // the column filter, and for Daily columns also the date filter set with it; a
            // different string replaces the current one.
            if (column.FilterInfo.FilterString == filter)
            {
                column.FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo();
                if (dtColFilter != null && Convert.ToBoolean(dtColFilter.Rows[0]["Daily"]))
                {
                    dateColumn.FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo();
                }
            }
            else
            {
                column.FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(filter);
            }
            // The result is true on every path that returns.
            return true;
        }

        // Generates columns based on the settings in the database
        private void UpdateColumnSettings(bool turnOffFilter)
        {
            // filterColumns and editColumns are rebuilt from scratch on each call, so they hold
            // only columns named in the current settings.
            CColumnSettings[] columnSettings = CReconcileGrid.GetColumnSettings(ReconGroupId);
            filterColumns = new List<string>();
            editColumns = new List<string>();
            dataView.BeginUpdate();
            try
            {
                foreach (CColumnSettings col in columnSettings)
                {
                    GridColumn gridColumn = null;
                    // The last column with a matching FieldName wins. A setting that has no column
                    // gets a new column, bound by FieldName, added to the view.
                    foreach (GridColumn gc in dataView.Columns)
                    {
                        if (gc.FieldName == col.ColumnName)
                        {
                            gridColumn = gc;
                        }
                    }
                    if (gridColumn == null)
                    {
                        // Column not found, add it
                        gridColumn = dataView.Columns.Add();
                        gridColumn.FieldName = col.ColumnName;
                    }
                    // Call this first so it can be overridden by subsequent settings
                    if (gridColumn.ColumnEdit == repositoryItemHyperLinkEdit)
                    {
                        gridColumn.ColumnEdit = null;
                    }
                    // RSelect uses a localized caption; every other column takes its caption from
                    // the settings.
                    if (gridColumn.FieldName == "RSelect")
                    {
                        gridColumn.Caption = AppSetting.resourceManager.GetString("FOpenTrans_RSelect_caption");
                    }
                    else
                    {
                        gridColumn.Caption = col.GridColumnName;
                    }

                    // In reconciled mode, only the RSelect checkbox stays editable.
                    if (ShowRecociled)
                    {
                        // Allow edit for RSelect field only
                        if (gridColumn.FieldName == "RSelect")
                        {
                            gridColumn.OptionsColumn.AllowEdit = true;
                        }
                        else
                        {
                            gridColumn.OptionsColumn.AllowEdit = false;
                        }
                    }
                    else
                    {
                        // Flag is editable even when the settings do not mark it so. Without
                        // HandleUpdateCells permission, every column except RSelect is locked, and
                        // RSelect keeps the value its settings give. editColumns is filled from
                        // the settings regardless of that permission.
                        gridColumn.OptionsColumn.AllowEdit = (col.IsEditable || gridColumn.FieldName == "Flag");
                        if (!AppSetting.userCredentials.ProfilePermission.HandleUpdateCells && gridColumn.FieldName != "RSelect")
                        {
                            gridColumn.OptionsColumn.AllowEdit = false;
                        }
                        if (col.IsEditable || gridColumn.FieldName == "Flag")
                        {
                            editColumns.Add(gridColumn.FieldName);
                        }
                        // Editable unbound string columns get the memo editor.
                        if (col.IsEditable && gridColumn.UnboundType == DevExpress.Data.UnboundColumnType.String)
                        {
                            gridColumn.ColumnEdit = repositoryItemMemoEdit1;
                        }
                    }

                    // Filter columns get the hyperlink editor and AllowEdit true, which overrides
                    // the locks above so the cell can be clicked, while ReadOnly keeps
                    // non-editable columns from being changed. When turnOffFilter is true this
                    // step is skipped, and the hyperlink removed earlier stays off.
                    if (col.IsFiltered && !turnOffFilter)
                    {
                        gridColumn.ColumnEdit = repositoryItemHyperLinkEdit;
                        gridColumn.OptionsColumn.AllowEdit = true;
                        filterColumns.Add(gridColumn.FieldName);
                        gridColumn.OptionsColumn.ReadOnly = !col.IsEditable;
                    }
                }
                // Amount, Amount2 and internalField use the Custom sort mode, so their order comes
                // from the view's custom sort handling rather than from plain value comparison.
                if (dataView.Columns.ColumnByFieldName("Amount") != null)
                    dataView.Columns.ColumnByFieldName("Amount").SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                if (dataView.Columns.ColumnByFieldName("Amount2") != null)
                    dataView.Columns.ColumnByFieldName("Amount2").SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                if (dataView.Columns.ColumnByFieldName("internalField") != null)
                    dataView.Columns.ColumnByFieldName("internalField").SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;

                // With the checkbox on, ReconID, ReconDate, UserName and colReconRuleID are
                // expected to exist in the view. colReconRuleID is moved to the end, because an
                // index equal to the visible count places a column last.
                if (chkbShowReconciled.Checked)
                {
                    dataView.Columns.ColumnByFieldName("ReconID").Visible = true;
                    dataView.Columns.ColumnByFieldName("ReconDate").Visible = true;
                    dataView.Columns.ColumnByFieldName("UserName").Visible = true;
                    dataView.Columns.ColumnByName("colReconRuleID").Visible = true;
                    dataView.Columns.ColumnByName("colReconRuleID").VisibleIndex = dataView.VisibleColumns.Count;
                }
                else
                {
                    dataView.Columns.ColumnByFieldName("ReconID").Visible = false;
                    dataView.Columns.ColumnByFieldName("ReconDate").Visible = false;
                    dataView.Columns.ColumnByFieldName("UserName").Visible = false;
                    if (dataView.Columns.ColumnByName("colReconRuleID") != null)
                    {
                        dataView.Columns.ColumnByName("colReconRuleID").Visible = false;
                    }
                }
            }
            finally
            {
                // EndUpdate runs in finally so the view leaves batch mode even if a step throws.
                dataView.EndUpdate();
            }

        }

        /// <summary>
        /// Moves each visible column to the position stored in its setting's Order, and hidden
        /// columns are left as they are. Nothing is added here, so each setting's column must
        /// already be in the view. Settings are applied in array order, so a later move can shift
        /// columns placed earlier.
        /// </summary>
        private void ApplyColumnOrderFromColumnSettings()
        {
            CColumnSettings[] columnSettings = CReconcileGrid.GetColumnSettings(ReconGroupId);
            dataView.BeginUpdate();
            try
            {
                foreach (CColumnSettings col in columnSettings)
                {
                    GridColumn gridColumn = null;
                    foreach (GridColumn gc in dataView.Columns)
                    {
                        if (gc.FieldName == col.ColumnName)
                        {
                            gridColumn = gc;
                        }
                    }
                    if (gridColumn.Visible && gridColumn.VisibleIndex != col.Order)
                    {
                        gridColumn.VisibleIndex = col.Order;
                    }
                }
            }
            finally
            {
                dataView.EndUpdate();
            }

        }

        /// <summary>
        /// Refreshes editors and permissions through UpdateColumnSettings first, then sets
        /// visibility and sorting from the same settings.
        /// </summary>
        private void ApplyColumnSettings()
        {
            // Update the columns if they have been altered in the database
            UpdateColumnSettings(false);
            CColumnSettings[] columnSettings = CReconcileGrid.GetColumnSettings(ReconGroupId);

            dataView.BeginUpdate();
            try
            {
                foreach (CColumnSettings col in columnSettings)
                {
                    GridColumn gridColumn = null;
                    foreach (GridColumn gc in dataView.Columns)
                    {
                        if (gc.FieldName == col.ColumnName)
                        {
                            gridColumn = gc;
                        }
                    }
                    if (gridColumn == null)
                    {
                        // Column not found, add it
                        gridColumn = dataView.Columns.Add();
                        gridColumn.FieldName = col.ColumnName;
                    }
                    // Recon columns follow chkbShowReconciled instead of their own ShowColumn
                    // setting.
                    if (!chkbShowReconciled.Checked && (gridColumn.FieldName == "ReconID" || gridColumn.FieldName == "ReconDate" || gridColumn.FieldName == "UserName" || gridColumn.FieldName == "ReconRuleID" || gridColumn.Name == "colReconRuleID"))
                    {
                        gridColumn.Visible = false;
                    }
                    else if (chkbShowReconciled.Checked && (gridColumn.FieldName == "ReconID" || gridColumn.FieldName == "ReconDate" || gridColumn.FieldName == "UserName" || gridColumn.FieldName == "ReconRuleID" || gridColumn.Name == "colReconRuleID"))
                    {
                        gridColumn.Visible = true;
                    }
                    else
                    {
                        gridColumn.Visible = col.ShowColumn;
                        // Hidden columns whose names start with Extra are also kept out of the
                        // customization form, so users cannot bring them back; all other columns
                        // stay listed there.
                        if (gridColumn.FieldName.StartsWith("Extra") && !col.ShowColumn)
                        {
                            gridColumn.OptionsColumn.ShowInCustomizationForm = false;
                        }
                        else
                        {
                            gridColumn.OptionsColumn.ShowInCustomizationForm = true;
                        }
                    }

                    // Amount gets an ascending sort, and every other column named in the settings
                    // loses its sort.
                    if (gridColumn.FieldName == "Amount")
                    {
                        gridColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                    }
                    else
                    {
                        gridColumn.SortOrder = DevExpress.Data.ColumnSortOrder.None;
                    }
                }
                // Columns in the view that no setting names are hidden, except colReconRuleID in
                // reconciled mode.
                foreach (GridColumn gc in dataView.Columns)
                {
                    bool foundInMyColumnSetting = false;
                    if (ShowRecociled && gc.Name == "colReconRuleID")
                    {
                        // Don't hide temporary columns
                    }
                    else
                    {
                        foreach (CColumnSettings col in columnSettings)
                        {
                            if (gc.FieldName == col.ColumnName)
                            {
                                foundInMyColumnSetting = true;
                                break;
                            }
                        }
                        if (!foundInMyColumnSetting)
                        {
                            gc.Visible = false;
                        }
                    }
                }
                // colReconRuleID is moved last after the visibility changes, so its index counts
                // the final set of visible columns.
                if (ShowRecociled)
                {
                    dataView.Columns.ColumnByName("colReconRuleID").VisibleIndex = dataView.VisibleColumns.Count;
                }
            }
            finally
            {
                dataView.EndUpdate();
            }

        }

        /// <summary>
        /// Checks or unchecks transactions in the grid matching the specified reconId.
        /// </summary>
        private void CheckReconId(long reconID, bool check)
        {
            // Works on the whole DataTable, including rows the view filters out, and expects a
            // ReconID value in every row for Convert.ToInt64. Totals are not recomputed here.
            DataTable dtTransactions = dataGrid.DataSource as DataTable;
            foreach (DataRow row in dtTransactions.Rows)
            {
                if (Convert.ToInt64(row["ReconID"]) == reconID)
                {
                    row["RSelect"] = check;
                }
            }
        }

        /// <summary>
        /// Summarize checked transaction amounts.
        /// </summary>
        private void SummarizeSelectedAmount()
        {
            // All totals are rebuilt from the table rather than adjusted, so the method can run
            // after any change to the marks.
            iSelectCount = 0;
            iSelectCountSplit = 0;
            dSelectAmount = 0;
            dSelectAmount2 = 0;

            // Per-account rows are keyed by the Account text. They are created from dtGridInfo's
            // schema but only added to it after the table is cleared at the end.
            Dictionary<String, DataRow> ihmssum = new Dictionary<string, DataRow>();

            DataTable tempHuvTable = (dataGrid.DataSource as DataTable);

            // iRowCount is the table's row count, with deleted rows included.
            iRowCount = tempHuvTable.Rows.Count;
            foreach (DataRow row in tempHuvTable.Rows)
            {

                if (row.RowState != DataRowState.Deleted) // Needed, since the DataTable is probably manipulated in memory after last save
                {
                    if (row["RSelect"] != DBNull.Value && Convert.ToBoolean(row["RSelect"]))
                    {
                        iSelectCount++;
                        // Rows with AccountType 2 are also counted separately in
                        // iSelectCountSplit.
                        if (Convert.ToByte(row["AccountType"]) == 2)
                        {
                            iSelectCountSplit++;
                        }
                        // A null Amount2 is skipped, while Amount is expected to hold a value; the
                        // per-account sums use Amount only.
                        dSelectAmount += Convert.ToDecimal(row["Amount"]);
                        if (row["Amount2"] != DBNull.Value)
                        {
                            dSelectAmount2 += Convert.ToDecimal(row["Amount2"]);
                        }

                        DataRow dr;
                        if (ihmssum.TryGetValue(Convert.ToString(row["Account"]), out dr))
                        {
                            dr["Count"] = Convert.ToInt32(dr["Count"]) + 1;
                            dr["Sum"] = Convert.ToDecimal(dr["Sum"]) + Convert.ToDecimal(row["Amount"]);
                        }
                        else
                        {
                            dr = dtGridInfo.NewRow();
                            dr["SumAccount"] = Convert.ToString(row["Account"]);
                            dr["Count"] = 1;
                            dr["Sum"] = Convert.ToDecimal(row["Amount"]);

                            ihmssum.Add(Convert.ToString(row["Account"]), dr);
                        }
                    }
                }
            }

            // Reconcile needs at least two marked rows whose Amount sum lies within plus or minus
            // deviationLimit: with a limit of 0.50, marks of 100.00 and -99.60 sum to 0.40 and
            // enable it. An exact zero also starts the blink timer and disables Suggestion; a
            // nonzero sum in range, or at least one mark out of range, enables Suggestion.
            if (iSelectCount > 1 && dSelectAmount >= (deviationLimit * -1) && dSelectAmount <= deviationLimit)
            {
                tsbtnReconcile.Enabled = true;
                if (dSelectAmount == 0)
                {
                    reconcileBlinkTimer.Start();
                    tsbtnSuggestion.Enabled = false;
                }
                else
                {
                    tsbtnSuggestion.Enabled = true;
                }
            }
            else
            {
                tsbtnReconcile.Enabled = false;
                if (iSelectCount >= 1)
                {
                    tsbtnSuggestion.Enabled = true;
                }
                else
                {
                    tsbtnSuggestion.Enabled = false;
                }
            }

            // Disable undoReconcile if nothing selected
            if (iSelectCount <= 1)
            {
                // Undo needs more than one mark. This step only disables it, and checkAll can
                // enable it again afterwards.
                tsbtnUndoReconcile.Enabled = false;
            }

            fGridInfo.MarkedCount = iSelectCount;
            fGridInfo.MarkedSum = dSelectAmount;
            fGridInfo.RowCount = iRowCount;

            // Account rows are added in key order with the count appended to the label; for
            // example, account 1930 with three marks shows as "1930 (3)".
            dtGridInfo.Rows.Clear();
            foreach (KeyValuePair<string, DataRow> kvp in ihmssum.OrderBy(i => i.Key))
            {
                kvp.Value["SumAccount"] = kvp.Value["SumAccount"].ToString() + " (" + kvp.Value["Count"] + ")";
                dtGridInfo.Rows.Add(kvp.Value);
            }
            fGridInfo.ClearSelection();
            // The marked sum is published to AppSetting as the deviation.
            AppSetting.decDeviation = dSelectAmount;
        }

        /// <summary>
        /// Sets each row the view currently holds after filtering, in both split views, to the
        /// given mark.
        /// </summary>
        private void checkAll(bool check)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Closing the editor first ends any open cell edit before the rows are changed
            // underneath it.
            dataView.CloseEditor();
            List<long> reconIDs = new List<long>();
            for (int i = 0; i < dataView.DataRowCount; i++)
            {
                dataView.GetDataRow(i)["RSelect"] = check;
                if (ShowRecociled)
                {
                    // In reconciled mode, the ReconIDs of the changed rows are collected so whole
                    // reconciliations can be marked below.
                    reconIDs.Add(Convert.ToInt64(dataView.GetRowCellValue(i, "ReconID")));
                }
            }

            if (IsGridSplitted)
            {
                GridView dataView2 = gridSplitContainer1.SplitChildView as GridView;
                dataView2.CloseEditor();
                for (int i = 0; i < dataView2.DataRowCount; i++)
                {
                    dataView2.GetDataRow(i)["RSelect"] = check;
                    if (ShowRecociled)
                    {
                        reconIDs.Add(Convert.ToInt64(dataView2.GetRowCellValue(i, "ReconID")));
                    }
                }
            }
            if (ShowRecociled)
            {
                // Update the unbound, ui-hidden datatable
                foreach (DataRow row in (dataGrid.DataSource as DataTable).Rows)
                {
                    // Every table row sharing a collected ReconID gets the same mark, so a
                    // reconciliation is checked as a whole even when some of its rows are filtered
                    // out.
                    if (reconIDs.Contains(Convert.ToInt64(row["ReconID"])))
                    {
                        row["RSelect"] = check;
                    }
                }
            }
            SummarizeSelectedAmount(); // Hit them sums


            if (ShowRecociled)
            {
                // Reactivate the undo reconcile button that can unreconcile or reset the reconciles
                tsbtnUndoReconcile.Enabled = check;
            }
            Cursor.Current = Cursors.Default;

        }

        // Turns on and off word wrap in editors
        private void setWordWrap(bool wordWrap)
        {
            // Wrapping turns trimming off, and no wrap shows an ellipsis where the text is cut.
            repositoryItemMemoEdit1.Appearance.TextOptions.Trimming = wordWrap ? Trimming.None : Trimming.EllipsisCharacter;
            repositoryItemMemoEdit1.Appearance.TextOptions.WordWrap = wordWrap ? WordWrap.Wrap : WordWrap.NoWrap;
            repositoryItemHyperLinkEdit.Appearance.TextOptions.Trimming = wordWrap ? Trimming.None : Trimming.EllipsisCharacter;
            repositoryItemHyperLinkEdit.Appearance.TextOptions.WordWrap = wordWrap ? WordWrap.Wrap : WordWrap.NoWrap;
            repositoryItemHyperLinkEdit.AutoHeight = true; // so that the link can grow as well
            foreach (GridColumn gridColumn in dataView.Columns)
            {
                // Row auto height changes only if at least one string column exists, and only
                // string-typed columns get new cell text options.
                if (gridColumn.ColumnType == typeof(string))
                {
                    ((GridView)dataView).OptionsView.RowAutoHeight = wordWrap;

                    gridColumn.AppearanceCell.Options.UseTextOptions = wordWrap;
                    gridColumn.AppearanceCell.TextOptions.Trimming = wordWrap ? Trimming.None : Trimming.EllipsisCharacter;
                    gridColumn.AppearanceCell.TextOptions.WordWrap = wordWrap ? WordWrap.Wrap : WordWrap.NoWrap;
                }
            }
            if (IsGridSplitted)
            {
                // The split child view's string columns get the same cell options.
                foreach (GridColumn gridColumn in (gridSplitContainer1.SplitChildView as GridView).Columns)
                {
                    if (gridColumn.ColumnType == typeof(string))
                    {
                        ((GridView)dataView).OptionsView.RowAutoHeight = wordWrap;

                        gridColumn.AppearanceCell.Options.UseTextOptions = wordWrap;
                        gridColumn.AppearanceCell.TextOptions.Trimming = wordWrap ? Trimming.None : Trimming.EllipsisCharacter;
                        gridColumn.AppearanceCell.TextOptions.WordWrap = wordWrap ? WordWrap.Wrap : WordWrap.NoWrap;
                    }
                }
            }
        }
    }
}
