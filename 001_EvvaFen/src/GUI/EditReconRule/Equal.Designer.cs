namespace EvvaFen.GUI.EditReconRule
{
    partial class Equal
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Equal));
            this.labelEqual = new System.Windows.Forms.Label();
            this.checkBoxEqualRef = new System.Windows.Forms.CheckBox();
            this.pictureBoxEqual = new System.Windows.Forms.PictureBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelEqual = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEqual)).BeginInit();
            this.panelEqual.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelEqual
            // 
            this.labelEqual.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelEqual.AutoSize = true;
            this.labelEqual.BackColor = System.Drawing.SystemColors.Control;
            this.labelEqual.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEqual.ForeColor = System.Drawing.Color.Black;
            this.labelEqual.Location = new System.Drawing.Point(0, 43);
            this.labelEqual.Name = "labelEqual";
            this.labelEqual.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.labelEqual.Size = new System.Drawing.Size(63, 16);
            this.labelEqual.TabIndex = 0;
            this.labelEqual.Text = "Equal";
            this.labelEqual.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // checkBoxEqualRef
            // 
            this.checkBoxEqualRef.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.checkBoxEqualRef.AutoSize = true;
            this.checkBoxEqualRef.Location = new System.Drawing.Point(24, 73);
            this.checkBoxEqualRef.Name = "checkBoxEqualRef";
            this.checkBoxEqualRef.Size = new System.Drawing.Size(15, 14);
            this.checkBoxEqualRef.TabIndex = 1;
            this.checkBoxEqualRef.UseVisualStyleBackColor = true;
            this.checkBoxEqualRef.CheckedChanged += new System.EventHandler(this.checkBoxEqualRef_CheckedChanged);
            // 
            // pictureBoxEqual
            // 
            this.pictureBoxEqual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.pictureBoxEqual.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxEqual.Image")));
            this.pictureBoxEqual.Location = new System.Drawing.Point(9, 3);
            this.pictureBoxEqual.Name = "pictureBoxEqual";
            this.pictureBoxEqual.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxEqual.TabIndex = 3;
            this.pictureBoxEqual.TabStop = false;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Equal_Disable-32.png");
            this.imageList.Images.SetKeyName(1, "Equal_Enable-32.png");
            // 
            // panelEqual
            // 
            this.panelEqual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEqual.Controls.Add(this.pictureBoxEqual);
            this.panelEqual.Location = new System.Drawing.Point(6, 143);
            this.panelEqual.Name = "panelEqual";
            this.panelEqual.Size = new System.Drawing.Size(50, 39);
            this.panelEqual.TabIndex = 4;
            // 
            // Equal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelEqual);
            this.Controls.Add(this.checkBoxEqualRef);
            this.Controls.Add(this.labelEqual);
            this.Name = "Equal";
            this.Size = new System.Drawing.Size(62, 310);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEqual)).EndInit();
            this.panelEqual.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelEqual;
        private System.Windows.Forms.CheckBox checkBoxEqualRef;
        private System.Windows.Forms.PictureBox pictureBoxEqual;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelEqual;
    }
}
