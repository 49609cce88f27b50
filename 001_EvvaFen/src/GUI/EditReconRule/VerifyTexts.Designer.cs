namespace EvvaFen.GUI.EditReconRule
{
    partial class VerifyTexts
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
            this.toolStripVerifyTexts = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelVerifyTexts = new System.Windows.Forms.ToolStripLabel();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.checkBoxCheckRef = new System.Windows.Forms.CheckBox();
            this.checkBoxMultiColumnCheck = new System.Windows.Forms.CheckBox();
            this.checkBoxIgnoreCase = new System.Windows.Forms.CheckBox();
            this.checkBoxUniqueRef = new System.Windows.Forms.CheckBox();
            this.labelBundleSize = new System.Windows.Forms.Label();
            this.numericUpDownBundleSizeFrom = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownBundleSizeTo = new System.Windows.Forms.NumericUpDown();
            this.dataGridViewRefs = new System.Windows.Forms.DataGridView();
            this.columnUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.columnExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelVerify = new System.Windows.Forms.Panel();
            this.labelSampleText = new System.Windows.Forms.Label();
            this.textBoxSampleText = new System.Windows.Forms.TextBox();
            this.buttonVerify = new System.Windows.Forms.Button();
            this.textBoxResult = new System.Windows.Forms.TextBox();
            this.toolStripVerifyTexts.SuspendLayout();
            this.panelSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBundleSizeFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBundleSizeTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRefs)).BeginInit();
            this.panelVerify.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripVerifyTexts
            // 
            this.toolStripVerifyTexts.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripVerifyTexts.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStripVerifyTexts.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripVerifyTexts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelVerifyTexts});
            this.toolStripVerifyTexts.Name = "toolStripVerifyTexts";
            this.toolStripVerifyTexts.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripVerifyTexts.Size = new System.Drawing.Size(456, 25);
            this.toolStripVerifyTexts.TabIndex = 0;
            // 
            // toolStripLabelVerifyTexts
            // 
            this.toolStripLabelVerifyTexts.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelVerifyTexts.Name = "toolStripLabelVerifyTexts";
            this.toolStripLabelVerifyTexts.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.toolStripLabelVerifyTexts.Text = "References";
            // 
            // panelSettings
            // 
            this.panelSettings.Controls.Add(this.checkBoxCheckRef);
            this.panelSettings.Controls.Add(this.checkBoxMultiColumnCheck);
            this.panelSettings.Controls.Add(this.checkBoxIgnoreCase);
            this.panelSettings.Controls.Add(this.checkBoxUniqueRef);
            this.panelSettings.Controls.Add(this.labelBundleSize);
            this.panelSettings.Controls.Add(this.numericUpDownBundleSizeFrom);
            this.panelSettings.Controls.Add(this.numericUpDownBundleSizeTo);
            this.panelSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Size = new System.Drawing.Size(456, 52);
            this.panelSettings.TabIndex = 1;
            // 
            // checkBoxCheckRef
            // 
            this.checkBoxCheckRef.AutoSize = true;
            this.checkBoxCheckRef.Location = new System.Drawing.Point(8, 5);
            this.checkBoxCheckRef.Name = "checkBoxCheckRef";
            this.checkBoxCheckRef.TabIndex = 0;
            this.checkBoxCheckRef.Text = "Match on references";
            this.checkBoxCheckRef.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxMultiColumnCheck
            // 
            this.checkBoxMultiColumnCheck.AutoSize = true;
            this.checkBoxMultiColumnCheck.Location = new System.Drawing.Point(180, 5);
            this.checkBoxMultiColumnCheck.Name = "checkBoxMultiColumnCheck";
            this.checkBoxMultiColumnCheck.TabIndex = 1;
            this.checkBoxMultiColumnCheck.Text = "Several columns";
            this.checkBoxMultiColumnCheck.CheckedChanged += new System.EventHandler(this.checkBoxMultiColumnCheck_CheckedChanged);
            // 
            // checkBoxIgnoreCase
            // 
            this.checkBoxIgnoreCase.AutoSize = true;
            this.checkBoxIgnoreCase.Location = new System.Drawing.Point(320, 5);
            this.checkBoxIgnoreCase.Name = "checkBoxIgnoreCase";
            this.checkBoxIgnoreCase.TabIndex = 2;
            this.checkBoxIgnoreCase.Text = "Ignore case";
            this.checkBoxIgnoreCase.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxUniqueRef
            // 
            this.checkBoxUniqueRef.AutoSize = true;
            this.checkBoxUniqueRef.Location = new System.Drawing.Point(8, 29);
            this.checkBoxUniqueRef.Name = "checkBoxUniqueRef";
            this.checkBoxUniqueRef.TabIndex = 3;
            this.checkBoxUniqueRef.Text = "Unique references";
            this.checkBoxUniqueRef.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // labelBundleSize
            // 
            this.labelBundleSize.AutoSize = true;
            this.labelBundleSize.Location = new System.Drawing.Point(180, 31);
            this.labelBundleSize.Name = "labelBundleSize";
            this.labelBundleSize.Text = "Bundle size";
            // 
            // numericUpDownBundleSizeFrom
            // 
            this.numericUpDownBundleSizeFrom.Location = new System.Drawing.Point(260, 28);
            this.numericUpDownBundleSizeFrom.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numericUpDownBundleSizeFrom.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDownBundleSizeFrom.Name = "numericUpDownBundleSizeFrom";
            this.numericUpDownBundleSizeFrom.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownBundleSizeFrom.TabIndex = 4;
            this.numericUpDownBundleSizeFrom.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDownBundleSizeFrom.ValueChanged += new System.EventHandler(this.numericUpDownBundleSizeFrom_ValueChanged);
            // 
            // numericUpDownBundleSizeTo
            // 
            this.numericUpDownBundleSizeTo.Location = new System.Drawing.Point(325, 28);
            this.numericUpDownBundleSizeTo.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numericUpDownBundleSizeTo.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDownBundleSizeTo.Name = "numericUpDownBundleSizeTo";
            this.numericUpDownBundleSizeTo.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownBundleSizeTo.TabIndex = 5;
            this.numericUpDownBundleSizeTo.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDownBundleSizeTo.ValueChanged += new System.EventHandler(this.numericUpDownBundleSizeTo_ValueChanged);
            // 
            // dataGridViewRefs
            // 
            this.dataGridViewRefs.AllowUserToAddRows = false;
            this.dataGridViewRefs.AllowUserToDeleteRows = false;
            this.dataGridViewRefs.AllowUserToResizeRows = false;
            this.dataGridViewRefs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewRefs.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewRefs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRefs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnUse,
            this.columnColumn,
            this.columnType,
            this.columnExpression});
            this.dataGridViewRefs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewRefs.MultiSelect = false;
            this.dataGridViewRefs.Name = "dataGridViewRefs";
            this.dataGridViewRefs.RowHeadersVisible = false;
            this.dataGridViewRefs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewRefs.TabIndex = 2;
            this.dataGridViewRefs.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRefs_CellValueChanged);
            this.dataGridViewRefs.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewRefs_CurrentCellDirtyStateChanged);
            this.dataGridViewRefs.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewRefs_DataError);
            // 
            // columnUse
            // 
            this.columnUse.FillWeight = 12F;
            this.columnUse.HeaderText = "Use";
            this.columnUse.Name = "columnUse";
            // 
            // columnColumn
            // 
            this.columnColumn.FillWeight = 28F;
            this.columnColumn.HeaderText = "Column";
            this.columnColumn.Name = "columnColumn";
            this.columnColumn.ReadOnly = true;
            // 
            // columnType
            // 
            this.columnType.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.columnType.FillWeight = 30F;
            this.columnType.HeaderText = "Type";
            this.columnType.Name = "columnType";
            // 
            // columnExpression
            // 
            this.columnExpression.FillWeight = 30F;
            this.columnExpression.HeaderText = "Expression";
            this.columnExpression.Name = "columnExpression";
            // 
            // panelVerify
            // 
            this.panelVerify.Controls.Add(this.labelSampleText);
            this.panelVerify.Controls.Add(this.textBoxSampleText);
            this.panelVerify.Controls.Add(this.buttonVerify);
            this.panelVerify.Controls.Add(this.textBoxResult);
            this.panelVerify.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelVerify.Name = "panelVerify";
            this.panelVerify.Size = new System.Drawing.Size(456, 58);
            this.panelVerify.TabIndex = 3;
            // 
            // labelSampleText
            // 
            this.labelSampleText.AutoSize = true;
            this.labelSampleText.Location = new System.Drawing.Point(5, 8);
            this.labelSampleText.Name = "labelSampleText";
            this.labelSampleText.Text = "Sample text";
            // 
            // textBoxSampleText
            // 
            this.textBoxSampleText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSampleText.Location = new System.Drawing.Point(85, 5);
            this.textBoxSampleText.Name = "textBoxSampleText";
            this.textBoxSampleText.Size = new System.Drawing.Size(280, 20);
            this.textBoxSampleText.TabIndex = 0;
            // 
            // buttonVerify
            // 
            this.buttonVerify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonVerify.Location = new System.Drawing.Point(371, 3);
            this.buttonVerify.Name = "buttonVerify";
            this.buttonVerify.Size = new System.Drawing.Size(80, 24);
            this.buttonVerify.TabIndex = 1;
            this.buttonVerify.Text = "Verify";
            this.buttonVerify.UseVisualStyleBackColor = true;
            this.buttonVerify.Click += new System.EventHandler(this.buttonVerify_Click);
            // 
            // textBoxResult
            // 
            this.textBoxResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxResult.Location = new System.Drawing.Point(85, 31);
            this.textBoxResult.Name = "textBoxResult";
            this.textBoxResult.ReadOnly = true;
            this.textBoxResult.Size = new System.Drawing.Size(366, 20);
            this.textBoxResult.TabIndex = 2;
            // 
            // VerifyTexts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewRefs);
            this.Controls.Add(this.panelVerify);
            this.Controls.Add(this.panelSettings);
            this.Controls.Add(this.toolStripVerifyTexts);
            this.Name = "VerifyTexts";
            this.Size = new System.Drawing.Size(456, 307);
            this.toolStripVerifyTexts.ResumeLayout(false);
            this.toolStripVerifyTexts.PerformLayout();
            this.panelSettings.ResumeLayout(false);
            this.panelSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBundleSizeFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBundleSizeTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRefs)).EndInit();
            this.panelVerify.ResumeLayout(false);
            this.panelVerify.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStripVerifyTexts;
        private System.Windows.Forms.ToolStripLabel toolStripLabelVerifyTexts;
        private System.Windows.Forms.Panel panelSettings;
        private System.Windows.Forms.CheckBox checkBoxCheckRef;
        private System.Windows.Forms.CheckBox checkBoxMultiColumnCheck;
        private System.Windows.Forms.CheckBox checkBoxIgnoreCase;
        private System.Windows.Forms.CheckBox checkBoxUniqueRef;
        private System.Windows.Forms.Label labelBundleSize;
        private System.Windows.Forms.NumericUpDown numericUpDownBundleSizeFrom;
        private System.Windows.Forms.NumericUpDown numericUpDownBundleSizeTo;
        private System.Windows.Forms.DataGridView dataGridViewRefs;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnUse;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn columnType;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnExpression;
        private System.Windows.Forms.Panel panelVerify;
        private System.Windows.Forms.Label labelSampleText;
        private System.Windows.Forms.TextBox textBoxSampleText;
        private System.Windows.Forms.Button buttonVerify;
        private System.Windows.Forms.TextBox textBoxResult;
    }
}
