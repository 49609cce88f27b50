namespace EvvaFen.GUI.ManageReconRules
{
	partial class StandardReconRules
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardReconRules));
			this.splitContainerStandardReconRulesGroups = new System.Windows.Forms.SplitContainer();
			this.splitContainer4 = new System.Windows.Forms.SplitContainer();
			this.toolStripStandardReconRuleGroups = new System.Windows.Forms.ToolStrip();
			this.toolStripLabelReconRulesGroups = new System.Windows.Forms.ToolStripLabel();
			this.toolStripStandardReconRulesGroupsOptions = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonNewReconRulesGroup = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEditReconRulesGroup = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDeleteReconRulesGroup = new System.Windows.Forms.ToolStripButton();
			this.listBoxSelectorStandardReconRulesGroups = new EvvaFen.GUI.StandardControls.ListBoxSelector();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.splitContainer5 = new System.Windows.Forms.SplitContainer();
			this.toolStripReconRules = new System.Windows.Forms.ToolStrip();
			this.toolStripLabelStandardReconRules = new System.Windows.Forms.ToolStripLabel();
			this.toolStripStandardReconRulesOptions = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonNewStandardReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEditStandardReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDeleteStandardReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonCopyStandardReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonPasteStandardReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExportStandardReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonImportStandardReconRule = new System.Windows.Forms.ToolStripButton();
			this.gridControlStandardReconRules = new DevExpress.XtraGrid.GridControl();
			this.gridViewStandardReconRules = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnSReconRuleFullName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnSUpdateByUserName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnSLastUpdated = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnSReconOrder = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnSReconRuleID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.splitContainer10 = new System.Windows.Forms.SplitContainer();
			this.splitContainer11 = new System.Windows.Forms.SplitContainer();
			this.toolStripShareInfo = new System.Windows.Forms.ToolStrip();
			this.toolStripLabelShareInfo = new System.Windows.Forms.ToolStripLabel();
			this.toolStripShareToSelection = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonEntity = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonReconGroup = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonMinimizeMaximize = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSharedToDeselectAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSharedToSelectAll = new System.Windows.Forms.ToolStripButton();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.treeListSharedInfo = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumnEntityID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumnReconGroupID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumnEntityName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumnReconGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.toolStripSharedToEdit = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonSharedToEdit = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSharedToSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSharedToCancel = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonMoveSReconRuleUp = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonMoveSReconRuleDown = new System.Windows.Forms.ToolStripButton();
			this.toolStripMoveUpOrDown = new System.Windows.Forms.ToolStrip();
			this.splitContainerStandardReconRules = new System.Windows.Forms.SplitContainer();
			this.splitContainerMain = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.imageListTree = new System.Windows.Forms.ImageList(this.components);
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerStandardReconRulesGroups)).BeginInit();
			this.splitContainerStandardReconRulesGroups.Panel1.SuspendLayout();
			this.splitContainerStandardReconRulesGroups.Panel2.SuspendLayout();
			this.splitContainerStandardReconRulesGroups.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
			this.splitContainer4.Panel1.SuspendLayout();
			this.splitContainer4.Panel2.SuspendLayout();
			this.splitContainer4.SuspendLayout();
			this.toolStripStandardReconRuleGroups.SuspendLayout();
			this.toolStripStandardReconRulesGroupsOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
			this.splitContainer5.Panel1.SuspendLayout();
			this.splitContainer5.Panel2.SuspendLayout();
			this.splitContainer5.SuspendLayout();
			this.toolStripReconRules.SuspendLayout();
			this.toolStripStandardReconRulesOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlStandardReconRules)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewStandardReconRules)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer10)).BeginInit();
			this.splitContainer10.Panel1.SuspendLayout();
			this.splitContainer10.Panel2.SuspendLayout();
			this.splitContainer10.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer11)).BeginInit();
			this.splitContainer11.Panel1.SuspendLayout();
			this.splitContainer11.Panel2.SuspendLayout();
			this.splitContainer11.SuspendLayout();
			this.toolStripShareInfo.SuspendLayout();
			this.toolStripShareToSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeListSharedInfo)).BeginInit();
			this.toolStripSharedToEdit.SuspendLayout();
			this.toolStripMoveUpOrDown.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerStandardReconRules)).BeginInit();
			this.splitContainerStandardReconRules.Panel1.SuspendLayout();
			this.splitContainerStandardReconRules.Panel2.SuspendLayout();
			this.splitContainerStandardReconRules.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
			this.splitContainerMain.Panel1.SuspendLayout();
			this.splitContainerMain.Panel2.SuspendLayout();
			this.splitContainerMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainerStandardReconRulesGroups
			// 
			this.splitContainerStandardReconRulesGroups.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainerStandardReconRulesGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerStandardReconRulesGroups.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerStandardReconRulesGroups.IsSplitterFixed = true;
			this.splitContainerStandardReconRulesGroups.Location = new System.Drawing.Point(0, 0);
			this.splitContainerStandardReconRulesGroups.Name = "splitContainerStandardReconRulesGroups";
			this.splitContainerStandardReconRulesGroups.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainerStandardReconRulesGroups.Panel1.Controls.Add(this.splitContainer4);
			this.splitContainerStandardReconRulesGroups.Panel2.Controls.Add(this.listBoxSelectorStandardReconRulesGroups);
			this.splitContainerStandardReconRulesGroups.Size = new System.Drawing.Size(1024, 213);
			this.splitContainerStandardReconRulesGroups.SplitterDistance = 58;
			this.splitContainerStandardReconRulesGroups.SplitterWidth = 1;
			this.splitContainerStandardReconRulesGroups.TabIndex = 0;
			// 
			// splitContainer4
			// 
			this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer4.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer4.IsSplitterFixed = true;
			this.splitContainer4.Location = new System.Drawing.Point(0, 0);
			this.splitContainer4.Name = "splitContainer4";
			this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer4.Panel1.Controls.Add(this.toolStripStandardReconRuleGroups);
			this.splitContainer4.Panel2.Controls.Add(this.toolStripStandardReconRulesGroupsOptions);
			this.splitContainer4.Size = new System.Drawing.Size(1022, 56);
			this.splitContainer4.SplitterDistance = 27;
			this.splitContainer4.SplitterWidth = 1;
			this.splitContainer4.TabIndex = 1;
			// 
			// toolStripStandardReconRuleGroups
			// 
			this.toolStripStandardReconRuleGroups.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.toolStripStandardReconRuleGroups.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripStandardReconRuleGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripLabelReconRulesGroups});
			this.toolStripStandardReconRuleGroups.Location = new System.Drawing.Point(0, 0);
			this.toolStripStandardReconRuleGroups.Name = "toolStripStandardReconRuleGroups";
			this.toolStripStandardReconRuleGroups.Size = new System.Drawing.Size(1022, 25);
			this.toolStripStandardReconRuleGroups.TabIndex = 1;
			this.toolStripStandardReconRuleGroups.Text = "toolStripReconGroups";
			// 
			// toolStripLabelReconRulesGroups
			// 
			this.toolStripLabelReconRulesGroups.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripLabelReconRulesGroups.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripLabelReconRulesGroups.ForeColor = System.Drawing.Color.White;
			this.toolStripLabelReconRulesGroups.Name = "toolStripLabelReconRulesGroups";
			this.toolStripLabelReconRulesGroups.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
			this.toolStripLabelReconRulesGroups.Size = new System.Drawing.Size(72, 22);
			this.toolStripLabelReconRulesGroups.Text = "Groups";
			// 
			// toolStripStandardReconRulesGroupsOptions
			// 
			this.toolStripStandardReconRulesGroupsOptions.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripStandardReconRulesGroupsOptions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripStandardReconRulesGroupsOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonNewReconRulesGroup,
			this.toolStripButtonEditReconRulesGroup,
			this.toolStripButtonDeleteReconRulesGroup});
			this.toolStripStandardReconRulesGroupsOptions.Location = new System.Drawing.Point(0, 0);
			this.toolStripStandardReconRulesGroupsOptions.Name = "toolStripStandardReconRulesGroupsOptions";
			this.toolStripStandardReconRulesGroupsOptions.Size = new System.Drawing.Size(1022, 25);
			this.toolStripStandardReconRulesGroupsOptions.TabIndex = 1;
			this.toolStripStandardReconRulesGroupsOptions.Text = "toolStripReconRulesOptions";
			// 
			// toolStripButtonNewReconRulesGroup
			// 
			this.toolStripButtonNewReconRulesGroup.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewReconRulesGroup.Image")));
			this.toolStripButtonNewReconRulesGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonNewReconRulesGroup.Name = "toolStripButtonNewReconRulesGroup";
			this.toolStripButtonNewReconRulesGroup.Size = new System.Drawing.Size(51, 22);
			this.toolStripButtonNewReconRulesGroup.Text = "New";
			this.toolStripButtonNewReconRulesGroup.Click += new System.EventHandler(this.toolStripButtonNewReconRulesGroup_Click);
			// 
			// toolStripButtonEditReconRulesGroup
			// 
			this.toolStripButtonEditReconRulesGroup.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditReconRulesGroup.Image")));
			this.toolStripButtonEditReconRulesGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonEditReconRulesGroup.Name = "toolStripButtonEditReconRulesGroup";
			this.toolStripButtonEditReconRulesGroup.Size = new System.Drawing.Size(47, 22);
			this.toolStripButtonEditReconRulesGroup.Text = "Edit";
			this.toolStripButtonEditReconRulesGroup.Click += new System.EventHandler(this.toolStripButtonEditReconRulesGroup_Click);
			// 
			// toolStripButtonDeleteReconRulesGroup
			// 
			this.toolStripButtonDeleteReconRulesGroup.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonDeleteReconRulesGroup.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDeleteReconRulesGroup.Image")));
			this.toolStripButtonDeleteReconRulesGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDeleteReconRulesGroup.Name = "toolStripButtonDeleteReconRulesGroup";
			this.toolStripButtonDeleteReconRulesGroup.Size = new System.Drawing.Size(60, 22);
			this.toolStripButtonDeleteReconRulesGroup.Text = "Delete";
			this.toolStripButtonDeleteReconRulesGroup.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonDeleteReconRulesGroup.Click += new System.EventHandler(this.toolStripButtonDeleteReconRulesGroup_Click);
			// 
			// listBoxSelectorStandardReconRulesGroups
			// 
			this.listBoxSelectorStandardReconRulesGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBoxSelectorStandardReconRulesGroups.Location = new System.Drawing.Point(0, 0);
			this.listBoxSelectorStandardReconRulesGroups.Name = "listBoxSelectorStandardReconRulesGroups";
			this.listBoxSelectorStandardReconRulesGroups.Size = new System.Drawing.Size(1022, 152);
			this.listBoxSelectorStandardReconRulesGroups.TabIndex = 0;
			this.listBoxSelectorStandardReconRulesGroups.ListBoxSelectorSelectedIndexChanged += new EvvaFen.GUI.StandardControls.ListBoxSelector.ListBoxSelectorSelectedIndexChangedHandler(this.listBoxSelectorStandardReconRulesGroups_ListBoxSelectorSelectedIndexChanged);
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer3.IsSplitterFixed = true;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer3.Panel1.Controls.Add(this.splitContainer5);
			this.splitContainer3.Panel2.Controls.Add(this.gridControlStandardReconRules);
			this.splitContainer3.Size = new System.Drawing.Size(579, 549);
			this.splitContainer3.SplitterDistance = 58;
			this.splitContainer3.SplitterWidth = 1;
			this.splitContainer3.TabIndex = 1;
			// 
			// splitContainer5
			// 
			this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer5.IsSplitterFixed = true;
			this.splitContainer5.Location = new System.Drawing.Point(0, 0);
			this.splitContainer5.Name = "splitContainer5";
			this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer5.Panel1.Controls.Add(this.toolStripReconRules);
			this.splitContainer5.Panel2.Controls.Add(this.toolStripStandardReconRulesOptions);
			this.splitContainer5.Size = new System.Drawing.Size(579, 58);
			this.splitContainer5.SplitterDistance = 29;
			this.splitContainer5.SplitterWidth = 1;
			this.splitContainer5.TabIndex = 1;
			// 
			// toolStripReconRules
			// 
			this.toolStripReconRules.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.toolStripReconRules.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripReconRules.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripLabelStandardReconRules});
			this.toolStripReconRules.Location = new System.Drawing.Point(0, 0);
			this.toolStripReconRules.Name = "toolStripReconRules";
			this.toolStripReconRules.Size = new System.Drawing.Size(579, 25);
			this.toolStripReconRules.TabIndex = 1;
			this.toolStripReconRules.Text = "toolStripRules";
			// 
			// toolStripLabelStandardReconRules
			// 
			this.toolStripLabelStandardReconRules.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripLabelStandardReconRules.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripLabelStandardReconRules.ForeColor = System.Drawing.Color.White;
			this.toolStripLabelStandardReconRules.Name = "toolStripLabelStandardReconRules";
			this.toolStripLabelStandardReconRules.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
			this.toolStripLabelStandardReconRules.Size = new System.Drawing.Size(211, 22);
			this.toolStripLabelStandardReconRules.Text = "Standard Reconciliation Rules";
			// 
			// toolStripStandardReconRulesOptions
			// 
			this.toolStripStandardReconRulesOptions.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripStandardReconRulesOptions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripStandardReconRulesOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonNewStandardReconRule,
			this.toolStripButtonEditStandardReconRule,
			this.toolStripButtonDeleteStandardReconRule,
			this.toolStripButtonCopyStandardReconRule,
			this.toolStripButtonPasteStandardReconRule,
			this.toolStripButtonExportStandardReconRule,
			this.toolStripButtonImportStandardReconRule});
			this.toolStripStandardReconRulesOptions.Location = new System.Drawing.Point(0, 0);
			this.toolStripStandardReconRulesOptions.Name = "toolStripStandardReconRulesOptions";
			this.toolStripStandardReconRulesOptions.Size = new System.Drawing.Size(579, 25);
			this.toolStripStandardReconRulesOptions.TabIndex = 1;
			this.toolStripStandardReconRulesOptions.Text = "toolStripReconRulesOptions";
			// 
			// toolStripButtonNewStandardReconRule
			// 
			this.toolStripButtonNewStandardReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewStandardReconRule.Image")));
			this.toolStripButtonNewStandardReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonNewStandardReconRule.Name = "toolStripButtonNewStandardReconRule";
			this.toolStripButtonNewStandardReconRule.Size = new System.Drawing.Size(51, 22);
			this.toolStripButtonNewStandardReconRule.Text = "New";
			this.toolStripButtonNewStandardReconRule.Click += new System.EventHandler(this.toolStripButtonNewStandardReconRule_Click);
			// 
			// toolStripButtonEditStandardReconRule
			// 
			this.toolStripButtonEditStandardReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditStandardReconRule.Image")));
			this.toolStripButtonEditStandardReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonEditStandardReconRule.Name = "toolStripButtonEditStandardReconRule";
			this.toolStripButtonEditStandardReconRule.Size = new System.Drawing.Size(47, 22);
			this.toolStripButtonEditStandardReconRule.Text = "Edit";
			this.toolStripButtonEditStandardReconRule.Click += new System.EventHandler(this.toolStripButtonEditStandardReconRule_Click);
			// 
			// toolStripButtonDeleteStandardReconRule
			// 
			this.toolStripButtonDeleteStandardReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonDeleteStandardReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDeleteStandardReconRule.Image")));
			this.toolStripButtonDeleteStandardReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDeleteStandardReconRule.Name = "toolStripButtonDeleteStandardReconRule";
			this.toolStripButtonDeleteStandardReconRule.Size = new System.Drawing.Size(60, 22);
			this.toolStripButtonDeleteStandardReconRule.Text = "Delete";
			this.toolStripButtonDeleteStandardReconRule.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonDeleteStandardReconRule.Click += new System.EventHandler(this.toolStripButtonDeleteStandardReconRule_Click);
			// 
			// toolStripButtonCopyStandardReconRule
			// 
			this.toolStripButtonCopyStandardReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonCopyStandardReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopyStandardReconRule.Image")));
			this.toolStripButtonCopyStandardReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonCopyStandardReconRule.Name = "toolStripButtonCopyStandardReconRule";
			this.toolStripButtonCopyStandardReconRule.Size = new System.Drawing.Size(55, 22);
			this.toolStripButtonCopyStandardReconRule.Text = "Copy";
			this.toolStripButtonCopyStandardReconRule.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonCopyStandardReconRule.Click += new System.EventHandler(this.toolStripButtonCopyStandardReconRule_Click);
			// 
			// toolStripButtonPasteStandardReconRule
			// 
			this.toolStripButtonPasteStandardReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonPasteStandardReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPasteStandardReconRule.Image")));
			this.toolStripButtonPasteStandardReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPasteStandardReconRule.Name = "toolStripButtonPasteStandardReconRule";
			this.toolStripButtonPasteStandardReconRule.Size = new System.Drawing.Size(55, 22);
			this.toolStripButtonPasteStandardReconRule.Text = "Paste";
			this.toolStripButtonPasteStandardReconRule.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonPasteStandardReconRule.Click += new System.EventHandler(this.toolStripButtonPasteStandardReconRule_Click);
			// 
			// toolStripButtonExportStandardReconRule
			// 
			this.toolStripButtonExportStandardReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonExportStandardReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExportStandardReconRule.Image")));
			this.toolStripButtonExportStandardReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonExportStandardReconRule.Name = "toolStripButtonExportStandardReconRule";
			this.toolStripButtonExportStandardReconRule.Size = new System.Drawing.Size(61, 22);
			this.toolStripButtonExportStandardReconRule.Text = "Export";
			this.toolStripButtonExportStandardReconRule.Click += new System.EventHandler(this.toolStripButtonExportStandardReconRule_Click);
			// 
			// toolStripButtonImportStandardReconRule
			// 
			this.toolStripButtonImportStandardReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonImportStandardReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonImportStandardReconRule.Image")));
			this.toolStripButtonImportStandardReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonImportStandardReconRule.Name = "toolStripButtonImportStandardReconRule";
			this.toolStripButtonImportStandardReconRule.Size = new System.Drawing.Size(63, 22);
			this.toolStripButtonImportStandardReconRule.Text = "Import";
			this.toolStripButtonImportStandardReconRule.Click += new System.EventHandler(this.toolStripButtonImportStandardReconRule_Click);
			// 
			// gridControlStandardReconRules
			// 
			this.gridControlStandardReconRules.AllowDrop = true;
			this.gridControlStandardReconRules.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlStandardReconRules.Location = new System.Drawing.Point(0, 0);
			this.gridControlStandardReconRules.MainView = this.gridViewStandardReconRules;
			this.gridControlStandardReconRules.Name = "gridControlStandardReconRules";
			this.gridControlStandardReconRules.Size = new System.Drawing.Size(579, 490);
			this.gridControlStandardReconRules.TabIndex = 1;
			this.gridControlStandardReconRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridViewStandardReconRules});
			this.gridControlStandardReconRules.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControlStandardReconRules_DragDrop);
			this.gridControlStandardReconRules.DragEnter += new System.Windows.Forms.DragEventHandler(this.gridControlStandardReconRules_DragEnter);
			// 
			// gridViewStandardReconRules
			// 
			this.gridViewStandardReconRules.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumnSReconRuleFullName,
			this.gridColumnSUpdateByUserName,
			this.gridColumnSLastUpdated,
			this.gridColumnSReconOrder,
			this.gridColumnSReconRuleID});
			this.gridViewStandardReconRules.GridControl = this.gridControlStandardReconRules;
			this.gridViewStandardReconRules.Name = "gridViewStandardReconRules";
			this.gridViewStandardReconRules.OptionsView.ShowGroupPanel = false;
			this.gridViewStandardReconRules.OptionsView.ShowIndicator = false;
			this.gridViewStandardReconRules.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnSReconOrder, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewStandardReconRules.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.gridViewStandardReconRules_CustomDrawColumnHeader);
			this.gridViewStandardReconRules.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridViewStandardReconRules_RowCellStyle);
			this.gridViewStandardReconRules.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewStandardReconRules_SelectionChanged);
			this.gridViewStandardReconRules.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewStandardReconRules_KeyDown);
			this.gridViewStandardReconRules.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewStandardReconRules_MouseDown);
			this.gridViewStandardReconRules.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewStandardReconRules_MouseUp);
			this.gridViewStandardReconRules.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewStandardReconRules_MouseMove);
			this.gridViewStandardReconRules.DoubleClick += new System.EventHandler(this.gridViewStandardReconRules_DoubleClick);
			// 
			// gridColumnSReconRuleFullName
			// 
			this.gridColumnSReconRuleFullName.Caption = "Rule";
			this.gridColumnSReconRuleFullName.FieldName = "SReconRuleFullName";
			this.gridColumnSReconRuleFullName.Name = "gridColumnSReconRuleFullName";
			this.gridColumnSReconRuleFullName.OptionsColumn.AllowEdit = false;
			this.gridColumnSReconRuleFullName.OptionsColumn.ReadOnly = true;
			this.gridColumnSReconRuleFullName.Visible = true;
			this.gridColumnSReconRuleFullName.VisibleIndex = 0;
			// 
			// gridColumnSUpdateByUserName
			// 
			this.gridColumnSUpdateByUserName.Caption = "Updated By User";
			this.gridColumnSUpdateByUserName.FieldName = "SUpdateByUserName";
			this.gridColumnSUpdateByUserName.Name = "gridColumnSUpdateByUserName";
			this.gridColumnSUpdateByUserName.Visible = true;
			this.gridColumnSUpdateByUserName.VisibleIndex = 1;
			// 
			// gridColumnSLastUpdated
			// 
			this.gridColumnSLastUpdated.Caption = "Last Updated";
			this.gridColumnSLastUpdated.DisplayFormat.FormatString = "d";
			this.gridColumnSLastUpdated.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumnSLastUpdated.FieldName = "SLastUpdated";
			this.gridColumnSLastUpdated.Name = "gridColumnSLastUpdated";
			this.gridColumnSLastUpdated.Visible = true;
			this.gridColumnSLastUpdated.VisibleIndex = 2;
			// 
			// gridColumnSReconOrder
			// 
			this.gridColumnSReconOrder.Caption = "ReconOrder";
			this.gridColumnSReconOrder.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumnSReconOrder.FieldName = "SReconOrder";
			this.gridColumnSReconOrder.Name = "gridColumnSReconOrder";
			this.gridColumnSReconOrder.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
			this.gridColumnSReconOrder.UnboundDataType = typeof(int);
			this.gridColumnSReconOrder.Visible = true;
			this.gridColumnSReconOrder.VisibleIndex = 3;
			// 
			// gridColumnSReconRuleID
			// 
			this.gridColumnSReconRuleID.Caption = "SReconRuleID";
			this.gridColumnSReconRuleID.FieldName = "SReconRuleID";
			this.gridColumnSReconRuleID.Name = "gridColumnSReconRuleID";
			this.gridColumnSReconRuleID.Visible = true;
			this.gridColumnSReconRuleID.VisibleIndex = 4;
			// 
			// splitContainer10
			// 
			this.splitContainer10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainer10.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer10.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer10.ForeColor = System.Drawing.SystemColors.ControlText;
			this.splitContainer10.IsSplitterFixed = true;
			this.splitContainer10.Location = new System.Drawing.Point(0, 0);
			this.splitContainer10.Name = "splitContainer10";
			this.splitContainer10.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer10.Panel1.Controls.Add(this.splitContainer11);
			this.splitContainer10.Panel2.Controls.Add(this.splitContainer1);
			this.splitContainer10.Size = new System.Drawing.Size(413, 551);
			this.splitContainer10.SplitterDistance = 58;
			this.splitContainer10.SplitterWidth = 1;
			this.splitContainer10.TabIndex = 2;
			// 
			// splitContainer11
			// 
			this.splitContainer11.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer11.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer11.IsSplitterFixed = true;
			this.splitContainer11.Location = new System.Drawing.Point(0, 0);
			this.splitContainer11.Name = "splitContainer11";
			this.splitContainer11.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer11.Panel1.Controls.Add(this.toolStripShareInfo);
			this.splitContainer11.Panel2.Controls.Add(this.toolStripShareToSelection);
			this.splitContainer11.Size = new System.Drawing.Size(411, 56);
			this.splitContainer11.SplitterDistance = 25;
			this.splitContainer11.SplitterWidth = 1;
			this.splitContainer11.TabIndex = 0;
			// 
			// toolStripShareInfo
			// 
			this.toolStripShareInfo.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.toolStripShareInfo.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripShareInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripLabelShareInfo});
			this.toolStripShareInfo.Location = new System.Drawing.Point(0, 0);
			this.toolStripShareInfo.Name = "toolStripShareInfo";
			this.toolStripShareInfo.Size = new System.Drawing.Size(411, 25);
			this.toolStripShareInfo.TabIndex = 2;
			this.toolStripShareInfo.Text = "toolStripReconGroups";
			// 
			// toolStripLabelShareInfo
			// 
			this.toolStripLabelShareInfo.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripLabelShareInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripLabelShareInfo.ForeColor = System.Drawing.Color.White;
			this.toolStripLabelShareInfo.Name = "toolStripLabelShareInfo";
			this.toolStripLabelShareInfo.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
			this.toolStripLabelShareInfo.Size = new System.Drawing.Size(81, 22);
			this.toolStripLabelShareInfo.Text = "Share To";
			// 
			// toolStripShareToSelection
			// 
			this.toolStripShareToSelection.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripShareToSelection.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripShareToSelection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonEntity,
			this.toolStripButtonReconGroup,
			this.toolStripButtonMinimizeMaximize,
			this.toolStripButtonSharedToDeselectAll,
			this.toolStripButtonSharedToSelectAll});
			this.toolStripShareToSelection.Location = new System.Drawing.Point(0, 0);
			this.toolStripShareToSelection.Name = "toolStripShareToSelection";
			this.toolStripShareToSelection.Size = new System.Drawing.Size(411, 25);
			this.toolStripShareToSelection.TabIndex = 2;
			this.toolStripShareToSelection.Text = "toolStripReconRulesOptions";
			// 
			// toolStripButtonEntity
			// 
			this.toolStripButtonEntity.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEntity.Image")));
			this.toolStripButtonEntity.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonEntity.Name = "toolStripButtonEntity";
			this.toolStripButtonEntity.Size = new System.Drawing.Size(57, 22);
			this.toolStripButtonEntity.Text = "Entity";
			this.toolStripButtonEntity.Click += new System.EventHandler(this.toolStripButtonEntity_Click);
			// 
			// toolStripButtonReconGroup
			// 
			this.toolStripButtonReconGroup.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReconGroup.Image")));
			this.toolStripButtonReconGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonReconGroup.Name = "toolStripButtonReconGroup";
			this.toolStripButtonReconGroup.Size = new System.Drawing.Size(138, 22);
			this.toolStripButtonReconGroup.Text = "Reconciliation Group";
			this.toolStripButtonReconGroup.Click += new System.EventHandler(this.toolStripButtonReconGroup_Click);
			// 
			// toolStripButtonMinimizeMaximize
			// 
			this.toolStripButtonMinimizeMaximize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonMinimizeMaximize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMinimizeMaximize.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMinimizeMaximize.Image")));
			this.toolStripButtonMinimizeMaximize.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonMinimizeMaximize.Name = "toolStripButtonMinimizeMaximize";
			this.toolStripButtonMinimizeMaximize.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonMinimizeMaximize.Text = "Minimize/Maximize";
			this.toolStripButtonMinimizeMaximize.Click += new System.EventHandler(this.toolStripButtonMinimizeMaximize_Click);
			// 
			// toolStripButtonSharedToDeselectAll
			// 
			this.toolStripButtonSharedToDeselectAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonSharedToDeselectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSharedToDeselectAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSharedToDeselectAll.Image")));
			this.toolStripButtonSharedToDeselectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSharedToDeselectAll.Name = "toolStripButtonSharedToDeselectAll";
			this.toolStripButtonSharedToDeselectAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSharedToDeselectAll.Text = "Deselect All";
			this.toolStripButtonSharedToDeselectAll.Click += new System.EventHandler(this.toolStripButtonSharedToDeselectAll_Click);
			// 
			// toolStripButtonSharedToSelectAll
			// 
			this.toolStripButtonSharedToSelectAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonSharedToSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSharedToSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSharedToSelectAll.Image")));
			this.toolStripButtonSharedToSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSharedToSelectAll.Name = "toolStripButtonSharedToSelectAll";
			this.toolStripButtonSharedToSelectAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSharedToSelectAll.Text = "Select All";
			this.toolStripButtonSharedToSelectAll.Click += new System.EventHandler(this.toolStripButtonSharedToSelectAll_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.treeListSharedInfo);
			this.splitContainer1.Panel2.Controls.Add(this.toolStripSharedToEdit);
			this.splitContainer1.Size = new System.Drawing.Size(411, 490);
			this.splitContainer1.SplitterDistance = 457;
			this.splitContainer1.TabIndex = 1;
			// 
			// treeListSharedInfo
			// 
			this.treeListSharedInfo.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.treeListColumnEntityID,
			this.treeListColumnName,
			this.treeListColumnReconGroupID,
			this.treeListColumnEntityName,
			this.treeListColumnReconGroupName});
			this.treeListSharedInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeListSharedInfo.Location = new System.Drawing.Point(0, 0);
			this.treeListSharedInfo.Name = "treeListSharedInfo";
			this.treeListSharedInfo.Size = new System.Drawing.Size(411, 457);
			this.treeListSharedInfo.TabIndex = 0;
			this.treeListSharedInfo.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.treeListSharedInfo_NodeCellStyle);
			this.treeListSharedInfo.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.treeListSharedInfo_BeforeCheckNode);
			this.treeListSharedInfo.ColumnFilterChanged += new System.EventHandler(this.treeListSharedInfo_ColumnFilterChanged);
			// 
			// treeListColumnEntityID
			// 
			this.treeListColumnEntityID.Caption = "EntityID";
			this.treeListColumnEntityID.FieldName = "EntityID";
			this.treeListColumnEntityID.Name = "treeListColumnEntityID";
			// 
			// treeListColumnName
			// 
			this.treeListColumnName.Caption = "Name";
			this.treeListColumnName.FieldName = "Name";
			this.treeListColumnName.Name = "treeListColumnName";
			this.treeListColumnName.Visible = true;
			this.treeListColumnName.VisibleIndex = 0;
			// 
			// treeListColumnReconGroupID
			// 
			this.treeListColumnReconGroupID.Caption = "ReconGroupID";
			this.treeListColumnReconGroupID.FieldName = "ReconGroupID";
			this.treeListColumnReconGroupID.Name = "treeListColumnReconGroupID";
			// 
			// treeListColumnEntityName
			// 
			this.treeListColumnEntityName.Caption = "EntityName";
			this.treeListColumnEntityName.FieldName = "EntityName";
			this.treeListColumnEntityName.Name = "treeListColumnEntityName";
			// 
			// treeListColumnReconGroupName
			// 
			this.treeListColumnReconGroupName.Caption = "ReconGroupName";
			this.treeListColumnReconGroupName.FieldName = "ReconGroupName";
			this.treeListColumnReconGroupName.Name = "treeListColumnReconGroupName";
			// 
			// toolStripSharedToEdit
			// 
			this.toolStripSharedToEdit.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripSharedToEdit.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripSharedToEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonSharedToEdit,
			this.toolStripButtonSharedToSave,
			this.toolStripButtonSharedToCancel});
			this.toolStripSharedToEdit.Location = new System.Drawing.Point(0, 0);
			this.toolStripSharedToEdit.Name = "toolStripSharedToEdit";
			this.toolStripSharedToEdit.Size = new System.Drawing.Size(411, 25);
			this.toolStripSharedToEdit.TabIndex = 3;
			this.toolStripSharedToEdit.Text = "toolStripReconRulesOptions";
			// 
			// toolStripButtonSharedToEdit
			// 
			this.toolStripButtonSharedToEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSharedToEdit.Image")));
			this.toolStripButtonSharedToEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSharedToEdit.Name = "toolStripButtonSharedToEdit";
			this.toolStripButtonSharedToEdit.Size = new System.Drawing.Size(47, 22);
			this.toolStripButtonSharedToEdit.Text = "Edit";
			this.toolStripButtonSharedToEdit.Click += new System.EventHandler(this.toolStripButtonSharedToEdit_Click);
			// 
			// toolStripButtonSharedToSave
			// 
			this.toolStripButtonSharedToSave.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonSharedToSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSharedToSave.Image")));
			this.toolStripButtonSharedToSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSharedToSave.Name = "toolStripButtonSharedToSave";
			this.toolStripButtonSharedToSave.Size = new System.Drawing.Size(51, 22);
			this.toolStripButtonSharedToSave.Text = "Save";
			this.toolStripButtonSharedToSave.Click += new System.EventHandler(this.toolStripButtonSharedToSave_Click);
			// 
			// toolStripButtonSharedToCancel
			// 
			this.toolStripButtonSharedToCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonSharedToCancel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSharedToCancel.Image")));
			this.toolStripButtonSharedToCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSharedToCancel.Name = "toolStripButtonSharedToCancel";
			this.toolStripButtonSharedToCancel.Size = new System.Drawing.Size(63, 22);
			this.toolStripButtonSharedToCancel.Text = "Cancel";
			this.toolStripButtonSharedToCancel.Click += new System.EventHandler(this.toolStripButtonSharedToCancel_Click);
			// 
			// toolStripButtonMoveSReconRuleUp
			// 
			this.toolStripButtonMoveSReconRuleUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMoveSReconRuleUp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveSReconRuleUp.Image")));
			this.toolStripButtonMoveSReconRuleUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonMoveSReconRuleUp.Margin = new System.Windows.Forms.Padding(0, 100, 0, 2);
			this.toolStripButtonMoveSReconRuleUp.Name = "toolStripButtonMoveSReconRuleUp";
			this.toolStripButtonMoveSReconRuleUp.Padding = new System.Windows.Forms.Padding(0, 0, 0, 50);
			this.toolStripButtonMoveSReconRuleUp.Size = new System.Drawing.Size(21, 70);
			this.toolStripButtonMoveSReconRuleUp.Text = "Move Up";
			this.toolStripButtonMoveSReconRuleUp.Click += new System.EventHandler(this.toolStripButtonMoveSReconRuleUp_Click);
			// 
			// toolStripButtonMoveSReconRuleDown
			// 
			this.toolStripButtonMoveSReconRuleDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMoveSReconRuleDown.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveSReconRuleDown.Image")));
			this.toolStripButtonMoveSReconRuleDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonMoveSReconRuleDown.Name = "toolStripButtonMoveSReconRuleDown";
			this.toolStripButtonMoveSReconRuleDown.Size = new System.Drawing.Size(21, 20);
			this.toolStripButtonMoveSReconRuleDown.Text = "Move Down";
			this.toolStripButtonMoveSReconRuleDown.Click += new System.EventHandler(this.toolStripButtonMoveSReconRuleDown_Click);
			// 
			// toolStripMoveUpOrDown
			// 
			this.toolStripMoveUpOrDown.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.toolStripMoveUpOrDown.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolStripMoveUpOrDown.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripMoveUpOrDown.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonMoveSReconRuleUp,
			this.toolStripButtonMoveSReconRuleDown});
			this.toolStripMoveUpOrDown.Location = new System.Drawing.Point(-1, 0);
			this.toolStripMoveUpOrDown.Name = "toolStripMoveUpOrDown";
			this.toolStripMoveUpOrDown.Size = new System.Drawing.Size(24, 549);
			this.toolStripMoveUpOrDown.TabIndex = 1;
			this.toolStripMoveUpOrDown.Text = "toolStripMoveReconRuleUpOrDown";
			// 
			// splitContainerStandardReconRules
			// 
			this.splitContainerStandardReconRules.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainerStandardReconRules.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerStandardReconRules.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainerStandardReconRules.IsSplitterFixed = true;
			this.splitContainerStandardReconRules.Location = new System.Drawing.Point(0, 0);
			this.splitContainerStandardReconRules.Name = "splitContainerStandardReconRules";
			this.splitContainerStandardReconRules.Panel1.Controls.Add(this.splitContainer3);
			this.splitContainerStandardReconRules.Panel2.Controls.Add(this.toolStripMoveUpOrDown);
			this.splitContainerStandardReconRules.Size = new System.Drawing.Size(607, 551);
			this.splitContainerStandardReconRules.SplitterDistance = 581;
			this.splitContainerStandardReconRules.SplitterWidth = 1;
			this.splitContainerStandardReconRules.TabIndex = 0;
			// 
			// splitContainerMain
			// 
			this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
			this.splitContainerMain.Name = "splitContainerMain";
			this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainerMain.Panel1.Controls.Add(this.splitContainerStandardReconRulesGroups);
			this.splitContainerMain.Panel1MinSize = 150;
			this.splitContainerMain.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainerMain.Panel2MinSize = 300;
			this.splitContainerMain.Size = new System.Drawing.Size(1024, 768);
			this.splitContainerMain.SplitterDistance = 213;
			this.splitContainerMain.TabIndex = 3;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Panel1.Controls.Add(this.splitContainerStandardReconRules);
			this.splitContainer2.Panel1MinSize = 500;
			this.splitContainer2.Panel2.Controls.Add(this.splitContainer10);
			this.splitContainer2.Panel2MinSize = 300;
			this.splitContainer2.Size = new System.Drawing.Size(1024, 551);
			this.splitContainer2.SplitterDistance = 607;
			this.splitContainer2.TabIndex = 0;
			// 
			// imageListTree
			// 
			this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
			this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTree.Images.SetKeyName(0, "circle-16.png");
			this.imageListTree.Images.SetKeyName(1, "Column.png");
			this.imageListTree.Images.SetKeyName(2, "Entity.png");
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "empty-filter-16.png");
			this.imageList.Images.SetKeyName(1, "filled-filter-16.png");
			// 
			// StandardReconRules
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerMain);
			this.Name = "StandardReconRules";
			this.Size = new System.Drawing.Size(1024, 768);
			this.splitContainerStandardReconRulesGroups.Panel1.ResumeLayout(false);
			this.splitContainerStandardReconRulesGroups.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerStandardReconRulesGroups)).EndInit();
			this.splitContainerStandardReconRulesGroups.ResumeLayout(false);
			this.splitContainer4.Panel1.ResumeLayout(false);
			this.splitContainer4.Panel1.PerformLayout();
			this.splitContainer4.Panel2.ResumeLayout(false);
			this.splitContainer4.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
			this.splitContainer4.ResumeLayout(false);
			this.toolStripStandardReconRuleGroups.ResumeLayout(false);
			this.toolStripStandardReconRuleGroups.PerformLayout();
			this.toolStripStandardReconRulesGroupsOptions.ResumeLayout(false);
			this.toolStripStandardReconRulesGroupsOptions.PerformLayout();
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
			this.splitContainer3.ResumeLayout(false);
			this.splitContainer5.Panel1.ResumeLayout(false);
			this.splitContainer5.Panel1.PerformLayout();
			this.splitContainer5.Panel2.ResumeLayout(false);
			this.splitContainer5.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
			this.splitContainer5.ResumeLayout(false);
			this.toolStripReconRules.ResumeLayout(false);
			this.toolStripReconRules.PerformLayout();
			this.toolStripStandardReconRulesOptions.ResumeLayout(false);
			this.toolStripStandardReconRulesOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlStandardReconRules)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewStandardReconRules)).EndInit();
			this.splitContainer10.Panel1.ResumeLayout(false);
			this.splitContainer10.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer10)).EndInit();
			this.splitContainer10.ResumeLayout(false);
			this.splitContainer11.Panel1.ResumeLayout(false);
			this.splitContainer11.Panel1.PerformLayout();
			this.splitContainer11.Panel2.ResumeLayout(false);
			this.splitContainer11.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer11)).EndInit();
			this.splitContainer11.ResumeLayout(false);
			this.toolStripShareInfo.ResumeLayout(false);
			this.toolStripShareInfo.PerformLayout();
			this.toolStripShareToSelection.ResumeLayout(false);
			this.toolStripShareToSelection.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeListSharedInfo)).EndInit();
			this.toolStripSharedToEdit.ResumeLayout(false);
			this.toolStripSharedToEdit.PerformLayout();
			this.toolStripMoveUpOrDown.ResumeLayout(false);
			this.toolStripMoveUpOrDown.PerformLayout();
			this.splitContainerStandardReconRules.Panel1.ResumeLayout(false);
			this.splitContainerStandardReconRules.Panel2.ResumeLayout(false);
			this.splitContainerStandardReconRules.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerStandardReconRules)).EndInit();
			this.splitContainerStandardReconRules.ResumeLayout(false);
			this.splitContainerMain.Panel1.ResumeLayout(false);
			this.splitContainerMain.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
			this.splitContainerMain.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.SplitContainer splitContainerStandardReconRulesGroups;
		private System.Windows.Forms.SplitContainer splitContainer4;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.SplitContainer splitContainer5;
		private System.Windows.Forms.ToolStrip toolStripStandardReconRuleGroups;
		private System.Windows.Forms.ToolStripLabel toolStripLabelReconRulesGroups;
		private System.Windows.Forms.ToolStrip toolStripReconRules;
		private System.Windows.Forms.ToolStripLabel toolStripLabelStandardReconRules;
		private System.Windows.Forms.ToolStrip toolStripStandardReconRulesOptions;
		private System.Windows.Forms.ToolStripButton toolStripButtonNewStandardReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonEditStandardReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonDeleteStandardReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonCopyStandardReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonPasteStandardReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonExportStandardReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonImportStandardReconRule;
		private System.Windows.Forms.ToolStrip toolStripStandardReconRulesGroupsOptions;
		private System.Windows.Forms.ToolStripButton toolStripButtonNewReconRulesGroup;
		private System.Windows.Forms.ToolStripButton toolStripButtonEditReconRulesGroup;
		private System.Windows.Forms.ToolStripButton toolStripButtonDeleteReconRulesGroup;
		private DevExpress.XtraGrid.GridControl gridControlStandardReconRules;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewStandardReconRules;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSReconRuleFullName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSUpdateByUserName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSLastUpdated;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSReconOrder;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSReconRuleID;
		private System.Windows.Forms.SplitContainer splitContainer10;
		private System.Windows.Forms.SplitContainer splitContainer11;
		private System.Windows.Forms.ToolStrip toolStripShareInfo;
		private System.Windows.Forms.ToolStripLabel toolStripLabelShareInfo;
		private System.Windows.Forms.ToolStrip toolStripShareToSelection;
		private System.Windows.Forms.ToolStripButton toolStripButtonSharedToDeselectAll;
		private System.Windows.Forms.ToolStripButton toolStripButtonSharedToSelectAll;
		private EvvaFen.GUI.StandardControls.ListBoxSelector listBoxSelectorStandardReconRulesGroups;
		private System.Windows.Forms.ToolStripButton toolStripButtonMoveSReconRuleUp;
		private System.Windows.Forms.ToolStripButton toolStripButtonMoveSReconRuleDown;
		private System.Windows.Forms.ToolStrip toolStripMoveUpOrDown;
		private System.Windows.Forms.SplitContainer splitContainerStandardReconRules;
		private DevExpress.XtraTreeList.TreeList treeListSharedInfo;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnEntityID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnReconGroupID;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStrip toolStripSharedToEdit;
		private System.Windows.Forms.ToolStripButton toolStripButtonSharedToEdit;
		private System.Windows.Forms.ToolStripButton toolStripButtonSharedToSave;
		private System.Windows.Forms.ToolStripButton toolStripButtonSharedToCancel;
		private System.Windows.Forms.ToolStripButton toolStripButtonEntity;
		private System.Windows.Forms.ToolStripButton toolStripButtonReconGroup;
		private System.Windows.Forms.SplitContainer splitContainerMain;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnReconGroupName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnEntityName;
		private System.Windows.Forms.ToolStripButton toolStripButtonMinimizeMaximize;
		private System.Windows.Forms.ImageList imageListTree;
		private System.Windows.Forms.ImageList imageList;
	}
}
