/*
 * Manages the transaction grid on this form: it toggles a split second view, saves and restores
 * grid layouts, fills the layout menu, handles keys and sorting, writes cell edits to the database
 * and pastes clipboard text into columns. A layout is captured as XML from the main view, plus the
 * split child view's XML and orientation when the grid is split. Restoring reads the XML back,
 * then rebuilds the split state, and the split must be shown before the child view's layout can be
 * restored. The fields gridLayoutInfo, boolSkipAutoScroll and cellValueChangedInProgress carry
 * state between these handlers. Edits flow from the grid's CellValueChanged event into
 * UpdateCellValues, which sends them to CReconcileGrid or CReconcile by transaction ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using Audit.Core;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using Newtonsoft.Json;
using NPOI.HPSF;
using NPOI.SS.Formula.Functions;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.Properties;
using DataColumnCollection = System.Data.DataColumnCollection;

namespace EvvaFen
{
    public partial class FOpenTrans : Form
    {
        /// <summary>
        /// Returns the grid to a single view and turns the split button back into a "split" action,
        /// with its icon showing the last orientation used. It also re-enables the two bank format
        /// rules that ShowSplitView turns off.
        /// </summary>
        private void HideSplitView()
        {
            gridSplitContainer1.HideSplitView();
            // IsGridHorizontalSplit still holds the orientation from the last ShowSplitView, so
            // the split button icon matches the split it would bring back.
            if (IsGridHorizontalSplit)
            {
                tsbtnSplit.Image = Resources.window_split_horizontal_16;
            }
            else
            {
                tsbtnSplit.Image = Resources.window_split_vertical_16;
            }

            tsbtnSplit.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplit1");
            tsbtnSplit.ToolTipText = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplitToolTip1");

            // The link and orientation buttons only mean something while two views are shown, so
            // they are hidden here and shown again in ShowSplitView.
            tsbtnLinkViews.Visible = false;
            tsbtnSplitOrientation.Visible = false;

            dataView.RefreshData();

            // The rules are looked up by name and may be absent from a restored layout, so each is
            // null-checked before it is enabled.
            if (dataView.FormatRules["FRuleBank"] != null)
            {
                dataView.FormatRules["FRuleBank"].Enabled = true;
            }

            if (dataView.FormatRules["FRuleNotBank"] != null)
            {
                dataView.FormatRules["FRuleNotBank"].Enabled = true;
            }
        }

        /// <summary>
        /// Shows the split view, with horizontal choosing the orientation. It records the choice in
        /// IsGridHorizontalSplit, which HideSplitView and GetGridLayout read later.
        /// </summary>
        private void ShowSplitView(bool horizontal)
        {
            IsGridHorizontalSplit = horizontal;
            AppSetting.boolGridSplitHorizontal = false;

            // The orientation button always shows the orientation not in use, so for a horizontal
            // split it offers the vertical icon and text.
            if (horizontal)
            {
                tsbtnSplitOrientation.Image = Resources.window_split_vertical_16;
                tsbtnSplitOrientation.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplitOrientation2");
            }
            else
            {
                tsbtnSplitOrientation.Image = Resources.window_split_horizontal_16;
                tsbtnSplitOrientation.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplitOrientation1");
            }

            gridSplitContainer1.ShowSplitView();

            tsbtnSplit.Image = Resources.window_single_16;
            tsbtnSplit.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplit2");
            tsbtnSplit.ToolTipText = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplitToolTip2");

            tsbtnLinkViews.Visible = true;
            tsbtnSplitOrientation.Visible = true;

            dataView.RefreshData();
            // Both views are refreshed because the child view only exists once ShowSplitView has
            // been called.
            gridSplitContainer1.SplitChildView.RefreshData();

            // The bank and non-bank highlight rules are disabled while split and switched back on
            // by HideSplitView.
            if (dataView.FormatRules["FRuleBank"] != null)
            {
                dataView.FormatRules["FRuleBank"].Enabled = false;
            }

            if (dataView.FormatRules["FRuleNotBank"] != null)
            {
                dataView.FormatRules["FRuleNotBank"].Enabled = false;
            }
        }

        /// <summary>
        /// Builds a savable layout object from the current grid state. Identity fields are copied
        /// only when a named layout is loaded, so after LoadStandardGridLayout sets gridLayoutInfo
        /// to null, the result keeps the default ID and name of a new CTransactionGridLayout.
        /// </summary>
        private CTransactionGridLayout GetGridLayout()
        {
            CTransactionGridLayout layout = new CTransactionGridLayout();

            if (gridLayoutInfo != null)
            {
                layout.ID = gridLayoutInfo.ID;
                layout.Name = gridLayoutInfo.Name;
                layout.IsGlobal = gridLayoutInfo.IsGlobal;
                layout.GlobalID = gridLayoutInfo.GlobalID;
            }

            // Store summaries with layout also if does not store data
            OptionsLayoutGrid layoutOptions = dataView.OptionsLayout;
            layoutOptions.StoreDataSettings = true;

            var s = new MemoryStream();
            dataView.SaveLayoutToStream(s, layoutOptions);
            dataView.OptionsLayout.StoreDataSettings = false;
            // The stream has to be rewound before reading, because SaveLayoutToStream leaves the
            // position at the end and ReadToEnd would return an empty string.
            s.Seek(0, SeekOrigin.Begin);

            StreamReader sr = new StreamReader(s, Encoding.UTF8);

            layout.XML = sr.ReadToEnd();

            // Split data is written only when the grid is split, so an unsplit layout keeps the
            // default Split value and an empty SplitXML.
            if (IsGridSplitted)
            {
                if (IsGridHorizontalSplit)
                {
                    layout.Split = E_SPLIT.Horizontal;
                }
                else
                {
                    layout.Split = E_SPLIT.Vertical;
                }

                layout.SplitSyncronized = tsbtnLinkViews.Checked;

                // layoutOptions has already been reset, so the child view is saved with
                // StoreDataSettings off.
                s = new MemoryStream();
                gridSplitContainer1.SplitChildView.SaveLayoutToStream(s, layoutOptions);
                s.Seek(0, SeekOrigin.Begin);

                sr = new StreamReader(s, Encoding.UTF8);
                layout.SplitXML = sr.ReadToEnd();
            }

            return layout;
        }

        /// <summary>
        /// Restores a saved layout: main view XML first, then split state, then the reconciliation
        /// columns. The checkbox decides the visibility of those columns whatever the saved XML
        /// says.
        /// </summary>
        private void LoadGridLayout(CTransactionGridLayout layout)
        {
            gridLayoutInfo = layout.LayoutInfo;

            var s = new MemoryStream(Encoding.UTF8.GetBytes(layout.XML));

            OptionsLayoutGrid layoutOptions = dataView.OptionsLayout;
            layoutOptions.StoreDataSettings = true;
            dataView.RestoreLayoutFromStream(s, layoutOptions);
            dataView.OptionsLayout.StoreDataSettings = false;

            // Split is changed only when the saved orientation differs from GridSplitOrientation.
            // If it already matches, the open split is left as it is and SplitXML is not applied.
            if (layout.Split == E_SPLIT.None)
            {
                if (IsGridSplitted)
                {
                    HideSplitView();
                }
            }
            else
            {
                if (GridSplitOrientation != layout.Split)
                {
                    ShowSplitView(layout.Split == E_SPLIT.Horizontal);

                    // A linked split does not read SplitXML. Only an unlinked split restores the
                    // child view from its own XML, after ShowSplitView has created that view.
                    if (layout.SplitSyncronized)
                    {
                        tsbtnLinkViews.Checked = true;
                        SynchronizeSplittedViews(true);
                    }
                    else
                    {
                        tsbtnLinkViews.Checked = false;

                        SynchronizeSplittedViews(false);
                        s = new MemoryStream(Encoding.UTF8.GetBytes(layout.SplitXML));
                        gridSplitContainer1.SplitChildView.RestoreLayoutFromStream(s);
                    }
                }
            }

            if (chkbShowReconciled.Checked)
            {
                // These four columns are shown only in the reconciled view. colReconRuleID is
                // found by name rather than field name.
                dataView.Columns.ColumnByFieldName("ReconID").Visible = true;
                dataView.Columns.ColumnByFieldName("ReconDate").Visible = true;
                dataView.Columns.ColumnByFieldName("UserName").Visible = true;
                dataView.Columns.ColumnByName("colReconRuleID").Visible = true;
                // Setting VisibleIndex to the current visible count moves colReconRuleID to the
                // last position. For example, with 12 visible columns it becomes index 12, the
                // rightmost.
                dataView.Columns.ColumnByName("colReconRuleID").VisibleIndex = dataView.VisibleColumns.Count;
            }
            else
            {
                dataView.Columns.ColumnByFieldName("ReconID").Visible = false;
                dataView.Columns.ColumnByFieldName("ReconDate").Visible = false;
                dataView.Columns.ColumnByFieldName("UserName").Visible = false;
                dataView.Columns.ColumnByName("colReconRuleID").Visible = false;
            }
        }

        /// <summary>
        /// Extends the selection from the focused row to the last row, or to the first row when
        /// reversed. It only affects the columns already selected in the focused row.
        /// </summary>
        private void SelectCellsDown(GridView view, bool reversed = false)
        {
            if (view == null)
            {
                return;
            }

            // Nothing is selected, so there are no columns to extend; returning here avoids an
            // empty GetSelectedCells result.
            if (view.SelectedRowsCount == 0)
            {
                return;
            }

            // Row handles run from 0 to RowCount - 1. For example, with 50 rows, Ctrl+Shift+Down
            // selects down to handle 49 and Ctrl+Shift+Up selects up to handle 0.
            int row = reversed ? 0 : view.RowCount - 1;
            GridColumn[] cols = view.GetSelectedCells(view.FocusedRowHandle);

            // Each column is extended separately, so a selection over two columns stays two
            // columns wide and does not fill the columns between them.
            foreach (var gridColumn in cols)
            {
                view.SelectCells(view.FocusedRowHandle, gridColumn, row, gridColumn);
            }
        }


        /// <summary>
        /// Resets the grid to the built-in layout resource. It clears gridLayoutInfo so the current
        /// state is no longer tied to a saved layout, then forces a single view and reapplies
        /// column settings and theme colours over the restored XML.
        /// </summary>
        private void LoadStandardGridLayout()
        {
            gridLayoutInfo = null;
            var s = new MemoryStream(Encoding.UTF8.GetBytes(Resources.StandardGridLayout));

            OptionsLayoutGrid layoutOptions = dataView.OptionsLayout;
            layoutOptions.StoreDataSettings = true;
            dataView.RestoreLayoutFromStream(s, layoutOptions);
            dataView.OptionsLayout.StoreDataSettings = false;

            HideSplitView();
            ApplyColumnSettings();

            UpdateThemeColors();
            
            // In reconciled mode the resource's sort order is replaced by newest ReconID first.
            if (ShowRecociled)
            {
                //Load Reconciled layout
                dataView.ClearSorting();
                dataView.Columns.ColumnByFieldName("ReconID").SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            }
        }

        /// <summary>
        /// Works like LoadStandardGridLayout, but the XML comes from the given layout.
        /// gridLayoutInfo is still cleared and any split in the layout is ignored, because
        /// HideSplitView always follows.
        /// </summary>
        private void LoadGridLayoutReconciled(CTransactionGridLayout layout)
        {
            gridLayoutInfo = null;
            var s = new MemoryStream(Encoding.UTF8.GetBytes(layout.XML));

            OptionsLayoutGrid layoutOptions = dataView.OptionsLayout;
            layoutOptions.StoreDataSettings = true;
            dataView.RestoreLayoutFromStream(s, layoutOptions);
            dataView.OptionsLayout.StoreDataSettings = false;

            HideSplitView();
            ApplyColumnSettings();
            UpdateThemeColors();

            if (ShowRecociled)
            {
                //Load Reconciled layout
                dataView.ClearSorting();
                dataView.Columns.ColumnByFieldName("ReconID").SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            }
        }

        /// <summary>
        /// Rebuilds the layout drop-down from the layout handler. Local layouts for reconGroupId go
        /// into the main list and global layouts go into the global submenu. If the list contains
        /// selectedLayout, the button's text and style are updated to match it.
        /// </summary>
        private void PopulateLayoutList(CTransactionGridLayoutInfo selectedLayout)
        {
            // This removes every item between the first one and the last two, keeping those fixed
            // entries. For example, with 7 items it removes indices 4 down to 1 and leaves 3
            // items.
            for (int i = tssbLayout.DropDownItems.Count - 3; i >= 1; i--)
            {
                tssbLayout.DropDownItems.RemoveAt(i);
            }

            globalToolStripMenuItem.DropDownItems.Clear();

            List<CTransactionGridLayoutInfo> list = layoutHandler.LoadGridLayoutsList(reconGroupId);
            // The list is sorted in descending order by name, and each item is then inserted at
            // index 1. That reverses the order, so names A, B, C sorted as C, B, A end up in the
            // menu as A, B, C.
            list.Sort(delegate(CTransactionGridLayoutInfo x, CTransactionGridLayoutInfo y)
            {
                {
                    return y.Name.CompareTo(x.Name);
                }
            });
            foreach (CTransactionGridLayoutInfo item in list)
            {
                ValueToolStripMenuItem tsmi = new ValueToolStripMenuItem()
                {
                    Text = item.Name,
                    Value = item.ID,
                    IsGlobal = false,
                    IsLocalGlobal = item.IsGlobal,
                    DisplayStyle = ToolStripItemDisplayStyle.Text
                };

                if (item.IsGlobal)
                {
                    tsmi.Image = Resources.globe_16;
                    tsmi.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                }

                if (selectedLayout != null)
                {
                    if (tsmi.Value == selectedLayout.ID)
                    {
                        tssbLayout.DisplayStyle = tsmi.DisplayStyle;
                        if (tsmi.IsLocalGlobal)
                        {
                            // The global padding prefix leaves room on the button text for the
                            // globe image.
                            tssbLayout.Text = LAYOUTBUTTON_GLOBALPADDING + tsmi.Text;
                        }
                        else
                        {
                            tssbLayout.Text = tsmi.Text;
                        }
                    }
                }

                tsmi.Click += new EventHandler(layoutToolStripMenuItem_Click);
                tsmi.MouseDown += new MouseEventHandler(layoutToolStripMenuItem_MouseDown);
                tssbLayout.DropDownItems.Insert(1, tsmi);
            }

            List<CTransactionGridLayoutInfo> globalList = layoutHandler.LoadGlobalGridLayoutList();
            // This is also sorted in descending order, but items are appended with Add, so the
            // global submenu stays in descending name order.
            globalList.Sort(delegate(CTransactionGridLayoutInfo x, CTransactionGridLayoutInfo y)
            {
                {
                    return y.Name.CompareTo(x.Name);
                }
            });
            foreach (CTransactionGridLayoutInfo item in globalList)
            {
                ValueToolStripMenuItem tsmi = new ValueToolStripMenuItem()
                {
                    Text = item.Name,
                    Value = item.ID,
                    IsGlobal = true,
                    IsLocalGlobal = false,
                    Image = Resources.globe_16,
                    DisplayStyle = ToolStripItemDisplayStyle.ImageAndText
                };
                tsmi.Click += new EventHandler(globalLayoutToolStripMenuItem_Click);
                tsmi.MouseDown += new MouseEventHandler(layoutToolStripMenuItem_MouseDown);
                globalToolStripMenuItem.DropDownItems.Add(tsmi);
            }
        }

        /// <summary>
        /// Enter moves focus one row down in the same column instead of doing the grid's default
        /// Enter action. Setting Handled stops the grid from also processing the key.
        /// </summary>
        private void dataGrid_ProcessGridKey(object sender, KeyEventArgs e)
        {
            // Enter key triggers move to next cell
            if (e.KeyData == Keys.Return)
            {
                GridView focusedView = dataView;

                //Check split view and set root focused view
                if (dataView.IsFocusedView == false)
                {
                    // When the split child view has focus, that view is moved instead of the main
                    // view.
                    focusedView = gridSplitContainer1.SplitChildView as GridView;
                }

                // Move to next row and stey focused on selected column for edit
                focusedView.FocusedRowHandle++;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Custom sort for the amount columns and internalField. Any other column is left unhandled
        /// and uses the grid's default sort.
        /// </summary>
        private void gridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.SortOrder == DevExpress.Data.ColumnSortOrder.None)
            {
                return;
            }
            //special sorting that we use for invert amounts columns
            if (e.Column.FieldName == "Amount"
                || e.Column.FieldName == "Amount2"
                || e.Column.FieldName == "CalculatedInvertedAmount"
                || e.Column.FieldName == "CalculatedInvertedAmount2")
            {
                e.Handled = true;
                // Amount columns sort by magnitude, so -500 and 500 end up next to each other and
                // a debit can sit beside its matching credit. DBNull is treated as
                // 0, so empty amounts sort with zeros.
                e.Result = System.Collections.Comparer.Default.Compare(
                    Math.Abs(e.Value1 == DBNull.Value ? 0m : Convert.ToDecimal(e.Value1)),
                    Math.Abs(e.Value2 == DBNull.Value ? 0m : Convert.ToDecimal(e.Value2)));
            }

            //sorting that we use for internal fields
            if (e.Column.FieldName == "internalField")
            {
                // internalField is compared with the plain default comparer, with no DBNull
                // handling.
                e.Handled = true;
                e.Result = System.Collections.Comparer.Default.Compare(e.Value1,
                    e.Value2);
            }
        }

        /// <summary>
        /// Shows the wait cursor during a sort. dataView_EndSorting restores it.
        /// </summary>
        private void dataView_StartSorting(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        private void dataView_EndSorting(object sender, System.EventArgs e)
        {
            // boolSkipAutoScroll is set by cell edits so that the re-sort an edit causes does not
            // scroll the view. It applies to one sort only and is cleared right after.
            if (!boolSkipAutoScroll) NiceScrollUp(sender as GridView);
            boolSkipAutoScroll = false;
            // While the form is still being set up the wait cursor is left on, so the setup code
            // decides when to restore it.
            if (!isSettingup)
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// The selected-count labels are recalculated on every selection change, with the wait
        /// cursor shown while this runs.
        /// </summary>
        private void gridView1_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            UpdateSelectedLables();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Saves one edited cell, choosing the action by column field name. RSelect toggles
        /// reconciliation selection, Flag applies the value to every selected row, and other
        /// columns are written for the selected rows or the single edited row. A new connection is
        /// placed in the shared CReconcileGrid.scUpdateCell for each edit and closed at the end.
        /// </summary>
        private void UpdateCellValues(GridView view, CellValueChangedEventArgs e)
        {
            string cn = e.Column.FieldName;
            DataRowView rv = (DataRowView)view.GetRow(e.RowHandle);

            //denna kollar så sessionen inte timat ut
            CLoginHandler.CheckUserLogInDate();

            view.BeginUpdate();
            try
            {
                CReconcileGrid.scUpdateCell = new System.Data.SqlClient.SqlConnection(AppSetting.strConnectionString);
                CReconcileGrid.scUpdateCell.Open();

                // RSelect is the selection checkbox. The editor is closed and the selection and
                // focus are cleared, so the grid selection does not also count as selected rows.
                if (cn == "RSelect")
                {
                    SummarizeSelectedAmount();
                    view.CloseEditor();
                    view.ClearSelection();
                    view.FocusInvalidRow();

                    if (ShowRecociled)
                    {
                        // In reconciled mode, the ReconID of the ticked row and the new checkbox
                        // value are passed to CheckReconId. Totals are then recalculated, and undo
                        // is enabled only while at least one row is selected.
                        CheckReconId(Convert.ToInt64(rv["ReconID"]), Convert.ToBoolean(e.Value));
                        SummarizeSelectedAmount();

                        tsbtnUndoReconcile.Enabled = iSelectCount > 0;
                        if (tsbtnUndoReconcile.Enabled)
                        {
                            reconcileBlinkTimer.Start();
                        }
                    }
                }
                else if (cn == "Flag")
                {
                    // This is nested inside the outer BeginUpdate, so the grid repaints only after
                    // the outer EndUpdate in the finally block.
                    view.BeginUpdate();

                    var list = new List<long>();

                    foreach (var rh in view.GetSelectedRows())
                    {
                        DataRowView rv2 = (DataRowView)view.GetRow(rh);
                        // The flag set in the edited cell is copied to every selected row. DBNull
                        // clears the flag in the grid, and the database call is sent 0 instead.
                        if (e.Value == DBNull.Value)
                        {
                            view.SetRowCellValue(rh, "Flag", DBNull.Value);
                        }
                        else
                        {
                            view.SetRowCellValue(rh, "Flag", Convert.ToInt32(e.Value));
                        }

                        list.Add(Convert.ToInt64(rv2["TransID"]));
                    }

                    view.EndUpdate();

                    // All rows are written in one call with their TransIDs, instead of one call
                    // per row.
                    CReconcile.SetFlagStatus(list, Convert.ToInt32(e.Value == DBNull.Value ? 0 : e.Value));
                }
                else if (view.GetSelectedRows().Length > 1 && _showingEditorWithMultiSelected)
                {
                    var list = new List<long>();
                    // Multi-row edit. The focused cell's value is copied into the same column of
                    // every selected row, working from the last selected row to the first.
                    for (int i = view.SelectedRowsCount - 1; i >= 0; i--)
                    {
                        int rh = view.GetSelectedRows()[i];
                        object objValue = view.GetFocusedValue();

                        DataRowView rv2 = (DataRowView)view.GetRow(rh);
                        rv2[cn] = objValue;
                        list.Add(Convert.ToInt64(rv2["TransID"]));
                    }

                    // The database is sent e.Value as a string for all collected TransIDs, along
                    // with the entity and reconciliation group names.
                    CReconcileGrid.WriteCellContent(cn, list, e.Value.ToString(), entityId, _entityName, reconGroupId,
                        _reconGroupName);
                }
                else
                {
                    var list = new List<long>();
                    list.Add(Convert.ToInt64(rv["TransID"]));

                    CReconcileGrid.WriteCellContent(cn, list, e.Value.ToString(), entityId, _entityName, reconGroupId,
                        _reconGroupName);
                }

                // Setting this flag stops the sort that the edit triggers from scrolling the grid.
                boolSkipAutoScroll = true;
            }
            finally
            {
                view.EndUpdate();
            }

            view.ClearSelection();

            CReconcileGrid.scUpdateCell.Close();
        }

        /// <summary>
        /// Entry point for cell edits. Cell writes made inside UpdateCellValues, such as the Flag
        /// branch's SetRowCellValue, raise this event again, and the flag turns those nested calls
        /// into no-ops. The finally block clears the flag and cursor even if the update throws.
        /// </summary>
        private void dataView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            //Close the cell values changes event to avoid repeating the same command few times
            if (!cellValueChangedInProgress)
            {
                this.Cursor = Cursors.WaitCursor;
                cellValueChangedInProgress = true;
                GridView view = sender as GridView;
                try
                {
                    UpdateCellValues(view, e);
                }
                finally
                {
                    cellValueChangedInProgress = false;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Commits a checkbox toggle right away, so CellValueChanged fires without leaving the
        /// cell. The row is updated on the focused view, which can be the split child rather than
        /// MainView.
        /// </summary>
        private void repositoryItemCheckEdit1_EditValueChanged(object sender, EventArgs e)
        {
            boolSkipAutoScroll = true;
            DevExpress.XtraGrid.GridControl g = ((sender as BaseEdit).Parent as DevExpress.XtraGrid.GridControl);
            g.MainView.PostEditor();
            (g.FocusedView as GridView).UpdateCurrentRow();
        }

        private void dataView_KeyDown(object sender, KeyEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Add:
                case Keys.Subtract:
                case Keys.Oemplus:
                case Keys.OemMinus:
                case Keys.Space:
                    // These keys only set suppressEditor and leave the key unhandled, so the grid
                    // still processes them.
                    suppressEditor = true;
                    break;
                case Keys.C:
                    if (e.Control)
                    {
                        copySelectedCellsToClipboard(view);
                        e.Handled = true;
                    }

                    break;
                case Keys.V:
                    if (e.Control)
                    {
                        PasteRows(view);
                        e.Handled = true;
                    }

                    break;
                case Keys.A:
                    if (e.Control)
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        view.SelectAll();
                        e.Handled = true;
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    }

                    break;
                case Keys.Down:
                    if (e.Control && e.Shift)
                    {
                        SelectCellsDown(view);
                        e.Handled = true;
                    }

                    break;
                case Keys.Up:
                    if (e.Control && e.Shift)
                    {
                        SelectCellsDown(view, true);
                        e.Handled = true;
                    }

                    break;
            }
        }

        private void PasteRows(GridView view)
        {
            if (!AppSetting.userCredentials.ProfilePermission.HandleUpdateCells)
            {
                return;
            }

            // The flag and selection columns have their own update paths in UpdateCellValues, so
            // pasting into them is refused.
            if (view.FocusedColumn == colFlag || view.FocusedColumn == colSelected)
            {
                return;
            }

            if (!Clipboard.ContainsText())
            {
                return;
            }

            // Only columns listed in editColumns accept pasted text. Other columns are silently
            // ignored.
            if (editColumns.Contains(view.FocusedColumn.FieldName))
            {
                int[] selectedRowsHandle = view.GetSelectedRows();

                // The text is trimmed and then split on any line ending, so Windows, old Mac and
                // Unix clipboard text all give one entry per line.
                string[] sLines = Regex.Split(Clipboard.GetText().Trim(), "\r\n|\r|\n");
                if (sLines.Length > 0)
                {
                    view.CloseEditor();

                    int rowCount = sLines.Length;
                    if (sLines[sLines.Length - 1] == "")
                    {
                        rowCount -= 1;
                    }

                    int firstFocusedRowHandle = view.FocusedRowHandle;
                    // If there are no more lines than selected rows, line i goes into the i-th
                    // selected row, and a single line fills every selected row. For example,
                    // "a\nb" with 3 rows selected writes a and b and leaves the third row
                    // unchanged, while "x" writes x into all three.
                    if (rowCount <= selectedRowsHandle.Length)
                    {
                        int i = 0;
                        foreach (var rh in selectedRowsHandle)
                        {
                            if (sLines.Length > 1)
                            {
                                if (i < sLines.Length)
                                {
                                    view.SetRowCellValue(rh, view.FocusedColumn, sLines[i]);
                                }
                            }
                            else
                            {
                                view.SetRowCellValue(rh, view.FocusedColumn, sLines[0]);
                            }

                            i++;
                        }
                    }
                    else if (rowCount > selectedRowsHandle.Length)
                    {
                        // If there are more lines than selected rows, the paste runs down from the
                        // focused row, and lines past the last row are dropped. For example, with
                        // the focus on handle 5, 4 lines and RowCount 7, only handles 5 and 6 are
                        // written.
                        for (int i = 0; i < rowCount; i++)
                        {
                            if (i + firstFocusedRowHandle < view.RowCount)
                            {
                                view.SetRowCellValue(i + firstFocusedRowHandle, view.FocusedColumn, sLines[i]);
                            }
                        }
                    }

                    // Each SetRowCellValue raises CellValueChanged, so every pasted cell is saved
                    // through UpdateCellValues.
                    view.PostEditor();
                    view.CloseEditor();
                }
            }
        }
    }
}
