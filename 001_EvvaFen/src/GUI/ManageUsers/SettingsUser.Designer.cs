using DevExpress.XtraEditors;

namespace EvvaFen.GUI.ManageUsers
{
    partial class SettingsUser
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            layoutControlSettings = new DevExpress.XtraLayout.LayoutControl();
            checkEditActivated = new DevExpress.XtraEditors.CheckEdit();
            checkEditWinAut = new DevExpress.XtraEditors.CheckEdit();
            comboBoxEditUserProfileName = new DevExpress.XtraEditors.ComboBoxEdit();
            comboBoxEditLanguageName = new DevExpress.XtraEditors.ComboBoxEdit();
            textEditUserName = new DevExpress.XtraEditors.TextEdit();
            textEditPassword = new DevExpress.XtraEditors.TextEdit();
            textEditFirstName = new DevExpress.XtraEditors.TextEdit();
            textEditLastName = new DevExpress.XtraEditors.TextEdit();
            textEditEmailAdress = new DevExpress.XtraEditors.TextEdit();
            textEditLastLogin = new DevExpress.XtraEditors.TextEdit();
            textEditIsLogged = new DevExpress.XtraEditors.TextEdit();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItemActivated = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemUserName = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemLastName = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemLastLogin = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemIsLogged = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemLanguageName = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemWinAut = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemUserProfileName = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemEmailAdress = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemPassword = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemFirstName = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)layoutControlSettings).BeginInit();
            layoutControlSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checkEditActivated.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditWinAut.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxEditUserProfileName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxEditLanguageName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditUserName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditPassword.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditFirstName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditLastName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditEmailAdress.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditLastLogin.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditIsLogged.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemActivated).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemUserName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemLastName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemLastLogin).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemIsLogged).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemLanguageName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemWinAut).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemUserProfileName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemEmailAdress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemPassword).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemFirstName).BeginInit();
            SuspendLayout();
            // 
            // layoutControlSettings
            // 
            layoutControlSettings.Controls.Add(checkEditActivated);
            layoutControlSettings.Controls.Add(checkEditWinAut);
            layoutControlSettings.Controls.Add(comboBoxEditUserProfileName);
            layoutControlSettings.Controls.Add(comboBoxEditLanguageName);
            layoutControlSettings.Controls.Add(textEditUserName);
            layoutControlSettings.Controls.Add(textEditPassword);
            layoutControlSettings.Controls.Add(textEditFirstName);
            layoutControlSettings.Controls.Add(textEditLastName);
            layoutControlSettings.Controls.Add(textEditEmailAdress);
            layoutControlSettings.Controls.Add(textEditLastLogin);
            layoutControlSettings.Controls.Add(textEditIsLogged);
            layoutControlSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControlSettings.Location = new System.Drawing.Point(0, 0);
            layoutControlSettings.Name = "layoutControlSettings";
            layoutControlSettings.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(724, 281, 946, 719);
            layoutControlSettings.Root = Root;
            layoutControlSettings.Size = new System.Drawing.Size(463, 387);
            layoutControlSettings.TabIndex = 0;
            layoutControlSettings.Text = "layoutControlSettings";
            // 
            // checkEditActivated
            // 
            checkEditActivated.Location = new System.Drawing.Point(12, 12);
            checkEditActivated.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            checkEditActivated.Name = "checkEditActivated";
            checkEditActivated.Properties.Caption = "Activated";
            checkEditActivated.Size = new System.Drawing.Size(439, 20);
            checkEditActivated.StyleController = layoutControlSettings;
            checkEditActivated.TabIndex = 4;
            checkEditActivated.CheckedChanged += checkEditActivated_CheckedChanged;
            // 
            // checkEditWinAut
            // 
            checkEditWinAut.Location = new System.Drawing.Point(12, 36);
            checkEditWinAut.Name = "checkEditWinAut";
            checkEditWinAut.Properties.Caption = "WinAut";
            checkEditWinAut.Size = new System.Drawing.Size(439, 20);
            checkEditWinAut.StyleController = layoutControlSettings;
            checkEditWinAut.TabIndex = 5;
            checkEditWinAut.CheckedChanged += checkEditWinAut_CheckedChanged;
            // 
            // comboBoxEditUserProfileName
            // 
            comboBoxEditUserProfileName.Location = new System.Drawing.Point(72, 60);
            comboBoxEditUserProfileName.Name = "comboBoxEditUserProfileName";
            comboBoxEditUserProfileName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            comboBoxEditUserProfileName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxEditUserProfileName.Size = new System.Drawing.Size(379, 20);
            comboBoxEditUserProfileName.StyleController = layoutControlSettings;
            comboBoxEditUserProfileName.TabIndex = 6;
            comboBoxEditUserProfileName.SelectedIndexChanged += comboBoxEditUserProfileName_SelectedIndexChanged;
            comboBoxEditUserProfileName.DrawItem += comboBoxEditUserProfileName_DrawItem;
            // 
            // comboBoxEditLanguageName
            // 
            comboBoxEditLanguageName.Location = new System.Drawing.Point(72, 84);
            comboBoxEditLanguageName.Name = "comboBoxEditLanguageName";
            comboBoxEditLanguageName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            comboBoxEditLanguageName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxEditLanguageName.Size = new System.Drawing.Size(379, 20);
            comboBoxEditLanguageName.StyleController = layoutControlSettings;
            comboBoxEditLanguageName.TabIndex = 7;
            comboBoxEditLanguageName.SelectedIndexChanged += comboBoxEditLanguageName_SelectedIndexChanged;
            comboBoxEditLanguageName.DrawItem += comboBoxEditLanguageName_DrawItem;
            // 
            // textEditUserName
            // 
            textEditUserName.Location = new System.Drawing.Point(72, 108);
            textEditUserName.Name = "textEditUserName";
            textEditUserName.Properties.MaxLength = 50;
            textEditUserName.Size = new System.Drawing.Size(379, 20);
            textEditUserName.StyleController = layoutControlSettings;
            textEditUserName.TabIndex = 8;
            // 
            // textEditPassword
            // 
            textEditPassword.Location = new System.Drawing.Point(72, 132);
            textEditPassword.Name = "textEditPassword";
            textEditPassword.Properties.MaxLength = 50;
            textEditPassword.Properties.PasswordChar = '*';
            textEditPassword.Size = new System.Drawing.Size(379, 20);
            textEditPassword.StyleController = layoutControlSettings;
            textEditPassword.TabIndex = 9;
            // 
            // textEditFirstName
            // 
            textEditFirstName.Location = new System.Drawing.Point(72, 156);
            textEditFirstName.Name = "textEditFirstName";
            textEditFirstName.Properties.MaxLength = 50;
            textEditFirstName.Size = new System.Drawing.Size(379, 20);
            textEditFirstName.StyleController = layoutControlSettings;
            textEditFirstName.TabIndex = 10;
            // 
            // textEditLastName
            // 
            textEditLastName.Location = new System.Drawing.Point(72, 180);
            textEditLastName.Name = "textEditLastName";
            textEditLastName.Properties.MaxLength = 50;
            textEditLastName.Size = new System.Drawing.Size(379, 20);
            textEditLastName.StyleController = layoutControlSettings;
            textEditLastName.TabIndex = 11;
            // 
            // textEditEmailAdress
            // 
            textEditEmailAdress.Location = new System.Drawing.Point(72, 204);
            textEditEmailAdress.Name = "textEditEmailAdress";
            textEditEmailAdress.Properties.MaxLength = 256;
            textEditEmailAdress.Size = new System.Drawing.Size(379, 20);
            textEditEmailAdress.StyleController = layoutControlSettings;
            textEditEmailAdress.TabIndex = 12;
            // 
            // textEditLastLogin
            // 
            textEditLastLogin.Location = new System.Drawing.Point(72, 228);
            textEditLastLogin.Name = "textEditLastLogin";
            textEditLastLogin.Properties.ReadOnly = true;
            textEditLastLogin.Size = new System.Drawing.Size(379, 20);
            textEditLastLogin.StyleController = layoutControlSettings;
            textEditLastLogin.TabIndex = 13;
            // 
            // textEditIsLogged
            // 
            textEditIsLogged.Location = new System.Drawing.Point(72, 252);
            textEditIsLogged.Name = "textEditIsLogged";
            textEditIsLogged.Properties.ReadOnly = true;
            textEditIsLogged.Size = new System.Drawing.Size(379, 20);
            textEditIsLogged.StyleController = layoutControlSettings;
            textEditIsLogged.TabIndex = 14;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItemActivated, layoutControlItemUserName, layoutControlItemLastName, layoutControlItemLastLogin, layoutControlItemIsLogged, layoutControlItemLanguageName, layoutControlItemWinAut, layoutControlItemUserProfileName, layoutControlItemEmailAdress, layoutControlItemPassword, layoutControlItemFirstName });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(463, 387);
            Root.TextVisible = false;
            // 
            // layoutControlItemActivated
            // 
            layoutControlItemActivated.Control = checkEditActivated;
            layoutControlItemActivated.Location = new System.Drawing.Point(0, 0);
            layoutControlItemActivated.Name = "layoutControlItemActivated";
            layoutControlItemActivated.Size = new System.Drawing.Size(443, 24);
            layoutControlItemActivated.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItemActivated.TextVisible = false;
            // 
            // layoutControlItemUserName
            // 
            layoutControlItemUserName.Control = textEditUserName;
            layoutControlItemUserName.Location = new System.Drawing.Point(0, 96);
            layoutControlItemUserName.Name = "layoutControlItemUserName";
            layoutControlItemUserName.Size = new System.Drawing.Size(443, 24);
            layoutControlItemUserName.Text = "UserName";
            layoutControlItemUserName.TextSize = new System.Drawing.Size(57, 13);
            //
            // layoutControlItemLastName
            // 
            layoutControlItemLastName.Control = textEditLastName;
            layoutControlItemLastName.Location = new System.Drawing.Point(0, 168);
            layoutControlItemLastName.Name = "layoutControlItemLastName";
            layoutControlItemLastName.Size = new System.Drawing.Size(443, 24);
            layoutControlItemLastName.Text = "LastName";
            layoutControlItemLastName.TextSize = new System.Drawing.Size(57, 13);
            //
            // layoutControlItemLastLogin
            // 
            layoutControlItemLastLogin.Control = textEditLastLogin;
            layoutControlItemLastLogin.Location = new System.Drawing.Point(0, 216);
            layoutControlItemLastLogin.Name = "layoutControlItemLastLogin";
            layoutControlItemLastLogin.Size = new System.Drawing.Size(443, 24);
            layoutControlItemLastLogin.Text = "LastLogin";
            layoutControlItemLastLogin.TextSize = new System.Drawing.Size(57, 13);
            //
            // layoutControlItemIsLogged
            // 
            layoutControlItemIsLogged.Control = textEditIsLogged;
            layoutControlItemIsLogged.Location = new System.Drawing.Point(0, 240);
            layoutControlItemIsLogged.Name = "layoutControlItemIsLogged";
            layoutControlItemIsLogged.Size = new System.Drawing.Size(443, 127);
            layoutControlItemIsLogged.Text = "IsLogged";
            layoutControlItemIsLogged.TextSize = new System.Drawing.Size(57, 13);
            //
            // layoutControlItemLanguageName
            // 
            layoutControlItemLanguageName.Control = comboBoxEditLanguageName;
            layoutControlItemLanguageName.Location = new System.Drawing.Point(0, 72);
            layoutControlItemLanguageName.Name = "layoutControlItemLanguageName";
            layoutControlItemLanguageName.Size = new System.Drawing.Size(443, 24);
            layoutControlItemLanguageName.Text = "Language";
            layoutControlItemLanguageName.TextSize = new System.Drawing.Size(57, 13);
            // 
            // layoutControlItemWinAut
            // 
            layoutControlItemWinAut.Control = checkEditWinAut;
            layoutControlItemWinAut.Location = new System.Drawing.Point(0, 24);
            layoutControlItemWinAut.Name = "layoutControlItemWinAut";
            layoutControlItemWinAut.Size = new System.Drawing.Size(443, 24);
            layoutControlItemWinAut.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItemWinAut.TextVisible = false;
            //
            // layoutControlItemUserProfileName
            // 
            layoutControlItemUserProfileName.Control = comboBoxEditUserProfileName;
            layoutControlItemUserProfileName.Location = new System.Drawing.Point(0, 48);
            layoutControlItemUserProfileName.Name = "layoutControlItemUserProfileName";
            layoutControlItemUserProfileName.Size = new System.Drawing.Size(443, 24);
            layoutControlItemUserProfileName.Text = "Profile";
            layoutControlItemUserProfileName.TextSize = new System.Drawing.Size(57, 13);
            //
            // layoutControlItemEmailAdress
            // 
            layoutControlItemEmailAdress.Control = textEditEmailAdress;
            layoutControlItemEmailAdress.Location = new System.Drawing.Point(0, 192);
            layoutControlItemEmailAdress.Name = "layoutControlItemEmailAdress";
            layoutControlItemEmailAdress.Size = new System.Drawing.Size(443, 24); ;
            layoutControlItemEmailAdress.Text = "EmailAdress";
            layoutControlItemEmailAdress.TextSize = new System.Drawing.Size(57, 13);
            // 
            // layoutControlItemPassword
            // 
            layoutControlItemPassword.Control = textEditPassword;
            layoutControlItemPassword.Location = new System.Drawing.Point(0, 120);
            layoutControlItemPassword.Name = "layoutControlItemPassword";
            layoutControlItemPassword.Size = new System.Drawing.Size(443, 24);
            layoutControlItemPassword.Text = "Password";
            layoutControlItemPassword.TextSize = new System.Drawing.Size(57, 13);
            //
            // layoutControlItemFirstName
            // 
            layoutControlItemFirstName.Control = textEditFirstName;
            layoutControlItemFirstName.Location = new System.Drawing.Point(0, 144);
            layoutControlItemFirstName.Name = "layoutControlItemFirstName";
            layoutControlItemFirstName.Size = new System.Drawing.Size(443, 24);
            layoutControlItemFirstName.Text = "FirstName";
            layoutControlItemFirstName.TextSize = new System.Drawing.Size(57, 13);
            // 
            // SettingsUser
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControlSettings);
            Name = "SettingsUser";
            Size = new System.Drawing.Size(463, 387);
            ((System.ComponentModel.ISupportInitialize)layoutControlSettings).EndInit();
            layoutControlSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checkEditActivated.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditWinAut.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxEditUserProfileName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxEditLanguageName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditUserName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditPassword.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditFirstName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditLastName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditEmailAdress.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditLastLogin.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditIsLogged.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemActivated).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemUserName).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemLastName).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemLastLogin).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemIsLogged).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemLanguageName).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemWinAut).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemUserProfileName).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemEmailAdress).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemPassword).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemFirstName).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControlSettings;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.CheckEdit checkEditActivated;
        private DevExpress.XtraEditors.CheckEdit checkEditWinAut;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemActivated;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemWinAut;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditUserProfileName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemUserProfileName;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLanguageName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLanguageName;
        private DevExpress.XtraEditors.TextEdit textEditUserName;
        private DevExpress.XtraEditors.TextEdit textEditPassword;
        private DevExpress.XtraEditors.TextEdit textEditFirstName;
        private DevExpress.XtraEditors.TextEdit textEditLastName;
        private DevExpress.XtraEditors.TextEdit textEditEmailAdress;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemUserName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemPassword;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLastName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemFirstName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemEmailAdress;
        private DevExpress.XtraEditors.TextEdit textEditLastLogin;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLastLogin;
        private DevExpress.XtraEditors.TextEdit textEditIsLogged;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemIsLogged;
    }
}
