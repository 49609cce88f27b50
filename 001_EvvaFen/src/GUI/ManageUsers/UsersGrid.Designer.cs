namespace EvvaFen.GUI.ManageUsers
{
    partial class UsersGrid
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersGrid));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.view = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.columnUserName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnFullName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnActivated = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxTrueOrFalse = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageListGrid = new System.Windows.Forms.ImageList(this.components);
            this.columnUserProfileName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnUserID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnUserProfileID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnPassword = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnFirstName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnLastName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnEmailAdress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnWinAut = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnRights = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnLastLogin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnIsLogged = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnLanguageID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnLanguageName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnRightsGroupsInfo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.split1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddUser = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditUser = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportToExcel = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveGridLayout = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonResetGridLayout = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxTrueOrFalse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.split1)).BeginInit();
            this.split1.Panel1.SuspendLayout();
            this.split1.Panel2.SuspendLayout();
            this.split1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MainView = this.view;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBoxTrueOrFalse});
            this.grid.Size = new System.Drawing.Size(583, 600);
            this.grid.TabIndex = 0;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view});
            // 
            // view
            // 
            this.view.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.columnUserName,
            this.columnFullName,
            this.columnActivated,
            this.columnUserProfileName,
            this.columnUserID,
            this.columnUserProfileID,
            this.columnPassword,
            this.columnFirstName,
            this.columnLastName,
            this.columnEmailAdress,
            this.columnWinAut,
            this.columnRights,
            this.columnLastLogin,
            this.columnIsLogged,
            this.columnLanguageID,
            this.columnLanguageName,
            this.columnRightsGroupsInfo});
            this.view.GridControl = this.grid;
            this.view.Name = "view";
            this.view.OptionsBehavior.ReadOnly = true;
            this.view.OptionsView.ShowGroupPanel = false;
            this.view.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.view_CustomDrawColumnHeader);
            this.view.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.view_RowCellStyle);
            this.view.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.view_CustomRowCellEdit);
            this.view.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.view_PopupMenuShowing);
            this.view.FocusedRowObjectChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowObjectChangedEventHandler(this.view_FocusedRowObjectChanged);
            // 
            // columnUserName
            // 
            this.columnUserName.Caption = "User Name";
            this.columnUserName.FieldName = "UserName";
            this.columnUserName.Name = "columnUserName";
            this.columnUserName.OptionsColumn.ReadOnly = true;
            this.columnUserName.Visible = true;
            this.columnUserName.VisibleIndex = 0;
            // 
            // columnFullName
            // 
            this.columnFullName.Caption = "Name";
            this.columnFullName.FieldName = "FullName";
            this.columnFullName.Name = "columnFullName";
            this.columnFullName.OptionsColumn.ReadOnly = true;
            this.columnFullName.Visible = true;
            this.columnFullName.VisibleIndex = 1;
            // 
            // columnActivated
            // 
            this.columnActivated.Caption = "Activated";
            this.columnActivated.ColumnEdit = this.repositoryItemImageComboBoxTrueOrFalse;
            this.columnActivated.FieldName = "Activated";
            this.columnActivated.Name = "columnActivated";
            this.columnActivated.OptionsColumn.ReadOnly = true;
            this.columnActivated.Visible = true;
            this.columnActivated.VisibleIndex = 2;
            this.columnActivated.Width = 60;
            // 
            // repositoryItemImageComboBoxTrueOrFalse
            // 
            this.repositoryItemImageComboBoxTrueOrFalse.AutoHeight = false;
            this.repositoryItemImageComboBoxTrueOrFalse.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBoxTrueOrFalse.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemImageComboBoxTrueOrFalse.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("False", false, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("True", true, 1)});
            this.repositoryItemImageComboBoxTrueOrFalse.Name = "repositoryItemImageComboBoxTrueOrFalse";
            this.repositoryItemImageComboBoxTrueOrFalse.SmallImages = this.imageListGrid;
            // 
            // imageListGrid
            // 
            this.imageListGrid.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGrid.ImageStream")));
            this.imageListGrid.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGrid.Images.SetKeyName(0, "Blank.png");
            this.imageListGrid.Images.SetKeyName(1, "Checked.png");
            // 
            // columnUserProfileName
            // 
            this.columnUserProfileName.Caption = "Profile";
            this.columnUserProfileName.FieldName = "UserProfileName";
            this.columnUserProfileName.Name = "columnUserProfileName";
            this.columnUserProfileName.Visible = true;
            this.columnUserProfileName.VisibleIndex = 3;
            // 
            // columnUserID
            // 
            this.columnUserID.Caption = "UserID";
            this.columnUserID.FieldName = "UserID";
            this.columnUserID.Name = "columnUserID";
            // 
            // columnUserProfileID
            // 
            this.columnUserProfileID.Caption = "UserProfileID";
            this.columnUserProfileID.FieldName = "UserProfileID";
            this.columnUserProfileID.Name = "columnUserProfileID";
            // 
            // columnPassword
            // 
            this.columnPassword.Caption = "Password";
            this.columnPassword.FieldName = "Password";
            this.columnPassword.Name = "columnPassword";
            // 
            // columnFirstName
            // 
            this.columnFirstName.Caption = "First Name";
            this.columnFirstName.FieldName = "FirstName";
            this.columnFirstName.Name = "columnFirstName";
            // 
            // columnLastName
            // 
            this.columnLastName.Caption = "Last Name";
            this.columnLastName.FieldName = "LastName";
            this.columnLastName.Name = "columnLastName";
            // 
            // columnEmailAdress
            // 
            this.columnEmailAdress.Caption = "Email Adress";
            this.columnEmailAdress.FieldName = "EmailAdress";
            this.columnEmailAdress.Name = "columnEmailAdress";
            // 
            // columnWinAut
            // 
            this.columnWinAut.Caption = "WinAut";
            this.columnWinAut.ColumnEdit = this.repositoryItemImageComboBoxTrueOrFalse;
            this.columnWinAut.FieldName = "WinAut";
            this.columnWinAut.Name = "columnWinAut";
            // 
            // columnRights
            // 
            this.columnRights.Caption = "Rights";
            this.columnRights.FieldName = "Rights";
            this.columnRights.Name = "columnRights";
            // 
            // columnLastLogin
            // 
            this.columnLastLogin.Caption = "Last Login";
            this.columnLastLogin.FieldName = "LastLogin";
            this.columnLastLogin.Name = "columnLastLogin";
            // 
            // columnIsLogged
            // 
            this.columnIsLogged.Caption = "IsLogged";
            this.columnIsLogged.ColumnEdit = this.repositoryItemImageComboBoxTrueOrFalse;
            this.columnIsLogged.FieldName = "IsLogged";
            this.columnIsLogged.Name = "columnIsLogged";
            // 
            // columnLanguageID
            // 
            this.columnLanguageID.Caption = "LanguageID";
            this.columnLanguageID.FieldName = "LanguageID";
            this.columnLanguageID.Name = "columnLanguageID";
            // 
            // columnLanguageName
            // 
            this.columnLanguageName.Caption = "Language";
            this.columnLanguageName.FieldName = "LanguageName";
            this.columnLanguageName.Name = "columnLanguageName";
            // 
            // columnRightsGroupsInfo
            // 
            this.columnRightsGroupsInfo.Caption = "Rights Groups";
            this.columnRightsGroupsInfo.FieldName = "RightsGroupsInfo";
            this.columnRightsGroupsInfo.Name = "columnRightsGroupsInfo";
            this.columnRightsGroupsInfo.Visible = true;
            this.columnRightsGroupsInfo.VisibleIndex = 4;
            // 
            // split1
            // 
            this.split1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.split1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.split1.IsSplitterFixed = true;
            this.split1.Location = new System.Drawing.Point(0, 0);
            this.split1.Name = "split1";
            this.split1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // split1.Panel1
            // 
            this.split1.Panel1.Controls.Add(this.toolStrip2);
            // 
            // split1.Panel2
            // 
            this.split1.Panel2.Controls.Add(this.grid);
            this.split1.Size = new System.Drawing.Size(583, 629);
            this.split1.SplitterDistance = 25;
            this.split1.TabIndex = 1;
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddUser,
            this.toolStripButtonEditUser,
            this.toolStripButtonExportToExcel,
            this.toolStripButtonSaveGridLayout,
            this.toolStripButtonResetGridLayout});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(583, 27);
            this.toolStrip2.TabIndex = 1;
            this.toolStrip2.Text = "Edit";
            // 
            // toolStripButtonAddUser
            // 
            this.toolStripButtonAddUser.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddUser.Image")));
            this.toolStripButtonAddUser.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddUser.Name = "toolStripButtonAddUser";
            this.toolStripButtonAddUser.Size = new System.Drawing.Size(53, 24);
            this.toolStripButtonAddUser.Text = "Add";
            this.toolStripButtonAddUser.Click += new System.EventHandler(this.toolStripButtonAddUser_Click);
            // 
            // toolStripButtonEditUser
            // 
            this.toolStripButtonEditUser.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditUser.Image")));
            this.toolStripButtonEditUser.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditUser.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.toolStripButtonEditUser.Name = "toolStripButtonEditUser";
            this.toolStripButtonEditUser.Size = new System.Drawing.Size(51, 24);
            this.toolStripButtonEditUser.Text = "Edit";
            this.toolStripButtonEditUser.Click += new System.EventHandler(this.toolStripButtonEditUser_Click);
            // 
            // toolStripButtonExportToExcel
            // 
            this.toolStripButtonExportToExcel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonExportToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportToExcel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExportToExcel.Image")));
            this.toolStripButtonExportToExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExportToExcel.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.toolStripButtonExportToExcel.Name = "toolStripButtonExportToExcel";
            this.toolStripButtonExportToExcel.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonExportToExcel.Text = "Export To Excel";
            this.toolStripButtonExportToExcel.Click += new System.EventHandler(this.toolStripButtonExportToExcel_Click);
            // 
            // toolStripButtonSaveGridLayout
            // 
            this.toolStripButtonSaveGridLayout.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonSaveGridLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveGridLayout.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveGridLayout.Image")));
            this.toolStripButtonSaveGridLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveGridLayout.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.toolStripButtonSaveGridLayout.Name = "toolStripButtonSaveGridLayout";
            this.toolStripButtonSaveGridLayout.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonSaveGridLayout.Text = "Save Grid Layout";
            this.toolStripButtonSaveGridLayout.Click += new System.EventHandler(this.toolStripButtonSaveGridLayout_Click);
            // 
            // toolStripButtonResetGridLayout
            // 
            this.toolStripButtonResetGridLayout.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonResetGridLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonResetGridLayout.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonResetGridLayout.Image")));
            this.toolStripButtonResetGridLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonResetGridLayout.Name = "toolStripButtonResetGridLayout";
            this.toolStripButtonResetGridLayout.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonResetGridLayout.Text = "Reset Grid Layout";
            this.toolStripButtonResetGridLayout.Click += new System.EventHandler(this.toolStripButtonResetGridLayout_Click);
            // 
            // UsersGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.split1);
            this.Name = "UsersGrid";
            this.Size = new System.Drawing.Size(583, 629);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxTrueOrFalse)).EndInit();
            this.split1.Panel1.ResumeLayout(false);
            this.split1.Panel1.PerformLayout();
            this.split1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.split1)).EndInit();
            this.split1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView view;
        private DevExpress.XtraGrid.Columns.GridColumn columnUserName;
        private DevExpress.XtraGrid.Columns.GridColumn columnFullName;
        private DevExpress.XtraGrid.Columns.GridColumn columnUserID;
        private DevExpress.XtraGrid.Columns.GridColumn columnUserProfileID;
        private DevExpress.XtraGrid.Columns.GridColumn columnPassword;
        private DevExpress.XtraGrid.Columns.GridColumn columnActivated;
        private DevExpress.XtraGrid.Columns.GridColumn columnFirstName;
        private DevExpress.XtraGrid.Columns.GridColumn columnLastName;
        private DevExpress.XtraGrid.Columns.GridColumn columnEmailAdress;
        private DevExpress.XtraGrid.Columns.GridColumn columnWinAut;
        private DevExpress.XtraGrid.Columns.GridColumn columnRights;
        private DevExpress.XtraGrid.Columns.GridColumn columnLastLogin;
        private DevExpress.XtraGrid.Columns.GridColumn columnIsLogged;
        private DevExpress.XtraGrid.Columns.GridColumn columnLanguageID;
        private DevExpress.XtraGrid.Columns.GridColumn columnUserProfileName;
        private DevExpress.XtraGrid.Columns.GridColumn columnLanguageName;
        private System.Windows.Forms.SplitContainer split1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddUser;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditUser;
        private System.Windows.Forms.ImageList imageListGrid;
        private DevExpress.XtraGrid.Columns.GridColumn columnRightsGroupsInfo;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportToExcel;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveGridLayout;
        private System.Windows.Forms.ToolStripButton toolStripButtonResetGridLayout;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxTrueOrFalse;
    }
}
