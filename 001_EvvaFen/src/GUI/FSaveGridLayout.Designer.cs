namespace EvvaFen.GUI
{
    partial class FSaveGridLayout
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FSaveGridLayout));
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.cbGlobal = new System.Windows.Forms.CheckBox();
            this.lblInstruction = new System.Windows.Forms.Label();
            this.cbbName = new System.Windows.Forms.ComboBox();
            this.tbNewName = new System.Windows.Forms.TextBox();
            this.lblNotUnique = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(196, 86);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(277, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 39);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 3;
            this.lblName.Text = "Name:";
            // 
            // cbGlobal
            // 
            this.cbGlobal.AutoSize = true;
            this.cbGlobal.Location = new System.Drawing.Point(274, 38);
            this.cbGlobal.Name = "cbGlobal";
            this.cbGlobal.Size = new System.Drawing.Size(56, 17);
            this.cbGlobal.TabIndex = 3;
            this.cbGlobal.Text = "Global";
            this.cbGlobal.UseVisualStyleBackColor = true;
            this.cbGlobal.CheckedChanged += new System.EventHandler(this.cbGlobal_CheckedChanged);
            // 
            // lblInstruction
            // 
            this.lblInstruction.AutoSize = true;
            this.lblInstruction.Location = new System.Drawing.Point(12, 9);
            this.lblInstruction.Name = "lblInstruction";
            this.lblInstruction.Size = new System.Drawing.Size(341, 13);
            this.lblInstruction.TabIndex = 5;
            this.lblInstruction.Text = "Choose a layout to overwrite or write a new name to create new layout.";
            // 
            // cbbName
            // 
            this.cbbName.FormattingEnabled = true;
            this.cbbName.Location = new System.Drawing.Point(54, 36);
            this.cbbName.Name = "cbbName";
            this.cbbName.Size = new System.Drawing.Size(214, 21);
            this.cbbName.TabIndex = 0;
            this.cbbName.TextChanged += new System.EventHandler(this.cbbName_TextChanged);
            this.cbbName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nameFields_KeyDown);
            // 
            // tbNewName
            // 
            this.tbNewName.Location = new System.Drawing.Point(54, 36);
            this.tbNewName.Name = "tbNewName";
            this.tbNewName.Size = new System.Drawing.Size(214, 20);
            this.tbNewName.TabIndex = 0;
            this.tbNewName.Text = "Copy of ";
            this.tbNewName.TextChanged += new System.EventHandler(this.cbbName_TextChanged);
            this.tbNewName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nameFields_KeyDown);
            // 
            // lblNotUnique
            // 
            this.lblNotUnique.AutoSize = true;
            this.lblNotUnique.ForeColor = System.Drawing.Color.Red;
            this.lblNotUnique.Location = new System.Drawing.Point(54, 64);
            this.lblNotUnique.Name = "lblNotUnique";
            this.lblNotUnique.Size = new System.Drawing.Size(117, 13);
            this.lblNotUnique.TabIndex = 6;
            this.lblNotUnique.Text = "Name has to be unique";
            // 
            // FSaveGridLayout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 121);
            this.Controls.Add(this.lblNotUnique);
            this.Controls.Add(this.tbNewName);
            this.Controls.Add(this.cbbName);
            this.Controls.Add(this.lblInstruction);
            this.Controls.Add(this.cbGlobal);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FSaveGridLayout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save grid layout";
            this.Load += new System.EventHandler(this.FSaveGridLayout_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.CheckBox cbGlobal;
        private System.Windows.Forms.Label lblInstruction;
        private System.Windows.Forms.ComboBox cbbName;
        private System.Windows.Forms.TextBox tbNewName;
        private System.Windows.Forms.Label lblNotUnique;
    }
}
