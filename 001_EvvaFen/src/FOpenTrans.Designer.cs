namespace EvvaFen
{
    partial class FOpenTrans
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridFormatRule gridFormatRule1 = new DevExpress.XtraGrid.GridFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleValue formatConditionRuleValue1 = new DevExpress.XtraEditors.FormatConditionRuleValue();
            DevExpress.XtraGrid.GridFormatRule gridFormatRule2 = new DevExpress.XtraGrid.GridFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleValue formatConditionRuleValue2 = new DevExpress.XtraEditors.FormatConditionRuleValue();
            DevExpress.XtraGrid.GridFormatRule gridFormatRule3 = new DevExpress.XtraGrid.GridFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleValue formatConditionRuleValue3 = new DevExpress.XtraEditors.FormatConditionRuleValue();
            DevExpress.XtraGrid.GridFormatRule gridFormatRule4 = new DevExpress.XtraGrid.GridFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleExpression formatConditionRuleExpression1 = new DevExpress.XtraEditors.FormatConditionRuleExpression();
            DevExpress.XtraGrid.GridFormatRule gridFormatRule5 = new DevExpress.XtraGrid.GridFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleExpression formatConditionRuleExpression2 = new DevExpress.XtraEditors.FormatConditionRuleExpression();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FOpenTrans));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip5 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.manualRegistrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autosizeRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetColumnOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnFilter = new System.Windows.Forms.ToolStripSplitButton();
            this.invertFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnCheckAll = new System.Windows.Forms.ToolStripButton();
            this.tsbtnUncheckAll = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSuggestion = new System.Windows.Forms.ToolStripButton();
            this.tsbtnReconcile = new System.Windows.Forms.ToolStripButton();
            this.tsbtnUndoReconcile = new System.Windows.Forms.ToolStripButton();
            this.tslblReconDateTitle = new System.Windows.Forms.ToolStripLabel();
            this.tscbReconDate = new System.Windows.Forms.ToolStripComboBox();
            this.tsbSearch = new System.Windows.Forms.ToolStripButton();
            this.tsbtnExport = new System.Windows.Forms.ToolStripButton();
            this.tsbtnExportToAccount = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSplit = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSplitOrientation = new System.Windows.Forms.ToolStripButton();
            this.tsbtnLinkViews = new System.Windows.Forms.ToolStripButton();
            this.tsbtnPopOut = new System.Windows.Forms.ToolStripButton();
            this.chkbShowReconciled = new System.Windows.Forms.CheckBox();
            this.outerPanel = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gridSplitContainer1 = new DevExpress.XtraGrid.GridSplitContainer();
            this.dataGrid = new DevExpress.XtraGrid.GridControl();
            this.dataView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSelected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colFlag = new DevExpress.XtraGrid.Columns.GridColumn();
            this.imageComboBoxFlags = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageListFlags = new System.Windows.Forms.ImageList(this.components);
            this.colAccount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDate1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDate2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRefType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRef = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.colAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAmount2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSAmount2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNotes = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra9 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra10 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra13 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra14 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra15 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra16 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra17 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra18 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra19 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra20 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra21 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra22 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra23 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra24 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra25 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra26 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra27 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra28 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra29 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExtra30 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReconID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReconDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUserName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReconRuleID2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReconRuleID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.imageComboBoxReconRuleID = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageListReconRuleID = new System.Windows.Forms.ImageList(this.components);
            this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemHyperLinkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.repositoryItemDateEditReconDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.tslblLayout = new System.Windows.Forms.ToolStripLabel();
            this.tssbLayout = new System.Windows.Forms.ToolStripSplitButton();
            this.standardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.globalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectedLabel = new System.Windows.Forms.ToolStripLabel();
            this.tslblAmount = new System.Windows.Forms.ToolStripLabel();
            this.tslblAmount2 = new System.Windows.Forms.ToolStripLabel();
            this.tslblSelectedCount = new System.Windows.Forms.ToolStripLabel();
            this.btnGridInfo = new System.Windows.Forms.Button();
            this.imageListGridInfo = new System.Windows.Forms.ImageList(this.components);
            this.cmsGridLayoutMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.duplicateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsCellMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectDeselectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.filledFlagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.greenFlagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redFlagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blueFlagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yellowFlagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkedFlagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopFlagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reconcileBlinkTimer = new System.Windows.Forms.Timer(this.components);
            this.reconcileBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.loadTransactionsWorker = new System.ComponentModel.BackgroundWorker();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.panel1.SuspendLayout();
            this.toolStrip5.SuspendLayout();
            this.outerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gridSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxFlags)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxReconRuleID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditReconDate)).BeginInit();
            this.toolStrip3.SuspendLayout();
            this.cmsGridLayoutMenu.SuspendLayout();
            this.cmsCellMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolStrip5);
            this.panel1.Controls.Add(this.chkbShowReconciled);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolStrip5
            // 
            resources.ApplyResources(this.toolStrip5, "toolStrip5");
            this.toolStrip5.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripDropDownButton,
            this.tsbtnFilter,
            this.tsbtnCheckAll,
            this.tsbtnUncheckAll,
            this.tsbtnSuggestion,
            this.tsbtnReconcile,
            this.tsbtnUndoReconcile,
            this.tslblReconDateTitle,
            this.tscbReconDate,
            this.tsbSearch,
            this.tsbtnExport,
            this.tsbtnExportToAccount,
            this.tsbtnSplit,
            this.tsbtnSplitOrientation,
            this.tsbtnLinkViews,
            this.tsbtnPopOut});
            this.toolStrip5.Name = "toolStrip5";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.AutoToolTip = true;
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.ForeColor = System.Drawing.Color.White;
            this.toolStripLabel2.Name = "toolStripLabel2";
            // 
            // toolStripDropDownButton
            // 
            this.toolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.manualRegistrationToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.autosizeRowsToolStripMenuItem,
            this.resetColumnOrderToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButton, "toolStripDropDownButton");
            this.toolStripDropDownButton.Name = "toolStripDropDownButton";
            this.toolStripDropDownButton.ShowDropDownArrow = false;
            // 
            // manualRegistrationToolStripMenuItem
            // 
            resources.ApplyResources(this.manualRegistrationToolStripMenuItem, "manualRegistrationToolStripMenuItem");
            this.manualRegistrationToolStripMenuItem.Name = "manualRegistrationToolStripMenuItem";
            this.manualRegistrationToolStripMenuItem.Click += new System.EventHandler(this.manualRegistrationToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            resources.ApplyResources(this.settingsToolStripMenuItem, "settingsToolStripMenuItem");
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // autosizeRowsToolStripMenuItem
            // 
            resources.ApplyResources(this.autosizeRowsToolStripMenuItem, "autosizeRowsToolStripMenuItem");
            this.autosizeRowsToolStripMenuItem.CheckOnClick = true;
            this.autosizeRowsToolStripMenuItem.Name = "autosizeRowsToolStripMenuItem";
            this.autosizeRowsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.autosizeRowsToolStripMenuItem_CheckedChanged);
            // 
            // resetColumnOrderToolStripMenuItem
            // 
            resources.ApplyResources(this.resetColumnOrderToolStripMenuItem, "resetColumnOrderToolStripMenuItem");
            this.resetColumnOrderToolStripMenuItem.Name = "resetColumnOrderToolStripMenuItem";
            this.resetColumnOrderToolStripMenuItem.Click += new System.EventHandler(this.resetColumnOrderToolStripMenuItem_Click);
            // 
            // tsbtnFilter
            // 
            this.tsbtnFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.invertFilterToolStripMenuItem,
            this.clearFilterToolStripMenuItem});
            resources.ApplyResources(this.tsbtnFilter, "tsbtnFilter");
            this.tsbtnFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnFilter.Name = "tsbtnFilter";
            this.tsbtnFilter.ButtonClick += new System.EventHandler(this.tsbtnFilter_Click);
            // 
            // invertFilterToolStripMenuItem
            // 
            this.invertFilterToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.invertFilterToolStripMenuItem, "invertFilterToolStripMenuItem");
            this.invertFilterToolStripMenuItem.Name = "invertFilterToolStripMenuItem";
            this.invertFilterToolStripMenuItem.CheckedChanged += new System.EventHandler(this.invertFilterToolStripMenuItem_CheckedChanged);
            // 
            // clearFilterToolStripMenuItem
            // 
            resources.ApplyResources(this.clearFilterToolStripMenuItem, "clearFilterToolStripMenuItem");
            this.clearFilterToolStripMenuItem.Name = "clearFilterToolStripMenuItem";
            this.clearFilterToolStripMenuItem.Click += new System.EventHandler(this.clearFilterToolStripMenuItem_Click);
            // 
            // tsbtnCheckAll
            // 
            this.tsbtnCheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnCheckAll, "tsbtnCheckAll");
            this.tsbtnCheckAll.Name = "tsbtnCheckAll";
            this.tsbtnCheckAll.Click += new System.EventHandler(this.tsbtnCheckAll_Click);
            // 
            // tsbtnUncheckAll
            // 
            this.tsbtnUncheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnUncheckAll, "tsbtnUncheckAll");
            this.tsbtnUncheckAll.Name = "tsbtnUncheckAll";
            this.tsbtnUncheckAll.Click += new System.EventHandler(this.tsbtnUncheckAll_Click);
            // 
            // tsbtnSuggestion
            // 
            resources.ApplyResources(this.tsbtnSuggestion, "tsbtnSuggestion");
            this.tsbtnSuggestion.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSuggestion.Name = "tsbtnSuggestion";
            this.tsbtnSuggestion.Click += new System.EventHandler(this.tsbtnSuggestion_Click);
            // 
            // tsbtnReconcile
            // 
            resources.ApplyResources(this.tsbtnReconcile, "tsbtnReconcile");
            this.tsbtnReconcile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnReconcile.Name = "tsbtnReconcile";
            this.tsbtnReconcile.Click += new System.EventHandler(this.tsbtnReconcile_Click);
            // 
            // tsbtnUndoReconcile
            // 
            resources.ApplyResources(this.tsbtnUndoReconcile, "tsbtnUndoReconcile");
            this.tsbtnUndoReconcile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnUndoReconcile.Name = "tsbtnUndoReconcile";
            this.tsbtnUndoReconcile.Click += new System.EventHandler(this.tsbtnUndoReconcile_Click);
            // 
            // tslblReconDateTitle
            // 
            resources.ApplyResources(this.tslblReconDateTitle, "tslblReconDateTitle");
            this.tslblReconDateTitle.Name = "tslblReconDateTitle";
            // 
            // tscbReconDate
            // 
            this.tscbReconDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbReconDate.Items.AddRange(new object[] {
            resources.GetString("tscbReconDate.Items"),
            resources.GetString("tscbReconDate.Items1")});
            this.tscbReconDate.Name = "tscbReconDate";
            resources.ApplyResources(this.tscbReconDate, "tscbReconDate");
            this.tscbReconDate.SelectedIndexChanged += new System.EventHandler(this.tscbReconDate_SelectedIndexChanged);
            // 
            // tsbSearch
            // 
            this.tsbSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbSearch, "tsbSearch");
            this.tsbSearch.Name = "tsbSearch";
            this.tsbSearch.Click += new System.EventHandler(this.tsbSearch_Click);
            // 
            // tsbtnExport
            // 
            this.tsbtnExport.AutoToolTip = true;
            this.tsbtnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnExport, "tsbtnExport");
            this.tsbtnExport.Name = "tsbtnExport";
            this.tsbtnExport.Click += new System.EventHandler(this.tsbtnExport_Click);
            // 
            // tsbtnExportToAccount
            // 
            this.tsbtnExportToAccount.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnExportToAccount, "tsbtnExportToAccount");
            this.tsbtnExportToAccount.Name = "tsbtnExportToAccount";
            this.tsbtnExportToAccount.Click += new System.EventHandler(this.tsbtnExportToAccount_Click);
            // 
            // tsbtnSplit
            // 
            this.tsbtnSplit.AutoToolTip = true;
            this.tsbtnSplit.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnSplit, "tsbtnSplit");
            this.tsbtnSplit.Name = "tsbtnSplit";
            this.tsbtnSplit.Click += new System.EventHandler(this.tsbtnSplit_Click);
            // 
            // tsbtnSplitOrientation
            // 
            this.tsbtnSplitOrientation.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnSplitOrientation, "tsbtnSplitOrientation");
            this.tsbtnSplitOrientation.Name = "tsbtnSplitOrientation";
            this.tsbtnSplitOrientation.Click += new System.EventHandler(this.tsbtnSplitOrientation_Click);
            // 
            // tsbtnLinkViews
            // 
            this.tsbtnLinkViews.CheckOnClick = true;
            this.tsbtnLinkViews.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnLinkViews, "tsbtnLinkViews");
            this.tsbtnLinkViews.Name = "tsbtnLinkViews";
            this.tsbtnLinkViews.Click += new System.EventHandler(this.tsbtnLinkViews_Click);
            // 
            // tsbtnPopOut
            // 
            this.tsbtnPopOut.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbtnPopOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnPopOut, "tsbtnPopOut");
            this.tsbtnPopOut.Name = "tsbtnPopOut";
            this.tsbtnPopOut.Click += new System.EventHandler(this.tsbtnPopOut_Click);
            // 
            // chkbShowReconciled
            // 
            resources.ApplyResources(this.chkbShowReconciled, "chkbShowReconciled");
            this.chkbShowReconciled.Name = "chkbShowReconciled";
            this.chkbShowReconciled.UseVisualStyleBackColor = true;
            this.chkbShowReconciled.CheckedChanged += new System.EventHandler(this.chkbShowReconciled_CheckedChanged);
            // 
            // outerPanel
            // 
            this.outerPanel.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.outerPanel, "outerPanel");
            this.outerPanel.Name = "outerPanel";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gridSplitContainer1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip3);
            this.splitContainer1.Panel2.Controls.Add(this.btnGridInfo);
            // 
            // gridSplitContainer1
            // 
            resources.ApplyResources(this.gridSplitContainer1, "gridSplitContainer1");
            this.gridSplitContainer1.Grid = this.dataGrid;
            this.gridSplitContainer1.Name = "gridSplitContainer1";
            this.gridSplitContainer1.Panel1.AccessibleName = resources.GetString("gridSplitContainer1.Panel1.AccessibleName");
            this.gridSplitContainer1.Panel1.Text = resources.GetString("gridSplitContainer1.Panel1.Text");
            this.gridSplitContainer1.Panel2.AccessibleName = resources.GetString("gridSplitContainer1.Panel2.AccessibleName");
            this.gridSplitContainer1.Panel2.Text = resources.GetString("gridSplitContainer1.Panel2.Text");
            // 
            // dataGrid
            // 
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.EmbeddedNavigator.Name = "";
            this.dataGrid.MainView = this.dataView;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.imageComboBoxFlags,
            this.repositoryItemCheckEdit1,
            this.repositoryItemMemoEdit1,
            this.repositoryItemTextEdit,
            this.imageComboBoxReconRuleID,
            this.repositoryItemHyperLinkEdit,
            this.repositoryItemDateEditReconDate});
            this.dataGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dataView});
            this.dataGrid.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.dataGrid_ProcessGridKey);
            // 
            // dataView
            // 
            this.dataView.Appearance.OddRow.BackColor = global::EvvaFen.Properties.Settings.Default.FMain_DataView_OddRow_BackColor;
            this.dataView.Appearance.OddRow.Font = global::EvvaFen.Properties.Settings.Default.FMain_DataView_OddRow_Font;
            this.dataView.Appearance.OddRow.Options.UseBackColor = true;
            this.dataView.Appearance.OddRow.Options.UseFont = true;
            this.dataView.Appearance.Row.Font = global::EvvaFen.Properties.Settings.Default.FMain_DataView_Row_Font;
            this.dataView.Appearance.Row.Options.UseFont = true;
            this.dataView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSelected,
            this.colFlag,
            this.colAccount,
            this.colDate1,
            this.colDate2,
            this.colPeriod,
            this.colRefType,
            this.colRef,
            this.colText,
            this.colAmount,
            this.colSAmount,
            this.colAmount2,
            this.colSAmount2,
            this.colNotes,
            this.colExtra1,
            this.colExtra2,
            this.colExtra3,
            this.colExtra4,
            this.colExtra5,
            this.colExtra6,
            this.colExtra7,
            this.colExtra8,
            this.colExtra9,
            this.colExtra10,
            this.colExtra11,
            this.colExtra12,
            this.colExtra13,
            this.colExtra14,
            this.colExtra15,
            this.colExtra16,
            this.colExtra17,
            this.colExtra18,
            this.colExtra19,
            this.colExtra20,
            this.colExtra21,
            this.colExtra22,
            this.colExtra23,
            this.colExtra24,
            this.colExtra25,
            this.colExtra26,
            this.colExtra27,
            this.colExtra28,
            this.colExtra29,
            this.colExtra30,
            this.colReconID,
            this.colReconDate,
            this.colUserName,
            this.colReconRuleID2,
            this.colReconRuleID});
            gridFormatRule1.Column = this.colAmount;
            gridFormatRule1.Name = "FRuleNegative";
            formatConditionRuleValue1.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            formatConditionRuleValue1.Appearance.Options.UseForeColor = true;
            formatConditionRuleValue1.Condition = DevExpress.XtraEditors.FormatCondition.Less;
            formatConditionRuleValue1.Value1 = new decimal(new int[] {
            0,
            0,
            0,
            0});
            gridFormatRule1.Rule = formatConditionRuleValue1;
            gridFormatRule2.Column = this.colAmount2;
            gridFormatRule2.Name = "FRuleNegative2";
            formatConditionRuleValue2.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            formatConditionRuleValue2.Appearance.Options.UseForeColor = true;
            formatConditionRuleValue2.Condition = DevExpress.XtraEditors.FormatCondition.Less;
            formatConditionRuleValue2.Value1 = new decimal(new int[] {
            0,
            0,
            0,
            0});
            gridFormatRule2.Rule = formatConditionRuleValue2;
            gridFormatRule3.Column = this.colSelected;
            gridFormatRule3.ColumnApplyTo = this.colAmount;
            gridFormatRule3.Name = "FRuleSelected";
            formatConditionRuleValue3.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
            formatConditionRuleValue3.Appearance.Options.UseFont = true;
            formatConditionRuleValue3.Condition = DevExpress.XtraEditors.FormatCondition.Equal;
            formatConditionRuleValue3.Value1 = true;
            gridFormatRule3.Rule = formatConditionRuleValue3;
            gridFormatRule4.ApplyToRow = true;
            gridFormatRule4.Name = "FRuleBank";
            formatConditionRuleExpression1.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            formatConditionRuleExpression1.Appearance.Options.UseBackColor = true;
            formatConditionRuleExpression1.Expression = "[AccountType] == 2";
            gridFormatRule4.Rule = formatConditionRuleExpression1;
            gridFormatRule5.ApplyToRow = true;
            gridFormatRule5.Name = "FRuleNotBank";
            formatConditionRuleExpression2.Expression = "[AccountType] == 1";
            gridFormatRule5.Rule = formatConditionRuleExpression2;
            this.dataView.FormatRules.Add(gridFormatRule1);
            this.dataView.FormatRules.Add(gridFormatRule2);
            this.dataView.FormatRules.Add(gridFormatRule3);
            this.dataView.FormatRules.Add(gridFormatRule4);
            this.dataView.FormatRules.Add(gridFormatRule5);
            this.dataView.GridControl = this.dataGrid;
            this.dataView.IndicatorWidth = 45;
            this.dataView.MouseWheelScrollLines = 1;
            this.dataView.Name = "dataView";
            this.dataView.OptionsBehavior.AllowPixelScrolling = true;
            this.dataView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.dataView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.dataView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
            this.dataView.OptionsFilter.FilterCriteriaDisplayStyle = DevExpress.XtraEditors.FilterCriteriaDisplayStyle.DisplayText;
            this.dataView.OptionsFilter.MRUColumnFilterListCount = 10;
            this.dataView.OptionsFilter.ShowPopupMRUFilters = false;
            this.dataView.OptionsFilter.UseNewCustomFilterDialog = true;
            this.dataView.OptionsLayout.StoreDataSettings = false;
            this.dataView.OptionsLayout.StoreFormatRules = true;
            this.dataView.OptionsMenu.ShowConditionalFormattingItem = true;
            this.dataView.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.dataView.OptionsMenu.ShowSplitItem = false;
            this.dataView.OptionsNavigation.EnterMoveNextColumn = true;
            this.dataView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.dataView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.dataView.OptionsSelection.MultiSelect = true;
            this.dataView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.dataView.OptionsView.ColumnAutoWidth = false;
            this.dataView.OptionsView.EnableAppearanceOddRow = true;
            this.dataView.OptionsView.ShowGroupedColumns = true;
            this.dataView.OptionsView.ShowVertLines = false;
            this.dataView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colAmount, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.dataView.ViewCaption = "Data";
            this.dataView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.dataView_CellValueChanged);
            this.dataView.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridView1_CustomColumnSort);
            this.dataView.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.dataView_CustomDrawGroupRow);
            this.dataView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.dataView_CustomRowFilter);
            this.dataView.EndSorting += new System.EventHandler(this.dataView_EndSorting);
            this.dataView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataView_KeyDown);
            this.dataView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormAndView_KeyUp);
            this.dataView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataView_MouseDown);
            this.dataView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataView_MouseMove);
            this.dataView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataView_MouseUp);
            this.dataView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.dataView_PopupMenuShowing);
            this.dataView.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.dataView_RowCellClick);
            this.dataView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.dataView_RowCellStyle);
            this.dataView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridView1_SelectionChanged);
            this.dataView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.dataView_ShowingEditor);
            this.dataView.ShownEditor += new System.EventHandler(this.DataView_ShownEditor);
            this.dataView.StartSorting += new System.EventHandler(this.dataView_StartSorting);
            // 
            // colSelected
            // 
            this.colSelected.Caption = "Select";
            this.colSelected.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colSelected.FieldName = "RSelect";
            this.colSelected.Name = "colSelected";
            this.colSelected.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colSelected.OptionsColumn.FixedWidth = true;
            this.colSelected.Visible = true;
            this.colSelected.VisibleIndex = 0;
            this.colSelected.Width = 40;
            // 
            // colFlag
            // 
            this.colFlag.Caption = "Flag";
            this.colFlag.ColumnEdit = this.imageComboBoxFlags;
            this.colFlag.FieldName = "Flag";
            this.colFlag.Name = "colFlag";
            this.colFlag.Visible = true;
            this.colFlag.VisibleIndex = 1;
            this.colFlag.Width = 60;
            // 
            // colAccount
            // 
            this.colAccount.AppearanceCell.Options.UseTextOptions = true;
            this.colAccount.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colAccount.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colAccount.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colAccount.Caption = "Account";
            this.colAccount.FieldName = "Account";
            this.colAccount.Name = "colAccount";
            this.colAccount.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.colAccount.Visible = true;
            this.colAccount.VisibleIndex = 2;
            this.colAccount.Width = 93;
            // 
            // colDate1
            // 
            this.colDate1.AppearanceCell.Options.UseTextOptions = true;
            this.colDate1.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colDate1.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colDate1.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colDate1.Caption = "Date";
            this.colDate1.FieldName = "Date1";
            this.colDate1.Name = "colDate1";
            this.colDate1.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            this.colDate1.Visible = true;
            this.colDate1.VisibleIndex = 3;
            this.colDate1.Width = 108;
            // 
            // colDate2
            // 
            this.colDate2.AppearanceCell.Options.UseTextOptions = true;
            this.colDate2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colDate2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colDate2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colDate2.Caption = "Date 2";
            this.colDate2.FieldName = "Date2";
            this.colDate2.Name = "colDate2";
            this.colDate2.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            // 
            // colPeriod
            // 
            this.colPeriod.AppearanceCell.Options.UseTextOptions = true;
            this.colPeriod.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colPeriod.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colPeriod.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colPeriod.Caption = "Period";
            this.colPeriod.FieldName = "Period";
            this.colPeriod.Name = "colPeriod";
            this.colPeriod.Visible = true;
            this.colPeriod.VisibleIndex = 4;
            // 
            // colRefType
            // 
            this.colRefType.AppearanceCell.Options.UseTextOptions = true;
            this.colRefType.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colRefType.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colRefType.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colRefType.Caption = "RefType";
            this.colRefType.FieldName = "RefType";
            this.colRefType.Name = "colRefType";
            this.colRefType.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colRefType.Visible = true;
            this.colRefType.VisibleIndex = 5;
            // 
            // colRef
            // 
            this.colRef.AppearanceCell.Options.UseTextOptions = true;
            this.colRef.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colRef.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colRef.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colRef.Caption = "Ref";
            this.colRef.FieldName = "Ref";
            this.colRef.Name = "colRef";
            this.colRef.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.colRef.Visible = true;
            this.colRef.VisibleIndex = 6;
            this.colRef.Width = 124;
            // 
            // colText
            // 
            this.colText.AppearanceCell.Options.UseTextOptions = true;
            this.colText.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colText.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colText.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colText.Caption = "Text";
            this.colText.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colText.FieldName = "Text";
            this.colText.Name = "colText";
            this.colText.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colText.Visible = true;
            this.colText.VisibleIndex = 7;
            this.colText.Width = 253;
            // 
            // colAmount
            // 
            this.colAmount.AppearanceCell.Options.UseTextOptions = true;
            this.colAmount.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colAmount.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colAmount.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colAmount.Caption = "Amount";
            this.colAmount.DisplayFormat.FormatString = "N2";
            this.colAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colAmount.FieldName = "Amount";
            this.colAmount.Name = "colAmount";
            this.colAmount.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colAmount.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            this.colAmount.Visible = true;
            this.colAmount.VisibleIndex = 8;
            this.colAmount.Width = 84;
            // 
            // colSAmount
            // 
            this.colSAmount.AppearanceCell.Options.UseTextOptions = true;
            this.colSAmount.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colSAmount.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colSAmount.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colSAmount.Caption = "SAmount";
            this.colSAmount.DisplayFormat.FormatString = "N2";
            this.colSAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colSAmount.FieldName = "SAmount";
            this.colSAmount.Name = "colSAmount";
            this.colSAmount.OptionsColumn.AllowEdit = false;
            this.colSAmount.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // colAmount2
            // 
            this.colAmount2.AppearanceCell.Options.UseTextOptions = true;
            this.colAmount2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colAmount2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colAmount2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colAmount2.Caption = "Amount2";
            this.colAmount2.DisplayFormat.FormatString = "N2";
            this.colAmount2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colAmount2.FieldName = "Amount2";
            this.colAmount2.Name = "colAmount2";
            this.colAmount2.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colAmount2.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // colSAmount2
            // 
            this.colSAmount2.AppearanceCell.Options.UseTextOptions = true;
            this.colSAmount2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colSAmount2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colSAmount2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colSAmount2.Caption = "SAmount2";
            this.colSAmount2.DisplayFormat.FormatString = "N2";
            this.colSAmount2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colSAmount2.FieldName = "SAmount2";
            this.colSAmount2.Name = "colSAmount2";
            this.colSAmount2.OptionsColumn.AllowEdit = false;
            this.colSAmount2.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // colNotes
            // 
            this.colNotes.AppearanceCell.Options.UseTextOptions = true;
            this.colNotes.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colNotes.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colNotes.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colNotes.Caption = "Notes";
            this.colNotes.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colNotes.FieldName = "Notes";
            this.colNotes.Name = "colNotes";
            this.colNotes.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colNotes.Visible = true;
            this.colNotes.VisibleIndex = 9;
            this.colNotes.Width = 241;
            // 
            // colExtra1
            // 
            this.colExtra1.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra1.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra1.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra1.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra1.Caption = "colExtra1";
            this.colExtra1.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra1.FieldName = "Extra1";
            this.colExtra1.Name = "colExtra1";
            this.colExtra1.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra2
            // 
            this.colExtra2.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra2.Caption = "colExtra2";
            this.colExtra2.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra2.FieldName = "Extra2";
            this.colExtra2.Name = "colExtra2";
            this.colExtra2.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra3
            // 
            this.colExtra3.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra3.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra3.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra3.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra3.Caption = "colExtra3";
            this.colExtra3.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra3.FieldName = "Extra3";
            this.colExtra3.Name = "colExtra3";
            this.colExtra3.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra4
            // 
            this.colExtra4.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra4.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra4.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra4.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra4.Caption = "colExtra4";
            this.colExtra4.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra4.FieldName = "Extra4";
            this.colExtra4.Name = "colExtra4";
            this.colExtra4.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra5
            // 
            this.colExtra5.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra5.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra5.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra5.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra5.Caption = "colExtra5";
            this.colExtra5.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra5.FieldName = "Extra5";
            this.colExtra5.Name = "colExtra5";
            this.colExtra5.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra6
            // 
            this.colExtra6.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra6.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra6.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra6.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra6.Caption = "colExtra6";
            this.colExtra6.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra6.FieldName = "Extra6";
            this.colExtra6.Name = "colExtra6";
            this.colExtra6.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra7
            // 
            this.colExtra7.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra7.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra7.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra7.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra7.Caption = "colExtra7";
            this.colExtra7.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra7.FieldName = "Extra7";
            this.colExtra7.Name = "colExtra7";
            this.colExtra7.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra8
            // 
            this.colExtra8.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra8.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra8.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra8.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra8.Caption = "colExtra8";
            this.colExtra8.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra8.FieldName = "Extra8";
            this.colExtra8.Name = "colExtra8";
            this.colExtra8.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra9
            // 
            this.colExtra9.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra9.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra9.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra9.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra9.Caption = "colExtra9";
            this.colExtra9.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra9.FieldName = "Extra9";
            this.colExtra9.Name = "colExtra9";
            this.colExtra9.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra10
            // 
            this.colExtra10.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra10.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra10.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra10.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra10.Caption = "colExtra10";
            this.colExtra10.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra10.FieldName = "Extra10";
            this.colExtra10.Name = "colExtra10";
            this.colExtra10.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra11
            // 
            this.colExtra11.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra11.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra11.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra11.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra11.Caption = "colExtra11";
            this.colExtra11.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra11.FieldName = "Extra11";
            this.colExtra11.Name = "colExtra11";
            this.colExtra11.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra12
            // 
            this.colExtra12.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra12.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra12.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra12.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra12.Caption = "colExtra12";
            this.colExtra12.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra12.FieldName = "Extra12";
            this.colExtra12.Name = "colExtra12";
            this.colExtra12.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra13
            // 
            this.colExtra13.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra13.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra13.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra13.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra13.Caption = "colExtra13";
            this.colExtra13.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra13.FieldName = "Extra13";
            this.colExtra13.Name = "colExtra13";
            this.colExtra13.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra14
            // 
            this.colExtra14.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra14.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra14.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra14.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra14.Caption = "colExtra14";
            this.colExtra14.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra14.FieldName = "Extra14";
            this.colExtra14.Name = "colExtra14";
            this.colExtra14.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra15
            // 
            this.colExtra15.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra15.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra15.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra15.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra15.Caption = "colExtra15";
            this.colExtra15.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra15.FieldName = "Extra15";
            this.colExtra15.Name = "colExtra15";
            this.colExtra15.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra16
            // 
            this.colExtra16.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra16.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra16.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra16.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra16.Caption = "colExtra16";
            this.colExtra16.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra16.FieldName = "Extra16";
            this.colExtra16.Name = "colExtra16";
            this.colExtra16.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra17
            // 
            this.colExtra17.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra17.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra17.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra17.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra17.Caption = "colExtra17";
            this.colExtra17.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra17.FieldName = "Extra17";
            this.colExtra17.Name = "colExtra17";
            this.colExtra17.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra18
            // 
            this.colExtra18.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra18.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra18.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra18.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra18.Caption = "colExtra18";
            this.colExtra18.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra18.FieldName = "Extra18";
            this.colExtra18.Name = "colExtra18";
            this.colExtra18.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra19
            // 
            this.colExtra19.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra19.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra19.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra19.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra19.Caption = "colExtra19";
            this.colExtra19.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra19.FieldName = "Extra19";
            this.colExtra19.Name = "colExtra19";
            this.colExtra19.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra20
            // 
            this.colExtra20.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra20.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra20.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra20.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra20.Caption = "colExtra20";
            this.colExtra20.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra20.FieldName = "Extra20";
            this.colExtra20.Name = "colExtra20";
            this.colExtra20.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra21
            // 
            this.colExtra21.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra21.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra21.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra21.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra21.Caption = "colExtra21";
            this.colExtra21.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra21.FieldName = "Extra21";
            this.colExtra21.Name = "colExtra21";
            this.colExtra21.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra22
            // 
            this.colExtra22.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra22.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra22.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra22.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra22.Caption = "colExtra22";
            this.colExtra22.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra22.FieldName = "Extra22";
            this.colExtra22.Name = "colExtra22";
            this.colExtra22.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra23
            // 
            this.colExtra23.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra23.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra23.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra23.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra23.Caption = "colExtra23";
            this.colExtra23.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra23.FieldName = "Extra23";
            this.colExtra23.Name = "colExtra23";
            this.colExtra23.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra24
            // 
            this.colExtra24.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra24.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra24.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra24.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra24.Caption = "colExtra24";
            this.colExtra24.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra24.FieldName = "Extra24";
            this.colExtra24.Name = "colExtra24";
            this.colExtra24.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra25
            // 
            this.colExtra25.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra25.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra25.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra25.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra25.Caption = "colExtra25";
            this.colExtra25.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra25.FieldName = "Extra25";
            this.colExtra25.Name = "colExtra25";
            this.colExtra25.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra26
            // 
            this.colExtra26.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra26.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra26.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra26.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra26.Caption = "colExtra26";
            this.colExtra26.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra26.FieldName = "Extra26";
            this.colExtra26.Name = "colExtra26";
            this.colExtra26.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra27
            // 
            this.colExtra27.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra27.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra27.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra27.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra27.Caption = "colExtra27";
            this.colExtra27.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra27.FieldName = "Extra27";
            this.colExtra27.Name = "colExtra27";
            this.colExtra27.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra28
            // 
            this.colExtra28.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra28.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra28.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra28.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra28.Caption = "colExtra28";
            this.colExtra28.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra28.FieldName = "Extra28";
            this.colExtra28.Name = "colExtra28";
            this.colExtra28.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra29
            // 
            this.colExtra29.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra29.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra29.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra29.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra29.Caption = "colExtra29";
            this.colExtra29.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra29.FieldName = "Extra29";
            this.colExtra29.Name = "colExtra29";
            this.colExtra29.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colExtra30
            // 
            this.colExtra30.AppearanceCell.Options.UseTextOptions = true;
            this.colExtra30.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colExtra30.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colExtra30.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colExtra30.Caption = "colExtra30";
            this.colExtra30.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colExtra30.FieldName = "Extra30";
            this.colExtra30.Name = "colExtra30";
            this.colExtra30.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colReconID
            // 
            this.colReconID.AppearanceCell.Options.UseTextOptions = true;
            this.colReconID.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colReconID.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colReconID.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colReconID.Caption = "colReconID";
            this.colReconID.FieldName = "ReconID";
            this.colReconID.Name = "colReconID";
            this.colReconID.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.colReconID.Width = 80;
            // 
            // colReconDate
            // 
            this.colReconDate.AppearanceCell.Options.UseTextOptions = true;
            this.colReconDate.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colReconDate.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colReconDate.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colReconDate.Caption = "colReconDate";
            this.colReconDate.FieldName = "ReconDate";
            this.colReconDate.Name = "colReconDate";
            this.colReconDate.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            this.colReconDate.Width = 95;
            // 
            // colUserName
            // 
            this.colUserName.AppearanceCell.Options.UseTextOptions = true;
            this.colUserName.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colUserName.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colUserName.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colUserName.Caption = "colUserName";
            this.colUserName.FieldName = "UserName";
            this.colUserName.Name = "colUserName";
            this.colUserName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colReconRuleID2
            // 
            this.colReconRuleID2.AppearanceCell.Options.UseTextOptions = true;
            this.colReconRuleID2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colReconRuleID2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colReconRuleID2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colReconRuleID2.Caption = "colReconRuleID2";
            this.colReconRuleID2.FieldName = "ReconRuleID";
            this.colReconRuleID2.Name = "colReconRuleID2";
            this.colReconRuleID2.OptionsColumn.AllowEdit = false;
            this.colReconRuleID2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colReconRuleID2.OptionsColumn.AllowShowHide = false;
            this.colReconRuleID2.OptionsColumn.ReadOnly = true;
            this.colReconRuleID2.OptionsColumn.ShowInCustomizationForm = false;
            this.colReconRuleID2.OptionsColumn.ShowInExpressionEditor = false;
            this.colReconRuleID2.OptionsFilter.AllowAutoFilter = false;
            this.colReconRuleID2.OptionsFilter.AllowFilter = false;
            this.colReconRuleID2.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // colReconRuleID
            // 
            this.colReconRuleID.AppearanceCell.Options.UseTextOptions = true;
            this.colReconRuleID.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.colReconRuleID.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.colReconRuleID.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colReconRuleID.Caption = "ReconRule";
            this.colReconRuleID.ColumnEdit = this.imageComboBoxReconRuleID;
            this.colReconRuleID.FieldName = "internalField";
            this.colReconRuleID.Name = "colReconRuleID";
            this.colReconRuleID.OptionsColumn.AllowEdit = false;
            this.colReconRuleID.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colReconRuleID.OptionsColumn.AllowMove = false;
            this.colReconRuleID.OptionsColumn.AllowShowHide = false;
            this.colReconRuleID.OptionsColumn.AllowSize = false;
            this.colReconRuleID.OptionsColumn.ReadOnly = true;
            this.colReconRuleID.OptionsColumn.ShowCaption = false;
            this.colReconRuleID.OptionsColumn.ShowInCustomizationForm = false;
            this.colReconRuleID.OptionsColumn.ShowInExpressionEditor = false;
            this.colReconRuleID.OptionsFilter.AllowFilter = false;
            this.colReconRuleID.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colReconRuleID.UnboundExpression = "[ReconRuleID] >= 0";
            this.colReconRuleID.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            this.colReconRuleID.Width = 20;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Inactive;
            this.repositoryItemCheckEdit1.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit1_EditValueChanged);
            // 
            // imageComboBoxFlags
            // 
            this.imageComboBoxFlags.AutoHeight = false;
            this.imageComboBoxFlags.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.imageComboBoxFlags.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.imageComboBoxFlags.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("None", null, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Green", ((byte)(1)), 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Red", ((byte)(2)), 2),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Blue", ((byte)(3)), 3),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Yellow", ((byte)(4)), 4),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Checked", ((byte)(5)), 5),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Stop", ((byte)(10)), 7)});
            this.imageComboBoxFlags.Name = "imageComboBoxFlags";
            this.imageComboBoxFlags.SmallImages = this.imageListFlags;
            // 
            // imageListFlags
            // 
            this.imageListFlags.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListFlags.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListFlags.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListFlags.Images.AddRange(new System.Drawing.Image[] {
            ((System.Drawing.Image)(resources.GetObject("imageListFlags.Images"))),
            ((System.Drawing.Image)(resources.GetObject("imageListFlags.Images1"))),
            ((System.Drawing.Image)(resources.GetObject("imageListFlags.Images2"))),
            ((System.Drawing.Image)(resources.GetObject("imageListFlags.Images3"))),
            ((System.Drawing.Image)(resources.GetObject("imageListFlags.Images4"))),
            ((System.Drawing.Image)(resources.GetObject("imageListFlags.Images5"))),
            ((System.Drawing.Image)(resources.GetObject("imageListFlags.Images6"))),
            ((System.Drawing.Image)(resources.GetObject("imageListFlags.Images7")))});
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.AcceptsReturn = false;
            this.repositoryItemMemoEdit1.Appearance.Options.UseTextOptions = true;
            this.repositoryItemMemoEdit1.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.repositoryItemMemoEdit1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            this.repositoryItemMemoEdit1.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemMemoEdit1_EditValueChanging);
            this.repositoryItemMemoEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemMemoEdit1_KeyDown);
            // 
            // imageComboBoxReconRuleID
            // 
            this.imageComboBoxReconRuleID.AutoHeight = false;
            this.imageComboBoxReconRuleID.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.imageComboBoxReconRuleID.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.imageComboBoxReconRuleID.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", false, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", true, 1)});
            this.imageComboBoxReconRuleID.Name = "imageComboBoxReconRuleID";
            this.imageComboBoxReconRuleID.SmallImages = this.imageListReconRuleID;
            // 
            // imageListReconRuleID
            // 
            this.imageListReconRuleID.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListReconRuleID.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListReconRuleID.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListReconRuleID.Images.AddRange(new System.Drawing.Image[] {
            ((System.Drawing.Image)(resources.GetObject("imageListReconRuleID.Images"))),
            ((System.Drawing.Image)(resources.GetObject("imageListReconRuleID.Images1")))});
            // 
            // repositoryItemTextEdit
            // 
            this.repositoryItemTextEdit.AutoHeight = false;
            this.repositoryItemTextEdit.Name = "repositoryItemTextEdit";
            this.repositoryItemTextEdit.BeforeShowMenu += new DevExpress.XtraEditors.Controls.BeforeShowMenuEventHandler(this.repositoryItemTextEdit_BeforeShowMenu);
            // 
            // repositoryItemHyperLinkEdit
            // 
            this.repositoryItemHyperLinkEdit.AutoHeight = false;
            this.repositoryItemHyperLinkEdit.DisplayFormat.FormatString = "d";
            this.repositoryItemHyperLinkEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.repositoryItemHyperLinkEdit.Name = "repositoryItemHyperLinkEdit";
            this.repositoryItemHyperLinkEdit.SingleClick = true;
            this.repositoryItemHyperLinkEdit.StartLinkOnClickingEmptySpace = false;
            this.repositoryItemHyperLinkEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.repositoryItemHyperLinkEdit.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.RepositoryItemHyperLinkEdit_OpenLink);
            this.repositoryItemHyperLinkEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.RepositoryItemHyperLinkEdit_KeyUp);
            // 
            // repositoryItemDateEditReconDate
            // 
            this.repositoryItemDateEditReconDate.AutoHeight = false;
            this.repositoryItemDateEditReconDate.Name = "repositoryItemDateEditReconDate";
            // 
            // toolStrip3
            // 
            resources.ApplyResources(this.toolStrip3, "toolStrip3");
            this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel3,
            this.tslblLayout,
            this.tssbLayout,
            this.toolStripSeparator2,
            this.selectedLabel,
            this.tslblAmount,
            this.tslblAmount2,
            this.tslblSelectedCount});
            this.toolStrip3.Name = "toolStrip3";
            // 
            // toolStripLabel3
            // 
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            this.toolStripLabel3.Name = "toolStripLabel3";
            // 
            // tslblLayout
            // 
            resources.ApplyResources(this.tslblLayout, "tslblLayout");
            this.tslblLayout.Name = "tslblLayout";
            // 
            // tssbLayout
            // 
            this.tssbLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tssbLayout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.standardToolStripMenuItem,
            this.globalToolStripMenuItem,
            this.saveToolStripMenuItem});
            resources.ApplyResources(this.tssbLayout, "tssbLayout");
            this.tssbLayout.Name = "tssbLayout";
            this.tssbLayout.ButtonClick += new System.EventHandler(this.tssbLayout_ButtonClick);
            // 
            // standardToolStripMenuItem
            // 
            resources.ApplyResources(this.standardToolStripMenuItem, "standardToolStripMenuItem");
            this.standardToolStripMenuItem.Name = "standardToolStripMenuItem";
            this.standardToolStripMenuItem.Click += new System.EventHandler(this.standardToolStripMenuItem_Click);
            this.standardToolStripMenuItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.layoutToolStripMenuItem_MouseDown);
            // 
            // globalToolStripMenuItem
            // 
            resources.ApplyResources(this.globalToolStripMenuItem, "globalToolStripMenuItem");
            this.globalToolStripMenuItem.Name = "globalToolStripMenuItem";
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // selectedLabel
            // 
            resources.ApplyResources(this.selectedLabel, "selectedLabel");
            this.selectedLabel.Name = "selectedLabel";
            // 
            // tslblAmount
            // 
            resources.ApplyResources(this.tslblAmount, "tslblAmount");
            this.tslblAmount.Name = "tslblAmount";
            // 
            // tslblAmount2
            // 
            resources.ApplyResources(this.tslblAmount2, "tslblAmount2");
            this.tslblAmount2.Name = "tslblAmount2";
            // 
            // tslblSelectedCount
            // 
            resources.ApplyResources(this.tslblSelectedCount, "tslblSelectedCount");
            this.tslblSelectedCount.Name = "tslblSelectedCount";
            // 
            // btnGridInfo
            // 
            resources.ApplyResources(this.btnGridInfo, "btnGridInfo");
            this.btnGridInfo.ImageList = this.imageListGridInfo;
            this.btnGridInfo.Name = "btnGridInfo";
            this.btnGridInfo.UseVisualStyleBackColor = true;
            this.btnGridInfo.Click += new System.EventHandler(this.btnGridInfo_Click);
            this.btnGridInfo.MouseLeave += new System.EventHandler(this.btnGridInfo_MouseLeave);
            this.btnGridInfo.MouseHover += new System.EventHandler(this.btnGridInfo_MouseHover);
            // 
            // imageListGridInfo
            // 
            this.imageListGridInfo.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListGridInfo.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListGridInfo.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGridInfo.Images.AddRange(new System.Drawing.Image[] {
            ((System.Drawing.Image)(resources.GetObject("imageListGridInfo.Images")))});
            // 
            // cmsGridLayoutMenu
            // 
            this.cmsGridLayoutMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.duplicateToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.cmsGridLayoutMenu.Name = "cmsGridLayoutMenu";
            resources.ApplyResources(this.cmsGridLayoutMenu, "cmsGridLayoutMenu");
            // 
            // duplicateToolStripMenuItem
            // 
            this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            resources.ApplyResources(this.duplicateToolStripMenuItem, "duplicateToolStripMenuItem");
            this.duplicateToolStripMenuItem.Click += new System.EventHandler(this.duplicateToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // cmsCellMenu
            // 
            this.cmsCellMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.filterToolStripMenuItem,
            this.selectDeselectToolStripMenuItem,
            this.toolStripSeparator1,
            this.filledFlagMenuItem,
            this.greenFlagMenuItem,
            this.redFlagMenuItem,
            this.blueFlagMenuItem,
            this.yellowFlagMenuItem,
            this.checkedFlagMenuItem,
            this.stopFlagMenuItem});
            this.cmsCellMenu.Name = "cmsCellMenu";
            resources.ApplyResources(this.cmsCellMenu, "cmsCellMenu");
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // filterToolStripMenuItem
            // 
            this.filterToolStripMenuItem.Name = "filterToolStripMenuItem";
            resources.ApplyResources(this.filterToolStripMenuItem, "filterToolStripMenuItem");
            this.filterToolStripMenuItem.Click += new System.EventHandler(this.filterToolStripMenuItem_Click);
            // 
            // selectDeselectToolStripMenuItem
            // 
            this.selectDeselectToolStripMenuItem.Name = "selectDeselectToolStripMenuItem";
            resources.ApplyResources(this.selectDeselectToolStripMenuItem, "selectDeselectToolStripMenuItem");
            this.selectDeselectToolStripMenuItem.Click += new System.EventHandler(this.selectDeselectToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // filledFlagMenuItem
            // 
            this.filledFlagMenuItem.Name = "filledFlagMenuItem";
            resources.ApplyResources(this.filledFlagMenuItem, "filledFlagMenuItem");
            this.filledFlagMenuItem.Click += new System.EventHandler(this.FlagMenuItem_Click);
            // 
            // greenFlagMenuItem
            // 
            this.greenFlagMenuItem.Name = "greenFlagMenuItem";
            resources.ApplyResources(this.greenFlagMenuItem, "greenFlagMenuItem");
            this.greenFlagMenuItem.Click += new System.EventHandler(this.FlagMenuItem_Click);
            // 
            // redFlagMenuItem
            // 
            this.redFlagMenuItem.Name = "redFlagMenuItem";
            resources.ApplyResources(this.redFlagMenuItem, "redFlagMenuItem");
            this.redFlagMenuItem.Click += new System.EventHandler(this.FlagMenuItem_Click);
            // 
            // blueFlagMenuItem
            // 
            this.blueFlagMenuItem.Name = "blueFlagMenuItem";
            resources.ApplyResources(this.blueFlagMenuItem, "blueFlagMenuItem");
            this.blueFlagMenuItem.Click += new System.EventHandler(this.FlagMenuItem_Click);
            // 
            // yellowFlagMenuItem
            // 
            this.yellowFlagMenuItem.Name = "yellowFlagMenuItem";
            resources.ApplyResources(this.yellowFlagMenuItem, "yellowFlagMenuItem");
            this.yellowFlagMenuItem.Click += new System.EventHandler(this.FlagMenuItem_Click);
            // 
            // checkedFlagMenuItem
            // 
            this.checkedFlagMenuItem.Name = "checkedFlagMenuItem";
            resources.ApplyResources(this.checkedFlagMenuItem, "checkedFlagMenuItem");
            this.checkedFlagMenuItem.Click += new System.EventHandler(this.FlagMenuItem_Click);
            // 
            // stopFlagMenuItem
            // 
            this.stopFlagMenuItem.Name = "stopFlagMenuItem";
            resources.ApplyResources(this.stopFlagMenuItem, "stopFlagMenuItem");
            this.stopFlagMenuItem.Click += new System.EventHandler(this.FlagMenuItem_Click);
            // 
            // reconcileBlinkTimer
            // 
            this.reconcileBlinkTimer.Interval = 300;
            this.reconcileBlinkTimer.Tick += new System.EventHandler(this.reconcileBlinkTimer_Tick);
            // 
            // reconcileBackgroundWorker
            // 
            this.reconcileBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.reconcileBackgroundWorker_DoWork);
            this.reconcileBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.reconcileBackgroundWorker_RunWorkerCompleted);
            // 
            // loadTransactionsWorker
            // 
            this.loadTransactionsWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadTransactionsWorker_DoWork);
            this.loadTransactionsWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadTransactionsWorker_RunWorkerCompleted);
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = false;
            this.fileSystemWatcher1.SynchronizingObject = this;
            // 
            // FOpenTrans
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.outerPanel);
            this.Controls.Add(this.panel1);
            this.Icon = global::EvvaFen.Properties.Resources.MoneyBag;
            this.KeyPreview = true;
            this.Name = "FOpenTrans";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FOpenTrans_FormClosing);
            this.Load += new System.EventHandler(this.FOpenTrans_Load);
            this.LocationChanged += new System.EventHandler(this.FOpenTrans_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.FOpenTrans_SizeChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormAndView_KeyUp);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip5.ResumeLayout(false);
            this.toolStrip5.PerformLayout();
            this.outerPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.gridSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxFlags)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxReconRuleID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditReconDate)).EndInit();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.cmsGridLayoutMenu.ResumeLayout(false);
            this.cmsCellMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
