/*
 * Runs the start of a session. SetupForm picks a language, and the combo box's change handler
 * loads the text tags the rest of the window uses. When the window is shown, it gets a working
 * connection, checks the database version, reads settings and starts the audit log. Only after
 * that does it set _connected, which gates the login button. A login finds the active user and
 * checks the password or Windows identity. It records the login and checks the licence, undoing
 * the login record if the licence check fails. It then loads the user's credentials and history
 * and opens FMain. When FMain closes, its handler saves history, logs the user off and closes this
 * window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.BusinessLogic.Settings;
using EvvaFen.BusinessLogic.UserCredentials;
using MiteVio;

namespace EvvaFen.GUI.Login
{
    /// <summary>
    /// The login window: it sets up the database connection (offering FEditDBConnection when it
    /// fails), checks the database version, reads the settings, checks the user, loads the
    /// licence and opens the main window. It stays hidden behind the main window and ends the
    /// program when the main window closes.
    /// </summary>
    public class FLogin : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labelUsername;
        private Label labelPassword;
        private TextBox textBoxUsername;
        private TextBox textBoxPassword;
        private Button buttonLogin;
        private Button buttonInfo;
        private ComboBox comboBoxLang;

        /// <summary>
        /// Filled by comboBoxLang_SelectedIndexChanged; SetupForm always sets an index, so the tags
        /// exist before the Shown handler uses them.
        /// </summary>
        private CLoginLang.Tags _tags;
        /// <summary>
        /// Stays false until FLogin_Shown succeeds; login clicks before then are ignored.
        /// </summary>
        private bool _connected;

        public FLogin()
        {
            InitializeComponent();
            SetupForm();
        }

        private void SetupForm()
        {
            this.Text = CLicense.ProductName;
            this.Font = AppSetting.fontStandard;
            this.BackColor = AppSetting.colorBackground;
            // Prefilled with the Windows account name, which is what Windows-authenticated users
            // sign in with.
            textBoxUsername.Text = Environment.UserName;

            // Same choice of language as FLoginInfo: Swedish and Norwegian Windows get their own
            // texts, everything else English.
            string culture = System.Globalization.CultureInfo.CurrentCulture.Name;
            // The indices 0, 1 and 2 match the items "en", "sv" and "no" and are cast straight to
            // CLoginLang.Lang.
            if (culture == "sv-SE" || culture == "sv-FI" || culture == "sv-AX")
            {
                comboBoxLang.SelectedIndex = 1;
            }
            else if (culture == "nb-NO" || culture == "nb-SJ" || culture == "nn-NO")
            {
                comboBoxLang.SelectedIndex = 2;
            }
            else
            {
                comboBoxLang.SelectedIndex = 0;
            }
        }

        private void comboBoxLang_SelectedIndexChanged(object sender, EventArgs e)
        {
            _tags = CLoginLangHandler.GetLangTags((CLoginLang.Lang)comboBoxLang.SelectedIndex);
            labelUsername.Text = _tags.labelUsername;
            labelPassword.Text = _tags.labelPassword;
            buttonLogin.Text = _tags.Login;
        }

        private void FLogin_Shown(object sender, EventArgs e)
        {
            // Without a connection or with the wrong version, the window closes before any user
            // can sign in.
            if (!SetupConnection())
            {
                Close();
                return;
            }

            if (!CLoginHandler.IsCorrectDatabaseVersion())
            {
                FLoginInfo.SetInfoType = FLoginInfo.InfoType.WrongVersion;
                new FLoginInfo().ShowDialog(this);
                Close();
                return;
            }

            // Runs after SetupConnection, so the connection string passed to the audit log is the
            // working one.
            CSettingsHandler.ReadSettings();
            // Read at event time, so LoginFailed entries carry the typed name and later entries
            // the signed-in user.
            AuditLog.Initialize(
                AppSetting.strConnectionString,
                (ev) => AppSetting.userCredentials?.UserInfo.UserID,
                () => AppSetting.userCredentials?.UserInfo.UserName ?? textBoxUsername.Text.Trim(),
                () => AppSetting.userCredentials?.UserInfo.UserProfileName);
            _connected = true;
            // The password gets focus because the name is already filled in.
            textBoxPassword.Focus();
        }

        /// <summary>
        /// The connection as Program.HandlePKConnection builds it. When it cannot be opened, the
        /// user may store another one in the registry through FEditDBConnection.
        /// </summary>
        private bool SetupConnection()
        {
            Program.SetConnectionString();
            // Each pass re-tests the connection after an edit. The loop ends on success, on "No",
            // or when the edit dialog closes without OK.
            while (!Program.IsSQLConnectionAvailable())
            {
                if (MessageBox.Show(this, _tags.ConnectionErrorConfigInfo + "\r\n\r\n" + _tags.ConnectionErrorWindowsRegistryInfo, CLicense.ProductName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                {
                    return false;
                }

                // Makes a confirmed edit store UseRegisterConn as True.
                AppSetting.boolDBChange = true;
                // Preset to cancelled; only FEditDBConnection's OK clears it.
                AppSetting.boolDBCancel = true;
                new FEditDBConnection().ShowDialog(this);
                if (AppSetting.boolDBCancel)
                {
                    return false;
                }
            }

            return true;
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            string userName = textBoxUsername.Text.Trim();
            // Matches the name case-insensitively among active users; if two match, the first one
            // wins.
            CLogin.ActiveUser user = CLoginHandler.GetActiveUsers().FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));

            // A Windows-authenticated user is known by the Windows name and needs no password.
            bool windowsUser = user != null && user.WinAut && string.Equals(user.UserName, Environment.UserName, StringComparison.OrdinalIgnoreCase);
            // Only non-Windows users must type both a name and a password.
            if (!windowsUser && (userName == "" || textBoxPassword.Text == ""))
            {
                MessageBox.Show(this, _tags.PasswordMissing, _tags.Login, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Rejects an unknown name, a Windows-authenticated user signed into another Windows
            // account, and a password that differs from the decrypted stored one, all with one
            // message. Example: a WinAut user typed while Windows runs as someone else gives
            // windowsUser false and WinAut true, so a typed password cannot help.
            if (user == null || (!windowsUser && (user.WinAut || CEncrypt.Decrypt(user.Password, AppSetting.strPassWordKey) != textBoxPassword.Text)))
            {
                // AppSetting.userCredentials is only set further down, so the audit entry takes
                // its name from the typed text.
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.LoginFailed, new { UserName = userName });
                MessageBox.Show(this, _tags.WrongPasswordOrUserNameInfo, _tags.Login, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxPassword.Text = "";
                return;
            }

            // A user already marked as logged in may go on after confirming; "No" leaves the
            // window open.
            if (user.IsLogged == true && MessageBox.Show(this, _tags.UserAlredyLoggedIn, _tags.Login, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // The login is recorded before the licence check, so a failed check below logs the
            // user out again and resets the user ID.
            CLoginHandler.InsertUserLoginDate(user.UserID);
            AppSetting.intUserID = user.UserID;

            if (!CheckLicense(user))
            {
                CUserHandler.Instance.LogoutUser(user.UserID);
                AppSetting.intUserID = 0;
                return;
            }

            // Credentials are loaded only after the licence passes, so audit entries from here on
            // carry the user's ID and profile.
            AppSetting.userCredentials = CUserCredentialsHandler.GetUserCredentials(user.UserID);
            AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.LoginOk, new { UserName = user.UserName });
            CUser.LoadUserHistory(user.UserID);

            FMain main = new FMain();
            // Reads AppSetting.intUserID when the window closes, not the user captured here.
            main.FormClosed += (s, a) =>
            {
                CUser.SaveUserHistory(AppSetting.intUserID);
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.LogOff, new { UserName = user.UserName });
                CUserHandler.Instance.LogoutUser(AppSetting.intUserID);
                Close();
            };
            // Hidden rather than closed, because closing this window is left to FMain's FormClosed
            // handler.
            Hide();
            main.Show();
        }

        /// <summary>
        /// Without a valid, unexpired licence the user is told so and the main window stays shut.
        /// A licence for Windows authentication only refuses other users.
        /// </summary>
        private bool CheckLicense(CLogin.ActiveUser user)
        {
            if (!CLicense.LoadLicense())
            {
                MessageBox.Show(this, AppSetting.resourceManager.GetString("FLogin_MB_Text_LicenseMissing"), CLicense.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            // A negative result from CheckEndDate counts as expired, and the message shows the end
            // date.
            if (CLicense.CheckEndDate(AppSetting.dateLicenseEndDate) < 0)
            {
                MessageBox.Show(this, AppSetting.resourceManager.GetString("FLogin_MB_Text_LicenseExpired") + " " + AppSetting.dateLicenseEndDate.ToShortDateString(), CLicense.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            // A Windows-authentication-only licence refuses users without WinAut even when their
            // password was right.
            if (AppSetting.boolLicenceOnlyWindowsAuthentication && !user.WinAut)
            {
                MessageBox.Show(this, AppSetting.resourceManager.GetString("FLogin_MB_Text_LicenseOnlyWindowsAuthentication"), CLicense.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            return true;
        }

        private void buttonInfo_Click(object sender, EventArgs e)
        {
            // SetInfoType is static and is read by the FLoginInfo constructed next, so it is set
            // first.
            FLoginInfo.SetInfoType = FLoginInfo.InfoType.Info;
            new FLoginInfo().ShowDialog(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Wires FLogin_Shown here, and the combo box items come in the same en, sv, no order as
        /// the CLoginLang.Lang values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelUsername = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonLogin = new System.Windows.Forms.Button();
            this.buttonInfo = new System.Windows.Forms.Button();
            this.comboBoxLang = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // labelUsername
            // 
            this.labelUsername.Location = new System.Drawing.Point(20, 48);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(100, 20);
            this.labelUsername.TabIndex = 0;
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(20, 80);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(100, 20);
            this.labelPassword.TabIndex = 2;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(126, 45);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(180, 20);
            this.textBoxUsername.TabIndex = 1;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(126, 77);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(180, 20);
            this.textBoxPassword.TabIndex = 3;
            // 
            // buttonLogin
            // 
            this.buttonLogin.Location = new System.Drawing.Point(206, 115);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new System.Drawing.Size(100, 27);
            this.buttonLogin.TabIndex = 4;
            this.buttonLogin.UseVisualStyleBackColor = true;
            this.buttonLogin.Click += new System.EventHandler(this.buttonLogin_Click);
            // 
            // buttonInfo
            // 
            this.buttonInfo.Location = new System.Drawing.Point(20, 115);
            this.buttonInfo.Name = "buttonInfo";
            this.buttonInfo.Size = new System.Drawing.Size(27, 27);
            this.buttonInfo.TabIndex = 5;
            this.buttonInfo.Text = "?";
            this.buttonInfo.UseVisualStyleBackColor = true;
            this.buttonInfo.Click += new System.EventHandler(this.buttonInfo_Click);
            // 
            // comboBoxLang
            // 
            this.comboBoxLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLang.Items.AddRange(new object[] { "en", "sv", "no" });
            this.comboBoxLang.Location = new System.Drawing.Point(256, 10);
            this.comboBoxLang.Name = "comboBoxLang";
            this.comboBoxLang.Size = new System.Drawing.Size(50, 21);
            this.comboBoxLang.TabIndex = 6;
            this.comboBoxLang.SelectedIndexChanged += new System.EventHandler(this.comboBoxLang_SelectedIndexChanged);
            // 
            // FLogin
            // 
            this.AcceptButton = this.buttonLogin;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 160);
            this.Controls.Add(this.comboBoxLang);
            this.Controls.Add(this.buttonInfo);
            this.Controls.Add(this.buttonLogin);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUsername);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::EvvaFen.Properties.Resources.MoneyBag;
            this.MaximizeBox = false;
            this.Name = "FLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Shown += new System.EventHandler(this.FLogin_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
