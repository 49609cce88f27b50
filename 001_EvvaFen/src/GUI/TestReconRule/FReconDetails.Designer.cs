namespace EvvaFen.GUI.TestReconRule
{
    partial class FReconDetails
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FReconDetails));
            this.gridControlReconDetails = new DevExpress.XtraGrid.GridControl();
            this.gridViewReconDetails = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnDateDiviationLeft = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDateDiviationRight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnProcessed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnReconciled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnReconcileWithDeviation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxReconcileWithDeviation = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlReconDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewReconDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxReconcileWithDeviation)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlReconDetails
            // 
            this.gridControlReconDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlReconDetails.Location = new System.Drawing.Point(12, 12);
            this.gridControlReconDetails.MainView = this.gridViewReconDetails;
            this.gridControlReconDetails.Name = "gridControlReconDetails";
            this.gridControlReconDetails.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBoxReconcileWithDeviation});
            this.gridControlReconDetails.Size = new System.Drawing.Size(984, 666);
            this.gridControlReconDetails.TabIndex = 0;
            this.gridControlReconDetails.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewReconDetails});
            // 
            // gridViewReconDetails
            // 
            this.gridViewReconDetails.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnDateDiviationLeft,
            this.gridColumnDateDiviationRight,
            this.gridColumnProcessed,
            this.gridColumnReconciled,
            this.gridColumnReconcileWithDeviation});
            this.gridViewReconDetails.GridControl = this.gridControlReconDetails;
            this.gridViewReconDetails.Name = "gridViewReconDetails";
            this.gridViewReconDetails.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.gridViewReconDetails_CustomDrawColumnHeader);
            // 
            // gridColumnDateDiviationLeft
            // 
            this.gridColumnDateDiviationLeft.Caption = "Date Diviation Left";
            this.gridColumnDateDiviationLeft.FieldName = "DateDiviationLeft";
            this.gridColumnDateDiviationLeft.Name = "gridColumnDateDiviationLeft";
            this.gridColumnDateDiviationLeft.Visible = true;
            this.gridColumnDateDiviationLeft.VisibleIndex = 0;
            // 
            // gridColumnDateDiviationRight
            // 
            this.gridColumnDateDiviationRight.Caption = "Date Diviation Right";
            this.gridColumnDateDiviationRight.FieldName = "DateDiviationRight";
            this.gridColumnDateDiviationRight.Name = "gridColumnDateDiviationRight";
            this.gridColumnDateDiviationRight.Visible = true;
            this.gridColumnDateDiviationRight.VisibleIndex = 1;
            // 
            // gridColumnProcessed
            // 
            this.gridColumnProcessed.Caption = "Processed";
            this.gridColumnProcessed.FieldName = "Processed";
            this.gridColumnProcessed.Name = "gridColumnProcessed";
            this.gridColumnProcessed.Visible = true;
            this.gridColumnProcessed.VisibleIndex = 2;
            // 
            // gridColumnReconciled
            // 
            this.gridColumnReconciled.Caption = "Reconciled";
            this.gridColumnReconciled.FieldName = "Reconciled";
            this.gridColumnReconciled.Name = "gridColumnReconciled";
            this.gridColumnReconciled.Visible = true;
            this.gridColumnReconciled.VisibleIndex = 3;
            // 
            // gridColumnReconcileWithDeviation
            // 
            this.gridColumnReconcileWithDeviation.Caption = "Reconcile With Deviation";
            this.gridColumnReconcileWithDeviation.ColumnEdit = this.repositoryItemImageComboBoxReconcileWithDeviation;
            this.gridColumnReconcileWithDeviation.FieldName = "ReconcileWithDeviation";
            this.gridColumnReconcileWithDeviation.Name = "gridColumnReconcileWithDeviation";
            this.gridColumnReconcileWithDeviation.Visible = true;
            this.gridColumnReconcileWithDeviation.VisibleIndex = 4;
            // 
            // repositoryItemImageComboBoxReconcileWithDeviation
            // 
            this.repositoryItemImageComboBoxReconcileWithDeviation.AutoHeight = false;
            this.repositoryItemImageComboBoxReconcileWithDeviation.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBoxReconcileWithDeviation.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemImageComboBoxReconcileWithDeviation.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("No", false, -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Yes", true, -1)});
            this.repositoryItemImageComboBoxReconcileWithDeviation.Name = "repositoryItemImageComboBoxReconcileWithDeviation";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(866, 690);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(130, 27);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // FReconDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.gridControlReconDetails);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FReconDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FReconDetails";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FReconDetails_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlReconDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewReconDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxReconcileWithDeviation)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraGrid.GridControl gridControlReconDetails;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewReconDetails;
        private System.Windows.Forms.Button buttonClose;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDateDiviationLeft;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDateDiviationRight;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnProcessed;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnReconciled;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnReconcileWithDeviation;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxReconcileWithDeviation;
    }
}
