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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FOpenTrans));
            this.dataGrid = new DevExpress.XtraGrid.GridControl();
            this.dataView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.toolStrip5 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.autosizeRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnFilter = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tsbtnCheckAll = new System.Windows.Forms.ToolStripButton();
            this.tsbtnUncheckAll = new System.Windows.Forms.ToolStripButton();
            this.tsbtnExport = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSplit = new System.Windows.Forms.ToolStripButton();
            this.tsbtnReconcile = new System.Windows.Forms.ToolStripButton();
            this.tsbtnUndoReconcile = new System.Windows.Forms.ToolStripButton();
            this.tslblReconDateTitle = new System.Windows.Forms.ToolStripLabel();
            this.tscbReconDate = new System.Windows.Forms.ToolStripComboBox();
            this.tsbSearch = new System.Windows.Forms.ToolStripButton();
            this.chkbShowReconciled = new System.Windows.Forms.CheckBox();
            this.gridSplitContainer1 = new DevExpress.XtraGrid.GridSplitContainer();
            this.colReconRuleID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReconRuleID2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReconID = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.EmbeddedNavigator.Name = "";
            this.dataGrid.MainView = this.dataView;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dataView});
            // 
            // dataView
            // 
            this.dataView.Appearance.OddRow.BackColor = global::EvvaFen.Properties.Settings.Default.FMain_DataView_OddRow_BackColor;
            this.dataView.Appearance.OddRow.Font = global::EvvaFen.Properties.Settings.Default.FMain_DataView_OddRow_Font;
            this.dataView.Appearance.OddRow.Options.UseBackColor = true;
            this.dataView.Appearance.OddRow.Options.UseFont = true;
            this.dataView.Appearance.Row.Font = global::EvvaFen.Properties.Settings.Default.FMain_DataView_Row_Font;
            this.dataView.Appearance.Row.Options.UseFont = true;
            ((System.ComponentModel.ISupportInitialize)(this.dataView.FilterCriteria)).BeginInit();
            this.dataView.FilterPanelMode = DevExpress.XtraGrid.Views.Base.FilterPanelMode.ModernCompact;
            this.dataView.GridControl = this.dataGrid;
            this.dataView.IndicatorWidth = 45;
            this.dataView.MouseWheelScrollLines = 1;
            this.dataView.Name = "dataView";
            this.dataView.OptionsBehavior.AllowPixelScrolling = true;
            this.dataView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.dataView.OptionsBehavior.Editable = false;
            this.dataView.OptionsCustomization.AllowChangeBandParent = true;
            this.dataView.OptionsCustomization.AllowColumnMoving = false;
            this.dataView.OptionsCustomization.AllowFilter = false;
            this.dataView.OptionsCustomization.AllowGroup = false;
            this.dataView.OptionsCustomization.AllowSort = false;
            this.dataView.OptionsFilter.FilterCriteriaDisplayStyle = DevExpress.XtraEditors.FilterCriteriaDisplayStyle.DisplayText;
            this.dataView.OptionsFilter.MRUColumnFilterListCount = 10;
            this.dataView.OptionsFilter.ShowPopupMRUFilters = false;
            this.dataView.OptionsFilter.UseNewCustomFilterDialog = true;
            this.dataView.OptionsFilter.UseNewStringFilterLogic = false;
            this.dataView.OptionsMenu.EnableColumnMenu = false;
            this.dataView.OptionsMenu.EnableFooterMenu = false;
            this.dataView.OptionsMenu.EnableGroupRowMenu = false;
            this.dataView.OptionsMenu.ShowAutoFilterRowItem = false;
            this.dataView.OptionsMenu.ShowColumnAutoWidthItem = false;
            this.dataView.OptionsMenu.ShowColumnBestFitItem = false;
            this.dataView.OptionsMenu.ShowConditionalFormattingItem = true;
            this.dataView.OptionsMenu.ShowFilterEditorInMenu = false;
            this.dataView.OptionsNavigation.AutoFocusNewRow = true;
            this.dataView.OptionsNavigation.EnterMoveNextColumn = true;
            this.dataView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.dataView.OptionsSelection.InvertSelection = true;
            this.dataView.OptionsSelection.MultiSelect = true;
            this.dataView.OptionsSelection.SelectNewRow = true;
            this.dataView.OptionsSelection.SelectNewRowMode = DevExpress.XtraGrid.Views.Grid.RowSelectNewRowMode.TopRow;
            this.dataView.OptionsView.EnableAppearanceEvenRow = true;
            this.dataView.OptionsView.EnableAppearanceOddRow = true;
            this.dataView.OptionsView.ShowGroupedColumns = true;
            this.dataView.OptionsView.ShowVertLines = false;
            this.dataView.OptionsView.ShowViewCaption = true;
            this.dataView.ViewCaption = "Data";
            ((System.ComponentModel.ISupportInitialize)(this.dataView.FilterCriteria)).EndInit();
            this.dataView.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.dataView_RowCellClick);
            // 
            // toolStrip5
            // 
            resources.ApplyResources(this.toolStrip5, "toolStrip5");
            this.toolStrip5.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton,
            this.tsbtnFilter,
            this.toolStripLabel2,
            this.tsbtnCheckAll,
            this.tsbtnUncheckAll,
            this.tsbtnExport,
            this.tsbtnSplit,
            this.tsbtnReconcile,
            this.tsbtnUndoReconcile,
            this.tslblReconDateTitle,
            this.tscbReconDate,
            this.tsbSearch});
            this.toolStrip5.Name = "toolStrip5";
            // 
            // toolStripDropDownButton
            // 
            this.toolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autosizeRowsToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButton, "toolStripDropDownButton");
            this.toolStripDropDownButton.Name = "toolStripDropDownButton";
            this.toolStripDropDownButton.ShowDropDownArrow = false;
            // 
            // autosizeRowsToolStripMenuItem
            // 
            resources.ApplyResources(this.autosizeRowsToolStripMenuItem, "autosizeRowsToolStripMenuItem");
            this.autosizeRowsToolStripMenuItem.CheckOnClick = true;
            this.autosizeRowsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autosizeRowsToolStripMenuItem.Name = "autosizeRowsToolStripMenuItem";
            this.autosizeRowsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.autosizeRowsToolStripMenuItem_CheckedChanged);
            // 
            // tsbtnFilter
            // 
            resources.ApplyResources(this.tsbtnFilter, "tsbtnFilter");
            this.tsbtnFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnFilter.Name = "tsbtnFilter";
            this.tsbtnFilter.ButtonClick += new System.EventHandler(this.tsbtnFilter_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.AutoToolTip = true;
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.Name = "toolStripLabel2";
            // 
            // tsbtnCheckAll
            // 
            this.tsbtnCheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnCheckAll, "tsbtnCheckAll");
            this.tsbtnCheckAll.Name = "tsbtnCheckAll";
            this.tsbtnCheckAll.Click += new System.EventHandler(this.tsbtnCheckAll_Click);
            // 
            // tsbtnUncheckAll
            // 
            this.tsbtnUncheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnUncheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnUncheckAll, "tsbtnUncheckAll");
            this.tsbtnUncheckAll.Name = "tsbtnUncheckAll";
            this.tsbtnUncheckAll.Click += new System.EventHandler(this.tsbtnUncheckAll_Click);
            // 
            // tsbtnExport
            // 
            this.tsbtnExport.AutoToolTip = true;
            this.tsbtnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnExport, "tsbtnExport");
            this.tsbtnExport.Name = "tsbtnExport";
            this.tsbtnExport.Click += new System.EventHandler(this.tsbtnExport_Click);
            // 
            // tsbtnSplit
            // 
            this.tsbtnSplit.AutoToolTip = true;
            this.tsbtnSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSplit.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbtnSplit, "tsbtnSplit");
            this.tsbtnSplit.Name = "tsbtnSplit";
            this.tsbtnSplit.Click += new System.EventHandler(this.tsbtnSplit_Click);
            // 
            // tsbtnReconcile
            // 
            resources.ApplyResources(this.tsbtnReconcile, "tsbtnReconcile");
            this.tsbtnReconcile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnReconcile.Name = "tsbtnReconcile";
            this.tsbtnReconcile.ToolTipText = "Avstăm kontot";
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
            this.tsbSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            resources.ApplyResources(this.tsbSearch, "tsbSearch");
            this.tsbSearch.Name = "tsbSearch";
            this.tsbSearch.Click += new System.EventHandler(this.tsbSearch_Click);
            // 
            // chkbShowReconciled
            // 
            resources.ApplyResources(this.chkbShowReconciled, "chkbShowReconciled");
            this.chkbShowReconciled.Name = "chkbShowReconciled";
            this.chkbShowReconciled.UseVisualStyleBackColor = true;
            this.chkbShowReconciled.CheckedChanged += new System.EventHandler(this.chkbShowReconciled_CheckedChanged);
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
            // colReconRuleID
            // 
            this.colReconRuleID.FieldName = "ReconRuleID";
            this.colReconRuleID.Name = "colReconRuleID";
            // 
            // colReconRuleID2
            // 
            this.colReconRuleID2.FieldName = "ReconRuleID";
            this.colReconRuleID2.Name = "colReconRuleID2";
            // 
            // colReconID
            // 
            this.colReconID.FieldName = "ReconID";
            this.colReconID.Name = "colReconID";
            // 
            // FOpenTrans
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.chkbShowReconciled);
            this.Controls.Add(this.toolStrip5);
            this.Controls.Add(this.gridSplitContainer1);
            this.Icon = global::EvvaFen.Properties.Resources.MoneyBag;
            this.Name = "FOpenTrans";
            this.Load += new System.EventHandler(this.FOpenTrans_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
