namespace AuditLogViewer.UI
{
    partial class SearchCriteriaView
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
            this.searchGroupBox = new System.Windows.Forms.GroupBox();
            this.entryFilterLabel = new System.Windows.Forms.Label();
            this.userFilterLabel = new System.Windows.Forms.Label();
            this.userListFilter = new System.Windows.Forms.TextBox();
            this.entryTypeFilter = new System.Windows.Forms.TextBox();
            this.loadingLabel = new System.Windows.Forms.Label();
            this.loadingPicture = new System.Windows.Forms.PictureBox();
            this.dataConnectionButton = new System.Windows.Forms.Button();
            this.timeGroupBox = new System.Windows.Forms.GroupBox();
            this.useToTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.useFromTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.dateTo = new System.Windows.Forms.DateTimePicker();
            this.dateFrom = new System.Windows.Forms.DateTimePicker();
            this.entryTypesLabel = new System.Windows.Forms.Label();
            this.userLabel = new System.Windows.Forms.Label();
            this.entryTypesListBox = new System.Windows.Forms.CheckedListBox();
            this.userListBox = new System.Windows.Forms.CheckedListBox();
            this.searchButton = new System.Windows.Forms.Button();
            this.readEntriesWorker = new System.ComponentModel.BackgroundWorker();
            this.searchGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingPicture)).BeginInit();
            this.timeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // searchGroupBox
            // 
            this.searchGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchGroupBox.Controls.Add(this.entryFilterLabel);
            this.searchGroupBox.Controls.Add(this.userFilterLabel);
            this.searchGroupBox.Controls.Add(this.userListFilter);
            this.searchGroupBox.Controls.Add(this.entryTypeFilter);
            this.searchGroupBox.Controls.Add(this.loadingLabel);
            this.searchGroupBox.Controls.Add(this.loadingPicture);
            this.searchGroupBox.Controls.Add(this.dataConnectionButton);
            this.searchGroupBox.Controls.Add(this.timeGroupBox);
            this.searchGroupBox.Controls.Add(this.entryTypesLabel);
            this.searchGroupBox.Controls.Add(this.userLabel);
            this.searchGroupBox.Controls.Add(this.entryTypesListBox);
            this.searchGroupBox.Controls.Add(this.userListBox);
            this.searchGroupBox.Controls.Add(this.searchButton);
            this.searchGroupBox.Location = new System.Drawing.Point(12, 12);
            this.searchGroupBox.MinimumSize = new System.Drawing.Size(831, 182);
            this.searchGroupBox.Name = "searchGroupBox";
            this.searchGroupBox.Size = new System.Drawing.Size(918, 182);
            this.searchGroupBox.TabIndex = 1;
            this.searchGroupBox.TabStop = false;
            this.searchGroupBox.Text = "Search";
            // 
            // entryFilterLabel
            // 
            this.entryFilterLabel.AutoSize = true;
            this.entryFilterLabel.Location = new System.Drawing.Point(222, 41);
            this.entryFilterLabel.Name = "entryFilterLabel";
            this.entryFilterLabel.Size = new System.Drawing.Size(32, 13);
            this.entryFilterLabel.TabIndex = 14;
            this.entryFilterLabel.Text = "Filter:";
            // 
            // userFilterLabel
            // 
            this.userFilterLabel.AutoSize = true;
            this.userFilterLabel.Location = new System.Drawing.Point(13, 41);
            this.userFilterLabel.Name = "userFilterLabel";
            this.userFilterLabel.Size = new System.Drawing.Size(32, 13);
            this.userFilterLabel.TabIndex = 13;
            this.userFilterLabel.Text = "Filter:";
            // 
            // userListFilter
            // 
            this.userListFilter.Location = new System.Drawing.Point(48, 38);
            this.userListFilter.Name = "userListFilter";
            this.userListFilter.Size = new System.Drawing.Size(152, 20);
            this.userListFilter.TabIndex = 12;
            this.userListFilter.TextChanged += new System.EventHandler(this.userListFilter_TextChanged);
            // 
            // entryTypeFilter
            // 
            this.entryTypeFilter.Location = new System.Drawing.Point(257, 38);
            this.entryTypeFilter.Name = "entryTypeFilter";
            this.entryTypeFilter.Size = new System.Drawing.Size(152, 20);
            this.entryTypeFilter.TabIndex = 11;
            this.entryTypeFilter.TextChanged += new System.EventHandler(this.entryTypeFilter_TextChanged);
            // 
            // loadingLabel
            // 
            this.loadingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.loadingLabel.AutoSize = true;
            this.loadingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.loadingLabel.Location = new System.Drawing.Point(820, 57);
            this.loadingLabel.Name = "loadingLabel";
            this.loadingLabel.Size = new System.Drawing.Size(66, 20);
            this.loadingLabel.TabIndex = 10;
            this.loadingLabel.Text = "Loading";
            // 
            // loadingPicture
            // 
            this.loadingPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.loadingPicture.Image = global::AuditLogViewer.Properties.Resources.loading_small;
            this.loadingPicture.Location = new System.Drawing.Point(782, 51);
            this.loadingPicture.Name = "loadingPicture";
            this.loadingPicture.Size = new System.Drawing.Size(32, 32);
            this.loadingPicture.TabIndex = 9;
            this.loadingPicture.TabStop = false;
            // 
            // dataConnectionButton
            // 
            this.dataConnectionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dataConnectionButton.Location = new System.Drawing.Point(782, 100);
            this.dataConnectionButton.Name = "dataConnectionButton";
            this.dataConnectionButton.Size = new System.Drawing.Size(120, 23);
            this.dataConnectionButton.TabIndex = 8;
            this.dataConnectionButton.Text = "Change data source";
            this.dataConnectionButton.UseVisualStyleBackColor = true;
            this.dataConnectionButton.Click += new System.EventHandler(this.DataConnectionButton_Click);
            // 
            // timeGroupBox
            // 
            this.timeGroupBox.Controls.Add(this.useToTimeCheckBox);
            this.timeGroupBox.Controls.Add(this.useFromTimeCheckBox);
            this.timeGroupBox.Controls.Add(this.dateTo);
            this.timeGroupBox.Controls.Add(this.dateFrom);
            this.timeGroupBox.Location = new System.Drawing.Point(434, 38);
            this.timeGroupBox.Name = "timeGroupBox";
            this.timeGroupBox.Size = new System.Drawing.Size(281, 125);
            this.timeGroupBox.TabIndex = 7;
            this.timeGroupBox.TabStop = false;
            this.timeGroupBox.Text = "Time";
            // 
            // useToTimeCheckBox
            // 
            this.useToTimeCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.useToTimeCheckBox.AutoSize = true;
            this.useToTimeCheckBox.Location = new System.Drawing.Point(141, 19);
            this.useToTimeCheckBox.Name = "useToTimeCheckBox";
            this.useToTimeCheckBox.Size = new System.Drawing.Size(87, 17);
            this.useToTimeCheckBox.TabIndex = 10;
            this.useToTimeCheckBox.Text = "Use To Time";
            this.useToTimeCheckBox.UseVisualStyleBackColor = true;
            // 
            // useFromTimeCheckBox
            // 
            this.useFromTimeCheckBox.AutoSize = true;
            this.useFromTimeCheckBox.Location = new System.Drawing.Point(17, 19);
            this.useFromTimeCheckBox.Name = "useFromTimeCheckBox";
            this.useFromTimeCheckBox.Size = new System.Drawing.Size(97, 17);
            this.useFromTimeCheckBox.TabIndex = 9;
            this.useFromTimeCheckBox.Text = "Use From Time";
            this.useFromTimeCheckBox.UseVisualStyleBackColor = true;
            // 
            // dateTo
            // 
            this.dateTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTo.CustomFormat = "";
            this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTo.Location = new System.Drawing.Point(141, 42);
            this.dateTo.Name = "dateTo";
            this.dateTo.Size = new System.Drawing.Size(119, 20);
            this.dateTo.TabIndex = 6;
            this.dateTo.ValueChanged += new System.EventHandler(this.DateTo_ValueChanged);
            // 
            // dateFrom
            // 
            this.dateFrom.CustomFormat = "";
            this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateFrom.Location = new System.Drawing.Point(17, 42);
            this.dateFrom.Name = "dateFrom";
            this.dateFrom.Size = new System.Drawing.Size(106, 20);
            this.dateFrom.TabIndex = 5;
            this.dateFrom.ValueChanged += new System.EventHandler(this.DateFrom_ValueChanged);
            // 
            // entryTypesLabel
            // 
            this.entryTypesLabel.AutoSize = true;
            this.entryTypesLabel.Location = new System.Drawing.Point(222, 16);
            this.entryTypesLabel.Name = "entryTypesLabel";
            this.entryTypesLabel.Size = new System.Drawing.Size(59, 13);
            this.entryTypesLabel.TabIndex = 4;
            this.entryTypesLabel.Text = "Entry types";
            // 
            // userLabel
            // 
            this.userLabel.AutoSize = true;
            this.userLabel.Location = new System.Drawing.Point(13, 16);
            this.userLabel.Name = "userLabel";
            this.userLabel.Size = new System.Drawing.Size(34, 13);
            this.userLabel.TabIndex = 3;
            this.userLabel.Text = "Users";
            // 
            // entryTypesListBox
            // 
            this.entryTypesListBox.FormattingEnabled = true;
            this.entryTypesListBox.Location = new System.Drawing.Point(225, 68);
            this.entryTypesListBox.Name = "entryTypesListBox";
            this.entryTypesListBox.Size = new System.Drawing.Size(184, 94);
            this.entryTypesListBox.Sorted = true;
            this.entryTypesListBox.TabIndex = 2;
            this.entryTypesListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.entryTypesListBox_ItemCheck);
            // 
            // userListBox
            // 
            this.userListBox.FormattingEnabled = true;
            this.userListBox.Location = new System.Drawing.Point(16, 68);
            this.userListBox.Name = "userListBox";
            this.userListBox.Size = new System.Drawing.Size(184, 94);
            this.userListBox.Sorted = true;
            this.userListBox.TabIndex = 1;
            this.userListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.userListBox_ItemCheck);
            // 
            // searchButton
            // 
            this.searchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.searchButton.Location = new System.Drawing.Point(782, 139);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(120, 23);
            this.searchButton.TabIndex = 0;
            this.searchButton.Text = "Search";
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // readEntriesWorker
            // 
            this.readEntriesWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ReadEntriesWorker_DoWork);
            this.readEntriesWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ReadEntriesWorker_RunWorkerCompleted);
            // 
            // SearchCriteriaView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(949, 245);
            this.Controls.Add(this.searchGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(895, 245);
            this.Name = "SearchCriteriaView";
            this.Text = "SearchCriteriaView";
            this.Load += new System.EventHandler(this.SearchCriteriaView_Load);
            this.searchGroupBox.ResumeLayout(false);
            this.searchGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingPicture)).EndInit();
            this.timeGroupBox.ResumeLayout(false);
            this.timeGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox searchGroupBox;
        private System.Windows.Forms.GroupBox timeGroupBox;
        private System.Windows.Forms.CheckBox useToTimeCheckBox;
        private System.Windows.Forms.CheckBox useFromTimeCheckBox;
        private System.Windows.Forms.DateTimePicker dateTo;
        private System.Windows.Forms.DateTimePicker dateFrom;
        private System.Windows.Forms.Label entryTypesLabel;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.CheckedListBox entryTypesListBox;
        private System.Windows.Forms.CheckedListBox userListBox;
        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.Button dataConnectionButton;
        private System.ComponentModel.BackgroundWorker readEntriesWorker;
        private System.Windows.Forms.PictureBox loadingPicture;
        private System.Windows.Forms.Label loadingLabel;
        private System.Windows.Forms.TextBox entryTypeFilter;
        private System.Windows.Forms.TextBox userListFilter;
        private System.Windows.Forms.Label entryFilterLabel;
        private System.Windows.Forms.Label userFilterLabel;
    }
}
