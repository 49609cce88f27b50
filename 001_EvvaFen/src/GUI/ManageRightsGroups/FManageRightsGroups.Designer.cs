namespace EvvaFen.GUI.ManageRightsGroups
{
  partial class FManageRightsGroups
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FManageRightsGroups));
      this.splitMain = new System.Windows.Forms.SplitContainer();
      this.split2 = new System.Windows.Forms.SplitContainer();
      this.toolStripRightsGroups = new System.Windows.Forms.ToolStrip();
      this.toolStripLabelRightsGroups = new System.Windows.Forms.ToolStripLabel();
      this.split7 = new System.Windows.Forms.SplitContainer();
      this.toolStripEditRightsGroups = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
      this.listBoxSelectorRightsGroups = new EvvaFen.GUI.StandardControls.ListBoxSelector();
      this.split1 = new System.Windows.Forms.SplitContainer();
      this.split3 = new System.Windows.Forms.SplitContainer();
      this.toolStripConditions = new System.Windows.Forms.ToolStrip();
      this.toolStripLabelConditions = new System.Windows.Forms.ToolStripLabel();
      this.split5 = new System.Windows.Forms.SplitContainer();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.toolStripLabelRightsGroup = new System.Windows.Forms.ToolStripLabel();
      this.toolStripTextBoxRightsGroup = new System.Windows.Forms.ToolStripTextBox();
      this.filterControlEntityReconGroup = new DevExpress.XtraEditors.FilterControl();
      this.split4 = new System.Windows.Forms.SplitContainer();
      this.toolStripMembers = new System.Windows.Forms.ToolStrip();
      this.toolStripLabelMembers = new System.Windows.Forms.ToolStripLabel();
      this.listBoxSelectorMembers = new EvvaFen.GUI.StandardControls.ListBoxSelector();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonSave = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.errorProviderRighsGroupName = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
      this.splitMain.Panel1.SuspendLayout();
      this.splitMain.Panel2.SuspendLayout();
      this.splitMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.split2)).BeginInit();
      this.split2.Panel1.SuspendLayout();
      this.split2.Panel2.SuspendLayout();
      this.split2.SuspendLayout();
      this.toolStripRightsGroups.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.split7)).BeginInit();
      this.split7.Panel1.SuspendLayout();
      this.split7.Panel2.SuspendLayout();
      this.split7.SuspendLayout();
      this.toolStripEditRightsGroups.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.split1)).BeginInit();
      this.split1.Panel1.SuspendLayout();
      this.split1.Panel2.SuspendLayout();
      this.split1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.split3)).BeginInit();
      this.split3.Panel1.SuspendLayout();
      this.split3.Panel2.SuspendLayout();
      this.split3.SuspendLayout();
      this.toolStripConditions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.split5)).BeginInit();
      this.split5.Panel1.SuspendLayout();
      this.split5.Panel2.SuspendLayout();
      this.split5.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.split4)).BeginInit();
      this.split4.Panel1.SuspendLayout();
      this.split4.Panel2.SuspendLayout();
      this.split4.SuspendLayout();
      this.toolStripMembers.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProviderRighsGroupName)).BeginInit();
      this.SuspendLayout();
      // 
      // splitMain
      // 
      this.splitMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.splitMain.Location = new System.Drawing.Point(12, 12);
      this.splitMain.Name = "splitMain";
      // 
      // splitMain.Panel1
      // 
      this.splitMain.Panel1.Controls.Add(this.split2);
      // 
      // splitMain.Panel2
      // 
      this.splitMain.Panel2.Controls.Add(this.split1);
      this.splitMain.Size = new System.Drawing.Size(984, 673);
      this.splitMain.SplitterDistance = 328;
      this.splitMain.TabIndex = 0;
      // 
      // split2
      // 
      this.split2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.split2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.split2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.split2.IsSplitterFixed = true;
      this.split2.Location = new System.Drawing.Point(0, 0);
      this.split2.Name = "split2";
      this.split2.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // split2.Panel1
      // 
      this.split2.Panel1.Controls.Add(this.toolStripRightsGroups);
      // 
      // split2.Panel2
      // 
      this.split2.Panel2.Controls.Add(this.split7);
      this.split2.Size = new System.Drawing.Size(328, 673);
      this.split2.SplitterDistance = 27;
      this.split2.TabIndex = 0;
      // 
      // toolStripRightsGroups
      // 
      this.toolStripRightsGroups.BackColor = System.Drawing.SystemColors.Control;
      this.toolStripRightsGroups.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripRightsGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelRightsGroups});
      this.toolStripRightsGroups.Location = new System.Drawing.Point(0, 0);
      this.toolStripRightsGroups.Name = "toolStripRightsGroups";
      this.toolStripRightsGroups.Padding = new System.Windows.Forms.Padding(0);
      this.toolStripRightsGroups.Size = new System.Drawing.Size(326, 25);
      this.toolStripRightsGroups.TabIndex = 0;
      this.toolStripRightsGroups.Text = "toolStrip1";
      // 
      // toolStripLabelRightsGroups
      // 
      this.toolStripLabelRightsGroups.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.toolStripLabelRightsGroups.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
      this.toolStripLabelRightsGroups.ForeColor = System.Drawing.Color.White;
      this.toolStripLabelRightsGroups.Name = "toolStripLabelRightsGroups";
      this.toolStripLabelRightsGroups.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
      this.toolStripLabelRightsGroups.Size = new System.Drawing.Size(115, 22);
      this.toolStripLabelRightsGroups.Text = "Rights Groups";
      // 
      // split7
      // 
      this.split7.Dock = System.Windows.Forms.DockStyle.Fill;
      this.split7.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.split7.IsSplitterFixed = true;
      this.split7.Location = new System.Drawing.Point(0, 0);
      this.split7.Name = "split7";
      this.split7.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // split7.Panel1
      // 
      this.split7.Panel1.Controls.Add(this.toolStripEditRightsGroups);
      // 
      // split7.Panel2
      // 
      this.split7.Panel2.Controls.Add(this.listBoxSelectorRightsGroups);
      this.split7.Size = new System.Drawing.Size(326, 640);
      this.split7.SplitterDistance = 27;
      this.split7.TabIndex = 0;
      // 
      // toolStripEditRightsGroups
      // 
      this.toolStripEditRightsGroups.BackColor = System.Drawing.SystemColors.Control;
      this.toolStripEditRightsGroups.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripEditRightsGroups.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripEditRightsGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAdd,
            this.toolStripButtonEdit,
            this.toolStripButtonDelete});
      this.toolStripEditRightsGroups.Location = new System.Drawing.Point(0, 0);
      this.toolStripEditRightsGroups.Name = "toolStripEditRightsGroups";
      this.toolStripEditRightsGroups.Size = new System.Drawing.Size(326, 27);
      this.toolStripEditRightsGroups.TabIndex = 1;
      this.toolStripEditRightsGroups.Text = "toolStrip";
      // 
      // toolStripButtonAdd
      // 
      this.toolStripButtonAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAdd.Image")));
      this.toolStripButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAdd.Name = "toolStripButtonAdd";
      this.toolStripButtonAdd.Size = new System.Drawing.Size(49, 24);
      this.toolStripButtonAdd.Text = "Add";
      this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
      // 
      // toolStripButtonEdit
      // 
      this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEdit.Image")));
      this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonEdit.Name = "toolStripButtonEdit";
      this.toolStripButtonEdit.Size = new System.Drawing.Size(47, 24);
      this.toolStripButtonEdit.Text = "Edit";
      this.toolStripButtonEdit.Click += new System.EventHandler(this.toolStripButtonEdit_Click);
      // 
      // toolStripButtonDelete
      // 
      this.toolStripButtonDelete.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
      this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonDelete.Name = "toolStripButtonDelete";
      this.toolStripButtonDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.toolStripButtonDelete.Size = new System.Drawing.Size(60, 24);
      this.toolStripButtonDelete.Text = "Delete";
      this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
      // 
      // listBoxSelectorRightsGroups
      // 
      this.listBoxSelectorRightsGroups.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listBoxSelectorRightsGroups.Location = new System.Drawing.Point(0, 0);
      this.listBoxSelectorRightsGroups.Name = "listBoxSelectorRightsGroups";
      this.listBoxSelectorRightsGroups.Size = new System.Drawing.Size(326, 609);
      this.listBoxSelectorRightsGroups.TabIndex = 0;
      this.listBoxSelectorRightsGroups.ListBoxSelectorSelectedIndexChanged += new EvvaFen.GUI.StandardControls.ListBoxSelector.ListBoxSelectorSelectedIndexChangedHandler(this.listBoxSelectorRightsGroups_SelectedIndexChanged);
      // 
      // split1
      // 
      this.split1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.split1.Location = new System.Drawing.Point(0, 0);
      this.split1.Name = "split1";
      // 
      // split1.Panel1
      // 
      this.split1.Panel1.Controls.Add(this.split3);
      // 
      // split1.Panel2
      // 
      this.split1.Panel2.Controls.Add(this.split4);
      this.split1.Size = new System.Drawing.Size(652, 673);
      this.split1.SplitterDistance = 332;
      this.split1.TabIndex = 0;
      // 
      // split3
      // 
      this.split3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.split3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.split3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.split3.IsSplitterFixed = true;
      this.split3.Location = new System.Drawing.Point(0, 0);
      this.split3.Name = "split3";
      this.split3.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // split3.Panel1
      // 
      this.split3.Panel1.Controls.Add(this.toolStripConditions);
      // 
      // split3.Panel2
      // 
      this.split3.Panel2.Controls.Add(this.split5);
      this.split3.Size = new System.Drawing.Size(332, 673);
      this.split3.SplitterDistance = 27;
      this.split3.TabIndex = 0;
      // 
      // toolStripConditions
      // 
      this.toolStripConditions.BackColor = System.Drawing.SystemColors.Control;
      this.toolStripConditions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripConditions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelConditions});
      this.toolStripConditions.Location = new System.Drawing.Point(0, 0);
      this.toolStripConditions.Name = "toolStripConditions";
      this.toolStripConditions.Padding = new System.Windows.Forms.Padding(0);
      this.toolStripConditions.Size = new System.Drawing.Size(330, 25);
      this.toolStripConditions.TabIndex = 0;
      this.toolStripConditions.Text = "toolStrip2";
      // 
      // toolStripLabelConditions
      // 
      this.toolStripLabelConditions.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.toolStripLabelConditions.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
      this.toolStripLabelConditions.ForeColor = System.Drawing.Color.White;
      this.toolStripLabelConditions.Name = "toolStripLabelConditions";
      this.toolStripLabelConditions.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
      this.toolStripLabelConditions.Size = new System.Drawing.Size(138, 22);
      this.toolStripLabelConditions.Text = "Rights Conditions";
      // 
      // split5
      // 
      this.split5.Dock = System.Windows.Forms.DockStyle.Fill;
      this.split5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.split5.IsSplitterFixed = true;
      this.split5.Location = new System.Drawing.Point(0, 0);
      this.split5.Name = "split5";
      this.split5.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // split5.Panel1
      // 
      this.split5.Panel1.Controls.Add(this.toolStrip1);
      this.split5.Panel1.SizeChanged += new System.EventHandler(this.splitContainer1_Panel1_SizeChanged);
      // 
      // split5.Panel2
      // 
      this.split5.Panel2.Controls.Add(this.filterControlEntityReconGroup);
      this.split5.Size = new System.Drawing.Size(330, 640);
      this.split5.TabIndex = 0;
      // 
      // toolStrip1
      // 
      this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
      this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelRightsGroup,
            this.toolStripTextBoxRightsGroup});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(330, 50);
      this.toolStrip1.TabIndex = 0;
      this.toolStrip1.Text = "toolStripRightsGroup";
      // 
      // toolStripLabelRightsGroup
      // 
      this.toolStripLabelRightsGroup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.toolStripLabelRightsGroup.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
      this.toolStripLabelRightsGroup.Name = "toolStripLabelRightsGroup";
      this.toolStripLabelRightsGroup.Size = new System.Drawing.Size(93, 46);
      this.toolStripLabelRightsGroup.Text = "Rights Group:";
      // 
      // toolStripTextBoxRightsGroup
      // 
      this.toolStripTextBoxRightsGroup.AutoSize = false;
      this.toolStripTextBoxRightsGroup.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.toolStripTextBoxRightsGroup.Margin = new System.Windows.Forms.Padding(1, 0, 5, 0);
      this.toolStripTextBoxRightsGroup.MaxLength = 50;
      this.toolStripTextBoxRightsGroup.Name = "toolStripTextBoxRightsGroup";
      this.toolStripTextBoxRightsGroup.Size = new System.Drawing.Size(150, 50);
      // 
      // filterControlEntityReconGroup
      // 
      this.filterControlEntityReconGroup.Cursor = System.Windows.Forms.Cursors.Arrow;
      this.filterControlEntityReconGroup.Dock = System.Windows.Forms.DockStyle.Fill;
      this.filterControlEntityReconGroup.Location = new System.Drawing.Point(0, 0);
      this.filterControlEntityReconGroup.Name = "filterControlEntityReconGroup";
      this.filterControlEntityReconGroup.Size = new System.Drawing.Size(330, 586);
      this.filterControlEntityReconGroup.TabIndex = 0;
      this.filterControlEntityReconGroup.Text = "filterControl1";
      // 
      // split4
      // 
      this.split4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.split4.Dock = System.Windows.Forms.DockStyle.Fill;
      this.split4.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.split4.IsSplitterFixed = true;
      this.split4.Location = new System.Drawing.Point(0, 0);
      this.split4.Name = "split4";
      this.split4.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // split4.Panel1
      // 
      this.split4.Panel1.Controls.Add(this.toolStripMembers);
      // 
      // split4.Panel2
      // 
      this.split4.Panel2.Controls.Add(this.listBoxSelectorMembers);
      this.split4.Size = new System.Drawing.Size(316, 673);
      this.split4.SplitterDistance = 27;
      this.split4.TabIndex = 0;
      // 
      // toolStripMembers
      // 
      this.toolStripMembers.BackColor = System.Drawing.SystemColors.Control;
      this.toolStripMembers.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripMembers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelMembers});
      this.toolStripMembers.Location = new System.Drawing.Point(0, 0);
      this.toolStripMembers.Name = "toolStripMembers";
      this.toolStripMembers.Padding = new System.Windows.Forms.Padding(0);
      this.toolStripMembers.Size = new System.Drawing.Size(314, 25);
      this.toolStripMembers.TabIndex = 0;
      this.toolStripMembers.Text = "toolStrip3";
      // 
      // toolStripLabelMembers
      // 
      this.toolStripLabelMembers.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.toolStripLabelMembers.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
      this.toolStripLabelMembers.ForeColor = System.Drawing.Color.White;
      this.toolStripLabelMembers.Name = "toolStripLabelMembers";
      this.toolStripLabelMembers.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
      this.toolStripLabelMembers.Size = new System.Drawing.Size(85, 22);
      this.toolStripLabelMembers.Text = "Members";
      // 
      // listBoxSelectorMembers
      // 
      this.listBoxSelectorMembers.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listBoxSelectorMembers.Location = new System.Drawing.Point(0, 0);
      this.listBoxSelectorMembers.Name = "listBoxSelectorMembers";
      this.listBoxSelectorMembers.Size = new System.Drawing.Size(314, 640);
      this.listBoxSelectorMembers.TabIndex = 0;
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.Enabled = false;
      this.buttonCancel.Location = new System.Drawing.Point(638, 691);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(100, 27);
      this.buttonCancel.TabIndex = 29;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonSave
      // 
      this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonSave.Enabled = false;
      this.buttonSave.Location = new System.Drawing.Point(768, 691);
      this.buttonSave.Name = "buttonSave";
      this.buttonSave.Size = new System.Drawing.Size(100, 27);
      this.buttonSave.TabIndex = 28;
      this.buttonSave.Text = "Save";
      this.buttonSave.UseVisualStyleBackColor = true;
      this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
      // 
      // buttonClose
      // 
      this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonClose.Location = new System.Drawing.Point(897, 691);
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Size = new System.Drawing.Size(100, 27);
      this.buttonClose.TabIndex = 27;
      this.buttonClose.Text = "Close";
      this.buttonClose.UseVisualStyleBackColor = true;
      this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
      // 
      // errorProviderRighsGroupName
      // 
      this.errorProviderRighsGroupName.ContainerControl = this;
      // 
      // FManageRightsGroups
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1008, 729);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonSave);
      this.Controls.Add(this.buttonClose);
      this.Controls.Add(this.splitMain);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(1024, 768);
      this.Name = "FManageRightsGroups";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Manage Rights Groups";
      this.splitMain.Panel1.ResumeLayout(false);
      this.splitMain.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
      this.splitMain.ResumeLayout(false);
      this.split2.Panel1.ResumeLayout(false);
      this.split2.Panel1.PerformLayout();
      this.split2.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.split2)).EndInit();
      this.split2.ResumeLayout(false);
      this.toolStripRightsGroups.ResumeLayout(false);
      this.toolStripRightsGroups.PerformLayout();
      this.split7.Panel1.ResumeLayout(false);
      this.split7.Panel1.PerformLayout();
      this.split7.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.split7)).EndInit();
      this.split7.ResumeLayout(false);
      this.toolStripEditRightsGroups.ResumeLayout(false);
      this.toolStripEditRightsGroups.PerformLayout();
      this.split1.Panel1.ResumeLayout(false);
      this.split1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.split1)).EndInit();
      this.split1.ResumeLayout(false);
      this.split3.Panel1.ResumeLayout(false);
      this.split3.Panel1.PerformLayout();
      this.split3.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.split3)).EndInit();
      this.split3.ResumeLayout(false);
      this.toolStripConditions.ResumeLayout(false);
      this.toolStripConditions.PerformLayout();
      this.split5.Panel1.ResumeLayout(false);
      this.split5.Panel1.PerformLayout();
      this.split5.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.split5)).EndInit();
      this.split5.ResumeLayout(false);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.split4.Panel1.ResumeLayout(false);
      this.split4.Panel1.PerformLayout();
      this.split4.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.split4)).EndInit();
      this.split4.ResumeLayout(false);
      this.toolStripMembers.ResumeLayout(false);
      this.toolStripMembers.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProviderRighsGroupName)).EndInit();
      this.ResumeLayout(false);

    }

    private System.Windows.Forms.SplitContainer splitMain;
    private System.Windows.Forms.SplitContainer split2;
    private System.Windows.Forms.ToolStrip toolStripRightsGroups;
    private System.Windows.Forms.ToolStripLabel toolStripLabelRightsGroups;
    private System.Windows.Forms.SplitContainer split1;
    private System.Windows.Forms.SplitContainer split3;
    private System.Windows.Forms.ToolStrip toolStripConditions;
    private System.Windows.Forms.SplitContainer split4;
    private System.Windows.Forms.ToolStrip toolStripMembers;
    private System.Windows.Forms.ToolStripLabel toolStripLabelConditions;
    private System.Windows.Forms.ToolStripLabel toolStripLabelMembers;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonSave;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.SplitContainer split5;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripLabel toolStripLabelRightsGroup;
    private System.Windows.Forms.ToolStripTextBox toolStripTextBoxRightsGroup;
    private System.Windows.Forms.SplitContainer split7;
    private System.Windows.Forms.ToolStrip toolStripEditRightsGroups;
    private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
    private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
    private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
    private EvvaFen.GUI.StandardControls.ListBoxSelector listBoxSelectorRightsGroups;
    private DevExpress.XtraEditors.FilterControl filterControlEntityReconGroup;
    private EvvaFen.GUI.StandardControls.ListBoxSelector listBoxSelectorMembers;
    private System.Windows.Forms.ErrorProvider errorProviderRighsGroupName;
  }
}
