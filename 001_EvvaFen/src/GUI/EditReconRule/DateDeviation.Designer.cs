namespace EvvaFen.GUI.EditReconRule
{
    partial class DateDeviation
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
            this.toolStripDeviation = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelDateDeviation = new System.Windows.Forms.ToolStripLabel();
            this.splitContainerSecond = new System.Windows.Forms.SplitContainer();
            this.checkBoxDateDivAdvanced = new System.Windows.Forms.CheckBox();
            this.splitContainerThird = new System.Windows.Forms.SplitContainer();
            this.splitContainerFourth = new System.Windows.Forms.SplitContainer();
            this.labelDateSettingInfo = new System.Windows.Forms.Label();
            this.numericUpDownDateDiv = new System.Windows.Forms.NumericUpDown();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelDeviationWithinBundlesInfo = new System.Windows.Forms.Label();
            this.labelAdvancedDateSettingInfo = new System.Windows.Forms.Label();
            this.labelLeftNeg = new System.Windows.Forms.Label();
            this.labelLeftInfo = new System.Windows.Forms.Label();
            this.numericUpDownDateDivBundleLeftR = new System.Windows.Forms.NumericUpDown();
            this.labelRightPos = new System.Windows.Forms.Label();
            this.numericUpDownDateDivBundleLeftN = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDateDivLeftN = new System.Windows.Forms.NumericUpDown();
            this.labelLeftPos = new System.Windows.Forms.Label();
            this.numericUpDownDateDivBundleRightP = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDateDivBundleRightN = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDateDivRightP = new System.Windows.Forms.NumericUpDown();
            this.labelRightInfo = new System.Windows.Forms.Label();
            this.labelRightNeg = new System.Windows.Forms.Label();
            this.checkBoxMaxDiv = new System.Windows.Forms.CheckBox();
            this.checkBoxDateUseDate2 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.toolStripDeviation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSecond)).BeginInit();
            this.splitContainerSecond.Panel1.SuspendLayout();
            this.splitContainerSecond.Panel2.SuspendLayout();
            this.splitContainerSecond.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerThird)).BeginInit();
            this.splitContainerThird.Panel1.SuspendLayout();
            this.splitContainerThird.Panel2.SuspendLayout();
            this.splitContainerThird.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFourth)).BeginInit();
            this.splitContainerFourth.Panel1.SuspendLayout();
            this.splitContainerFourth.Panel2.SuspendLayout();
            this.splitContainerFourth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDiv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivBundleLeftR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivBundleLeftN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivLeftN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivBundleRightP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivBundleRightN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivRightP)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.splitContainerMain.IsSplitterFixed = true;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.splitContainerMain.Panel1.Controls.Add(this.toolStripDeviation);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerSecond);
            this.splitContainerMain.Size = new System.Drawing.Size(460, 373);
            this.splitContainerMain.SplitterDistance = 25;
            this.splitContainerMain.TabIndex = 0;
            // 
            // toolStripDeviation
            // 
            this.toolStripDeviation.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripDeviation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripDeviation.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripDeviation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelDateDeviation});
            this.toolStripDeviation.Location = new System.Drawing.Point(0, 0);
            this.toolStripDeviation.Name = "toolStripDeviation";
            this.toolStripDeviation.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.toolStripDeviation.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripDeviation.Size = new System.Drawing.Size(460, 25);
            this.toolStripDeviation.TabIndex = 0;
            this.toolStripDeviation.Text = "toolStripDeviation";
            // 
            // toolStripLabelDateDeviation
            // 
            this.toolStripLabelDateDeviation.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripLabelDateDeviation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelDateDeviation.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelDateDeviation.Name = "toolStripLabelDateDeviation";
            this.toolStripLabelDateDeviation.Size = new System.Drawing.Size(91, 22);
            this.toolStripLabelDateDeviation.Text = "Date Deviation";
            // 
            // splitContainerSecond
            // 
            this.splitContainerSecond.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerSecond.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerSecond.IsSplitterFixed = true;
            this.splitContainerSecond.Location = new System.Drawing.Point(0, 0);
            this.splitContainerSecond.Name = "splitContainerSecond";
            this.splitContainerSecond.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerSecond.Panel1
            // 
            this.splitContainerSecond.Panel1.Controls.Add(this.checkBoxDateDivAdvanced);
            // 
            // splitContainerSecond.Panel2
            // 
            this.splitContainerSecond.Panel2.Controls.Add(this.splitContainerThird);
            this.splitContainerSecond.Size = new System.Drawing.Size(460, 344);
            this.splitContainerSecond.SplitterDistance = 30;
            this.splitContainerSecond.TabIndex = 4;
            // 
            // checkBoxDateDivAdvanced
            // 
            this.checkBoxDateDivAdvanced.AutoSize = true;
            this.checkBoxDateDivAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxDateDivAdvanced.Location = new System.Drawing.Point(8, 11);
            this.checkBoxDateDivAdvanced.Name = "checkBoxDateDivAdvanced";
            this.checkBoxDateDivAdvanced.Size = new System.Drawing.Size(111, 17);
            this.checkBoxDateDivAdvanced.TabIndex = 3;
            this.checkBoxDateDivAdvanced.Text = "Advanced Setting";
            this.checkBoxDateDivAdvanced.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxDateDivAdvanced.UseVisualStyleBackColor = true;
            this.checkBoxDateDivAdvanced.CheckedChanged += new System.EventHandler(this.checkBoxDateDivAdvanced_CheckedChanged);
            // 
            // splitContainerThird
            // 
            this.splitContainerThird.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerThird.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.splitContainerThird.IsSplitterFixed = true;
            this.splitContainerThird.Location = new System.Drawing.Point(0, 0);
            this.splitContainerThird.Name = "splitContainerThird";
            this.splitContainerThird.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerThird.Panel1
            // 
            this.splitContainerThird.Panel1.Controls.Add(this.splitContainerFourth);
            // 
            // splitContainerThird.Panel2
            // 
            this.splitContainerThird.Panel2.Controls.Add(this.checkBoxMaxDiv);
            this.splitContainerThird.Panel2.Controls.Add(this.checkBoxDateUseDate2);
            this.splitContainerThird.Size = new System.Drawing.Size(460, 310);
            this.splitContainerThird.SplitterDistance = 233;
            this.splitContainerThird.TabIndex = 0;
            // 
            // splitContainerFourth
            // 
            this.splitContainerFourth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFourth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.splitContainerFourth.IsSplitterFixed = true;
            this.splitContainerFourth.Location = new System.Drawing.Point(0, 0);
            this.splitContainerFourth.Name = "splitContainerFourth";
            this.splitContainerFourth.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerFourth.Panel1
            // 
            this.splitContainerFourth.Panel1.Controls.Add(this.labelDateSettingInfo);
            this.splitContainerFourth.Panel1.Controls.Add(this.numericUpDownDateDiv);
            // 
            // splitContainerFourth.Panel2
            // 
            this.splitContainerFourth.Panel2.Controls.Add(this.panel1);
            this.splitContainerFourth.Panel2.Controls.Add(this.labelDeviationWithinBundlesInfo);
            this.splitContainerFourth.Panel2.Controls.Add(this.labelAdvancedDateSettingInfo);
            this.splitContainerFourth.Panel2.Controls.Add(this.labelLeftNeg);
            this.splitContainerFourth.Panel2.Controls.Add(this.labelLeftInfo);
            this.splitContainerFourth.Panel2.Controls.Add(this.numericUpDownDateDivBundleLeftR);
            this.splitContainerFourth.Panel2.Controls.Add(this.labelRightPos);
            this.splitContainerFourth.Panel2.Controls.Add(this.numericUpDownDateDivBundleLeftN);
            this.splitContainerFourth.Panel2.Controls.Add(this.numericUpDownDateDivLeftN);
            this.splitContainerFourth.Panel2.Controls.Add(this.labelLeftPos);
            this.splitContainerFourth.Panel2.Controls.Add(this.numericUpDownDateDivBundleRightP);
            this.splitContainerFourth.Panel2.Controls.Add(this.numericUpDownDateDivBundleRightN);
            this.splitContainerFourth.Panel2.Controls.Add(this.numericUpDownDateDivRightP);
            this.splitContainerFourth.Panel2.Controls.Add(this.labelRightInfo);
            this.splitContainerFourth.Panel2.Controls.Add(this.labelRightNeg);
            this.splitContainerFourth.Size = new System.Drawing.Size(460, 233);
            this.splitContainerFourth.SplitterDistance = 63;
            this.splitContainerFourth.TabIndex = 0;
            // 
            // labelDateSettingInfo
            // 
            this.labelDateSettingInfo.AutoSize = true;
            this.labelDateSettingInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDateSettingInfo.Location = new System.Drawing.Point(5, 9);
            this.labelDateSettingInfo.Name = "labelDateSettingInfo";
            this.labelDateSettingInfo.Size = new System.Drawing.Size(225, 13);
            this.labelDateSettingInfo.TabIndex = 0;
            this.labelDateSettingInfo.Text = "Allowed Max Deviation between Bank/Ledger";
            // 
            // numericUpDownDateDiv
            // 
            this.numericUpDownDateDiv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownDateDiv.Location = new System.Drawing.Point(8, 38);
            this.numericUpDownDateDiv.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownDateDiv.Name = "numericUpDownDateDiv";
            this.numericUpDownDateDiv.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownDateDiv.TabIndex = 1;
            this.numericUpDownDateDiv.ValueChanged += new System.EventHandler(this.numericUpDownDateDiv_ValueChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(205, 39);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(5, 123);
            this.panel1.TabIndex = 19;
            // 
            // labelDeviationWithinBundlesInfo
            // 
            this.labelDeviationWithinBundlesInfo.AutoSize = true;
            this.labelDeviationWithinBundlesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDeviationWithinBundlesInfo.Location = new System.Drawing.Point(5, 108);
            this.labelDeviationWithinBundlesInfo.Name = "labelDeviationWithinBundlesInfo";
            this.labelDeviationWithinBundlesInfo.Size = new System.Drawing.Size(126, 13);
            this.labelDeviationWithinBundlesInfo.TabIndex = 9;
            this.labelDeviationWithinBundlesInfo.Text = "Deviation Within Bundles";
            // 
            // labelAdvancedDateSettingInfo
            // 
            this.labelAdvancedDateSettingInfo.AutoSize = true;
            this.labelAdvancedDateSettingInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAdvancedDateSettingInfo.Location = new System.Drawing.Point(5, 12);
            this.labelAdvancedDateSettingInfo.Name = "labelAdvancedDateSettingInfo";
            this.labelAdvancedDateSettingInfo.Size = new System.Drawing.Size(248, 13);
            this.labelAdvancedDateSettingInfo.TabIndex = 18;
            this.labelAdvancedDateSettingInfo.Text = "Allowed Max Deviation between Bank/Ledger (-/+)";
            // 
            // labelLeftNeg
            // 
            this.labelLeftNeg.AutoSize = true;
            this.labelLeftNeg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLeftNeg.Location = new System.Drawing.Point(80, 141);
            this.labelLeftNeg.Name = "labelLeftNeg";
            this.labelLeftNeg.Size = new System.Drawing.Size(10, 13);
            this.labelLeftNeg.TabIndex = 11;
            this.labelLeftNeg.Text = "-";
            // 
            // labelLeftInfo
            // 
            this.labelLeftInfo.AutoSize = true;
            this.labelLeftInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLeftInfo.Location = new System.Drawing.Point(5, 43);
            this.labelLeftInfo.Name = "labelLeftInfo";
            this.labelLeftInfo.Size = new System.Drawing.Size(40, 13);
            this.labelLeftInfo.TabIndex = 6;
            this.labelLeftInfo.Text = "Ledger";
            // 
            // numericUpDownDateDivBundleLeftR
            // 
            this.numericUpDownDateDivBundleLeftR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownDateDivBundleLeftR.Location = new System.Drawing.Point(108, 139);
            this.numericUpDownDateDivBundleLeftR.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownDateDivBundleLeftR.Name = "numericUpDownDateDivBundleLeftR";
            this.numericUpDownDateDivBundleLeftR.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownDateDivBundleLeftR.TabIndex = 12;
            this.numericUpDownDateDivBundleLeftR.ValueChanged += new System.EventHandler(this.numericUpDownDateDivBundleLeftR_ValueChanged);
            // 
            // labelRightPos
            // 
            this.labelRightPos.AutoSize = true;
            this.labelRightPos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRightPos.Location = new System.Drawing.Point(401, 141);
            this.labelRightPos.Name = "labelRightPos";
            this.labelRightPos.Size = new System.Drawing.Size(13, 13);
            this.labelRightPos.TabIndex = 17;
            this.labelRightPos.Text = "+";
            // 
            // numericUpDownDateDivBundleLeftN
            // 
            this.numericUpDownDateDivBundleLeftN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownDateDivBundleLeftN.Location = new System.Drawing.Point(8, 139);
            this.numericUpDownDateDivBundleLeftN.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericUpDownDateDivBundleLeftN.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.numericUpDownDateDivBundleLeftN.Name = "numericUpDownDateDivBundleLeftN";
            this.numericUpDownDateDivBundleLeftN.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownDateDivBundleLeftN.TabIndex = 10;
            this.numericUpDownDateDivBundleLeftN.ValueChanged += new System.EventHandler(this.numericUpDownDateDivBundleLeftN_ValueChanged);
            // 
            // numericUpDownDateDivLeftN
            // 
            this.numericUpDownDateDivLeftN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownDateDivLeftN.Location = new System.Drawing.Point(8, 67);
            this.numericUpDownDateDivLeftN.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownDateDivLeftN.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.numericUpDownDateDivLeftN.Name = "numericUpDownDateDivLeftN";
            this.numericUpDownDateDivLeftN.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownDateDivLeftN.TabIndex = 5;
            this.numericUpDownDateDivLeftN.ValueChanged += new System.EventHandler(this.numericUpDownDateDivLeftN_ValueChanged);
            // 
            // labelLeftPos
            // 
            this.labelLeftPos.AutoSize = true;
            this.labelLeftPos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLeftPos.Location = new System.Drawing.Point(177, 141);
            this.labelLeftPos.Name = "labelLeftPos";
            this.labelLeftPos.Size = new System.Drawing.Size(13, 13);
            this.labelLeftPos.TabIndex = 13;
            this.labelLeftPos.Text = "+";
            // 
            // numericUpDownDateDivBundleRightP
            // 
            this.numericUpDownDateDivBundleRightP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownDateDivBundleRightP.Location = new System.Drawing.Point(332, 139);
            this.numericUpDownDateDivBundleRightP.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownDateDivBundleRightP.Name = "numericUpDownDateDivBundleRightP";
            this.numericUpDownDateDivBundleRightP.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownDateDivBundleRightP.TabIndex = 16;
            this.numericUpDownDateDivBundleRightP.ValueChanged += new System.EventHandler(this.numericUpDownDateDivBundleRightP_ValueChanged);
            // 
            // numericUpDownDateDivBundleRightN
            // 
            this.numericUpDownDateDivBundleRightN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownDateDivBundleRightN.Location = new System.Drawing.Point(235, 139);
            this.numericUpDownDateDivBundleRightN.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericUpDownDateDivBundleRightN.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.numericUpDownDateDivBundleRightN.Name = "numericUpDownDateDivBundleRightN";
            this.numericUpDownDateDivBundleRightN.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownDateDivBundleRightN.TabIndex = 14;
            this.numericUpDownDateDivBundleRightN.ValueChanged += new System.EventHandler(this.numericUpDownDateDivBundleRightN_ValueChanged);
            // 
            // numericUpDownDateDivRightP
            // 
            this.numericUpDownDateDivRightP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownDateDivRightP.Location = new System.Drawing.Point(235, 67);
            this.numericUpDownDateDivRightP.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownDateDivRightP.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.numericUpDownDateDivRightP.Name = "numericUpDownDateDivRightP";
            this.numericUpDownDateDivRightP.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownDateDivRightP.TabIndex = 7;
            this.numericUpDownDateDivRightP.ValueChanged += new System.EventHandler(this.numericUpDownDateDivRightP_ValueChanged);
            // 
            // labelRightInfo
            // 
            this.labelRightInfo.AutoSize = true;
            this.labelRightInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRightInfo.Location = new System.Drawing.Point(232, 43);
            this.labelRightInfo.Name = "labelRightInfo";
            this.labelRightInfo.Size = new System.Drawing.Size(32, 13);
            this.labelRightInfo.TabIndex = 8;
            this.labelRightInfo.Text = "Bank";
            // 
            // labelRightNeg
            // 
            this.labelRightNeg.AutoSize = true;
            this.labelRightNeg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRightNeg.Location = new System.Drawing.Point(305, 141);
            this.labelRightNeg.Name = "labelRightNeg";
            this.labelRightNeg.Size = new System.Drawing.Size(10, 13);
            this.labelRightNeg.TabIndex = 15;
            this.labelRightNeg.Text = "-";
            // 
            // checkBoxMaxDiv
            // 
            this.checkBoxMaxDiv.AutoSize = true;
            this.checkBoxMaxDiv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxMaxDiv.Location = new System.Drawing.Point(8, 5);
            this.checkBoxMaxDiv.Name = "checkBoxMaxDiv";
            this.checkBoxMaxDiv.Size = new System.Drawing.Size(170, 17);
            this.checkBoxMaxDiv.TabIndex = 5;
            this.checkBoxMaxDiv.Text = "Reconcile With Max Deviation";
            this.checkBoxMaxDiv.UseVisualStyleBackColor = true;
            this.checkBoxMaxDiv.CheckedChanged += new System.EventHandler(this.checkBoxMaxDiv_CheckedChanged);
            // 
            // checkBoxDateUseDate2
            // 
            this.checkBoxDateUseDate2.AutoSize = true;
            this.checkBoxDateUseDate2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxDateUseDate2.Location = new System.Drawing.Point(8, 34);
            this.checkBoxDateUseDate2.Name = "checkBoxDateUseDate2";
            this.checkBoxDateUseDate2.Size = new System.Drawing.Size(207, 17);
            this.checkBoxDateUseDate2.TabIndex = 7;
            this.checkBoxDateUseDate2.Text = "Reconcile On Date2 Instead Of Date1";
            this.checkBoxDateUseDate2.UseVisualStyleBackColor = true;
            this.checkBoxDateUseDate2.CheckedChanged += new System.EventHandler(this.checkBoxDateUseDate2_CheckedChanged);
            // 
            // DateDeviation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerMain);
            this.Name = "DateDeviation";
            this.Size = new System.Drawing.Size(460, 373);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.toolStripDeviation.ResumeLayout(false);
            this.toolStripDeviation.PerformLayout();
            this.splitContainerSecond.Panel1.ResumeLayout(false);
            this.splitContainerSecond.Panel1.PerformLayout();
            this.splitContainerSecond.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSecond)).EndInit();
            this.splitContainerSecond.ResumeLayout(false);
            this.splitContainerThird.Panel1.ResumeLayout(false);
            this.splitContainerThird.Panel2.ResumeLayout(false);
            this.splitContainerThird.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerThird)).EndInit();
            this.splitContainerThird.ResumeLayout(false);
            this.splitContainerFourth.Panel1.ResumeLayout(false);
            this.splitContainerFourth.Panel1.PerformLayout();
            this.splitContainerFourth.Panel2.ResumeLayout(false);
            this.splitContainerFourth.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFourth)).EndInit();
            this.splitContainerFourth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDiv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivBundleLeftR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivBundleLeftN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivLeftN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivBundleRightP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivBundleRightN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDateDivRightP)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.CheckBox checkBoxDateDivAdvanced;
        private System.Windows.Forms.NumericUpDown numericUpDownDateDiv;
        private System.Windows.Forms.Label labelDateSettingInfo;
        private System.Windows.Forms.Label labelLeftInfo;
        private System.Windows.Forms.NumericUpDown numericUpDownDateDivLeftN;
        private System.Windows.Forms.Label labelDeviationWithinBundlesInfo;
        private System.Windows.Forms.Label labelRightInfo;
        private System.Windows.Forms.NumericUpDown numericUpDownDateDivRightP;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelAdvancedDateSettingInfo;
        private System.Windows.Forms.Label labelRightPos;
        private System.Windows.Forms.NumericUpDown numericUpDownDateDivBundleRightP;
        private System.Windows.Forms.Label labelRightNeg;
        private System.Windows.Forms.NumericUpDown numericUpDownDateDivBundleRightN;
        private System.Windows.Forms.Label labelLeftPos;
        private System.Windows.Forms.NumericUpDown numericUpDownDateDivBundleLeftN;
        private System.Windows.Forms.NumericUpDown numericUpDownDateDivBundleLeftR;
        private System.Windows.Forms.Label labelLeftNeg;
        private System.Windows.Forms.CheckBox checkBoxDateUseDate2;
        private System.Windows.Forms.CheckBox checkBoxMaxDiv;
        private System.Windows.Forms.SplitContainer splitContainerThird;
        private System.Windows.Forms.SplitContainer splitContainerFourth;
        private System.Windows.Forms.ToolStrip toolStripDeviation;
        private System.Windows.Forms.ToolStripLabel toolStripLabelDateDeviation;
        private System.Windows.Forms.SplitContainer splitContainerSecond;
    }
}
