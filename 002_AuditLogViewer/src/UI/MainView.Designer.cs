namespace AuditLogViewer.UI
{
    partial class MainView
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
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveResultsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openResultsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchPanel = new System.Windows.Forms.Panel();
            this.entriesSplitContainer = new System.Windows.Forms.SplitContainer();
            this.entriesGridView = new System.Windows.Forms.DataGridView();
            this.timeStampColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.userNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.entryTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jsonTextBox = new System.Windows.Forms.TextBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.dataSourceLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.entriesLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.entriesSplitContainer)).BeginInit();
            this.entriesSplitContainer.Panel1.SuspendLayout();
            this.entriesSplitContainer.Panel2.SuspendLayout();
            this.entriesSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.entriesGridView)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(984, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveResultsMenuItem,
            this.openResultsMenuItem});
            this.fileMenuItem.Name = "fileMenuItem";
            this.fileMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileMenuItem.Text = "File";
            // 
            // saveResultsMenuItem
            // 
            this.saveResultsMenuItem.Name = "saveResultsMenuItem";
            this.saveResultsMenuItem.Size = new System.Drawing.Size(160, 22);
            this.saveResultsMenuItem.Text = "Save results...";
            this.saveResultsMenuItem.Click += new System.EventHandler(this.SaveResultsMenuItem_Click);
            // 
            // openResultsMenuItem
            // 
            this.openResultsMenuItem.Name = "openResultsMenuItem";
            this.openResultsMenuItem.Size = new System.Drawing.Size(160, 22);
            this.openResultsMenuItem.Text = "Open results...";
            this.openResultsMenuItem.Click += new System.EventHandler(this.OpenResultsMenuItem_Click);
            // 
            // searchPanel
            // 
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchPanel.Location = new System.Drawing.Point(0, 24);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(984, 205);
            this.searchPanel.TabIndex = 1;
            // 
            // entriesSplitContainer
            // 
            this.entriesSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entriesSplitContainer.Location = new System.Drawing.Point(0, 224);
            this.entriesSplitContainer.Name = "entriesSplitContainer";
            // 
            // entriesSplitContainer.Panel1
            // 
            this.entriesSplitContainer.Panel1.Controls.Add(this.entriesGridView);
            // 
            // entriesSplitContainer.Panel2
            // 
            this.entriesSplitContainer.Panel2.Controls.Add(this.jsonTextBox);
            this.entriesSplitContainer.Size = new System.Drawing.Size(984, 415);
            this.entriesSplitContainer.SplitterDistance = 520;
            this.entriesSplitContainer.TabIndex = 2;
            // 
            // entriesGridView
            // 
            this.entriesGridView.AllowUserToAddRows = false;
            this.entriesGridView.AllowUserToDeleteRows = false;
            this.entriesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.entriesGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.timeStampColumn,
            this.userNameColumn,
            this.entryTypeColumn});
            this.entriesGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entriesGridView.Location = new System.Drawing.Point(0, 0);
            this.entriesGridView.MultiSelect = false;
            this.entriesGridView.Name = "entriesGridView";
            this.entriesGridView.ReadOnly = true;
            this.entriesGridView.RowHeadersVisible = false;
            this.entriesGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.entriesGridView.Size = new System.Drawing.Size(520, 415);
            this.entriesGridView.TabIndex = 0;
            this.entriesGridView.SelectionChanged += new System.EventHandler(this.EntriesGridView_SelectionChanged);
            // 
            // timeStampColumn
            // 
            this.timeStampColumn.DataPropertyName = "TimeStamp";
            this.timeStampColumn.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
            this.timeStampColumn.HeaderText = "Time";
            this.timeStampColumn.Name = "timeStampColumn";
            this.timeStampColumn.ReadOnly = true;
            this.timeStampColumn.Width = 140;
            // 
            // userNameColumn
            // 
            this.userNameColumn.DataPropertyName = "UserName";
            this.userNameColumn.HeaderText = "User";
            this.userNameColumn.Name = "userNameColumn";
            this.userNameColumn.ReadOnly = true;
            this.userNameColumn.Width = 140;
            // 
            // entryTypeColumn
            // 
            this.entryTypeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.entryTypeColumn.DataPropertyName = "EntryType";
            this.entryTypeColumn.HeaderText = "Entry type";
            this.entryTypeColumn.Name = "entryTypeColumn";
            this.entryTypeColumn.ReadOnly = true;
            // 
            // jsonTextBox
            // 
            this.jsonTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jsonTextBox.Font = new System.Drawing.Font("Courier New", 9F);
            this.jsonTextBox.Location = new System.Drawing.Point(0, 0);
            this.jsonTextBox.Multiline = true;
            this.jsonTextBox.Name = "jsonTextBox";
            this.jsonTextBox.ReadOnly = true;
            this.jsonTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.jsonTextBox.Size = new System.Drawing.Size(460, 415);
            this.jsonTextBox.TabIndex = 0;
            this.jsonTextBox.WordWrap = false;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataSourceLabel,
            this.entriesLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 639);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(984, 22);
            this.statusStrip.TabIndex = 3;
            // 
            // dataSourceLabel
            // 
            this.dataSourceLabel.Name = "dataSourceLabel";
            this.dataSourceLabel.Size = new System.Drawing.Size(120, 17);
            this.dataSourceLabel.Text = "Data source: none";
            // 
            // entriesLabel
            // 
            this.entriesLabel.Name = "entriesLabel";
            this.entriesLabel.Size = new System.Drawing.Size(849, 17);
            this.entriesLabel.Spring = true;
            this.entriesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MainView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 661);
            this.Controls.Add(this.entriesSplitContainer);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(920, 500);
            this.Name = "MainView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Audit Log Viewer";
            this.Shown += new System.EventHandler(this.MainView_Shown);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.entriesSplitContainer.Panel1.ResumeLayout(false);
            this.entriesSplitContainer.Panel2.ResumeLayout(false);
            this.entriesSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.entriesSplitContainer)).EndInit();
            this.entriesSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.entriesGridView)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveResultsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openResultsMenuItem;
        private System.Windows.Forms.Panel searchPanel;
        private System.Windows.Forms.SplitContainer entriesSplitContainer;
        private System.Windows.Forms.DataGridView entriesGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn timeStampColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn userNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn entryTypeColumn;
        private System.Windows.Forms.TextBox jsonTextBox;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel dataSourceLabel;
        private System.Windows.Forms.ToolStripStatusLabel entriesLabel;
    }
}
