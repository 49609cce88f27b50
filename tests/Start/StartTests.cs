/*
 * Drives the login window and the main window in-process, with message boxes answered by a
 * MessageBoxWatcher. LoginTexts writes the test connection into the registry key the program
 * reads. It runs Login and then always deletes that key again. Login opens FLogin, types the name
 * and password, and clicks the button. It asserts that no main window opened, and returns the
 * texts of the boxes that were shown, joined with newlines. The main-window test seeds an entity,
 * a group and two open transactions, then reads the tree node text.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using EvvaFen;
using EvvaFen.GUI.Login;
using Microsoft.Win32;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// The start: the login window's checks (it refuses a wrong or empty password and stops at
    /// the missing licence of the seeded database) and the main window behind it.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Starts the login as the program does, with the test database stored in the registry as
        /// FEditDBConnection stores a connection (the test host has no EvvaFen.exe.config).
        /// </summary>
        private static string LoginTexts(string userName, string password, Func<string, DialogResult> answer = null)
        {
            // The builder splits the test connection string into the server, database, user and
            // password values stored below.
            SqlConnectionStringBuilder connection = new SqlConnectionStringBuilder(TestSession.ConnectionString);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Program.strRegkey))
            {
                key.SetValue("UseRegisterConn", "True");
                key.SetValue("ConnServer", connection.DataSource);
                key.SetValue("ConnDatabase", connection.InitialCatalog);
                key.SetValue("ConnUseWA", "False");
                key.SetValue("ConnUserName", connection.UserID);
                key.SetValue("ConnPassword", connection.Password);
            }

            // The finally block removes the key even when an assertion fails, so a later test
            // never inherits it.
            try
            {
                return Login(userName, password, answer);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(Program.strRegkey);
            }
        }

        private static string Login(string userName, string password, Func<string, DialogResult> answer)
        {
            using (FLogin login = new FLogin())
            using (MessageBoxWatcher boxes = new MessageBoxWatcher(answer))
            {
                login.Show();
                // Pumping messages once after Show lets the form finish loading before its boxes
                // are filled.
                Application.DoEvents();
                login.Controls["textBoxUsername"].Text = userName;
                login.Controls["textBoxPassword"].Text = password;
                ((Button)login.Controls["buttonLogin"]).PerformClick();
                Application.DoEvents();
                // None of these logins may reach the main window, whatever message they end with.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FMain);
                return string.Join("\n", boxes.Texts);
            }
        }

        [Fact]
        public void LoginRefusesAWrongAndAnEmptyPassword()
        {
            CLoginLang.Tags tags = CLoginLangHandler.GetLangTags(CLoginLang.Lang.English);

            // A name that does not exist gets the same text as a wrong password.
            Assert.Equal(tags.WrongPasswordOrUserNameInfo, LoginTexts("sysadmin", "wrong"));
            Assert.Equal(tags.PasswordMissing, LoginTexts("sysadmin", ""));
            Assert.Equal(tags.WrongPasswordOrUserNameInfo, LoginTexts("nobody", "sysadmin"));
        }

        [Fact]
        public void LoginWithoutALicenceDoesNotOpenTheMainWindow()
        {
            // Every Yes/No question on the way is answered Yes, so the login goes as far as it can
            // before the licence check.
            string texts = LoginTexts("sysadmin", "sysadmin", text => DialogResult.Yes);

            // EndsWith allows earlier boxes in the joined text, as long as the licence message is
            // the last one.
            Assert.EndsWith(AppSetting.resourceManager.GetString("FLogin_MB_Text_LicenseMissing"), texts);
            Assert.Equal(0, AppSetting.intUserID);
        }

        [Fact]
        public void MainWindowShowsTheEntitiesAndReconGroupsWithTheirOpenCounts()
        {
            TestSession.SignIn();
            // A unique entity name lets the node lookup find only the node this run created.
            string entity = TestSession.Unique("Entity");
            int group = TestSession.NewReconGroup(TestSession.NewEntity(entity), "Bank 1930");
            int account = TestSession.NewAccount(group, "1930", 2);
            int update = TestSession.NewUpdate();
            TestSession.NewTransaction(account, update, DateTime.Today, 100m, "open");
            // Both transactions are open, so the group label shows the count (2), not the sum of
            // 100 and -40.
            TestSession.NewTransaction(account, update, DateTime.Today, -40m, "open");

            using (FMain main = new FMain())
            {
                // Find searches all child controls, since the tree sits inside containers on the
                // form.
                TreeView tree = main.Controls.Find("treeViewAccounts", true).OfType<TreeView>().Single();
                TreeNode entityNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == entity);

                Assert.Equal(new[] { "Bank 1930 (2)" }, entityNode.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }
    }
}
