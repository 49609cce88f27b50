/*
 * Handles keyboard, mouse, context-menu and toolbar events for the transaction grid, and routes
 * each action either to grid cells directly or to an existing toolbar button through PerformClick.
 * A right-click in a cell builds the cell menu and stores the clicked GridView in cmsCellMenu.Tag,
 * so the menu item handlers later act on that view. This matters when the grid is split into two
 * views. The fields suppressEditor, partialClick, _showingEditorWithMultiSelected and
 * cellValueChangedInProgress are shared with other handlers of the form and change how editing
 * proceeds. Toolbar handlers open modal dialogs and then reload or recompute the form's data once
 * the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

using Util = DevExpress.XtraEditors.Filtering.Util;
using View = DevExpress.XtraGrid.Views.Grid.GridView;

namespace EvvaFen
{
    public partial class FOpenTrans : Form
    {
        /// <summary>
        /// Shared by the form and the grid views, so gView is null when the form raised the event.
        /// Any Ctrl, Shift or Alt combination is ignored. Space and Delete need a view as sender, S
        /// needs the form as sender, and A, P, plus and minus work from either.
        /// </summary>
        private void FormAndView_KeyUp(object sender, KeyEventArgs e)
        {
            GridView gView = sender as GridView;
            if (e.Control || e.Shift || e.Alt)
                return;

            switch (e.KeyCode)
            {
                case Keys.Space:
                    if (gView == null)
                        return;
                    toggleSelectedRows(gView);
                    break;
                case Keys.Delete:
                    if (gView == null)
                        return;
                    // Delete never clears the selection checkbox column.
                    if (gView.FocusedColumn == colSelected)
                        return;
                    // BeginUpdate and EndUpdate bracket the whole Delete branch, so the grid
                    // repaints once after all selected cells are cleared.
                    gView.BeginUpdate();
                    if (editColumns.Contains(gView.FocusedColumn.FieldName))
                    {
                        // The selected row handles are read before ClearSelection, which would
                        // empty them. Only the focused column is cleared in each of those rows,
                        // and only when that column is listed in editColumns.
                        int[] iSelectedRows = gView.GetSelectedRows();
                        int iFocusedRow = gView.FocusedRowHandle;
                        gView.ClearSelection();
                        foreach (int iIndex in iSelectedRows)
                        {
                            // The flag column is cleared to null, and every other editable column
                            // is cleared to an empty string.
                            if (gView.FocusedColumn == colFlag)
                            {
                                gView.SetRowCellValue(iIndex, gView.FocusedColumn, null);
                            }
                            else
                            {
                                gView.SetRowCellValue(iIndex, gView.FocusedColumn, "");
                            }
                        }
                    }
                    gView.EndUpdate();
                    break;
                case Keys.A:
                case Keys.P:
                    // Letters typed into the auto-filter row or into an open editor must not
                    // trigger reconciling. A and P run Undo Reconcile when reconciled rows are
                    // shown and Reconcile otherwise, and only when that button is enabled.
                    if (dataView.IsFilterRow(dataView.FocusedRowHandle))
                        return;
                    if (IsEditorOpen())
                        return;
                    if (ShowRecociled)
                    {
                        if (tsbtnUndoReconcile.Enabled)
                        {
                            tsbtnUndoReconcile.PerformClick();
                        }
                    }
                    else
                    {
                        if (tsbtnReconcile.Enabled)
                        {
                            tsbtnReconcile.PerformClick();
                        }
                    }

                    break;
                case Keys.S:
                    // S is handled only when the form itself raised the event and no editor is
                    // open.
                    if (IsEditorOpen() || gView != null)
                        return;

                    if (tsbtnSuggestion.Enabled)
                    {
                        tsbtnSuggestion.PerformClick();
                    }
                    break;
                case Keys.Subtract:
                case Keys.OemMinus:
                    // The minus and plus keys, on the numpad and the main keyboard, mirror the
                    // Uncheck All and Check All buttons.
                    if (IsEditorOpen())
                        return;

                    tsbtnUncheckAll.PerformClick();
                    break;
                case Keys.Add:
                case Keys.Oemplus:
                    if (IsEditorOpen())
                        return;

                    tsbtnCheckAll.PerformClick();
                    break;
            }
        }

        /// <summary>
        /// Every mouse press resets partialClick and suppressEditor. For a right-click on a cell,
        /// the selection is replaced by the clicked cell only if that cell is not already selected,
        /// so an existing multi-cell selection survives for the menu to act on.
        /// </summary>
        private void dataView_MouseDown(object sender, MouseEventArgs e)
        {
            GridView gView = sender as GridView;
            GridHitInfo hInfo = gView.CalcHitInfo(e.Location);

            partialClick = false;
            suppressEditor = false;
            if (hInfo.InRowCell)
            {
                if (e.Button == MouseButtons.Right) // showButtonMenu
                {
                    if (gView.IsCellSelected(hInfo.RowHandle, hInfo.Column) == false)
                    {
                        gView.ClearSelection();
                        gView.SelectCell(hInfo.RowHandle, hInfo.Column);
                    }

                    // The menu handlers read the view back from Tag, so they act on whichever view
                    // was clicked.
                    cmsCellMenu.Tag = gView;
                    if (ShowRecociled)
                    {
                        // The filter item is labelled as "clear" when the clicked column already
                        // has a filter, and as "filter" otherwise.
                        if (hInfo.Column.FilterInfo.FilterString != "")
                        {
                            filterToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Grid_menu_filter_clear");
                        }
                        else
                        {
                            filterToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Grid_menu_filter");
                        }

                        // With reconciled rows shown, editing, pasting and every flag item are
                        // disabled, and only the filter and copy style items keep working.
                        editToolStripMenuItem.Enabled = false;
                        pasteToolStripMenuItem.Enabled = false;

                        filledFlagMenuItem.Enabled = false;
                        greenFlagMenuItem.Enabled = false;
                        redFlagMenuItem.Enabled = false;
                        blueFlagMenuItem.Enabled = false;
                        yellowFlagMenuItem.Enabled = false;
                        checkedFlagMenuItem.Enabled = false;

                        stopFlagMenuItem.Enabled = false;
                    }
                    else
                    {
                        if (hInfo.Column.FilterInfo.FilterString != "")
                        {
                            filterToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Grid_menu_filter_clear");
                        }
                        else
                        {
                            filterToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Grid_menu_filter");
                        }

                        // Edit needs both a column listed in editColumns and the HandleUpdateCells
                        // permission. Paste also needs text on the clipboard when the menu opens.
                        editToolStripMenuItem.Enabled = editColumns.Contains(hInfo.Column.FieldName);
                        if (AppSetting.userCredentials.ProfilePermission.HandleUpdateCells == false)
                        {
                            editToolStripMenuItem.Enabled = false;
                        }

                        pasteToolStripMenuItem.Enabled = editColumns.Contains(hInfo.Column.FieldName) && Clipboard.ContainsText();

                        // Without HandleUpdateCells, paste and all seven flag items are disabled,
                        // whatever the column.
                        if (AppSetting.userCredentials.ProfilePermission.HandleUpdateCells)
                        {
                            filledFlagMenuItem.Enabled = true;
                            greenFlagMenuItem.Enabled = true;
                            redFlagMenuItem.Enabled = true;
                            blueFlagMenuItem.Enabled = true;
                            yellowFlagMenuItem.Enabled = true;
                            checkedFlagMenuItem.Enabled = true;
                            stopFlagMenuItem.Enabled = true;
                        }
                        else
                        {
                            //If user not have permission, cant edit
                            pasteToolStripMenuItem.Enabled = false;
                            filledFlagMenuItem.Enabled = false;
                            greenFlagMenuItem.Enabled = false;
                            redFlagMenuItem.Enabled = false;
                            blueFlagMenuItem.Enabled = false;
                            yellowFlagMenuItem.Enabled = false;
                            checkedFlagMenuItem.Enabled = false;
                            stopFlagMenuItem.Enabled = false;
                        }
                    }

                    // The click position is in grid control coordinates, so it is converted to
                    // screen coordinates for the menu.
                    cmsCellMenu.Show(gView.GridControl.PointToScreen(e.Location));
                }
            }
        }

        private void dataView_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The editor opens only when the released click lands on the cell that already has focus.
        /// A first click focuses a hyperlink or checkbox cell, and a later click activates it.
        /// </summary>
        private void dataView_MouseUp(object sender, MouseEventArgs e)
        {
            GridView gView = sender as GridView;
            GridHitInfo hInfo = gView.CalcHitInfo(e.Location);

            if (hInfo.Column == null)
                return;

            if (hInfo.InRowCell)
            {
                if (hInfo.Column.RealColumnEdit is RepositoryItemHyperLinkEdit)
                {
                    if (hInfo.Column == gView.FocusedColumn && hInfo.RowHandle == gView.FocusedRowHandle)
                    {
                        gView.ShowEditor(); // show edit control for hyperlink
                    }
                }
                if (hInfo.Column.RealColumnEdit is RepositoryItemCheckEdit)
                {
                    // A left click on the focused checkbox cell toggles its value at once instead
                    // of waiting for a second click inside the opened editor.
                    if (e.Button == MouseButtons.Left && hInfo.Column == gView.FocusedColumn && hInfo.RowHandle == gView.FocusedRowHandle)
                    {
                        gView.ShowEditor(); // show edit control for checkbox
                        // This stops if the editor did not open or is not a CheckEdit.
                        if (!(gView.ActiveEditor is CheckEdit ce)) { return; }
                        ce.Toggle(); // toggle the checkbox value
                        // Focus is set back to the clicked cell after the toggle. Marking the
                        // mouse event handled keeps the grid from treating the click as a column
                        // drag.
                        gView.FocusedRowHandle = hInfo.RowHandle;
                        gView.FocusedColumn = hInfo.Column;
                        DXMouseEventArgs.GetMouseArgs(e).Handled = true; // disable drag dolumn to grouping panel                        
                    }
                }
            }
        }

        /// <summary>
        /// The cells copied are those of the view stored when the menu opened.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            copySelectedCellsToClipboard(cmsCellMenu.Tag as GridView);
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GridView gView = cmsCellMenu.Tag as GridView;
            // suppressEditor is cleared first so that dataView_ShowingEditor does not cancel this
            // explicit request.
            suppressEditor = false;
            gView.ShowEditor();
        }

        private void selectDeselectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GridView gView = cmsCellMenu.Tag as GridView;
            toggleSelectedRows(gView);
        }

        /// <summary>
        /// Records whether more than one row is selected when an editor starts to open.
        /// suppressEditor is one-shot: it cancels a single editor opening and then resets itself,
        /// so the next attempt goes through.
        /// </summary>
        private void dataView_ShowingEditor(object sender, CancelEventArgs e)
        {
            int[] iSelectedRows = (sender as GridView).GetSelectedRows();
            if (iSelectedRows.Count() > 1)
            {
                _showingEditorWithMultiSelected = true;
            }
            else
            {
                _showingEditorWithMultiSelected = false;
            }

            if (suppressEditor == true)
            {
                e.Cancel = true;
                suppressEditor = false;
            }
        }

        /// <summary>
        /// A read-only editor gets the selection background color, so it looks the same as the
        /// selected-cell styling applied in dataView_RowCellStyle.
        /// </summary>
        private void DataView_ShownEditor(object sender, EventArgs e)
        {
            GridView gView = sender as GridView;
            BaseEdit editor = gView.ActiveEditor;
            if (gView != null && editor != null)
            {
                if (editor.ReadOnly == true)
                {
                    editor.BackColor = AppSetting.colorGridSelection;
                }
            }
        }

        /// <summary>
        /// The clipboard is checked again at click time, because its content may have changed since
        /// the menu was enabled.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                GridView gView = cmsCellMenu.Tag as GridView;
                PasteRows(gView);
            }
        }

        private void filterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GridView gView = cmsCellMenu.Tag as GridView;
            // The filter combines the focused cell's value with the same row's Date1, read from the
            // view the menu came from.
            SetColumnFilter(gView.FocusedColumn, gView.FocusedValue, gView.Columns["Date1"], gView.GetRowCellValue(gView.FocusedRowHandle, "Date1"));
        }

        /// <summary>
        /// Built-in menu items are found by their localized captions, so the lookup works in any UI
        /// language. Clearing SvgImage lets the bitmap show. Each item has its own try block, so an
        /// item missing from this menu does not stop the others. Summary menus are left unchanged.
        /// </summary>
        private void dataView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            var dXSubMenuItem = e.Menu as DevExpress.Utils.Menu.DXSubMenuItem;
            switch (e.MenuType)
            {
                case GridMenuType.Column:
                    try
                    {
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.FilterPopupSortAscending)].ImageOptions.Image = EvvaFen.Properties.Resources.alphabetical_sorting_16;
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.FilterPopupSortAscending)].ImageOptions.SvgImage = null;
                    }
                    catch (NullReferenceException) { }
                    try
                    {
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.FilterPopupSortDescending)].ImageOptions.Image = EvvaFen.Properties.Resources.alphabetical_sorting_2_16;
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.FilterPopupSortDescending)].ImageOptions.SvgImage = null;
                    }
                    catch (NullReferenceException) { }
                    try
                    {
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.FilterPopupExcel)].ImageOptions.Image = EvvaFen.Properties.Resources.filled_filter_16;
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.FilterPopupExcel)].ImageOptions.SvgImage = null;
                    }
                    catch (NullReferenceException) { }

                    break;

                case GridMenuType.Group:
                    try
                    {
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.MenuGroupExpand)].ImageOptions.Image = EvvaFen.Properties.Resources.plus_6_16;
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.MenuGroupExpand)].ImageOptions.SvgImage = null;
                    }
                    catch (NullReferenceException)
                    {
                    }

                    try
                    {
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.MenuGroupCollapse)].ImageOptions.Image = EvvaFen.Properties.Resources.minus_6_16;
                        dXSubMenuItem.Items[GridLocalizer.Active.GetLocalizedString(GridStringId.MenuGroupCollapse)].ImageOptions.SvgImage = null;
                    }
                    catch (NullReferenceException) { }

                    break;

                case GridMenuType.Summary:
                    break;
            }
        }

        /// <summary>
        /// Items are addressed by position, so the images assume the editor menu lists undo, cut,
        /// copy, paste and delete as its first five entries.
        /// </summary>
        private void repositoryItemTextEdit_BeforeShowMenu(object sender, DevExpress.XtraEditors.Controls.BeforeShowMenuEventArgs e)
        {
            var dXSubMenuItem = e.Menu as DevExpress.Utils.Menu.DXSubMenuItem;
            dXSubMenuItem.Items[0].Image = EvvaFen.Properties.Resources.undo_16;
            dXSubMenuItem.Items[0].ImageOptions.SvgImage = null;
            dXSubMenuItem.Items[1].Image = EvvaFen.Properties.Resources.cut_16;
            dXSubMenuItem.Items[1].ImageOptions.SvgImage = null;
            dXSubMenuItem.Items[2].Image = EvvaFen.Properties.Resources.copy_16;
            dXSubMenuItem.Items[2].ImageOptions.SvgImage = null;
            dXSubMenuItem.Items[3].Image = EvvaFen.Properties.Resources.paste_16;
            dXSubMenuItem.Items[3].ImageOptions.SvgImage = null;
            dXSubMenuItem.Items[4].Image = EvvaFen.Properties.Resources.delete_16;
            dXSubMenuItem.Items[4].ImageOptions.SvgImage = null;
        }

        private void dataView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Every cell gets the same font size delta as group rows.
            e.Appearance.FontSizeDelta = fontDeltaCell;

            GridView gView = sender as GridView;

            //Change the selected cell color 
            if (gView.IsCellSelected(e.RowHandle, e.Column) ||
                (gView.FocusedColumn == e.Column && gView.FocusedRowHandle == e.RowHandle))
            {
                // Selected cells and the focused cell get white text on the selection color, both
                // when focused and when only selected.
                e.Appearance.ForeColor = Color.White;
                e.Appearance.BackColor = AppSetting.colorGridSelection;
            }
        }

        /// <summary>
        /// Group rows are drawn bold at the cell font delta. A group with checked child rows is one
        /// step larger and bold italic. For example, with fontDeltaCell 1 such a group row is drawn
        /// at delta 2.
        /// </summary>
        private void dataView_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            GridView gv = sender as GridView;

            e.Appearance.FontSizeDelta = fontDeltaCell;
            e.Appearance.FontStyleDelta = FontStyle.Bold;

            if (gv.IsGroupRow(e.RowHandle))
            {
                if (HasCheckedChildren(gv, e.RowHandle))
                {
                    e.Appearance.FontSizeDelta += 1;
                    e.Appearance.FontStyleDelta = FontStyle.Bold | FontStyle.Italic;
                }
            }
        }

        /// <summary>
        /// Takes effect only in split mode. The split container's main view keeps rows with
        /// AccountType 1 and the other view keeps AccountType 2. Other rows are hidden and marked
        /// Handled so the view's own filter does not show them again. Matching rows are left to the
        /// normal filter.
        /// </summary>
        private void dataView_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            if (IsGridSplitted)
            {
                GridView gView = sender as GridView;
                if (gridSplitContainer1.View.Equals(gView))
                {
                    if (Convert.ToByte(gView.GetListSourceRowCellValue(e.ListSourceRow, "AccountType")) != 1)
                    {
                        e.Visible = false;
                        e.Handled = true;
                    }
                }
                else if (Convert.ToByte(gView.GetListSourceRowCellValue(e.ListSourceRow, "AccountType")) != 2)
                {
                    e.Visible = false;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Maps the clicked item to a flag code: filled 0 (removes the flag), green 1, red 2, blue
        /// 3, yellow 4, checked 5 and stop 10. An unmatched sender also falls back to 0.
        /// </summary>
        private void FlagMenuItem_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            int iFlagColor = 0; // 0 = removed
            if (sender == filledFlagMenuItem)
            {
                iFlagColor = 0;
            }
            else if (sender == greenFlagMenuItem)
            {
                iFlagColor = 1;
            }
            else if (sender == redFlagMenuItem)
            {
                iFlagColor = 2;
            }
            else if (sender == blueFlagMenuItem)
            {
                iFlagColor = 3;
            }
            else if (sender == yellowFlagMenuItem)
            {
                iFlagColor = 4;
            }
            else if (sender == checkedFlagMenuItem)
            {
                iFlagColor = 5;
            }
            else if (sender == stopFlagMenuItem)
            {
                iFlagColor = 10;
            }

            GridView gv = cmsCellMenu.Tag as GridView;
            // cellValueChangedInProgress is true only while the grid cells are written. It is
            // reset before the database call.
            cellValueChangedInProgress = true;
            gv.BeginUpdate();
            List<Int64> lTransKeys = new List<Int64>();
            foreach (int iindex in gv.GetSelectedRows())
            {
                var dr = (DataRowView)gv.GetRow(iindex);
                // Code 0 writes DBNull, so a removed flag becomes an empty cell rather than a
                // zero.
                if (iFlagColor == 0)
                {
                    gv.SetRowCellValue(iindex, "Flag", DBNull.Value);
                }
                else
                {
                    gv.SetRowCellValue(iindex, "Flag", iFlagColor);
                }
                // Each selected row's TransID is collected, so CReconcile.SetFlagStatus stores the
                // flag for all of them in one call after the grid update ends.
                lTransKeys.Add(Convert.ToInt64(dr["TransID"]));
            }
            gv.EndUpdate();

            cellValueChangedInProgress = false;
            CReconcile.SetFlagStatus(lTransKeys, iFlagColor);

            // When the grid is grouped by flag, a refresh moves the changed rows into their new
            // groups.
            if (gv.GroupedColumns.Contains(colFlag))
            {
                gv.RefreshData();
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The form's group id is placed in the shared setting before the modal search dialog
        /// opens. The tree and all open tabs are refreshed after it closes, whatever the dialog
        /// result.
        /// </summary>
        private void tsbSearch_Click(object sender, EventArgs e)
        {
            AppSetting.intSelectedReconGroup = reconGroupId;
            FSearchTrans fSearch = new FSearchTrans();
            fSearch.ShowDialog(this);
            mainWindow.GetAccountTreeStatus();
            mainWindow.RefreshTreeView();
            mainWindow.ReloadAllOpenTabs();
        }

        private void tsbtnExportToAccount_Click(object sender, System.EventArgs e)
        {
            // The dialog receives the grid's own DataTable reference, unlike tsbtnExport_Click,
            // which passes a copy.
            FExportTransToAccount f = new FExportTransToAccount((dataGrid.DataSource as DataTable));
            f.ShowDialog(this);
            mainWindow.RefreshTreeView();
            mainWindow.ReloadAllOpenTabs();
        }

        /// <summary>
        /// Nothing runs while transactions are loading. Before the dialog opens, the TransIDs of
        /// rows with RSelect true are saved. After the reload those rows are re-checked by TransID,
        /// so a selection survives if the row is still loaded.
        /// </summary>
        private void manualRegistrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (loadTransactionsWorker.IsBusy) { return; }

            HashSet<Int64> slSelectedTransactions = new HashSet<Int64>();

            StoreSelectedTransaction(false);            

            foreach (DataRow dr in (dataGrid.DataSource as DataTable).Rows)
            {
                if (dr["RSelect"] != DBNull.Value && Convert.ToBoolean(dr["RSelect"]) == true)
                {
                    slSelectedTransactions.Add(Convert.ToInt64(dr["TransID"]));
                }
            }

            // Both selected totals are passed negated. For example, a selected sum of 250 opens
            // the dialog with -250, the amount that would offset it.
            FManualRegistration f = new FManualRegistration(dSelectAmount * -1, dSelectAmount2 * -1);
            f.ShowDialog(this);

            Cursor.Current = Cursors.WaitCursor;
            // Reloading replaces the rows, which is why the selection is restored from the saved
            // id set rather than from the old DataRows.
            LoadOpenTransactions(reconGroupId);
            foreach (DataRow dr in (dataGrid.DataSource as DataTable).Rows)
            {
                if (slSelectedTransactions.Contains(Convert.ToInt64(dr["TransID"])))
                {
                    dr["RSelect"] = true;
                }
            }
            SummarizeSelectedAmount();
            Cursor.Current = Cursors.Default;
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (loadTransactionsWorker.IsBusy) { return; }
            FReconcileSettings f = new FReconcileSettings(reconGroupId);
            f.ShowDialog(this);
            // The deviation settings are read back after the dialog closes, whatever its result.
            // The summary is then recomputed.
            deviationLimit = f.DeviationLimit;
            deviationTransInfoFromNewest = f.DeviationTransInfoFromNewest;
            SummarizeSelectedAmount();
        }

        private void resetColumnOrderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (loadTransactionsWorker.IsBusy) { return; }
            if (MessageBox.Show(this, AppSetting.resourceManager.GetString("FOpenTrans_resetColumnOrderQuestion"), resetColumnOrderToolStripMenuItem.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // The order matters: the standard layout is loaded first, and the column order
                // from the column settings is applied on top of it.
                LoadStandardGridLayout();
                ApplyColumnOrderFromColumnSettings();
            }
        }

        private void tsbtnExport_Click(object sender, EventArgs e)
        {
            if (loadTransactionsWorker.IsBusy) { return; }
            // The export receives a copy of the table, so changes it makes never reach the grid.
            // It also gets the reconciled flag and the split state and direction.
            FExport f = new FExport(this,
                (dataGrid.DataSource as DataTable).Copy(),
                chkbShowReconciled.Checked,
                IsGridSplitted,
                IsGridHorizontalSplit);
            f.ShowDialog(this);
        }

        private void tsbtnFilter_Click(object sender, EventArgs e)
        {
            // The filter editor always opens for the main view, even in split mode.
            dataView.ShowFilterEditor(null);
        }

        private void invertFilterToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Inverting wraps the active filter in "not(...)". With no active filter the item
            // cannot stay checked, so the check is undone with the handler detached to avoid
            // running this method again.
            if (invertFilterToolStripMenuItem.Checked == true)
            {
                if (dataView.ActiveFilterString != "")
                {
                    dataView.ActiveFilterString = "not(" + dataView.ActiveFilterString + ")";
                }
                else
                {
                    invertFilterToolStripMenuItem.CheckedChanged -= invertFilterToolStripMenuItem_CheckedChanged;
                    invertFilterToolStripMenuItem.Checked = false;
                    invertFilterToolStripMenuItem.CheckedChanged += invertFilterToolStripMenuItem_CheckedChanged;
                }
            }
            else
            {
                // Only a filter starting with "not", in any case, is unwrapped. For example,
                // "not([Amount] > 100)" has 19 characters, and Substring(4, 14) gives "[Amount] >
                // 100". Any other filter keeps the item checked, again with the handler detached.
                if (dataView.ActiveFilterString.ToLower().StartsWith("not"))
                {
                    // Strips the leading "not(" and the closing bracket added when the filter was
                    // inverted, so "not(X)" becomes "X" again.
                    dataView.ActiveFilterString = dataView.ActiveFilterString.Substring(4, dataView.ActiveFilterString.Length - 5);
                }
                else
                {
                    invertFilterToolStripMenuItem.CheckedChanged -= invertFilterToolStripMenuItem_CheckedChanged;
                    invertFilterToolStripMenuItem.Checked = true;
                    invertFilterToolStripMenuItem.CheckedChanged += invertFilterToolStripMenuItem_CheckedChanged;
                }
            }
        }

        private void clearFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the filter is cleared. The invert item keeps its check state.
            dataView.ActiveFilterString = "";
        }

        private void tssbLayout_ButtonClick(object sender, EventArgs e)
        {
            // Clicking the main part of the split button opens the same dropdown as its arrow.
            tssbLayout.DropDown.Show();
        }
    }
}
