namespace EvvaFen.GUI.TestReconRule
{
    partial class FTestRule
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTestRule));
            this.buttonStartTest = new System.Windows.Forms.Button();
            this.timerReconcileTime = new System.Windows.Forms.Timer(this.components);
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.repositoryItemImageComboBoxTransType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageListGrid = new System.Windows.Forms.ImageList(this.components);
            this.toolStripTestRule = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelReconGroupInfo = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.splitContainerInfo = new System.Windows.Forms.SplitContainer();
            this.toolStripResultInfo = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelResultInfo = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonShowReconDetails = new System.Windows.Forms.ToolStripButton();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxTransType)).BeginInit();
            this.toolStripTestRule.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerInfo)).BeginInit();
            this.splitContainerInfo.Panel1.SuspendLayout();
            this.splitContainerInfo.Panel2.SuspendLayout();
            this.splitContainerInfo.SuspendLayout();
            this.toolStripResultInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonStartTest
            // 
            this.buttonStartTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStartTest.Location = new System.Drawing.Point(594, 670);
            this.buttonStartTest.Name = "buttonStartTest";
            this.buttonStartTest.Size = new System.Drawing.Size(226, 27);
            this.buttonStartTest.TabIndex = 1;
            this.buttonStartTest.Text = "Start Test";
            this.buttonStartTest.UseVisualStyleBackColor = true;
            this.buttonStartTest.Click += new System.EventHandler(this.buttonStartTest_Click);
            // 
            // timerReconcileTime
            // 
            this.timerReconcileTime.Tick += new System.EventHandler(this.timerReconcileTime_Tick);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerMain.Location = new System.Drawing.Point(12, 73);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainerMain.Panel1.Resize += new System.EventHandler(this.splitContainerMain_Panel1_Resize);
            this.splitContainerMain.Panel1MinSize = 300;
            this.splitContainerMain.Panel2.Controls.Add(this.gridControl);
            this.splitContainerMain.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainerMain.Size = new System.Drawing.Size(960, 579);
            this.splitContainerMain.SplitterDistance = 323;
            this.splitContainerMain.TabIndex = 5;
            // 
            // gridControl
            // 
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBoxTransType});
            this.gridControl.Size = new System.Drawing.Size(633, 579);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.gridView_CustomDrawColumnHeader);
            this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
            this.gridView.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView_CustomDrawGroupRow);
            this.gridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView_RowCellStyle);
            this.gridView.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridView_CustomColumnSort);
            // 
            // repositoryItemImageComboBoxTransType
            // 
            this.repositoryItemImageComboBoxTransType.AutoHeight = false;
            this.repositoryItemImageComboBoxTransType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBoxTransType.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemImageComboBoxTransType.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Not Reconciled", 1, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Deviation Transaction", 2, 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Reconciled", 3, 2)});
            this.repositoryItemImageComboBoxTransType.Name = "repositoryItemImageComboBoxTransType";
            this.repositoryItemImageComboBoxTransType.SmallImages = this.imageListGrid;
            // 
            // imageListGrid
            // 
            this.imageListGrid.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGrid.ImageStream")));
            this.imageListGrid.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGrid.Images.SetKeyName(0, "Blank.png");
            this.imageListGrid.Images.SetKeyName(1, "equal-sign-3-16.png");
            this.imageListGrid.Images.SetKeyName(2, "settings-4-16.png");
            // 
            // toolStripTestRule
            // 
            this.toolStripTestRule.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripTestRule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripTestRule.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTestRule.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelReconGroupInfo,
            this.toolStripButtonStop});
            this.toolStripTestRule.Location = new System.Drawing.Point(0, 0);
            this.toolStripTestRule.Name = "toolStripTestRule";
            this.toolStripTestRule.Size = new System.Drawing.Size(960, 25);
            this.toolStripTestRule.TabIndex = 0;
            this.toolStripTestRule.Text = "toolStrip1";
            // 
            // toolStripLabelReconGroupInfo
            // 
            this.toolStripLabelReconGroupInfo.BackColor = System.Drawing.Color.LightSteelBlue;
            this.toolStripLabelReconGroupInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelReconGroupInfo.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelReconGroupInfo.Name = "toolStripLabelReconGroupInfo";
            this.toolStripLabelReconGroupInfo.Size = new System.Drawing.Size(179, 22);
            this.toolStripLabelReconGroupInfo.Text = "1920, Open Transactions: 2005 ";
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonStop.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStop.Image")));
            this.toolStripButtonStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Size = new System.Drawing.Size(51, 22);
            this.toolStripButtonStop.Text = "Stop";
            this.toolStripButtonStop.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.toolStripButtonStop.Click += new System.EventHandler(this.toolStripButtonStop_Click);
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxMain.Controls.Add(this.splitContainerInfo);
            this.groupBoxMain.Controls.Add(this.buttonStartTest);
            this.groupBoxMain.Controls.Add(this.buttonClose);
            this.groupBoxMain.Controls.Add(this.splitContainerMain);
            this.groupBoxMain.Location = new System.Drawing.Point(12, 7);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Size = new System.Drawing.Size(984, 709);
            this.groupBoxMain.TabIndex = 6;
            this.groupBoxMain.TabStop = false;
            // 
            // splitContainerInfo
            // 
            this.splitContainerInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerInfo.Location = new System.Drawing.Point(12, 13);
            this.splitContainerInfo.Name = "splitContainerInfo";
            this.splitContainerInfo.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerInfo.Panel1.Controls.Add(this.toolStripTestRule);
            this.splitContainerInfo.Panel2.Controls.Add(this.toolStripResultInfo);
            this.splitContainerInfo.Size = new System.Drawing.Size(960, 54);
            this.splitContainerInfo.SplitterDistance = 25;
            this.splitContainerInfo.TabIndex = 9;
            // 
            // toolStripResultInfo
            // 
            this.toolStripResultInfo.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripResultInfo.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripResultInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelResultInfo,
            this.toolStripButtonShowReconDetails});
            this.toolStripResultInfo.Location = new System.Drawing.Point(0, 0);
            this.toolStripResultInfo.Name = "toolStripResultInfo";
            this.toolStripResultInfo.Size = new System.Drawing.Size(960, 25);
            this.toolStripResultInfo.TabIndex = 0;
            this.toolStripResultInfo.Text = "toolStrip1";
            // 
            // toolStripLabelResultInfo
            // 
            this.toolStripLabelResultInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelResultInfo.Name = "toolStripLabelResultInfo";
            this.toolStripLabelResultInfo.Size = new System.Drawing.Size(419, 22);
            this.toolStripLabelResultInfo.Text = "Reconciled Transactions 1964  Reconciled: 97,96%  Processed Tranactions: 1526";
            // 
            // toolStripButtonShowReconDetails
            // 
            this.toolStripButtonShowReconDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShowReconDetails.Name = "toolStripButtonShowReconDetails";
            this.toolStripButtonShowReconDetails.Size = new System.Drawing.Size(156, 22);
            this.toolStripButtonShowReconDetails.Text = "Show Reconciliation Details";
            this.toolStripButtonShowReconDetails.Click += new System.EventHandler(this.toolStripButtonShowReconDetails_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(872, 670);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(100, 27);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // FTestRule
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.groupBoxMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "FTestRule";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Test Rule";
            this.SizeChanged += new System.EventHandler(this.FTestRule_SizeChanged);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxTransType)).EndInit();
            this.toolStripTestRule.ResumeLayout(false);
            this.toolStripTestRule.PerformLayout();
            this.groupBoxMain.ResumeLayout(false);
            this.splitContainerInfo.Panel1.ResumeLayout(false);
            this.splitContainerInfo.Panel1.PerformLayout();
            this.splitContainerInfo.Panel2.ResumeLayout(false);
            this.splitContainerInfo.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerInfo)).EndInit();
            this.splitContainerInfo.ResumeLayout(false);
            this.toolStripResultInfo.ResumeLayout(false);
            this.toolStripResultInfo.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button buttonStartTest;
        private System.Windows.Forms.Timer timerReconcileTime;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.ToolStrip toolStripTestRule;
        private System.Windows.Forms.GroupBox groupBoxMain;
        private System.Windows.Forms.ToolStripLabel toolStripLabelReconGroupInfo;
        private System.Windows.Forms.ImageList imageListGrid;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ToolStripButton toolStripButtonStop;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private System.Windows.Forms.SplitContainer splitContainerInfo;
        private System.Windows.Forms.ToolStrip toolStripResultInfo;
        private System.Windows.Forms.ToolStripLabel toolStripLabelResultInfo;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowReconDetails;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxTransType;
    }
}
