/*
 * Tests user management through CManageUsersHandler and, in places, the FManageUsers screen,
 * reading the results back through the login, the credentials and the audit log. NewUser and
 * Rights build the two inputs that AddUser and UpdateUser take. The first is a user filled in from
 * the default settings. The second is the rights DataTable a ReconGroupTreeList produces with the
 * chosen recon groups ticked. The tests cover password storage, recon-group rights, edits and
 * deactivation, switching profiles on screen, and audit entries.
 */
using System.Windows.Forms;
using System;
using System.Data;
using System.Linq;
using EvvaFen;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.UserCredentials;
using EvvaFen.GUI.ManageUsers;
using EvvaFen.GUI.ReconGroupSelector;
using Xunit;

namespace Tests.Users
{
    /// <summary>
    /// Users created and edited through CManageUsersHandler, as FManageUsers saves them, and read
    /// back as the login and the rest of the program read them.
    /// </summary>
    public class UserAccountTests
    {
        internal static CManageUsers.User NewUser(string password = "Pa55word!")
        {
            // Starts from the handler's defaults, then sets a unique user name, password login
            // (WinAut false), the password and the name and contact fields.
            CManageUsers.User user = CManageUsersHandler.SetupNewUserDefaultSettings();
            user.UserName = TestSession.Unique("user");
            user.WinAut = false;
            user.Password = password;
            user.FirstName = "Anna";
            user.LastName = "Berg";
            user.EmailAdress = "anna@example.com";
            return user;
        }

        /// <summary>The rights tree as FManageUsers hands it to the handler, with the given recon groups checked.</summary>
        internal static DataTable Rights(params int[] checkedReconGroupIDs)
        {
            // The tree is placed on a shown form so it is created and can load; the host is
            // disposed once the table has been taken.
            ReconGroupTreeList tree = new ReconGroupTreeList(2);
            System.Windows.Forms.Form host = new System.Windows.Forms.Form();
            host.Controls.Add(tree);
            host.Show();
            tree.RefreshTreeView(true, false, false, false, true);
            // Walks the entity nodes and the recon-group nodes under them, ticking each group
            // whose ReconGroupID was passed. With no IDs passed, nothing is ticked.
            foreach (var entityNode in tree.GetReconGroupTree().Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>())
            {
                foreach (var groupNode in entityNode.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>())
                {
                    DataRowView row = (DataRowView)tree.GetReconGroupTree().GetRow(groupNode.Id);
                    if (checkedReconGroupIDs.Contains(Convert.ToInt32(row["ReconGroupID"])))
                    {
                        groupNode.Checked = true;
                    }
                }
            }

            // This table, with the ticked nodes, is what AddUser and UpdateUser are given as
            // rights.
            DataTable rights = tree.GetReconGroupTreeDataTable();
            host.Dispose();
            return rights;
        }

        [Fact]
        public void A_created_user_is_read_back_by_the_login_with_its_password_stored_encrypted()
        {
            TestSession.SignIn();
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                CManageUsers.User user = NewUser();
                int userID = CManageUsersHandler.AddUser(user, Rights());

                CLogin.ActiveUser login = CLoginHandler.GetActiveUsers().Single(u => u.UserName == user.UserName);
                Assert.Equal(userID, login.UserID);
                Assert.False(login.WinAut);
                // The stored password differs from the plain text, but decrypting it with
                // AppSetting.strPassWordKey gives the plain text back.
                Assert.NotEqual("Pa55word!", login.Password);
                Assert.Equal("Pa55word!", CEncrypt.Decrypt(login.Password, AppSetting.strPassWordKey));

                CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(userID);
                Assert.Equal(CUserCredentials.Profile.User, credentials.ProfileType);
                // A new user defaults to the en culture.
                Assert.Equal("en", credentials.UserInfo.LanguageCulture);
                // The full name reads the first name, the last name, then the user name in
                // parentheses.
                Assert.Equal("Anna Berg (" + user.UserName + ")", credentials.FullNameWithUserName);
                Assert.Empty(dialogs.Texts);
            }
        }

        [Fact]
        public void The_recon_groups_checked_in_the_tree_are_the_users_rights()
        {
            TestSession.SignIn();
            int entityID = TestSession.NewEntity(TestSession.Unique("Rights bank"));
            int allowed = TestSession.NewReconGroup(entityID, "Cards");
            int other = TestSession.NewReconGroup(entityID, "Payments");
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                int userID = CManageUsersHandler.AddUser(NewUser(), Rights(allowed));

                CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(userID);
                Assert.Contains(allowed, credentials.ReconGroupsPermission);
                Assert.DoesNotContain(other, credentials.ReconGroupsPermission);
                Assert.Contains(other, credentials.ReconGroupsNoPermission);
                Assert.Contains(entityID, credentials.EntitiesPermission);
                Assert.Empty(dialogs.Texts);

                // A user added on the screen right after this one was shown gets no rights of theirs.
                string newUserName = TestSession.Unique("user");
                // One seat more than the current user count lets the screen's Save go through; the
                // limit is set back to 0 afterwards.
                AppSetting.intLicenseNumberOfUsers = CManageUsersHandler.GetUsers().Count + 1;
                using (FManageUsers screen = new FManageUsers())
                {
                    screen.Show();
                    Application.DoEvents();
                    DevExpress.XtraGrid.Views.Grid.GridView view = Screen.Get<DevExpress.XtraGrid.Views.Grid.GridView>(Screen.Get<UsersGrid>(screen, "_usersGrid"), "view");
                    // Focuses the row of the user who has rights before pressing Add, so the check
                    // below shows the new user does not take over those rights.
                    view.FocusedRowHandle = Enumerable.Range(0, view.RowCount).Single(i => ((CManageUsers.User)view.GetRow(i)).UserID == userID);
                    Application.DoEvents();
                    Screen.Press(Screen.Get<UsersGrid>(screen, "_usersGrid"), "toolStripButtonAddUser");
                    Screen.Get<Control>(Screen.Get<SettingsUser>(screen, "settingsUser"), "textEditUserName").Text = newUserName;
                    Screen.Press(screen, "buttonSave");
                }
                AppSetting.intLicenseNumberOfUsers = 0;

                int newUserID = CManageUsersHandler.GetUsers().Single(u => u.UserName == newUserName).UserID;
                // A null permission list is treated as empty.
                Assert.DoesNotContain(allowed, CUserCredentialsHandler.GetUserCredentials(newUserID).ReconGroupsPermission ?? new System.Collections.Generic.List<int>());
                Assert.Empty(dialogs.Texts);
            }
        }

        [Fact]
        public void Editing_a_user_changes_the_stored_row_and_a_deactivated_user_can_no_longer_log_in()
        {
            TestSession.SignIn();
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                CManageUsers.User user = NewUser();
                int userID = CManageUsersHandler.AddUser(user, Rights());
                System.Collections.Generic.List<CManageUsers.User> users = CManageUsersHandler.GetUsers();
                Assert.Empty(dialogs.Texts);
                CManageUsers.User before = users.Single(u => u.UserID == userID);
                // Cloned, so UpdateUser gets the stored state and the edited state. RightsGroups
                // is set to an empty list on the copy before saving.
                CManageUsers.User after = (CManageUsers.User)before.Clone();
                after.RightsGroups = new System.Collections.Generic.List<CManageUsers.RightsGroup>();
                after.LastName = "Lind";
                after.Password = "N3wer!";
                CManageUsersHandler.UpdateUser(before, after, Rights(), false);

                CManageUsers.User stored = CManageUsersHandler.GetUsers().Single(u => u.UserID == userID);
                // FullName joins the first and last names, so the changed last name shows there.
                Assert.Equal("Anna Lind", stored.FullName);
                // The new password is stored encrypted and decrypts to the value that was set.
                Assert.Equal("N3wer!", CEncrypt.Decrypt(CLoginHandler.GetActiveUsers().Single(u => u.UserID == userID).Password, AppSetting.strPassWordKey));

                CManageUsers.User deactivated = (CManageUsers.User)stored.Clone();
                deactivated.RightsGroups = new System.Collections.Generic.List<CManageUsers.RightsGroup>();
                deactivated.Activated = false;
                CManageUsersHandler.UpdateUser(stored, deactivated, Rights(), false);

                // A deactivated user drops out of the login's active list but stays in GetUsers
                // with Activated false.
                Assert.DoesNotContain(CLoginHandler.GetActiveUsers(), u => u.UserID == userID);
                Assert.False(CManageUsersHandler.GetUsers().Single(u => u.UserID == userID).Activated);
                Assert.Empty(dialogs.Texts);
            }
        }

        [Fact]
        public void The_profile_box_switches_between_made_and_built_in_profiles_and_the_rights_panel_and_stored_profile_follow()
        {
            TestSession.SignIn();
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                int userID = CManageUsersHandler.AddUser(NewUser(), Rights());
                string reviewer = TestSession.Unique("Reviewer");
                // The new profile has rights to all entities, so selecting it should collapse the
                // rights panel.
                int profileID = CManageProfilesHandler.AddProfile(new CManageProfiles.ProfilePermission { UserProfileName = reviewer, HasRightsToAllEntites = true }, new System.Collections.Generic.List<CManageProfiles.User>());
                using (FManageUsers screen = new FManageUsers())
                {
                    screen.Show();
                    Application.DoEvents();
                    UsersGrid usersGrid = Screen.Get<UsersGrid>(screen, "_usersGrid");
                    DevExpress.XtraGrid.Views.Grid.GridView view = Screen.Get<DevExpress.XtraGrid.Views.Grid.GridView>(usersGrid, "view");
                    view.FocusedRowHandle = Enumerable.Range(0, view.RowCount).Single(i => ((CManageUsers.User)view.GetRow(i)).UserID == userID);
                    Screen.Press(usersGrid, "toolStripButtonEditUser");
                    DevExpress.XtraEditors.ComboBoxEdit profiles = Screen.Get<DevExpress.XtraEditors.ComboBoxEdit>(Screen.Get<SettingsUser>(screen, "settingsUser"), "comboBoxEditUserProfileName");
                    SplitContainer rights = Screen.Get<SplitContainer>(screen, "split4");

                    // A profile with rights to all entities has no rights panel; the built-in user has.
                    foreach (string name in new[] { reviewer, "user", reviewer })
                    {
                        // Selects each name by its index in the box. The loop ends on the reviewer
                        // profile again, so that profile is what Save stores.
                        profiles.SelectedIndex = profiles.Properties.Items.IndexOf(name);
                        Application.DoEvents();
                        // Panel2 of split4 is collapsed exactly when the reviewer profile is
                        // selected.
                        Assert.Equal(name == reviewer, rights.Panel2Collapsed);
                    }

                    Screen.Press(screen, "buttonSave");
                }

                Assert.Equal(profileID, CManageUsersHandler.GetUsers().Single(u => u.UserID == userID).UserProfileID);
            }
        }

        [Fact]
        public void Creating_and_editing_a_user_leave_audit_entries_naming_the_change()
        {
            TestSession.SignIn();
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                CManageUsers.User user = NewUser();
                int userID = CManageUsersHandler.AddUser(user, Rights());
                System.Collections.Generic.List<CManageUsers.User> users = CManageUsersHandler.GetUsers();
                Assert.Empty(dialogs.Texts);
                CManageUsers.User before = users.Single(u => u.UserID == userID);
                CManageUsers.User after = (CManageUsers.User)before.Clone();
                after.RightsGroups = new System.Collections.Generic.List<CManageUsers.RightsGroup>();
                after.Activated = false;
                CManageUsersHandler.UpdateUser(before, after, Rights(), false);

                // Audit rows are found by the user name inside their JSON and ordered by EventId,
                // so the creation entry comes before the update.
                DataTable entries = TestSession.Table("SELECT EntryType, JsonData FROM dbo.AuditLog WHERE JsonData LIKE @Name ORDER BY EventId", "@Name", "%" + user.UserName + "%");
                Assert.Equal(new[] { "User_Created", "User_Updated" }, entries.Rows.Cast<DataRow>().Select(r => r["EntryType"].ToString()).ToArray());
                Assert.Contains("Activated: False", entries.Rows[1]["JsonData"].ToString());
                // The update entry lists only the changed setting in
                // onlyOtherUserSettingsAfterJSON.
                Assert.Contains("\"onlyOtherUserSettingsAfterJSON\":[\"Activated: False\"]", entries.Rows[1]["JsonData"].ToString());
                // The creation entry must not contain the plain password.
                Assert.DoesNotContain("Pa55word!", entries.Rows[0]["JsonData"].ToString());
                Assert.Empty(dialogs.Texts);
            }
        }
    }
}
