namespace EvvaFen
{
    partial class FExport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FExport));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gbSplit = new System.Windows.Forms.GroupBox();
            this.rbSelectRight = new System.Windows.Forms.RadioButton();
            this.rbSelectLeft = new System.Windows.Forms.RadioButton();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.cbFlagStop = new System.Windows.Forms.CheckBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.cbFlagCheckmark = new System.Windows.Forms.CheckBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.cbFlagYellow = new System.Windows.Forms.CheckBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.cbFlagBlue = new System.Windows.Forms.CheckBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.cbFlagRed = new System.Windows.Forms.CheckBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.cbFlagGreen = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbFlagNone = new System.Windows.Forms.CheckBox();
            this.rdbSelectFlagged = new System.Windows.Forms.RadioButton();
            this.rdbSelectChecked = new System.Windows.Forms.RadioButton();
            this.rdbSelectAll = new System.Windows.Forms.RadioButton();
            this.cbReverseSign = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.ttbExtension = new System.Windows.Forms.TextBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.tbWrapper = new System.Windows.Forms.TextBox();
            this.tbDelimiter = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbWrapper = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbDelimiter = new System.Windows.Forms.ComboBox();
            this.cbSaveFile = new System.Windows.Forms.CheckBox();
            this.cbExportColumnName = new System.Windows.Forms.CheckBox();
            this.rbExportText = new System.Windows.Forms.RadioButton();
            this.rbExportXML = new System.Windows.Forms.RadioButton();
            this.rbExportExcelTab = new System.Windows.Forms.RadioButton();
            this.rbExportExcel = new System.Windows.Forms.RadioButton();
            this.rbExportFormattedExcel = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.gbSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.gbSplit);
            this.groupBox1.Controls.Add(this.pictureBox7);
            this.groupBox1.Controls.Add(this.cbFlagStop);
            this.groupBox1.Controls.Add(this.pictureBox5);
            this.groupBox1.Controls.Add(this.cbFlagCheckmark);
            this.groupBox1.Controls.Add(this.pictureBox6);
            this.groupBox1.Controls.Add(this.cbFlagYellow);
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.cbFlagBlue);
            this.groupBox1.Controls.Add(this.pictureBox4);
            this.groupBox1.Controls.Add(this.cbFlagRed);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.cbFlagGreen);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.cbFlagNone);
            this.groupBox1.Controls.Add(this.rdbSelectFlagged);
            this.groupBox1.Controls.Add(this.rdbSelectChecked);
            this.groupBox1.Controls.Add(this.rdbSelectAll);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(439, 139);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Selection";
            // 
            // gbSplit
            // 
            this.gbSplit.Controls.Add(this.rbSelectRight);
            this.gbSplit.Controls.Add(this.rbSelectLeft);
            this.gbSplit.Location = new System.Drawing.Point(302, 11);
            this.gbSplit.Name = "gbSplit";
            this.gbSplit.Size = new System.Drawing.Size(131, 70);
            this.gbSplit.TabIndex = 18;
            this.gbSplit.TabStop = false;
            this.gbSplit.Text = "Split";
            // 
            // rbSelectRight
            // 
            this.rbSelectRight.AutoSize = true;
            this.rbSelectRight.Location = new System.Drawing.Point(7, 44);
            this.rbSelectRight.Name = "rbSelectRight";
            this.rbSelectRight.Size = new System.Drawing.Size(50, 17);
            this.rbSelectRight.TabIndex = 1;
            this.rbSelectRight.TabStop = true;
            this.rbSelectRight.Text = "Right";
            this.rbSelectRight.UseVisualStyleBackColor = true;
            // 
            // rbSelectLeft
            // 
            this.rbSelectLeft.AutoSize = true;
            this.rbSelectLeft.Checked = true;
            this.rbSelectLeft.Location = new System.Drawing.Point(7, 20);
            this.rbSelectLeft.Name = "rbSelectLeft";
            this.rbSelectLeft.Size = new System.Drawing.Size(43, 17);
            this.rbSelectLeft.TabIndex = 0;
            this.rbSelectLeft.TabStop = true;
            this.rbSelectLeft.Text = "Left";
            this.rbSelectLeft.UseVisualStyleBackColor = true;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(403, 87);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(16, 16);
            this.pictureBox7.TabIndex = 17;
            this.pictureBox7.TabStop = false;
            // 
            // cbFlagStop
            // 
            this.cbFlagStop.AutoSize = true;
            this.cbFlagStop.Location = new System.Drawing.Point(381, 88);
            this.cbFlagStop.Name = "cbFlagStop";
            this.cbFlagStop.Size = new System.Drawing.Size(15, 14);
            this.cbFlagStop.TabIndex = 16;
            this.cbFlagStop.UseVisualStyleBackColor = true;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(340, 87);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(16, 16);
            this.pictureBox5.TabIndex = 15;
            this.pictureBox5.TabStop = false;
            // 
            // cbFlagCheckmark
            // 
            this.cbFlagCheckmark.AutoSize = true;
            this.cbFlagCheckmark.Location = new System.Drawing.Point(318, 88);
            this.cbFlagCheckmark.Name = "cbFlagCheckmark";
            this.cbFlagCheckmark.Size = new System.Drawing.Size(15, 14);
            this.cbFlagCheckmark.TabIndex = 14;
            this.cbFlagCheckmark.UseVisualStyleBackColor = true;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(279, 87);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(16, 16);
            this.pictureBox6.TabIndex = 13;
            this.pictureBox6.TabStop = false;
            // 
            // cbFlagYellow
            // 
            this.cbFlagYellow.AutoSize = true;
            this.cbFlagYellow.Checked = true;
            this.cbFlagYellow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFlagYellow.Location = new System.Drawing.Point(257, 88);
            this.cbFlagYellow.Name = "cbFlagYellow";
            this.cbFlagYellow.Size = new System.Drawing.Size(15, 14);
            this.cbFlagYellow.TabIndex = 12;
            this.cbFlagYellow.UseVisualStyleBackColor = true;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(214, 87);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.TabIndex = 11;
            this.pictureBox3.TabStop = false;
            // 
            // cbFlagBlue
            // 
            this.cbFlagBlue.AutoSize = true;
            this.cbFlagBlue.Checked = true;
            this.cbFlagBlue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFlagBlue.Location = new System.Drawing.Point(192, 88);
            this.cbFlagBlue.Name = "cbFlagBlue";
            this.cbFlagBlue.Size = new System.Drawing.Size(15, 14);
            this.cbFlagBlue.TabIndex = 10;
            this.cbFlagBlue.UseVisualStyleBackColor = true;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(154, 87);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(16, 16);
            this.pictureBox4.TabIndex = 9;
            this.pictureBox4.TabStop = false;
            // 
            // cbFlagRed
            // 
            this.cbFlagRed.AutoSize = true;
            this.cbFlagRed.Checked = true;
            this.cbFlagRed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFlagRed.Location = new System.Drawing.Point(132, 88);
            this.cbFlagRed.Name = "cbFlagRed";
            this.cbFlagRed.Size = new System.Drawing.Size(15, 14);
            this.cbFlagRed.TabIndex = 8;
            this.cbFlagRed.UseVisualStyleBackColor = true;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(94, 87);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.TabIndex = 7;
            this.pictureBox2.TabStop = false;
            // 
            // cbFlagGreen
            // 
            this.cbFlagGreen.AutoSize = true;
            this.cbFlagGreen.Checked = true;
            this.cbFlagGreen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFlagGreen.Location = new System.Drawing.Point(72, 88);
            this.cbFlagGreen.Name = "cbFlagGreen";
            this.cbFlagGreen.Size = new System.Drawing.Size(15, 14);
            this.cbFlagGreen.TabIndex = 6;
            this.cbFlagGreen.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(38, 87);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // cbFlagNone
            // 
            this.cbFlagNone.AutoSize = true;
            this.cbFlagNone.Location = new System.Drawing.Point(16, 88);
            this.cbFlagNone.Name = "cbFlagNone";
            this.cbFlagNone.Size = new System.Drawing.Size(15, 14);
            this.cbFlagNone.TabIndex = 4;
            this.cbFlagNone.UseVisualStyleBackColor = true;
            // 
            // rdbSelectFlagged
            // 
            this.rdbSelectFlagged.AutoSize = true;
            this.rdbSelectFlagged.Location = new System.Drawing.Point(200, 38);
            this.rdbSelectFlagged.Name = "rdbSelectFlagged";
            this.rdbSelectFlagged.Size = new System.Drawing.Size(63, 17);
            this.rdbSelectFlagged.TabIndex = 2;
            this.rdbSelectFlagged.TabStop = true;
            this.rdbSelectFlagged.Text = "Flagged";
            this.rdbSelectFlagged.UseVisualStyleBackColor = true;
            this.rdbSelectFlagged.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // rdbSelectChecked
            // 
            this.rdbSelectChecked.AutoSize = true;
            this.rdbSelectChecked.Location = new System.Drawing.Point(93, 38);
            this.rdbSelectChecked.Name = "rdbSelectChecked";
            this.rdbSelectChecked.Size = new System.Drawing.Size(68, 17);
            this.rdbSelectChecked.TabIndex = 1;
            this.rdbSelectChecked.TabStop = true;
            this.rdbSelectChecked.Text = "Checked";
            this.rdbSelectChecked.UseVisualStyleBackColor = true;
            this.rdbSelectChecked.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // rdbSelectAll
            // 
            this.rdbSelectAll.AutoSize = true;
            this.rdbSelectAll.Location = new System.Drawing.Point(15, 38);
            this.rdbSelectAll.Name = "rdbSelectAll";
            this.rdbSelectAll.Size = new System.Drawing.Size(36, 17);
            this.rdbSelectAll.TabIndex = 0;
            this.rdbSelectAll.TabStop = true;
            this.rdbSelectAll.Text = "All";
            this.rdbSelectAll.UseVisualStyleBackColor = true;
            this.rdbSelectAll.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // cbReverseSign
            // 
            this.cbReverseSign.AutoSize = true;
            this.cbReverseSign.Location = new System.Drawing.Point(302, 35);
            this.cbReverseSign.Name = "cbReverseSign";
            this.cbReverseSign.Size = new System.Drawing.Size(90, 17);
            this.cbReverseSign.TabIndex = 3;
            this.cbReverseSign.Text = "Reverse Sign";
            this.cbReverseSign.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbExportFormattedExcel);
            this.groupBox2.Controls.Add(this.btnClose);
            this.groupBox2.Controls.Add(this.ttbExtension);
            this.groupBox2.Controls.Add(this.btnExport);
            this.groupBox2.Controls.Add(this.tbWrapper);
            this.groupBox2.Controls.Add(this.tbDelimiter);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.cbWrapper);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.cbDelimiter);
            this.groupBox2.Controls.Add(this.cbSaveFile);
            this.groupBox2.Controls.Add(this.cbExportColumnName);
            this.groupBox2.Controls.Add(this.rbExportText);
            this.groupBox2.Controls.Add(this.rbExportXML);
            this.groupBox2.Controls.Add(this.cbReverseSign);
            this.groupBox2.Controls.Add(this.rbExportExcelTab);
            this.groupBox2.Controls.Add(this.rbExportExcel);
            this.groupBox2.Location = new System.Drawing.Point(12, 157);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(439, 287);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Export Format";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(193, 248);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 27);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ttbExtension
            // 
            this.ttbExtension.Location = new System.Drawing.Point(221, 212);
            this.ttbExtension.Name = "ttbExtension";
            this.ttbExtension.Size = new System.Drawing.Size(39, 20);
            this.ttbExtension.TabIndex = 13;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(322, 248);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(100, 27);
            this.btnExport.TabIndex = 7;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.BtnExport_Click);
            // 
            // tbWrapper
            // 
            this.tbWrapper.Enabled = false;
            this.tbWrapper.Location = new System.Drawing.Point(353, 179);
            this.tbWrapper.Name = "tbWrapper";
            this.tbWrapper.Size = new System.Drawing.Size(39, 20);
            this.tbWrapper.TabIndex = 12;
            // 
            // tbDelimiter
            // 
            this.tbDelimiter.Enabled = false;
            this.tbDelimiter.Location = new System.Drawing.Point(353, 146);
            this.tbDelimiter.Name = "tbDelimiter";
            this.tbDelimiter.Size = new System.Drawing.Size(39, 20);
            this.tbDelimiter.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(111, 215);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Extension:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(111, 182);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Wrapper:";
            // 
            // cbWrapper
            // 
            this.cbWrapper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWrapper.FormattingEnabled = true;
            this.cbWrapper.Items.AddRange(new object[] {
            "None",
            "\"",
            "'",
            "Other"});
            this.cbWrapper.Location = new System.Drawing.Point(221, 179);
            this.cbWrapper.Name = "cbWrapper";
            this.cbWrapper.Size = new System.Drawing.Size(97, 21);
            this.cbWrapper.TabIndex = 8;
            this.cbWrapper.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(111, 148);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Delimiter:";
            // 
            // cbDelimiter
            // 
            this.cbDelimiter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDelimiter.FormattingEnabled = true;
            this.cbDelimiter.Items.AddRange(new object[] {
            "Tab",
            "Comma",
            "Semicolon",
            "Space",
            "Other"});
            this.cbDelimiter.Location = new System.Drawing.Point(221, 145);
            this.cbDelimiter.Name = "cbDelimiter";
            this.cbDelimiter.Size = new System.Drawing.Size(97, 21);
            this.cbDelimiter.TabIndex = 6;
            this.cbDelimiter.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // cbSaveFile
            // 
            this.cbSaveFile.AutoSize = true;
            this.cbSaveFile.Location = new System.Drawing.Point(193, 35);
            this.cbSaveFile.Name = "cbSaveFile";
            this.cbSaveFile.Size = new System.Drawing.Size(70, 17);
            this.cbSaveFile.TabIndex = 5;
            this.cbSaveFile.Text = "Save File";
            this.cbSaveFile.UseVisualStyleBackColor = true;
            // 
            // cbExportColumnName
            // 
            this.cbExportColumnName.AutoSize = true;
            this.cbExportColumnName.Location = new System.Drawing.Point(16, 35);
            this.cbExportColumnName.Name = "cbExportColumnName";
            this.cbExportColumnName.Size = new System.Drawing.Size(125, 17);
            this.cbExportColumnName.TabIndex = 4;
            this.cbExportColumnName.Text = "Export Column Name";
            this.cbExportColumnName.UseVisualStyleBackColor = true;
            // 
            // rbExportText
            // 
            this.rbExportText.AutoSize = true;
            this.rbExportText.Location = new System.Drawing.Point(16, 146);
            this.rbExportText.Name = "rbExportText";
            this.rbExportText.Size = new System.Drawing.Size(46, 17);
            this.rbExportText.TabIndex = 3;
            this.rbExportText.TabStop = true;
            this.rbExportText.Text = "Text";
            this.rbExportText.UseVisualStyleBackColor = true;
            this.rbExportText.CheckedChanged += new System.EventHandler(this.radioButton7_CheckedChanged);
            // 
            // rbExportXML
            // 
            this.rbExportXML.AutoSize = true;
            this.rbExportXML.Location = new System.Drawing.Point(318, 80);
            this.rbExportXML.Name = "rbExportXML";
            this.rbExportXML.Size = new System.Drawing.Size(47, 17);
            this.rbExportXML.TabIndex = 2;
            this.rbExportXML.TabStop = true;
            this.rbExportXML.Text = "XML";
            this.rbExportXML.UseVisualStyleBackColor = true;
            // 
            // rbExportExcelTab
            // 
            this.rbExportExcelTab.AutoSize = true;
            this.rbExportExcelTab.Location = new System.Drawing.Point(154, 80);
            this.rbExportExcelTab.Name = "rbExportExcelTab";
            this.rbExportExcelTab.Size = new System.Drawing.Size(115, 17);
            this.rbExportExcelTab.TabIndex = 1;
            this.rbExportExcelTab.TabStop = true;
            this.rbExportExcelTab.Text = "Excel .xls (Txt-Tab)";
            this.rbExportExcelTab.UseVisualStyleBackColor = true;
            // 
            // rbExportExcel
            // 
            this.rbExportExcel.AutoSize = true;
            this.rbExportExcel.Location = new System.Drawing.Point(14, 80);
            this.rbExportExcel.Name = "rbExportExcel";
            this.rbExportExcel.Size = new System.Drawing.Size(74, 17);
            this.rbExportExcel.TabIndex = 0;
            this.rbExportExcel.TabStop = true;
            this.rbExportExcel.Text = "Excel .xlsx";
            this.rbExportExcel.UseVisualStyleBackColor = true;
            // 
            // rbExportFormattedExcel
            // 
            this.rbExportFormattedExcel.AutoSize = true;
            this.rbExportFormattedExcel.Location = new System.Drawing.Point(15, 113);
            this.rbExportFormattedExcel.Name = "rbExportFormattedExcel";
            this.rbExportFormattedExcel.Size = new System.Drawing.Size(124, 17);
            this.rbExportFormattedExcel.TabIndex = 14;
            this.rbExportFormattedExcel.TabStop = true;
            this.rbExportFormattedExcel.Text = "Formatted Excel .xlsx";
            this.rbExportFormattedExcel.UseVisualStyleBackColor = true;
            // 
            // FExport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(463, 456);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FExport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export";
            this.Load += new System.EventHandler(this.FExport_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbSplit.ResumeLayout(false);
            this.gbSplit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbReverseSign;
        private System.Windows.Forms.RadioButton rdbSelectFlagged;
        private System.Windows.Forms.RadioButton rdbSelectChecked;
        private System.Windows.Forms.RadioButton rdbSelectAll;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox cbFlagGreen;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox cbFlagNone;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.CheckBox cbFlagCheckmark;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.CheckBox cbFlagYellow;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.CheckBox cbFlagBlue;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.CheckBox cbFlagRed;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbSaveFile;
        private System.Windows.Forms.CheckBox cbExportColumnName;
        private System.Windows.Forms.RadioButton rbExportText;
        private System.Windows.Forms.RadioButton rbExportXML;
        private System.Windows.Forms.RadioButton rbExportExcelTab;
        private System.Windows.Forms.RadioButton rbExportExcel;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox ttbExtension;
        private System.Windows.Forms.TextBox tbWrapper;
        private System.Windows.Forms.TextBox tbDelimiter;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbWrapper;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbDelimiter;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.CheckBox cbFlagStop;
        private System.Windows.Forms.GroupBox gbSplit;
        private System.Windows.Forms.RadioButton rbSelectRight;
        private System.Windows.Forms.RadioButton rbSelectLeft;
        private System.Windows.Forms.RadioButton rbExportFormattedExcel;
    }
}
