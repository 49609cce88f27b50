/*
 * Builds two WinForms screens inside a shown Form, drives their editors the way a user would, and
 * reads their private controls by field name through reflection. The SettingsUser test binds a
 * freshly inserted user and checks values flowing from the user to the editors and back. It also
 * covers the Activated and Windows authentication toggles and the ErrorText from validation. The
 * FLoginInfo tests set the static SetInfoType to WrongVersion, switch the language and check the
 * text shown. They restore the static values in finally so later tests see them unchanged.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EvvaFen;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.UserCredentials;
using EvvaFen.GUI.Login;
using EvvaFen.GUI.ManageUsers;
using Xunit;

namespace Tests.DevExpressStubs
{
    /// <summary>
    /// 001's screens built on the replacement editors, layout and rich edit: SettingsUser (LayoutControl rows of
    /// TextEdit/CheckEdit/ComboBoxEdit bound to the user through WinForms Binding, ErrorText, rows hidden by Visibility)
    /// and FLoginInfo (HTML shown in the RichEditControl, language picked in the ImageComboBoxEdit).
    /// </summary>
    public class EditorScreensTests
    {
        /// <summary>
        /// Reads a private instance field by name. A wrong name makes GetField return null and the
        /// call throw NullReferenceException; a wrong type throws InvalidCastException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        [Fact]
        public void SettingsUserWritesEditsIntoTheUserAndShowsValidationErrors()
        {
            TestSession.SignIn();
            string name = TestSession.Unique("editor");
            // The user takes its UserProfileID from the 'user' profile, which the profile combo is
            // later expected to show. It has a fixed encrypted password, Activated on and WinAut
            // off.
            int userID = Convert.ToInt32(TestSession.Scalar(
                "INSERT INTO dbo.Users (UserProfileID, UserName, Password, FirstName, LastName, EmailAdress, Activated, WinAut, IsLogged, LanguageID) OUTPUT inserted.UserID " +
                "SELECT UserProfileID, @Name, 'WF4iTUXtwVUkTfnua0Tkzw==', 'Eva', 'Editor', 'eva@example.com', 1, 0, 0, 1 FROM dbo.UserProfiles WHERE UserProfileName = 'user'",
                "@Name", name));
            // The object the bindings read from and write into; the later assertions read its
            // properties directly.
            CManageUsers.User user = CUserCredentialsHandler.GetUserInfo(userID);

            using (Form form = new Form())
            {
                SettingsUser settings = new SettingsUser { Dock = DockStyle.Fill };
                form.Controls.Add(settings);
                // The form is shown and events are pumped so the bindings exist before the editors
                // are read.
                form.Show();
                settings.RefreshGrid(user);
                settings.EnableGrid(true);
                Application.DoEvents();

                TextEdit userName = Field<TextEdit>(settings, "textEditUserName");
                TextEdit firstName = Field<TextEdit>(settings, "textEditFirstName");
                TextEdit password = Field<TextEdit>(settings, "textEditPassword");
                CheckEdit activated = Field<CheckEdit>(settings, "checkEditActivated");
                CheckEdit winAut = Field<CheckEdit>(settings, "checkEditWinAut");
                ComboBoxEdit profile = Field<ComboBoxEdit>(settings, "comboBoxEditUserProfileName");

                // values shown from the user through the bindings
                Assert.Equal(name, userName.Text);
                Assert.Equal("Eva", firstName.Text);
                Assert.True(activated.Checked);
                Assert.Equal("user", profile.Text);
                Assert.Equal("user", profile.SelectedItem);
                Assert.Equal('*', password.PasswordChar);
                Assert.True(password.Visible);

                // edits written back into the user
                firstName.Text = "Evelina";
                // Each edit is followed by DoEvents before the user's properties are checked.
                activated.Checked = false;
                profile.SelectedIndex = profile.Properties.Items.IndexOf("admin");
                Application.DoEvents();
                Assert.Equal("Evelina", user.FirstName);
                Assert.False(user.Activated);
                Assert.Equal("admin", user.UserProfileName);
                // Picking 'admin' also sets UserProfileID to that profile's ID in the database.
                Assert.Equal(Convert.ToInt32(TestSession.Scalar("SELECT UserProfileID FROM dbo.UserProfiles WHERE UserProfileName = 'admin'")), user.UserProfileID);
                Assert.False(userName.Enabled);   // unticking Activated disables the other fields

                // Windows authentication hides the password row
                activated.Checked = true;
                winAut.Checked = true;
                Application.DoEvents();
                Assert.True(user.WinAut);
                Assert.False(password.Visible);

                // validation messages are shown on the editors and cleared when the value is right
                userName.Text = "  ";
                // WinAut is unticked so the password row is visible again. A whitespace-only name
                // and a two-character password are each expected to fail validation.
                winAut.Checked = false;
                password.Text = "ab";
                Assert.False(settings.ValidateUserInfo());
                Assert.Equal(AppSetting.resourceManager.GetString("SettingsUser_UserNameIsEmpty"), userName.ErrorText);
                Assert.Equal(AppSetting.resourceManager.GetString("SettingsUser_PasswordToShort"), password.ErrorText);
                // Valid values clear ErrorText to an empty string.
                userName.Text = name;
                password.Text = "secret";
                Assert.True(settings.ValidateUserInfo());
                Assert.Equal("", userName.ErrorText);
                Assert.Equal("", password.ErrorText);
            }
        }

        [Fact]
        public void LoginInfoShowsTheHtmlAsTextInThePickedLanguage()
        {
            AppSetting.strConnectionString = TestSession.ConnectionString;
            // SetInfoType is static, so it is saved here and put back in finally.
            FLoginInfo.InfoType savedType = FLoginInfo.SetInfoType;
            FLoginInfo.SetInfoType = FLoginInfo.InfoType.WrongVersion;
            try
            {
            using (FLoginInfo info = new FLoginInfo())
            {
                info.Show();
                Application.DoEvents();
                // The rich edit control is read through a RichTextBox reference, whose Text is
                // checked to be plain text with no tags or style.
                RichTextBox text = Field<DevExpress.XtraRichEdit.RichEditControl>(info, "richEditControlInfo");
                ImageComboBoxEdit language = Field<ImageComboBoxEdit>(info, "imageComboBoxEditLang");

                string english = CLoginLangHandler.GetLangTags(CLoginLang.Lang.English).WrongVerions_DifferentVersions;
                string swedish = CLoginLangHandler.GetLangTags(CLoginLang.Lang.Swedish).WrongVerions_DifferentVersions;
                // Index 0 shows the English text and index 1 the Swedish, and EditValue at index 1
                // is 1.
                language.SelectedIndex = 0;
                Application.DoEvents();
                Assert.StartsWith(english, text.Text);
                Assert.Contains(CLoginLangHandler.GetLangTags(CLoginLang.Lang.English).DatabaseName + ": EvvaFen2", text.Text);
                Assert.DoesNotContain("<", text.Text);
                Assert.DoesNotContain("font-size", text.Text);

                language.SelectedIndex = 1;
                Application.DoEvents();
                Assert.Equal(1, language.EditValue);
                Assert.StartsWith(swedish, text.Text);
                Assert.DoesNotContain(english, text.Text);   // the old text is replaced, not appended to
            }
            }
            finally { FLoginInfo.SetInfoType = savedType; }
        }

        [Fact]
        public void LoginInfoNamesTheDatabaseOfAServerAndDatabaseConnectionStringAndNotItsPassword()
        {
            // Renaming the keys to Server and Database checks that the database name is still
            // found under that spelling of the connection string.
            AppSetting.strConnectionString = TestSession.ConnectionString.Replace("Data Source", "Server").Replace("Initial Catalog", "Database");
            FLoginInfo.InfoType savedType = FLoginInfo.SetInfoType;
            FLoginInfo.SetInfoType = FLoginInfo.InfoType.WrongVersion;
            try
            {
            using (FLoginInfo info = new FLoginInfo())
            {
                info.Show();
                Field<ImageComboBoxEdit>(info, "imageComboBoxEditLang").SelectedIndex = 0;
                Application.DoEvents();
                string text = Field<DevExpress.XtraRichEdit.RichEditControl>(info, "richEditControlInfo").Text;
                Assert.Contains(CLoginLangHandler.GetLangTags(CLoginLang.Lang.English).DatabaseName + ": EvvaFen2", text);
                Assert.DoesNotContain("Password", text);
            }
            }
            finally { FLoginInfo.SetInfoType = savedType; AppSetting.strConnectionString = TestSession.ConnectionString; }
        }
    }
}
