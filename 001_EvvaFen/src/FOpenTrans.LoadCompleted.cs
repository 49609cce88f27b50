/*
 * Finishes a background load of open transactions by binding the loaded table to the grid and
 * setting up the toolbar. It also handles hyperlink cells and clicks on the recon-rule icon
 * column. The completion handler unpacks a four-item result list and drops any load that is no
 * longer the latest. Otherwise it swaps the new DataTable into dataGrid and enables controls based
 * on the row count and whether the recon group has accounts. The hyperlink handlers act on
 * whichever grid view has focus, either the main view or the split child view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using EvvaFen.GUI;
using EvvaFen.GUI.ReconInfo;

namespace EvvaFen
{
    public partial class FOpenTrans : Form
    {
        private void loadTransactionsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker's result is read by position: [0] the recon group, [1] the load counter,
            // [2] the progress dialog and [3] the loaded DataTable.
            List<object> resultList = e.Result as List<object>;
            FUpdateDialog updateDialog = resultList[2] as FUpdateDialog;
            // A counter that differs from LoadOpenTransactionsCount means a newer load has started
            // since this one. For example, if two loads run and the counter is now 2, the result
            // tagged 1 is thrown away and the grid is left untouched.
            if ((int)resultList[1] != LoadOpenTransactionsCount)
            {
                (resultList[3] as DataTable).Dispose();

                updateDialog.Close();
                return;
            }
            try
            {
                // Repainting is held until EndUpdate in the finally block, which also runs when
                // the catch returns.
                dataGrid.BeginUpdate();
                AppSetting.intSelectedReconGroup = (int)resultList[0];
                DataTable dataTable = resultList[3] as DataTable;

                // The previously bound table is disposed before the new one replaces it as the
                // data source.
                DataTable oldTable = dataGrid.DataSource as DataTable;
                if (oldTable != null)
                    oldTable.Dispose();

                iRowCount = dataTable.Rows.Count;
                // Deviation settings are reloaded on each completed load. The out argument sets
                // deviationTransInfoFromNewest.
                deviationLimit = CReconcile.LoadDeviationSettings(out deviationTransInfoFromNewest);
                dataGrid.DataSource = dataTable;
                // With zero rows there is nothing to check, uncheck or filter, so those three
                // buttons are disabled.
                if (dataTable.Rows.Count == 0)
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
                }

                toolStripDropDownButton.Visible = true;
                tslblReconDateTitle.Visible = false;
                tscbReconDate.Visible = false;

                toolStripLabel2.Text = AppSetting.resourceManager.GetString("FMain_toolStripLabel2_Open");
                tsbtnReconcile.Visible = true;
                tsbtnUndoReconcile.Visible = false;

                // A recon group with no accounts leaves the toolbar, grid, search, split and
                // export controls disabled, and the user is told why.
                if (!CAppFunctions.CheckIfAnyAccountsOnReconGroup(AppSetting.intSelectedReconGroup))
                {
                    toolStrip5.Enabled = false;
                    dataGrid.Enabled = false;
                    tsbSearch.Enabled = false;
                    tsbtnSplit.Enabled = false;
                    toolStripDropDownButton.Enabled = false;
                    tsbtnExport.Enabled = false;
                    chkbShowReconciled.Enabled = false;
                    MessageBox.Show(AppSetting.resourceManager.GetString("FMain_MB_Text_ReconGroupNoAccount"),
                        AppSetting.resourceManager.GetString("FMain_MB_Header_ReconGroupNoAccount"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    toolStrip5.Enabled = true;
                    dataGrid.Enabled = true;
                    tsbSearch.Enabled = true;
                    tsbtnSplit.Enabled = true;
                    toolStripDropDownButton.Enabled = true;
                    tsbtnExport.Enabled = true;
                    chkbShowReconciled.Enabled = true;
                }

                UpdateColumnSettings(false);
                UpdateGridInfo();

                // The grid is forced to initialize before the saved selection is restored and word
                // wrap is applied.
                dataGrid.ForceInitialize();

                RestoreSelectedTransaction();
                setWordWrap(autosizeRowsToolStripMenuItem.Checked);
                ShowRecociled = false;
                SetupUserRights();
                // Mono does not lay the tool strip out again when its items are shown or hidden.
                toolStrip5.PerformLayout();
                updateDialog.Close();
            }
            catch (NullReferenceException ex)
            {
                // Only null references are caught here. Any other exception still passes through
                // the finally block and then propagates.
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // On every exit from the try block, including the catch's return, the progress
                // dialog is closed and disposed here.
                dataGrid.EndUpdate();
                if (updateDialog != null)
                {
                    updateDialog.Close();
                    updateDialog.Dispose();
                }
            }
        }

        private void RepositoryItemHyperLinkEdit_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            GridView dataView = this.dataView.IsFocusedView ? this.dataView : (GridView)gridSplitContainer1.SplitChildView;
            // Filters on the clicked cell's value in its column together with that row's Date1
            // value.
            SetColumnFilter(dataView.FocusedColumn,
                e.EditValue,
                dataView.Columns["Date1"],
                this.dataView.GetRowCellValue(dataView.FocusedRowHandle, "Date1"));
            e.Handled = true;
        }


        private void RepositoryItemHyperLinkEdit_KeyUp(object sender, KeyEventArgs e)
        {
            GridView dataView = this.dataView.IsFocusedView ? this.dataView : (GridView)gridSplitContainer1.SplitChildView;
            // Only read-only columns get these shortcuts; editable columns keep the editor's own
            // key handling.
            if (!dataView.FocusedColumn.ReadOnly)
                return;

            switch (e.KeyCode)
            {
                // Space toggles the selection of the selected rows in the focused view.
                case Keys.Space:
                    toggleSelectedRows(dataView);
                    e.Handled = true;
                    break;
                case Keys.Down:
                case Keys.Up:
                    if (e.Control)
                    {
                        if (e.Shift)
                        {
                            // Ctrl+Shift+Up or Ctrl+Shift+Down extends the cell selection; the
                            // second argument is true for Up.
                            SelectCellsDown(dataView, e.KeyCode == Keys.Up);
                            e.Handled = true;
                        }
                    }
                    break;
            }
        }


        private void dataView_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Column == colReconRuleID)
            {
                long reconID = Convert.ToInt64(dataView.GetRowCellValue(e.RowHandle, colReconID));
                int ruleID = Convert.ToInt32(dataView.GetRowCellValue(e.RowHandle, colReconRuleID2));
                // A rule ID of -1 means no rule applied to the row, so no dialog is opened.
                if (ruleID != -1)
                {
                    // Opens the reconcile information for the row's ReconID as a modal dialog
                    // owned by this form.
                    FReconcileInfo reconcileInfo = new FReconcileInfo(reconID, null);
                    reconcileInfo.ShowDialog(this);
                }
            }
        }
    }
}
