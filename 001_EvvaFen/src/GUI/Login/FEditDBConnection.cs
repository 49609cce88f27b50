/*
 * Reads the stored connection values once at start-up and turns off the name and password boxes
 * while Windows authentication is checked. On OK it writes the values back: all trimmed except the
 * password. It also writes AppSetting.boolDBChange as UseRegisterConn and resets EditConn. Only
 * then does it rebuild the connection. Callers set AppSetting.boolDBCancel to true before showing
 * the dialog, as FLogin does, because only OK clears it.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace EvvaFen.GUI.Login
{
    /// <summary>
    /// Edits the database connection kept in the registry (HKCU\SOFTWARE\Elravik\EvvaFen\:
    /// ConnServer, ConnDatabase, ConnUseWA, ConnUserName, ConnPassword, UseRegisterConn), which
    /// Program.SetConnectionString reads. OK stores the values, sets the connection and clears
    /// AppSetting.boolDBCancel; closing without OK leaves it set.
    /// </summary>
    public class FEditDBConnection : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labelServer;
        private Label labelDatabase;
        private Label labelUsername;
        private Label labelPassword;
        private TextBox textBoxServer;
        private TextBox textBoxDatabase;
        private TextBox textBoxUsername;
        private TextBox textBoxPassword;
        private CheckBox checkBoxWindowsAuthentication;
        private Button buttonOK;
        private Button buttonClose;

        public FEditDBConnection()
        {
            InitializeComponent();
            SetupForm();
        }

        private void SetupForm()
        {
            // Labels always use the English tags, whatever language the login window has chosen.
            CLoginLang.Tags tags = CLoginLangHandler.GetLangTags(CLoginLang.Lang.English);
            this.Text = CLicense.ProductName;
            this.Font = AppSetting.fontStandard;
            labelServer.Text = tags.DatabaseServer;
            labelDatabase.Text = tags.DatabaseName;
            labelUsername.Text = tags.labelUsername;
            labelPassword.Text = tags.labelPassword;
            buttonOK.Text = tags.ButtonOK;
            buttonClose.Text = tags.ButtonClose;
            checkBoxWindowsAuthentication.Text = AppSetting.resourceManager.GetString("FEditDBConnection_checkBoxWindowsAuthentication");

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Program.strRegkey))
            {
                // OpenSubKey gives null when the key is missing; the boxes then stay empty.
                if (key != null)
                {
                    // Convert.ToString of a missing (null) value yields an empty string.
                    textBoxServer.Text = Convert.ToString(key.GetValue("ConnServer"));
                    textBoxDatabase.Text = Convert.ToString(key.GetValue("ConnDatabase"));
                    // Reads back the "True"/"False" text written on OK; a missing value converts
                    // to false.
                    checkBoxWindowsAuthentication.Checked = Convert.ToBoolean(key.GetValue("ConnUseWA"));
                    textBoxUsername.Text = Convert.ToString(key.GetValue("ConnUserName"));
                    textBoxPassword.Text = Convert.ToString(key.GetValue("ConnPassword"));
                }
            }
            // Called directly because loading an unchecked value raises no CheckedChanged, and the
            // boxes' enabled state must still match the check box.
            checkBoxWindowsAuthentication_CheckedChanged(null, EventArgs.Empty);
        }

        private void checkBoxWindowsAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            textBoxUsername.Enabled = !checkBoxWindowsAuthentication.Checked;
            textBoxPassword.Enabled = !checkBoxWindowsAuthentication.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // CreateSubKey opens the key for writing, or creates it on first use.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Program.strRegkey))
            {
                key.SetValue("ConnServer", textBoxServer.Text.Trim());
                key.SetValue("ConnDatabase", textBoxDatabase.Text.Trim());
                key.SetValue("ConnUseWA", checkBoxWindowsAuthentication.Checked.ToString());
                key.SetValue("ConnUserName", textBoxUsername.Text.Trim());
                // Not trimmed, so leading or trailing spaces in the password are kept.
                key.SetValue("ConnPassword", textBoxPassword.Text);
                key.SetValue("UseRegisterConn", AppSetting.boolDBChange.ToString());
                key.SetValue("EditConn", false.ToString());
            }

            // Runs after the writes because SetConnectionString reads the stored values.
            Program.SetConnectionString();
            // The only place the flag is cleared; closing any other way leaves it true, and
            // FLogin's SetupConnection then gives up.
            AppSetting.boolDBCancel = false;
            Close();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The Esc key also lands here, since this button is the form's CancelButton.
            Close();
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
        /// Tab order runs server, database, Windows box, name, password, OK, Close. The designer
        /// wires the check box and both buttons here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelServer = new System.Windows.Forms.Label();
            this.labelDatabase = new System.Windows.Forms.Label();
            this.labelUsername = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.textBoxDatabase = new System.Windows.Forms.TextBox();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.checkBoxWindowsAuthentication = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelServer
            // 
            this.labelServer.Location = new System.Drawing.Point(15, 18);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(110, 20);
            // 
            // labelDatabase
            // 
            this.labelDatabase.Location = new System.Drawing.Point(15, 48);
            this.labelDatabase.Name = "labelDatabase";
            this.labelDatabase.Size = new System.Drawing.Size(110, 20);
            // 
            // labelUsername
            // 
            this.labelUsername.Location = new System.Drawing.Point(15, 108);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(110, 20);
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(15, 138);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(110, 20);
            // 
            // textBoxServer
            // 
            this.textBoxServer.Location = new System.Drawing.Point(130, 15);
            this.textBoxServer.Name = "textBoxServer";
            this.textBoxServer.Size = new System.Drawing.Size(200, 20);
            this.textBoxServer.TabIndex = 0;
            // 
            // textBoxDatabase
            // 
            this.textBoxDatabase.Location = new System.Drawing.Point(130, 45);
            this.textBoxDatabase.Name = "textBoxDatabase";
            this.textBoxDatabase.Size = new System.Drawing.Size(200, 20);
            this.textBoxDatabase.TabIndex = 1;
            // 
            // checkBoxWindowsAuthentication
            // 
            this.checkBoxWindowsAuthentication.Location = new System.Drawing.Point(130, 75);
            this.checkBoxWindowsAuthentication.Name = "checkBoxWindowsAuthentication";
            this.checkBoxWindowsAuthentication.Size = new System.Drawing.Size(200, 20);
            this.checkBoxWindowsAuthentication.TabIndex = 2;
            this.checkBoxWindowsAuthentication.CheckedChanged += new System.EventHandler(this.checkBoxWindowsAuthentication_CheckedChanged);
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(130, 105);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(200, 20);
            this.textBoxUsername.TabIndex = 3;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(130, 135);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
            this.textBoxPassword.TabIndex = 4;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(174, 172);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 27);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(255, 172);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 27);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // FEditDBConnection
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(350, 215);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxWindowsAuthentication);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.textBoxDatabase);
            this.Controls.Add(this.textBoxServer);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.labelDatabase);
            this.Controls.Add(this.labelServer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::EvvaFen.Properties.Resources.MoneyBag;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FEditDBConnection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
