namespace EvvaFen.GUI.EditReconRule
{
    partial class FEditReconRule
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEditReconRule));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerSecond = new System.Windows.Forms.SplitContainer();
            this.splitContainerThird = new System.Windows.Forms.SplitContainer();
            this.generally = new EvvaFen.GUI.EditReconRule.Generally();
            this.amountDeviation = new EvvaFen.GUI.EditReconRule.AmountDeviation();
            this.dateDeviation = new EvvaFen.GUI.EditReconRule.DateDeviation();
            this.splitContainerFourth = new System.Windows.Forms.SplitContainer();
            this.verifyTextsLeft = new EvvaFen.GUI.EditReconRule.VerifyTexts();
            this.splitContainerFifth = new System.Windows.Forms.SplitContainer();
            this.equal = new EvvaFen.GUI.EditReconRule.Equal();
            this.verifyTextsRight = new EvvaFen.GUI.EditReconRule.VerifyTexts();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonTestRule = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFifth)).BeginInit();
            this.splitContainerFifth.Panel1.SuspendLayout();
            this.splitContainerFifth.Panel2.SuspendLayout();
            this.splitContainerFifth.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.IsSplitterFixed = true;
            this.splitContainerMain.Location = new System.Drawing.Point(12, 12);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerSecond);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerFourth);
            this.splitContainerMain.Size = new System.Drawing.Size(984, 675);
            this.splitContainerMain.SplitterDistance = 362;
            this.splitContainerMain.TabIndex = 0;
            // 
            // splitContainerSecond
            // 
            this.splitContainerSecond.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerSecond.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerSecond.Location = new System.Drawing.Point(0, 0);
            this.splitContainerSecond.Name = "splitContainerSecond";
            // 
            // splitContainerSecond.Panel1
            // 
            this.splitContainerSecond.Panel1.Controls.Add(this.splitContainerThird);
            this.splitContainerSecond.Panel1MinSize = 450;
            // 
            // splitContainerSecond.Panel2
            // 
            this.splitContainerSecond.Panel2.Controls.Add(this.dateDeviation);
            this.splitContainerSecond.Panel2MinSize = 450;
            this.splitContainerSecond.Size = new System.Drawing.Size(984, 362);
            this.splitContainerSecond.SplitterDistance = 492;
            this.splitContainerSecond.TabIndex = 0;
            // 
            // splitContainerThird
            // 
            this.splitContainerThird.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerThird.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerThird.Location = new System.Drawing.Point(0, 0);
            this.splitContainerThird.Name = "splitContainerThird";
            this.splitContainerThird.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerThird.Panel1
            // 
            this.splitContainerThird.Panel1.Controls.Add(this.generally);
            // 
            // splitContainerThird.Panel2
            // 
            this.splitContainerThird.Panel2.Controls.Add(this.amountDeviation);
            this.splitContainerThird.Size = new System.Drawing.Size(490, 360);
            this.splitContainerThird.SplitterDistance = 177;
            this.splitContainerThird.TabIndex = 0;
            // 
            // generally
            // 
            this.generally.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generally.Location = new System.Drawing.Point(0, 0);
            this.generally.Name = "generally";
            this.generally.Size = new System.Drawing.Size(490, 177);
            this.generally.TabIndex = 0;
            // 
            // amountDeviation
            // 
            this.amountDeviation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.amountDeviation.Location = new System.Drawing.Point(0, 0);
            this.amountDeviation.Name = "amountDeviation";
            this.amountDeviation.Size = new System.Drawing.Size(490, 179);
            this.amountDeviation.TabIndex = 0;
            // 
            // dateDeviation
            // 
            this.dateDeviation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateDeviation.Location = new System.Drawing.Point(0, 0);
            this.dateDeviation.Name = "dateDeviation";
            this.dateDeviation.Size = new System.Drawing.Size(486, 360);
            this.dateDeviation.TabIndex = 0;
            // 
            // splitContainerFourth
            // 
            this.splitContainerFourth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerFourth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFourth.Location = new System.Drawing.Point(0, 0);
            this.splitContainerFourth.Name = "splitContainerFourth";
            // 
            // splitContainerFourth.Panel1
            // 
            this.splitContainerFourth.Panel1.Controls.Add(this.verifyTextsLeft);
            this.splitContainerFourth.Panel1MinSize = 350;
            // 
            // splitContainerFourth.Panel2
            // 
            this.splitContainerFourth.Panel2.Controls.Add(this.splitContainerFifth);
            this.splitContainerFourth.Panel2MinSize = 412;
            this.splitContainerFourth.Size = new System.Drawing.Size(984, 309);
            this.splitContainerFourth.SplitterDistance = 458;
            this.splitContainerFourth.TabIndex = 0;
            // 
            // verifyTextsLeft
            // 
            this.verifyTextsLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verifyTextsLeft.Location = new System.Drawing.Point(0, 0);
            this.verifyTextsLeft.Name = "verifyTextsLeft";
            this.verifyTextsLeft.Size = new System.Drawing.Size(456, 307);
            this.verifyTextsLeft.TabIndex = 0;
            // 
            // splitContainerFifth
            // 
            this.splitContainerFifth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerFifth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFifth.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerFifth.IsSplitterFixed = true;
            this.splitContainerFifth.Location = new System.Drawing.Point(0, 0);
            this.splitContainerFifth.Name = "splitContainerFifth";
            // 
            // splitContainerFifth.Panel1
            // 
            this.splitContainerFifth.Panel1.Controls.Add(this.equal);
            // 
            // splitContainerFifth.Panel2
            // 
            this.splitContainerFifth.Panel2.Controls.Add(this.verifyTextsRight);
            this.splitContainerFifth.Panel2MinSize = 350;
            this.splitContainerFifth.Size = new System.Drawing.Size(522, 309);
            this.splitContainerFifth.SplitterDistance = 62;
            this.splitContainerFifth.TabIndex = 0;
            // 
            // equal
            // 
            this.equal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.equal.Location = new System.Drawing.Point(0, 0);
            this.equal.Name = "equal";
            this.equal.Size = new System.Drawing.Size(60, 307);
            this.equal.TabIndex = 0;
            // 
            // verifyTextsRight
            // 
            this.verifyTextsRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verifyTextsRight.Location = new System.Drawing.Point(0, 0);
            this.verifyTextsRight.Name = "verifyTextsRight";
            this.verifyTextsRight.Size = new System.Drawing.Size(454, 307);
            this.verifyTextsRight.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(895, 693);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 27);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(738, 693);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 27);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonTestRule
            // 
            this.buttonTestRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonTestRule.Location = new System.Drawing.Point(13, 693);
            this.buttonTestRule.Name = "buttonTestRule";
            this.buttonTestRule.Size = new System.Drawing.Size(150, 27);
            this.buttonTestRule.TabIndex = 3;
            this.buttonTestRule.Text = "Test Rule";
            this.buttonTestRule.UseVisualStyleBackColor = true;
            this.buttonTestRule.Click += new System.EventHandler(this.buttonTestRule_Click);
            // 
            // FEditReconRule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.buttonTestRule);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.splitContainerMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "FEditReconRule";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FEditReconRule";
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerSecond.Panel1.ResumeLayout(false);
            this.splitContainerSecond.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSecond)).EndInit();
            this.splitContainerSecond.ResumeLayout(false);
            this.splitContainerThird.Panel1.ResumeLayout(false);
            this.splitContainerThird.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerThird)).EndInit();
            this.splitContainerThird.ResumeLayout(false);
            this.splitContainerFourth.Panel1.ResumeLayout(false);
            this.splitContainerFourth.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFourth)).EndInit();
            this.splitContainerFourth.ResumeLayout(false);
            this.splitContainerFifth.Panel1.ResumeLayout(false);
            this.splitContainerFifth.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFifth)).EndInit();
            this.splitContainerFifth.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.SplitContainer splitContainerSecond;
        private System.Windows.Forms.SplitContainer splitContainerThird;
        private DateDeviation dateDeviation;
        private Generally generally;
        private AmountDeviation amountDeviation;
        private System.Windows.Forms.SplitContainer splitContainerFourth;
        private System.Windows.Forms.SplitContainer splitContainerFifth;
        private Equal equal;
        private VerifyTexts verifyTextsLeft;
        private VerifyTexts verifyTextsRight;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonTestRule;
    }
}
