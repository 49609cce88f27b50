/*
 * Exports the open-transaction grid to an Excel file, keeps each user's grid layout, moves the
 * form between a hosted tab and a window of its own, and handles row checking, selection sums and
 * group expansion. Most methods work on the shared `dataView` and, when the grid is split, on
 * `gridSplitContainer1.SplitChildView`, reading and writing form fields such as `ShowRecociled`,
 * `reconGroupId`, `fGridInfo`, `checkedRows` and the focused transaction IDs. Export and layout
 * saving change the view for a moment and then undo those changes. `SetupOpenTrans` stores the
 * focused and checked transactions before it switches `reconGroupId`, so they are saved under the
 * group being left.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Elravik.Import;

namespace EvvaFen
{
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraTreeList;
    using EvvaFen.BusinessLogic;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    public partial class FOpenTrans : Form
    {
        /// <summary>
        /// Changes the chosen view for the export (filters, hidden RSelect column, optional
        /// sign-reversed amount columns, blank no-flag text), writes an .xlsx file in WYSIWYG mode,
        /// then undoes those changes. The view must have "Flag" and "RSelect" columns. When
        /// exportChild is set, the split child view is expected to be a GridView.
        /// </summary>
        public void ExportToExcel(string fileName, bool exportChild, bool checkedOnly, bool reverseSign, EFlagFilter flagFilter, bool printHeader)
        {
            GridView gridViewToExport = dataView;
            // Both original filters are read from the view that is exported; they are written
            // back to that same view afterwards.
            if (exportChild)
            {
                gridViewToExport = gridSplitContainer1.SplitChildView as GridView;
            }
            // Taken before any filter is replaced, so the user's own filters can be put back once
            // the export is done.
            ColumnFilterInfo origFlagFilter = gridViewToExport.Columns["Flag"].FilterInfo;
            ColumnFilterInfo origSelectFilter = gridViewToExport.Columns["RSelect"].FilterInfo;

            if (checkedOnly)
            {
                // Replaces whatever RSelect filter the user had, so that only checked rows are
                // exported.
                gridViewToExport.Columns["RSelect"].FilterInfo = new ColumnFilterInfo("[RSelect] = True");
            }

            // A value of 0 means no flag filter is applied. Each set bit adds its code to a list.
            // For Green, Red and None the list is "1, 2, Null, ". TrimEnd then strips the trailing
            // comma and space characters, giving "[Flag] In (1, 2, Null)".
            if (flagFilter != 0)
            {
                string filterText = "";
                string flagTextList = "";
                if (flagFilter.HasFlag(EFlagFilter.Green))
                    flagTextList += "1, ";
                if (flagFilter.HasFlag(EFlagFilter.Red))
                    flagTextList += "2, ";
                if (flagFilter.HasFlag(EFlagFilter.Blue))
                    flagTextList += "3, ";
                if (flagFilter.HasFlag(EFlagFilter.Yellow))
                    flagTextList += "4, ";
                if (flagFilter.HasFlag(EFlagFilter.Checked))
                    flagTextList += "5, ";
                if (flagFilter.HasFlag(EFlagFilter.Stop))
                    flagTextList += "10, ";
                if (flagFilter.HasFlag(EFlagFilter.None))
                    flagTextList += "Null, ";
                filterText = "[Flag] In (" + flagTextList.TrimEnd(", ".ToCharArray()) + ")";
                gridViewToExport.Columns["Flag"].FilterInfo = new ColumnFilterInfo(filterText);
            }

            // The localized "no flag" item is given an empty description for the export, so rows
            // without a flag show no text. The matching loop at the end puts the text back.
            foreach (var item in imageComboBoxFlags.Items)
            {
                if ((item as ImageComboBoxItem).Description == AppSetting.resourceManager.GetString("FMain_Flag_NoFlag"))
                {
                    (item as ImageComboBoxItem).Description = "";
                    break;
                }
            }

            // Hide editable columns
            gridViewToExport.Columns.ColumnByFieldName("RSelect").Visible = false;
            // With AutoWidth off, the exported columns keep their own widths and are not stretched
            // to fit the page.
            gridViewToExport.OptionsPrint.AutoWidth = false;
            // Clearing the selection and focusing an invalid row keeps selected and focused
            // highlighting out of the WYSIWYG export.
            gridViewToExport.ClearSelection();
            gridViewToExport.FocusInvalidRow();

            // Format rule for reverse sign column
            GridFormatRule formatRuleAmountReverse = new GridFormatRule();
            GridColumn amountReverse = new GridColumn();

            GridFormatRule formatRuleAmount2Reverse = new GridFormatRule();
            GridColumn amount2Reverse = new GridColumn();
            
            // Adds an unbound column for each amount that shows its negated value. It has the same
            // caption and N2 format, and a rule colors values below 0 in the negative color. For
            // example, an Amount of 150.00 is exported as -150.00 in that color. BeginUpdate and
            // EndUpdate apply all these changes as one batch.
            if (reverseSign)
            {
                gridViewToExport.BeginUpdate();
                amountReverse.FieldName = "AmountReverse";
                amountReverse.Name = "AmountReverse";
                amountReverse.Caption = colAmount.Caption;
                amountReverse.UnboundDataType = typeof(decimal);
                amountReverse.UnboundExpression = "[Amount] * -1";
                amountReverse.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                amountReverse.DisplayFormat.FormatString = "N2";
                
                gridViewToExport.Columns.Add(amountReverse);
                FormatConditionRuleValue rValueAmountReverse = new FormatConditionRuleValue();
                formatRuleAmountReverse.Column = amountReverse;
                rValueAmountReverse.Appearance.ForeColor = AppSetting.colorNegativeNumerics;
                rValueAmountReverse.Appearance.Options.UseForeColor = true;
                rValueAmountReverse.Condition = DevExpress.XtraEditors.FormatCondition.Less;
                rValueAmountReverse.Value1 = 0;
                formatRuleAmountReverse.Rule = rValueAmountReverse;
                gridViewToExport.FormatRules.Add(formatRuleAmountReverse);

                // The new column is placed right after the original before the original is hidden,
                // so it takes the original's place in the column order.
                amountReverse.VisibleIndex = colAmount.VisibleIndex + 1;
                colAmount.Visible = false;

                amount2Reverse.FieldName = "Amount2Reverse";
                amount2Reverse.Name = "Amount2Reverse";
                amount2Reverse.Caption = colAmount2.Caption;
                amount2Reverse.UnboundDataType = typeof(decimal);
                amount2Reverse.UnboundExpression = "[Amount2] * -1";
                amount2Reverse.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                amount2Reverse.DisplayFormat.FormatString = "N2";
                
                gridViewToExport.Columns.Add(amount2Reverse);
                FormatConditionRuleValue rValueAmount2Reverse = new FormatConditionRuleValue();
                formatRuleAmount2Reverse.Column = amount2Reverse;
                rValueAmount2Reverse.Appearance.ForeColor = AppSetting.colorNegativeNumerics;
                rValueAmount2Reverse.Appearance.Options.UseForeColor = true;
                rValueAmount2Reverse.Condition = DevExpress.XtraEditors.FormatCondition.Less;
                rValueAmount2Reverse.Value1 = 0;
                formatRuleAmount2Reverse.Rule = rValueAmount2Reverse;
                gridViewToExport.FormatRules.Add(formatRuleAmount2Reverse);

                amount2Reverse.VisibleIndex = colAmount2.VisibleIndex + 1;
                colAmount2.Visible = false;

                gridViewToExport.EndUpdate();
            }

            // Called with true before the export and with false afterwards, so the column settings
            // are applied for the export and then restored.
            UpdateColumnSettings(true);

            // When writing fails with an IOException, the user is asked to retry or cancel. Retry
            // repeats the write, and Cancel leaves the loop without a file. A successful write
            // ends the loop through the final break.
            while (true)
            {
                try
                {
                    // Set on each attempt so the header option chosen by the caller applies to
                    // whichever write succeeds.
                    gridViewToExport.OptionsPrint.PrintHeader = printHeader;
                    gridViewToExport.ExportToXlsx(fileName, new XlsxExportOptionsEx() { ExportType = DevExpress.Export.ExportType.WYSIWYG });
                }
                catch (System.IO.IOException)
                {
                    if (MessageBox.Show(AppSetting.resourceManager.GetString("FOpenTrans_FileOpen_Retry"), this.Text, MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        break;
                    }
                    continue;
                }
                break;
            }

            if (reverseSign)
            {
                // Removes the temporary rules and unbound columns and shows both original amount
                // columns again.
                gridViewToExport.FormatRules.Remove(formatRuleAmountReverse);
                gridViewToExport.Columns.Remove(amountReverse);

                gridViewToExport.FormatRules.Remove(formatRuleAmount2Reverse);
                gridViewToExport.Columns.Remove(amount2Reverse);

                colAmount.Visible = true;
                colAmount2.Visible = true;
            }

            UpdateColumnSettings(false);

            // Show editable columns, if hidden before saving, restore original filters
            gridViewToExport.Columns.ColumnByFieldName("RSelect").Visible = true;
            gridViewToExport.Columns["Flag"].FilterInfo = origFlagFilter;
            gridViewToExport.Columns["RSelect"].FilterInfo = origSelectFilter;

            foreach (var item in imageComboBoxFlags.Items)
            {
                if ((item as ImageComboBoxItem).Description == "")
                {
                    (item as ImageComboBoxItem).Description = AppSetting.resourceManager.GetString("FMain_Flag_NoFlag");
                    break;
                }
            }
        }

        /// <summary>
        /// Does nothing while reconciled transactions are shown, unless force is set. It keeps a
        /// snapshot of the current layout, gives hidden columns their stored positions, records the
        /// positions of visible columns, and saves the serialized view layout under the current
        /// user ID. It then reapplies the snapshot, so the screen looks as it did before.
        /// </summary>
        public void SaveLayout(bool force = false)
        {
            if (ShowRecociled && !force)
            {
                return;
            }

            dataView.BeginUpdate();

            // Reuse current size settings
            tmpLayout = GetGridLayout();

            // Trick: For autosize the VisibleIndex of a column is stored, too
            //        but we want this for all columns. So we do this by hand:
            foreach (KeyValuePair<string, int> pair in layoutHandler.GetColumnOrders())
            {
                // A stored position of -1 means the column has no remembered place, so it stays
                // hidden. Giving a column a non-negative VisibleIndex makes it visible in the
                // grid, so the saved layout includes it. The snapshot loaded afterwards hides it
                // on screen again.
                if (!dataView.Columns[pair.Key].Visible && pair.Value != -1)
                {
                    dataView.Columns[pair.Key].VisibleIndex = pair.Value;
                }
            }

            foreach (GridColumn col in dataView.Columns)
            {
                if (col.Visible)
                {
                    layoutHandler.StoreColumnOrder(col.FieldName, col.VisibleIndex);
                }
            }
            // The layout is written to memory and read back as text with UTF8, the same encoding
            // LoadLayout uses to turn that text back into bytes.
            MemoryStream ms = new MemoryStream();
            dataView.SaveLayoutToStream(ms);
            ms.Seek(0, SeekOrigin.Begin);
            var text = new StreamReader(ms, System.Text.Encoding.UTF8).ReadToEnd();
            layoutHandler.StoreUserLayout(AppSetting.intUserID, text);
            
            // Restore size settings
            LoadGridLayout(tmpLayout);

            dataView.EndUpdate();
        }

        /// <summary>
        /// When a stored layout exists for the current user, it is restored, the visible column
        /// order is recorded, grouping is removed and the column settings are applied. When the
        /// stored text is empty, the column order comes from the column settings instead.
        /// </summary>
        public void LoadLayout()
        {
            string layoutData = layoutHandler.LoadUserLayout(AppSetting.intUserID);
            if (layoutData != string.Empty)
            {
                MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layoutData));

                dataView.RestoreLayoutFromStream(ms);

                foreach (GridColumn col in dataView.Columns)
                {
                    if (col.Visible)
                    {
                        layoutHandler.StoreColumnOrder(col.FieldName, col.VisibleIndex);
                    }
                }

                // Grouping saved with the layout is cleared on every load, so the grid always
                // opens ungrouped.
                dataView.ClearGrouping();

                ApplyColumnSettings();
            }
            else
            {
                ApplyColumnOrderFromColumnSettings();
            }

        }

        public void ColumnSettingsUpdated()
        {
            UpdateColumnSettings(false);
        }

        /// <summary>
        /// Works out the screen position of the floating info window from the info button. The
        /// button's location is converted through Panel2. The window's X is placed at the button's
        /// right edge and its Y 10 pixels above the button. For example, a screen point of (400,
        /// 300) and a button width of 24 give (424, 290). Does nothing when there is no info
        /// window.
        /// </summary>
        public void SetGridInfoLocation()
        {
            if (fGridInfo == null)
                return;
            Point relativePoint = new Point();
            Point p = splitContainer1.Panel2.PointToScreen(btnGridInfo.Location);
            relativePoint.X = p.X + btnGridInfo.Width;
            relativePoint.Y = p.Y - 10;
            fGridInfo.RelativeLocation = relativePoint;
        }

        /// <summary>
        /// Switches the form to another reconciliation group. isSettingup stays true until the
        /// switch is finished. The tab label joins the entity number and group name with a colon,
        /// for example "12:Bank", or is just the group name when entityNo is empty. The standard
        /// layout is applied first, the user's stored layout is loaded over it, and then the open
        /// transactions are loaded.
        /// </summary>
        public void SetupOpenTrans(int entityId, int reconGroupId, string entityName, string reconGroupName, string entityNo)
        {
            isSettingup = true;
            tmpLayout = null;
            ShowRecociled = false;

            tabLabel = "";
            if (entityNo != "")
                tabLabel += entityNo + ":";
            tabLabel += reconGroupName;

            // Runs before reconGroupId is replaced, so the focused and checked rows are saved for
            // the group being left.
            StoreSelectedTransaction(storeLocal: false);

            this.reconGroupId = reconGroupId;
            this.Text = entityName + ": " + reconGroupName;
            this.entityId = entityId;
            strReconGroup = reconGroupName;
            _entityName = entityName;
            _reconGroupName = reconGroupName;

            CTransactionGridLayout gridLayout = null;

            dataGrid.BeginUpdate();
            if (gridLayout == null)
            {
                tssbLayout.DisplayStyle = ToolStripItemDisplayStyle.Text;
                tssbLayout.Text = standardToolStripMenuItem.Text;
                LoadStandardGridLayout();
            }
            else
            {
                LoadGridLayout(gridLayout);
            }
            // The layout button lists the group's own and the global layouts.
            PopulateLayoutList(null);

            LoadLayout();

            LoadOpenTransactions(this.ReconGroupId);
            dataGrid.EndUpdate();

            isSettingup = false;
        }

        // Adjust font size of data columns
        public void UpdateZoom()
        {
            // The difference between the configured font size and the first column's current
            // header size, truncated to int. For example, a setting of 11 and a font of 8.25 give
            // 3. The cell difference is stored in fontDeltaCell and is not applied here.
            int fontDelta = AppSetting.intFontSizeDataGridView - (int)dataView.Columns[0].AppearanceHeader.Font.Size;
            fontDeltaCell = AppSetting.intFontSizeDataGridView - (int)dataView.Columns[0].AppearanceCell.Font.Size;
            dataView.Appearance.HeaderPanel.FontSizeDelta = fontDelta;
            dataView.RefreshData();

            if (IsGridSplitted)
            {
                (gridSplitContainer1.SplitChildView as GridView).Appearance.HeaderPanel.FontSizeDelta = fontDelta;
                gridSplitContainer1.SplitChildView.RefreshData();
            }
        }

        /// <summary>
        /// Takes over the given info window and disposes the previous one if there was one. The
        /// form is then made a borderless, non-top-level control that fills its container. The info
        /// button is hidden, and UpdateGridInfo sends the current counts and sums to the new info
        /// window.
        /// </summary>
        public void PopIn(FGridInfo fGridInfo)
        {
            if (this.fGridInfo != null)
            {
                this.fGridInfo.Dispose();
            }

            this.fGridInfo = fGridInfo;

            this.WindowState = FormWindowState.Normal;
            this.TopLevel = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Dock = DockStyle.Fill;

            this.tsbtnPopOut.Image = global::EvvaFen.Properties.Resources.external_link_2_16;
            this.tsbtnPopOut.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnPopOut1");

            btnGridInfo.Visible = false;
            UpdateGridInfo();

            bInTab = true;
        }

        /// <summary>
        /// Turns the hosted form back into a sizable top-level window with its own new info window,
        /// and shows the info button again.
        /// </summary>
        public void PopOut()
        {
            fGridInfo = new FGridInfo(false, null);

            UpdateGridInfo();
            // Parent is cleared first because a top-level form cannot have a parent control.
            this.Parent = null;
            this.TopLevel = true;
            // Mono keeps the window of a form that was a child under its hidden parent when the
            // form becomes top level, so the popped-out window never showed; a new handle is a
            // window of its own (Mono raises Load again for it, which the loaded form skips).
            this.Load -= FOpenTrans_Load;
            this.RecreateHandle();
            this.Load += FOpenTrans_Load;
            this.FormBorderStyle = FormBorderStyle.Sizable;

            this.tsbtnPopOut.Image = global::EvvaFen.Properties.Resources.join_tab_16;
            this.tsbtnPopOut.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnPopOut2");

            btnGridInfo.Visible = true;

            bInTab = false;
        }

        /// <summary>
        /// Copies the current group name, mode, row and check counts, the checked sum and the info
        /// table to the info window. fGridInfo must not be null when this is called.
        /// </summary>
        public void UpdateGridInfo()
        {
            fGridInfo.ReconGroup = strReconGroup;
            fGridInfo.ShowReconciled = ShowRecociled;
            fGridInfo.RowCount = iRowCount;
            fGridInfo.MarkedCount = iSelectCount;
            fGridInfo.MarkedSum = dSelectAmount;

            fGridInfo.GridSource = dtGridInfo;
        }

        /// <summary>
        /// When delay is true, this only sets reloadPending, and a later call without delay does
        /// the reload. Before reloading, the focused and checked transactions are kept in fields
        /// only, and then either reconciled or open transactions are loaded, depending on
        /// ShowRecociled.
        /// </summary>
        public void ReloadTransactions(bool delay)
        {
            if (delay)
            {
                reloadPending = true;
                return;
            }
            
            reloadPending = false;
            StoreSelectedTransaction(storeLocal: true);

            if (ShowRecociled)
                LoadReconTransactions(ReconGroupId);
            else
                LoadOpenTransactions(ReconGroupId);
        }

        
        /// <summary>
        /// Goes depth-first through the children of a group row, including nested groups. Returns
        /// true at the first data row whose RSelect is true. A handle that is not a group row gives
        /// false.
        /// </summary>
        private bool HasCheckedChildren(GridView view, int rowHandle)
        {
            if (!view.IsGroupRow(rowHandle))
                return false;

            int childRow;
            for (int i = 0; i < view.GetChildRowCount(rowHandle); i++)
            {
                childRow = view.GetChildRowHandle(rowHandle, i);
                if (view.IsGroupRow(childRow))
                {
                    if (HasCheckedChildren(view, childRow))
                        return true;
                }
                else if (Convert.ToBoolean(view.GetRowCellValue(childRow, "RSelect")))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when either grid view has an active in-place editor on an editable column other
        /// than RSelect or Flag, or when the grid's find panel has focus.
        /// </summary>
        private bool IsEditorOpen()
        {
            if (this.dataView.IsEditing && !this.dataView.FocusedColumn.ReadOnly && this.dataView.FocusedColumn.FieldName != "RSelect" && this.dataView.FocusedColumn.FieldName != "Flag")
            {
                return true;
            }
            var gridView = gridSplitContainer1.SplitChildView as GridView;

            if (IsGridSplitted && gridView.IsEditing && !gridView.FocusedColumn.ReadOnly && gridView.FocusedColumn.FieldName != "RSelect" && gridView.FocusedColumn.FieldName != "Flag")
            {
                return true;
            }

            if (this.ActiveControl is DevExpress.XtraGrid.Controls.FindControl)
                return true;

            return false;
        }

        /// <summary>
        /// Scrolls so the focused row appears five rows below the top. For example, a focused
        /// visible index of 20 sets the top row to 15. BeginInvoke runs this later on the UI
        /// thread, and it needs a created handle, which is why that is checked first.
        /// </summary>
        private void NiceScrollUp(GridView view)
        {
            if (!view.IsValidRowHandle(view.FocusedRowHandle))
                return;

            if (!IsHandleCreated)
                return;

            BeginInvoke(new Action(() =>
            {
                view.TopRowIndex = view.GetVisibleIndex(view.FocusedRowHandle) - 5;
            }));
        }

        /// <summary>
        /// Adds up a column over all data rows under a group row, going into nested groups and
        /// skipping DBNull cells. For example, child values 10, DBNull and -3 give 7. A handle that
        /// is not a group row gives 0.
        /// </summary>
        private decimal SumOfGroupRow(GridView view, int rowHandle, string column)
        {
            decimal sum = 0;
            if (!view.IsGroupRow(rowHandle))
                return 0;

            int childRow;
            for (int i = 0; i < view.GetChildRowCount(rowHandle); i++)
            {
                childRow = view.GetChildRowHandle(rowHandle, i);
                if (view.IsGroupRow(childRow))
                {
                    sum += SumOfGroupRow(view, childRow, column);
                }
                else
                {
                    if (view.GetRowCellValue(childRow, column) != DBNull.Value)
                        sum += Convert.ToDecimal(view.GetRowCellValue(childRow, column));
                }
            }

            return sum;
        }

        /// <summary>
        /// Sums Amount and Amount2 over the selected rows of the main view and, when split, of the
        /// child view. A collapsed selected group row adds the totals of all rows beneath it, and
        /// any other selected row adds its own cells. DBNull is skipped for Amount2 only. The count
        /// is the number of selected rows in both views, group rows included.
        /// </summary>
        private void UpdateSelectedLables()
        {
            decimal sum = 0;
            decimal sum2 = 0;

            int count = 0;
            foreach (int selectedRow in dataView.GetSelectedRows())
            {
                if (dataView.IsGroupRow(selectedRow) && !dataView.GetRowExpanded(selectedRow))
                {
                    sum += SumOfGroupRow(dataView, selectedRow, "Amount");
                    sum2 += SumOfGroupRow(dataView, selectedRow, "Amount2");
                }
                else
                {
                    sum += Convert.ToDecimal(dataView.GetRowCellValue(selectedRow, "Amount"));
                    if (dataView.GetRowCellValue(selectedRow, "Amount2") != DBNull.Value)
                        sum2 += Convert.ToDecimal(dataView.GetRowCellValue(selectedRow, "Amount2"));
                }
            }
            count = dataView.SelectedRowsCount;

            if (IsGridSplitted)
            {
                GridView grid2 = gridSplitContainer1.SplitChildView as GridView;
                foreach (int selectedRow in grid2.GetSelectedRows())
                {
                    if (grid2.IsGroupRow(selectedRow) && !grid2.GetRowExpanded(selectedRow))
                    {
                        sum += SumOfGroupRow(grid2, selectedRow, "Amount");
                        sum2 += SumOfGroupRow(grid2, selectedRow, "Amount2");
                    }
                    else
                    {
                        sum += Convert.ToDecimal(grid2.GetRowCellValue(selectedRow, "Amount"));
                        if (grid2.GetRowCellValue(selectedRow, "Amount2") != DBNull.Value)
                            sum2 += Convert.ToDecimal(grid2.GetRowCellValue(selectedRow, "Amount2"));
                    }
                }

                count += grid2.SelectedRowsCount;
            }

            // Formatted with N2 in the current culture, so -1234.5 shows as -1,234.50 in an
            // English culture. Values below zero use the negative color.
            tslblAmount.Text = sum.ToString("N2");
            if (sum < 0)
                tslblAmount.ForeColor = AppSetting.colorNegativeNumerics;
            else
                tslblAmount.ForeColor = AppSetting.colorPositiveNumerics;

            // The second amount label is shown only while the Amount2 column is visible. In that
            // case both labels also get their column captions.
            if (colAmount2.Visible)
            {
                tslblAmount.Text += " (" + dataView.Columns["Amount"].Caption + ")";
                tslblAmount2.Visible = true;
                tslblAmount2.Text = sum2.ToString("N2") + " (" + colAmount2.Caption + ")";
                if (sum2 < 0)
                    tslblAmount2.ForeColor = AppSetting.colorNegativeNumerics;
                else
                    tslblAmount2.ForeColor = AppSetting.colorPositiveNumerics;
            }
            else
            {
                tslblAmount2.Visible = false;
            }
            tslblSelectedCount.Text = "(" + count.ToString() + ")";
        }

        /// <summary>
        /// Builds a path of group values from the given group row up through its parents, joined by
        /// "/", with the innermost value first. For example, a "Bank" group under an "EUR" group
        /// gives "Bank/EUR". These paths identify groups across reloads, when row handles change.
        /// </summary>
        private string GetGroupIdString(GridView view, int groupRowHandle)
        {
            int currentRowHandle = groupRowHandle;
            string groupId = view.GetGroupRowValue(currentRowHandle).ToString();
            while (view.IsValidRowHandle(dataView.GetParentRowHandle(currentRowHandle)))
            {
                currentRowHandle = view.GetParentRowHandle(currentRowHandle);
                groupId += "/" + view.GetGroupRowValue(currentRowHandle);
            }
            return groupId;
        }

        /// <summary>
        /// Group row handles are consecutive negative numbers starting at -1, so the loop goes down
        /// from -1 until it reaches an invalid handle. With no grouping, it returns before the list
        /// is cleared, so the previous entries stay.
        /// </summary>
        private void SaveExpandedGroups(GridView view, List<string> expandedGroupsList)
        {
            if (view.GroupCount == 0)
                return;

            expandedGroupsList.Clear();
            for (int i = -1; i > int.MinValue; i--)
            {
                if (!view.IsValidRowHandle(i))
                    break;
                
                if (view.GetRowExpanded(i))
                {
                    string groupId = GetGroupIdString(view, i);
                    expandedGroupsList.Add(groupId);
                }
            }
        }

        /// <summary>
        /// Expands each group whose value path is in the list. Groups that are not listed are left
        /// as they are, not collapsed.
        /// </summary>
        private void LoadExpandedGroups(GridView view, List<string> expandedGroupsList)
        {
            if (view.GroupCount == 0)
                return;

            for (int i = -1; i > int.MinValue; i--)
            {
                if (!view.IsValidRowHandle(i))
                    break;
                
                var groupId = GetGroupIdString(view, i);
                if(expandedGroupsList.Contains(groupId))
                    view.ExpandGroupRow(i);
            }

        }

        /// <summary>
        /// Clears the N2 format for the moment, so the copied amounts are raw values such as 1234.5
        /// instead of "1,234.50". The format is then set back to N2, whatever it was before.
        /// </summary>
        private void copySelectedCellsToClipboard(GridView view)
        {
            view.BeginUpdate();
            view.Columns.ColumnByFieldName("Amount").DisplayFormat.FormatString = "";
            view.Columns.ColumnByFieldName("Amount2").DisplayFormat.FormatString = "";
            view.CopyToClipboard();
            view.Columns.ColumnByFieldName("Amount").DisplayFormat.FormatString = "N2";
            view.Columns.ColumnByFieldName("Amount2").DisplayFormat.FormatString = "N2";
            view.EndUpdate();
        }

        /// <summary>
        /// Sets one checked value on all selected rows. The first data row processed decides that
        /// value: a DBNull or false RSelect gives true, and true gives false. Every later row and
        /// group gets the same value, so a mixed selection ends up all checked or all unchecked.
        /// Group rows pass this value on to SelectAllGroupedItems and take back the value it
        /// returns.
        /// </summary>
        private void toggleSelectedRows(GridView view)
        {
            if (view.SelectedRowsCount > 10)
            {
                // A wait cursor is shown only when more than ten rows are selected. The finally
                // block always resets it.
                Cursor.Current = Cursors.WaitCursor;
            }
            bool? bNew = null;

            List<long> transactions = new List<long>();
            view.BeginUpdate();
            try
            {
                int[] selectedRows = view.GetSelectedRows();
                for (int i = selectedRows.Length - 1; i >= 0; i--)
                {
                    int row = selectedRows[i];

                    if (view.IsGroupRow(row))
                    {
                        bNew = SelectAllGroupedItems(view, row, bNew);
                    }
                    else
                    {
                        if (bNew == null)
                        {
                            if ((view.GetRow(row) as DataRowView).Row["RSelect"] == DBNull.Value)
                                bNew = true;
                            else
                                bNew = !Convert.ToBoolean((view.GetRow(row) as DataRowView).Row["RSelect"]);
                        }
                        (view.GetRow(row) as DataRowView).Row["RSelect"] = bNew;
                        // In reconciled mode the ReconID of each toggled row is collected, so that
                        // every row of the same reconciliation can be set to the same value
                        // afterwards.
                        if (ShowRecociled)
                            transactions.Add(Convert.ToInt64((view.GetRow(row) as DataRowView)["ReconID"]));
                    }
                }

                // reconciling always selects every recon-row
                if (ShowRecociled)
                {
                    var dt = dataGrid.DataSource as DataTable;
                    foreach (DataRow row in dt.Rows)
                    {
                        if (transactions.Contains(Convert.ToInt64(row["ReconID"])))
                            row["RSelect"] = bNew;
                    }
                }

                SummarizeSelectedAmount();

                if (ShowRecociled)
                {
                    // The undo-reconcile button is enabled, and its blink timer started, only
                    // while at least one row is checked.
                    tsbtnUndoReconcile.Enabled = iSelectCount > 0;
                    if (tsbtnUndoReconcile.Enabled)
                        reconcileBlinkTimer.Start();
                }
                boolSkipAutoScroll = true;
            }
            finally
            {
                // Runs even when an exception is thrown, so the view is always released from
                // BeginUpdate.
                view.EndUpdate();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Records the TransID of the focused row in each view and rebuilds checkedRows from the
        /// table rows whose RSelect is true, treating DBNull as unchecked. When storeLocal is
        /// false, both are also passed to the shared handler under the current group. Nothing is
        /// recorded when reconGroupId is 0. A view without a focused row keeps its previous ID.
        /// </summary>
        private void StoreSelectedTransaction(bool storeLocal)
        {
            if (reconGroupId != 0)
            {
                if (dataView.GetFocusedRow() != null)
                {
                    selectedTransactionID = Convert.ToInt64((dataView.GetFocusedRow() as DataRowView)["TransID"]);
                }

                if (IsGridSplitted && (gridSplitContainer1.SplitChildView as GridView).GetFocusedRow() != null)
                {
                    selectedTransactionID2 = Convert.ToInt64(((gridSplitContainer1.SplitChildView as GridView).GetFocusedRow() as DataRowView)["TransID"]);
                }

                if (!storeLocal)
                {
                    COpenTransHandler.Instance.StoreSelectedTransaction(reconGroupId, selectedTransactionID, selectedTransactionID2);
                }

                checkedRows = new HashSet<long>();
                if (dataGrid.DataSource is DataTable dt && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        bool selected = false;
                        if (row["RSelect"] != DBNull.Value)
                            selected = Convert.ToBoolean(row["RSelect"]);
                        if(selected)
                            checkedRows.Add(Convert.ToInt64(row["TransID"]));
                    }
                }
                if (!storeLocal)
                {
                    COpenTransHandler.Instance.StoreCheckedTransactions(reconGroupId, checkedRows);
                }
            }
            // Remembers whether the last store was local only. This is set even when reconGroupId
            // is 0.
            this.storeLocal = storeLocal;
        }

    }
    }
