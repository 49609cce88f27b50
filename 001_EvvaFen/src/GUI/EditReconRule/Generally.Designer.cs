namespace EvvaFen.GUI.EditReconRule
{
    partial class Generally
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStripGenerally = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelGenerally = new System.Windows.Forms.ToolStripLabel();
            this.checkBoxUncheckedInAutomaticReconciliation = new System.Windows.Forms.CheckBox();
            this.comboBoxTransactionsRelationship = new System.Windows.Forms.ComboBox();
            this.labelTransactionsRelationship = new System.Windows.Forms.Label();
            this.comboBoxReconciliationRelationship = new System.Windows.Forms.ComboBox();
            this.labelReconciliationRelationship = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStripGenerally.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.toolStripGenerally);
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxUncheckedInAutomaticReconciliation);
            this.splitContainer1.Panel2.Controls.Add(this.comboBoxTransactionsRelationship);
            this.splitContainer1.Panel2.Controls.Add(this.labelTransactionsRelationship);
            this.splitContainer1.Panel2.Controls.Add(this.comboBoxReconciliationRelationship);
            this.splitContainer1.Panel2.Controls.Add(this.labelReconciliationRelationship);
            this.splitContainer1.Panel2.Controls.Add(this.textBoxName);
            this.splitContainer1.Panel2.Controls.Add(this.labelName);
            this.splitContainer1.Size = new System.Drawing.Size(470, 216);
            this.splitContainer1.SplitterDistance = 25;
            this.splitContainer1.TabIndex = 0;
            // 
            // toolStripGenerally
            // 
            this.toolStripGenerally.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripGenerally.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripGenerally.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripGenerally.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelGenerally});
            this.toolStripGenerally.Location = new System.Drawing.Point(0, 0);
            this.toolStripGenerally.Name = "toolStripGenerally";
            this.toolStripGenerally.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripGenerally.Size = new System.Drawing.Size(470, 25);
            this.toolStripGenerally.TabIndex = 0;
            this.toolStripGenerally.Text = "toolStrip1";
            // 
            // toolStripLabelGenerally
            // 
            this.toolStripLabelGenerally.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripLabelGenerally.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelGenerally.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelGenerally.Name = "toolStripLabelGenerally";
            this.toolStripLabelGenerally.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.toolStripLabelGenerally.Size = new System.Drawing.Size(70, 22);
            this.toolStripLabelGenerally.Text = "Generally";
            // 
            // checkBoxUncheckedInAutomaticReconciliation
            // 
            this.checkBoxUncheckedInAutomaticReconciliation.AutoSize = true;
            this.checkBoxUncheckedInAutomaticReconciliation.Location = new System.Drawing.Point(11, 118);
            this.checkBoxUncheckedInAutomaticReconciliation.Name = "checkBoxUncheckedInAutomaticReconciliation";
            this.checkBoxUncheckedInAutomaticReconciliation.Size = new System.Drawing.Size(214, 17);
            this.checkBoxUncheckedInAutomaticReconciliation.TabIndex = 10;
            this.checkBoxUncheckedInAutomaticReconciliation.Text = "Unchecked In Automatic Reconciliation";
            this.checkBoxUncheckedInAutomaticReconciliation.UseVisualStyleBackColor = true;
            this.checkBoxUncheckedInAutomaticReconciliation.CheckedChanged += new System.EventHandler(this.checkBoxUncheckedInAutomaticReconciliation_CheckedChanged);
            // 
            // comboBoxTransactionsRelationship
            // 
            this.comboBoxTransactionsRelationship.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTransactionsRelationship.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTransactionsRelationship.FormattingEnabled = true;
            this.comboBoxTransactionsRelationship.Items.AddRange(new object[] {
            "One To One - Equally Many Trans. On Both Sides"});
            this.comboBoxTransactionsRelationship.Location = new System.Drawing.Point(152, 81);
            this.comboBoxTransactionsRelationship.Name = "comboBoxTransactionsRelationship";
            this.comboBoxTransactionsRelationship.Size = new System.Drawing.Size(308, 21);
            this.comboBoxTransactionsRelationship.TabIndex = 9;
            this.comboBoxTransactionsRelationship.SelectedIndexChanged += new System.EventHandler(this.comboBoxTransactionsRelationship_SelectedIndexChanged);
            // 
            // labelTransactionsRelationship
            // 
            this.labelTransactionsRelationship.AutoSize = true;
            this.labelTransactionsRelationship.Location = new System.Drawing.Point(8, 84);
            this.labelTransactionsRelationship.Name = "labelTransactionsRelationship";
            this.labelTransactionsRelationship.Size = new System.Drawing.Size(98, 13);
            this.labelTransactionsRelationship.TabIndex = 8;
            this.labelTransactionsRelationship.Text = "Trans. Relationship";
            // 
            // comboBoxReconciliationRelationship
            // 
            this.comboBoxReconciliationRelationship.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxReconciliationRelationship.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReconciliationRelationship.FormattingEnabled = true;
            this.comboBoxReconciliationRelationship.Items.AddRange(new object[] {
            "Between Ledger And Bank",
            "Between Debit And Credit Within Account",
            "Within Summaries"});
            this.comboBoxReconciliationRelationship.Location = new System.Drawing.Point(152, 44);
            this.comboBoxReconciliationRelationship.Name = "comboBoxReconciliationRelationship";
            this.comboBoxReconciliationRelationship.Size = new System.Drawing.Size(308, 21);
            this.comboBoxReconciliationRelationship.TabIndex = 7;
            this.comboBoxReconciliationRelationship.SelectedIndexChanged += new System.EventHandler(this.comboBoxReconciliationRelationship_SelectedIndexChanged);
            // 
            // labelReconciliationRelationship
            // 
            this.labelReconciliationRelationship.AutoSize = true;
            this.labelReconciliationRelationship.Location = new System.Drawing.Point(8, 47);
            this.labelReconciliationRelationship.Name = "labelReconciliationRelationship";
            this.labelReconciliationRelationship.Size = new System.Drawing.Size(101, 13);
            this.labelReconciliationRelationship.TabIndex = 6;
            this.labelReconciliationRelationship.Text = "Reconciliation Type";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(152, 8);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(308, 20);
            this.textBoxName.TabIndex = 1;
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(8, 11);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Name";
            // 
            // Generally
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "Generally";
            this.Size = new System.Drawing.Size(470, 216);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStripGenerally.ResumeLayout(false);
            this.toolStripGenerally.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStripGenerally;
        private System.Windows.Forms.ToolStripLabel toolStripLabelGenerally;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.CheckBox checkBoxUncheckedInAutomaticReconciliation;
        private System.Windows.Forms.ComboBox comboBoxTransactionsRelationship;
        private System.Windows.Forms.Label labelTransactionsRelationship;
        private System.Windows.Forms.ComboBox comboBoxReconciliationRelationship;
        private System.Windows.Forms.Label labelReconciliationRelationship;
    }
}
