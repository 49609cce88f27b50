/*
 * Lets the user pick a reconciliation group in a tree on the left and run a test reconciliation of
 * a supplied rule against it, showing the resulting transactions in a grid on the right. The
 * constructor stores the group id and rule, localises the texts, puts the group tree into the left
 * panel and builds the grid columns from the group's column settings. Starting a test runs the
 * reconcile on a worker task while the UI thread polls every 100 ms, reading progress counters
 * from a shared ReconInfo object and pumping messages so Stop stays clickable. When the run ends,
 * each result row gets a TransType value of 1 to 3 that the icon column shows, and cells are
 * shaded by the parity of their ReconID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Audit.Core;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using EvvaFen.BusinessLogic.ColumnSetting;
using EvvaFen.BusinessLogic.GridSettings;
using EvvaFen.BusinessLogic.Reconcile;
using EvvaFen.GUI.ReconGroupSelector;
using EvvaFen.GUI.TestReconRule;
using EvvaFen.GUI.Util;

namespace EvvaFen.GUI.TestReconRule
{
    public partial class FTestRule : Form
    {
        #region Fields and properties

        /// <summary>
        /// Progress object shared with the worker task. It is replaced at each start so counters
        /// begin at zero, Stop sets its cancel flag, and CalculateReconciled reads its counters.
        /// </summary>
        private Elravik.ReconInfo _reconcileInfo = new Elravik.ReconInfo();

        private ReconGroupTreeList _reconGroupTreeList;

        /// <summary>
        /// -1 means no group is selected; Start and SetupGridViewColumns both refuse to work in
        /// that state.
        /// </summary>
        int _reconGroupID = -1;

        /// <summary>
        /// Rule definition from the caller, converted to a ReconRule afresh at each test start.
        /// </summary>
        DataSet _dsRule = new DataSet();

        /// <summary>
        /// Last splitter distance, restored on form resize so the tree panel keeps its width.
        /// </summary>
        int _panelWidth;

        /// <summary>
        /// Result of the last run, assigned inside the worker lambda, then given a TransType column
        /// before it is bound.
        /// </summary>
        DataTable dtTestResult;

        /// <summary>
        /// Shown as mm:ss from the Minutes and Seconds components only, so hours are not displayed.
        /// </summary>
        Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// One details form reused across runs; the polling loop feeds it progress and the toolbar
        /// button shows it.
        /// </summary>
        FReconDetails _fReconDetails = new FReconDetails();

        #endregion

        #region Methods

        /// <summary>
        /// InitializeComponent must run first because every setup method touches designer controls.
        /// Columns are built only when a real group id was passed; otherwise they wait for a tree
        /// selection.
        /// </summary>
        public FTestRule(int reconGroupID, DataSet dsRule) {
            InitializeComponent();

            _reconGroupID = reconGroupID;

            _dsRule = dsRule;

            SetupLang();

            SetupForm();

            SetupGrid();

            if (_reconGroupID != -1) {
                SetupGridViewColumns();
            }
        }

        private void SetupForm() {

            // Read before the designer content is cleared, so a splitter width is saved before any
            // resize event restores it.
            _panelWidth = splitContainerMain.Panel1.Width;

            splitContainerMain.Panel1.Controls.Clear();

            _reconGroupTreeList = new ReconGroupTreeList(2);

            _reconGroupTreeList.RefreshTreeView(false, false, false, true, true);

            splitContainerMain.Panel1.Controls.Add(_reconGroupTreeList);

            _reconGroupTreeList.Dock = DockStyle.Fill;

            _reconGroupTreeList.TreeListNodeChanged += new ReconGroupTreeList.TreeListNodeChangedHandler(_reconGroupTreeList_TreeListNodeChanged);
            // Choosing a group moves the focus, which the tree reports as a focus change only.
            _reconGroupTreeList.TreeListFocusedNodeChanged += (s, e) => _reconGroupTreeList_TreeListNodeChanged(s, null);

            // Check boxes are off; the single focused group drives the test.
            _reconGroupTreeList.EnableCheckSelection(false);

            if (_reconGroupID != -1) {
                _reconGroupTreeList.SelectReconGroup(_reconGroupID);
            }


            buttonStartTest.Font = AppSetting.fontStandard;
            buttonClose.Font = AppSetting.fontStandard;

            toolStripTestRule.Font = AppSetting.fontStandard;

            toolStripLabelReconGroupInfo.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
            toolStripLabelReconGroupInfo.BackColor = AppSetting.colorAppColor1;


            toolStripLabelResultInfo.Font = AppSetting.fontStandard;

            toolStripButtonShowReconDetails.Font = AppSetting.fontStandard;

            // Designer sample texts are blanked until a group is chosen or a run reports.
            toolStripLabelResultInfo.Text = "";

            toolStripLabelReconGroupInfo.Text = "";

            // Stop is enabled only while a test is running.
            toolStripButtonStop.Enabled = false;

            toolStripTestRule.Renderer = new MySR();
            toolStripResultInfo.Renderer = new MySR();
        }

        private void SetupGrid() {
            gridView.OptionsSelection.MultiSelect = true;
            // Cell selection lets individual cells be selected; gridView_RowCellStyle paints those
            // cells highlighted.
            gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;

            gridView.Appearance.HeaderPanel.BackColor = SystemColors.Control;
            gridView.Appearance.HeaderPanel.BackColor2 = SystemColors.Control;
        }

        private void SetupLang() {

            this.Text = AppSetting.resourceManager.GetString("FTestRule_Text");

            toolStripButtonStop.Text = AppSetting.resourceManager.GetString("FTestRule_toolStripButtonStop");
            buttonStartTest.Text = AppSetting.resourceManager.GetString("FTestRule_buttonStartTest");
            buttonClose.Text = AppSetting.resourceManager.GetString("FTestRule_buttonClose");
            toolStripButtonShowReconDetails.Text = AppSetting.resourceManager.GetString("FTestRule_toolStripButtonShowReconDetails");

            // Items 0, 1 and 2 hold the values 1, 2 and 3 set in the designer, which are the
            // TransType codes written after a run.
            repositoryItemImageComboBoxTransType.Items[0].Description = AppSetting.resourceManager.GetString("FTestRule_NotReconciledTransaction");
            repositoryItemImageComboBoxTransType.Items[1].Description = AppSetting.resourceManager.GetString("FTestRule_DiviationTransaction");
            repositoryItemImageComboBoxTransType.Items[2].Description = AppSetting.resourceManager.GetString("FTestRule_ReconciledTransaction");

        }

        private void _reconGroupTreeList_TreeListNodeChanged(object sender, NodeChangedEventArgs e) {

            // Rows with a null ReconGroupID are not groups; they fall through to reset the
            // selection to -1 and show a prompt.
            DataRow row = ((TreeList)sender).GetFocusedDataRow();

            if (row["ReconGroupID"] != DBNull.Value) {

                // The old result is unbound before the columns are rebuilt for the new group.
                gridControl.DataSource = null;

                _reconGroupID = Convert.ToInt32(row["ReconGroupID"]);

                string EntityName = row["EntityName"].ToString();
                string ReconGroupName = row["ReconGroupName"].ToString();
                string Rows = row["Rows"].ToString();

                StringBuilder sb = new StringBuilder();

                // Label reads "<Entity>: name, <Reconciliation group>: name, <Open transactions>:
                // count", with the captions taken from resources.
                sb.Append(AppSetting.resourceManager.GetString("FTestRule_Entity") + ": " + EntityName + ", ");

                sb.Append(AppSetting.resourceManager.GetString("FTestRule_ReconciliationGroup") + ": " + ReconGroupName + ", ");

                sb.Append(AppSetting.resourceManager.GetString("FTestRule_OpenTransactions") + ": " + Rows);

                toolStripLabelReconGroupInfo.Text = sb.ToString();

                SetupGridViewColumns();

                return;
            }

            _reconGroupID = -1;
            toolStripLabelReconGroupInfo.Text = AppSetting.resourceManager.GetString("FTestRule_SelectReconciliationGroup");
        }

        /// <summary>
        /// Blocks the UI thread until the worker finishes, but Application.DoEvents inside the loop
        /// keeps painting and lets the Stop click run; Start and Close are disabled first so
        /// DoEvents cannot re-enter this handler or close the form mid-run.
        /// </summary>
        private void buttonStartTest_Click(object sender, EventArgs e) {
            if (_reconGroupID == -1) {
                MessageBox.Show(AppSetting.resourceManager.GetString("FTestRule_PleaseSelectReconGroup"));
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            buttonStartTest.Enabled = false;
            buttonClose.Enabled = false;
            gridControl.DataSource = null;
            toolStripButtonStop.Enabled = true;

            stopwatch.Reset();
            stopwatch.Start();

            timerReconcileTime.Start();

            // Created before the run so the steps after the try block still have a table if the
            // worker throws; in that case it stays empty.
            dtTestResult = new DataTable();

            try {

                _reconcileInfo = new Elravik.ReconInfo();

                Elravik.ReconRule rule = Elravik.ReconcileUtil.ConvertRuleDataSetToReconRule(_dsRule);

                // The lambda assigns the field itself, so dtTestResult holds the worker's table
                // once the task completes.
                var task = Task.Run(() => {
                    return dtTestResult = CReconcileAutoHandler.StartReconcileAutoTest(_reconGroupID, rule, _reconcileInfo);
                });

                while (!task.IsCompleted) {
                    System.Threading.Thread.Sleep(100);

                    // Counters are read while the worker is still updating them, so each tick
                    // shows a snapshot.
                    CalculateReconciled();
                    _fReconDetails.UpdateReconDetailsGrid(_reconcileInfo.ProcessInfo);

                    Application.DoEvents();
                }

                // Rethrows the worker's own exception rather than an AggregateException, so the
                // catch shows its original message.
                task.GetAwaiter().GetResult();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // add TransType
            dtTestResult.Columns.Add("TransType", typeof(int));

            // Codes match the image combo items: null ReconID gives 1 (not reconciled), a true
            // IsDivationTrans gives 2 (deviation), any other matched row gives 3; e.g. ReconID 7
            // with IsDivationTrans false becomes 3.
            foreach (DataRow r in dtTestResult.Rows) {
                if (r["ReconID"] == DBNull.Value) {
                    r["TransType"] = 1;
                }
                else {
                    if (r["IsDivationTrans"] != DBNull.Value && Convert.ToBoolean(r["IsDivationTrans"])) {
                        r["TransType"] = 2;
                    }
                    else {
                        if (r["ReconID"] != DBNull.Value) {
                            r["TransType"] = 3;
                        }
                    }
                }
            }

            // Bound only after TransType is filled so the icons appear at once.
            gridControl.DataSource = dtTestResult;

            timerReconcileTime.Stop();

            // Final refresh after the worker is done, so the label shows the end counts rather
            // than the last polled snapshot.
            CalculateReconciled();

            stopwatch.Stop();

            toolStripButtonStop.Enabled = false;
            buttonStartTest.Enabled = true;
            buttonClose.Enabled = true;

            // Descending ReconID keeps rows of the same match next to each other.
            gridView.Columns["ReconID"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;

            if (gridView.RowCount > 0) {
                gridView.ClearSelection();
                gridView.SelectRow(0);
                gridView.FocusedRowHandle = 0;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds every column from the group's saved settings: an icon column first, the
        /// configured columns except four excluded ones, then two unbound hidden columns. The
        /// lookups by name after the loop assume the settings include ReconID, Amount, Amount2,
        /// Date1, Date2 and Period.
        /// </summary>
        public void SetupGridViewColumns() {
            if (_reconGroupID == -1) {
                return;
            }

            List<CColumnSetting.ColumnSetting> lstSetting = CColumnSettingHandler.GetColumnsSettings(_reconGroupID);

            gridView.Columns.Clear();

            // A 20-pixel column showing only the TransType icon through the image combo editor.
            GridColumn colTransType = new GridColumn();
            colTransType.Caption = "";
            colTransType.FieldName = "TransType"; 
            colTransType.MaxWidth = 20;
            colTransType.Visible = true;
            colTransType.ColumnEdit = repositoryItemImageComboBoxTransType;
            gridView.Columns.Add(colTransType);
            gridView.Columns["TransType"].OptionsColumn.ShowCaption = false;
            gridView.Columns["TransType"].OptionsColumn.ReadOnly = true;

            foreach (CColumnSetting.ColumnSetting col in lstSetting) {

                if (col.ColumnName == "RSelect" || col.ColumnName == "Flag" || col.ColumnName == "ReconDate" || col.ColumnName == "UserName") {
                    continue;
                }


                if (col.ColumnName == "Amount" || col.ColumnName == "Amount2") {

                    // Custom sort mode routes comparisons to gridView_CustomColumnSort, which
                    // orders these columns by absolute value.
                    gridView.Columns.Add(new GridColumn() { Caption = col.GridColumnName, FieldName = col.ColumnName, Visible = col.ShowColumn, SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom });

                    gridView.Columns[col.ColumnName].OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                    gridView.Columns[col.ColumnName].OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
                }
                else {
                    gridView.Columns.Add(new GridColumn() { Caption = col.GridColumnName, FieldName = col.ColumnName, Visible = col.ShowColumn });
                }

                AddDefaultAppearanceToColumn(col.ColumnName);
            }

            // Unbound columns have no source field in the result table; both start hidden.
            gridView.Columns.Add(new GridColumn() { FieldName = "DevID", Visible = false, UnboundDataType = typeof(Int64) });
            gridView.Columns.Add(new GridColumn() { Caption = AppSetting.resourceManager.GetString("FTestRule_ReconciliationInfo"), FieldName = "ReconciliationInfo", Visible = false, UnboundDataType = typeof(String) });
            AddDefaultAppearanceToColumn("ReconciliationInfo");

            gridView.Columns["TransType"].OptionsColumn.AllowEdit = false;

            // Indexes 1 and 2 place ReconID and the info column straight after the icon column.
            gridView.Columns["ReconID"].VisibleIndex = 1;
            gridView.Columns["ReconID"].BestFit();

            gridView.Columns["ReconciliationInfo"].VisibleIndex = 2;
            gridView.Columns["ReconciliationInfo"].BestFit();

            CGridSettingsHandler.SetupDefaultNumericFormat(gridView.Columns["Amount"]);
            CGridSettingsHandler.SetupDefaultNumericFormat(gridView.Columns["Amount2"]);

            CGridSettingsHandler.SetupDefaultDateFormat(gridView.Columns["Date1"]);
            CGridSettingsHandler.SetupDefaultDateFormat(gridView.Columns["Date2"]);

            gridView.Columns["Period"].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;

        }

        /// <summary>
        /// AllowEdit true with ReadOnly true lets a cell be entered and its text selected or copied
        /// without allowing changes. A new bold font is created on each call.
        /// </summary>
        private void AddDefaultAppearanceToColumn(string column) {

            Font fontNormal = AppSetting.fontStandard;
            Font fontBold = new Font(AppSetting.fontStandard, FontStyle.Bold);

            gridView.Columns[column].OptionsColumn.AllowEdit = true;
            gridView.Columns[column].OptionsColumn.ReadOnly = true;

            gridView.Columns[column].AppearanceHeader.Font = fontBold;
            gridView.Columns[column].AppearanceHeader.BackColor = AppSetting.colorAppColor1;
            gridView.Columns[column].AppearanceHeader.ForeColor = Color.White;

            gridView.Columns[column].AppearanceCell.Font = fontNormal;
        }

        /// <summary>
        /// Precedence: a selected or focused cell is highlighted and nothing else applies; the info
        /// column is blue text; Amount is coloured by sign; then every column but Notes is shaded
        /// by ReconID parity, so all rows of one match share a shade and neighbouring matches
        /// alternate (12 gets 198,217,238, 13 gets 227,236,247). Rows without a ReconID keep the
        /// default background.
        /// </summary>
        private void gridView_RowCellStyle(object sender, RowCellStyleEventArgs e) {
            GridView view = sender as GridView;

            if (view.IsCellSelected(e.RowHandle, e.Column) || (view.FocusedColumn == e.Column && view.FocusedRowHandle == e.RowHandle)) {
                e.Appearance.BackColor = SystemColors.Highlight;
                e.Appearance.ForeColor = Color.White;
                return;
            }

            if (e.Column == gridView.Columns["ReconciliationInfo"]) {
                e.Appearance.ForeColor = Color.Blue;
                return;
            }

            DataRow row = gridView.GetDataRow(e.RowHandle);

            if (e.Column == gridView.Columns["Amount"]) {
                if (Convert.ToDecimal(row["Amount"]) < 0) {
                    e.Appearance.ForeColor = AppSetting.colorNegativeNumerics;
                }
                else {
                    e.Appearance.ForeColor = AppSetting.colorPositiveNumerics;
                }

            }

            if (e.Column != gridView.Columns["Notes"]) {
                if (row["ReconID"] != DBNull.Value) {
                    if (Convert.ToInt32(row["ReconID"]) % 2 == 0) {
                        e.Appearance.BackColor = Color.FromArgb(198, 217, 238);
                    }
                    else {
                        e.Appearance.BackColor = Color.FromArgb(227, 236, 247);
                    }
                }
            }

        }


        private void timerReconcileTime_Tick(object sender, EventArgs e) {

        }

        /// <summary>
        /// Percentage is reconciled / open * 100; e.g. 1964 of 2005 gives 97.955..., shown as 97.96
        /// with N2. Both counters zero gives 0.
        /// </summary>
        private void CalculateReconciled() {
            double reconciled = ((double)_reconcileInfo.ReconciledTransactions / (double)_reconcileInfo.OpenTransactions) * 100.0;

            if (_reconcileInfo.ReconciledTransactions == 0 && _reconcileInfo.OpenTransactions == 0) {
                reconciled = 0.0;
            }
            else {
                // N2 rounding can show 100 for a value below 100: 19999 of 20000 is 99.995,
                // formatted "100.00", so it is pinned to 99.99 and 100 appears only when every
                // open transaction is reconciled.
                if (reconciled < 100.0 && reconciled.ToString("N2").Substring(0, 3) == "100") {
                    reconciled = 99.99;
                }
            }

            StringBuilder sb = new StringBuilder();

            sb.Append(AppSetting.resourceManager.GetString("FTestRule_ReconciledTransactions") + ": " + _reconcileInfo.ReconciledTransactions.ToString() + "  ");
            sb.Append(AppSetting.resourceManager.GetString("FTestRule_Reconciled") + " %: " + reconciled.ToString("N2") + "  ");
            sb.Append(AppSetting.resourceManager.GetString("FTestRule_Time") + ": " + stopwatch.Elapsed.Minutes.ToString().PadLeft(2, '0') + ":" + stopwatch.Elapsed.Seconds.ToString().PadLeft(2, '0') + "  ");
            sb.Append(AppSetting.resourceManager.GetString("FTestRule_ProcessedTransactions") + ": " + _reconcileInfo.ProcessedTransactions.ToString());

            toolStripLabelResultInfo.Text = sb.ToString();
        }

        private void buttonClose_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Sets the cancel flag on the object the running test was given. Start and Close stay
        /// disabled until the Start handler's loop ends and re-enables them.
        /// </summary>
        private void toolStripButtonStop_Click(object sender, EventArgs e) {
            _reconcileInfo.CancelReconciliation = true;

            buttonStartTest.Enabled = false;
            buttonClose.Enabled = false;
        }

        private void FTestRule_SizeChanged(object sender, EventArgs e) {
            // Restores the saved width so resizing the form grows or shrinks only the grid panel;
            // e.g. after the splitter is dragged to 350, maximising keeps the tree panel at 350.
            splitContainerMain.SplitterDistance = _panelWidth;
        }

        private void splitContainerMain_Panel1_Resize(object sender, EventArgs e) {
            _panelWidth = splitContainerMain.SplitterDistance;
        }

        /// <summary>
        /// Both gradient colours are the same, so the brush fills a solid block of the app colour.
        /// Width minus one leaves room for the border, and Handled stops the default header
        /// drawing; sort and filter glyphs are then painted from the inner elements so they still
        /// show.
        /// </summary>
        private void gridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e) {
            Rectangle rectangle = e.Bounds;

            rectangle.Width = rectangle.Width - 1;

            using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, AppSetting.colorAppColor1, AppSetting.colorAppColor1, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal)) {
                e.Cache.FillRectangle(b, rectangle);
                e.Appearance.DrawString(e.Cache, e.Info.Caption, e.Info.CaptionRect);
                e.Cache.DrawRectangle(Pens.LightGray, e.Bounds);
                e.Handled = true;
            }

            foreach (DevExpress.Utils.Drawing.DrawElementInfo info in e.Info.InnerElements) {
                if (info.Visible == true) {
                    DevExpress.Utils.Drawing.ObjectPainter.DrawObject(e.Cache, info.ElementPainter, info.ElementInfo);
                }
            }
        }

        private void gridView_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e) {
            if (!(sender is DevExpress.XtraGrid.Views.Grid.GridView)) {
                return;
            }

            try {

                // Compares absolute values with DBNull treated as 0; e.g. -500 against 300
                // compares 500 with 300, so -500 sorts after 300 in ascending order.
                if (e.Column.FieldName == "Amount" || e.Column.FieldName == "Amount2") {
                    e.Handled = true;
                    e.Result = Comparer.Default.Compare(Math.Abs(e.Value1 == DBNull.Value ? 0m : Convert.ToDecimal(e.Value1)), Math.Abs(e.Value2 == DBNull.Value ? 0m : Convert.ToDecimal(e.Value2)));
                }
            }
            catch {
            }
        }

        private void gridView_CustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e) {

            GridView view = sender as GridView;

            // Group rows have negative handles; only the focused group row gets the highlight
            // colours.
            if (e.RowHandle < 0 && view.FocusedRowHandle == e.RowHandle) {
                e.Appearance.BackColor = SystemColors.Highlight;
                e.Appearance.ForeColor = Color.White;
                return;
            }
        }

        private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e) {

            // Fills row indicators and the top-left header cell with the app colour and skips the
            // default drawing.
            if (e.Info.IsRowIndicator || e.Info.Kind == DevExpress.Utils.Drawing.IndicatorKind.Header) {

                Rectangle rectangle = e.Bounds;

                Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, AppSetting.colorAppColor1, AppSetting.colorAppColor1, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
                e.Cache.FillRectangle(b, rectangle);

                e.Cache.DrawRectangle(Pens.LightGray, e.Bounds);
                e.Handled = true;

            }
        }

        private void toolStripButtonShowReconDetails_Click(object sender, EventArgs e) {
            // Shown modeless and owned by this form; the same instance keeps receiving progress
            // updates during a run.
            _fReconDetails.Show(this);
        }
        #endregion
    }
}
