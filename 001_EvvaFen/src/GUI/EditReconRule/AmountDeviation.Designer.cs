namespace EvvaFen.GUI.EditReconRule
{
    partial class AmountDeviation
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
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.toolStripAmountDeviation = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelAmountDeviation = new System.Windows.Forms.ToolStripLabel();
            this.checkBoxKeepInfoFromNewset = new System.Windows.Forms.CheckBox();
            this.numericUpDownRight = new System.Windows.Forms.NumericUpDown();
            this.labelRight = new System.Windows.Forms.Label();
            this.numericUpDownLeft = new System.Windows.Forms.NumericUpDown();
            this.labelLeft = new System.Windows.Forms.Label();
            this.comboBoxReconcileType = new System.Windows.Forms.ComboBox();
            this.labelDeviationType = new System.Windows.Forms.Label();
            this.checkBoxActivate = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.toolStripAmountDeviation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLeft)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.IsSplitterFixed = true;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.toolStripAmountDeviation);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.checkBoxKeepInfoFromNewset);
            this.splitContainerMain.Panel2.Controls.Add(this.numericUpDownRight);
            this.splitContainerMain.Panel2.Controls.Add(this.labelRight);
            this.splitContainerMain.Panel2.Controls.Add(this.numericUpDownLeft);
            this.splitContainerMain.Panel2.Controls.Add(this.labelLeft);
            this.splitContainerMain.Panel2.Controls.Add(this.comboBoxReconcileType);
            this.splitContainerMain.Panel2.Controls.Add(this.labelDeviationType);
            this.splitContainerMain.Panel2.Controls.Add(this.checkBoxActivate);
            this.splitContainerMain.Size = new System.Drawing.Size(470, 205);
            this.splitContainerMain.SplitterDistance = 25;
            this.splitContainerMain.TabIndex = 0;
            // 
            // toolStripAmountDeviation
            // 
            this.toolStripAmountDeviation.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripAmountDeviation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripAmountDeviation.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAmountDeviation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelAmountDeviation});
            this.toolStripAmountDeviation.Location = new System.Drawing.Point(0, 0);
            this.toolStripAmountDeviation.Name = "toolStripAmountDeviation";
            this.toolStripAmountDeviation.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripAmountDeviation.Size = new System.Drawing.Size(470, 25);
            this.toolStripAmountDeviation.TabIndex = 0;
            this.toolStripAmountDeviation.Text = "toolStrip1";
            // 
            // toolStripLabelAmountDeviation
            // 
            this.toolStripLabelAmountDeviation.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripLabelAmountDeviation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelAmountDeviation.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelAmountDeviation.Name = "toolStripLabelAmountDeviation";
            this.toolStripLabelAmountDeviation.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.toolStripLabelAmountDeviation.Size = new System.Drawing.Size(119, 22);
            this.toolStripLabelAmountDeviation.Text = "Amount Deviation";
            // 
            // checkBoxKeepInfoFromNewset
            // 
            this.checkBoxKeepInfoFromNewset.AutoSize = true;
            this.checkBoxKeepInfoFromNewset.Location = new System.Drawing.Point(11, 115);
            this.checkBoxKeepInfoFromNewset.Name = "checkBoxKeepInfoFromNewset";
            this.checkBoxKeepInfoFromNewset.Size = new System.Drawing.Size(286, 17);
            this.checkBoxKeepInfoFromNewset.TabIndex = 14;
            this.checkBoxKeepInfoFromNewset.Text = "Keep Info. On Deviation Trans. From The Latest Trans.";
            this.checkBoxKeepInfoFromNewset.UseVisualStyleBackColor = true;
            this.checkBoxKeepInfoFromNewset.CheckedChanged += new System.EventHandler(this.checkBoxKeepInfoFromNewset_CheckedChanged);
            // 
            // numericUpDownRight
            // 
            this.numericUpDownRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownRight.DecimalPlaces = 2;
            this.numericUpDownRight.Location = new System.Drawing.Point(339, 79);
            this.numericUpDownRight.Maximum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            0});
            this.numericUpDownRight.Name = "numericUpDownRight";
            this.numericUpDownRight.Size = new System.Drawing.Size(121, 20);
            this.numericUpDownRight.TabIndex = 13;
            this.numericUpDownRight.ValueChanged += new System.EventHandler(this.numericUpDownRight_ValueChanged);
            // 
            // labelRight
            // 
            this.labelRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRight.AutoSize = true;
            this.labelRight.Location = new System.Drawing.Point(237, 81);
            this.labelRight.Name = "labelRight";
            this.labelRight.Size = new System.Drawing.Size(58, 13);
            this.labelRight.TabIndex = 12;
            this.labelRight.Text = "Pos. Value";
            // 
            // numericUpDownLeft
            // 
            this.numericUpDownLeft.DecimalPlaces = 2;
            this.numericUpDownLeft.Location = new System.Drawing.Point(112, 77);
            this.numericUpDownLeft.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericUpDownLeft.Minimum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            -2147483648});
            this.numericUpDownLeft.Name = "numericUpDownLeft";
            this.numericUpDownLeft.Size = new System.Drawing.Size(121, 20);
            this.numericUpDownLeft.TabIndex = 11;
            this.numericUpDownLeft.ValueChanged += new System.EventHandler(this.numericUpDownLeft_ValueChanged);
            // 
            // labelLeft
            // 
            this.labelLeft.AutoSize = true;
            this.labelLeft.Location = new System.Drawing.Point(8, 79);
            this.labelLeft.Name = "labelLeft";
            this.labelLeft.Size = new System.Drawing.Size(60, 13);
            this.labelLeft.TabIndex = 10;
            this.labelLeft.Text = "Neg. Value";
            // 
            // comboBoxReconcileType
            // 
            this.comboBoxReconcileType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxReconcileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReconcileType.FormattingEnabled = true;
            this.comboBoxReconcileType.Items.AddRange(new object[] {
            "Max Value",
            "Max Negative And Positive Value",
            "Max Negative And Positive Value In %"});
            this.comboBoxReconcileType.Location = new System.Drawing.Point(112, 41);
            this.comboBoxReconcileType.Name = "comboBoxReconcileType";
            this.comboBoxReconcileType.Size = new System.Drawing.Size(348, 21);
            this.comboBoxReconcileType.TabIndex = 9;
            this.comboBoxReconcileType.SelectedIndexChanged += new System.EventHandler(this.comboBoxReconcileType_SelectedIndexChanged);
            // 
            // labelDeviationType
            // 
            this.labelDeviationType.AutoSize = true;
            this.labelDeviationType.Location = new System.Drawing.Point(8, 44);
            this.labelDeviationType.Name = "labelDeviationType";
            this.labelDeviationType.Size = new System.Drawing.Size(70, 13);
            this.labelDeviationType.TabIndex = 8;
            this.labelDeviationType.Text = "Reconcile By";
            // 
            // checkBoxActivate
            // 
            this.checkBoxActivate.AutoSize = true;
            this.checkBoxActivate.Location = new System.Drawing.Point(11, 7);
            this.checkBoxActivate.Name = "checkBoxActivate";
            this.checkBoxActivate.Size = new System.Drawing.Size(65, 17);
            this.checkBoxActivate.TabIndex = 0;
            this.checkBoxActivate.Text = "Activate";
            this.checkBoxActivate.UseVisualStyleBackColor = true;
            this.checkBoxActivate.CheckedChanged += new System.EventHandler(this.checkBoxActivate_CheckedChanged);
            // 
            // AmountDeviation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerMain);
            this.Name = "AmountDeviation";
            this.Size = new System.Drawing.Size(470, 205);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.toolStripAmountDeviation.ResumeLayout(false);
            this.toolStripAmountDeviation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLeft)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.ToolStrip toolStripAmountDeviation;
        private System.Windows.Forms.CheckBox checkBoxActivate;
        private System.Windows.Forms.ComboBox comboBoxReconcileType;
        private System.Windows.Forms.Label labelDeviationType;
        private System.Windows.Forms.Label labelLeft;
        private System.Windows.Forms.NumericUpDown numericUpDownLeft;
        private System.Windows.Forms.NumericUpDown numericUpDownRight;
        private System.Windows.Forms.Label labelRight;
        private System.Windows.Forms.CheckBox checkBoxKeepInfoFromNewset;
        private System.Windows.Forms.ToolStripLabel toolStripLabelAmountDeviation;
    }
}
