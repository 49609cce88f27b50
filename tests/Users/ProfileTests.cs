/*
 * Exercises profile handling through CManageProfilesHandler and checks the result through
 * CUserCredentialsHandler, which builds what a user may do. Each test signs in and makes fresh
 * users with UserAccountTests.NewUser and an empty rights tree. It then adds, edits or deletes a
 * profile and reads the users' credentials back. Users who are not, or are no longer, members are
 * expected to report the User profile type, and no message text may be recorded.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.UserCredentials;
using Xunit;

namespace Tests.Users
{
    /// <summary>
    /// Profiles as FManageProfiles saves them (permissions and members) and what their members may
    /// do after their next login (CUserCredentialsHandler).
    /// </summary>
    public class ProfileTests
    {
        /// <summary>
        /// IsMember marks the user as belonging to the profile; the tests rely only on UserID and
        /// IsMember.
        /// </summary>
        private static CManageProfiles.User Member(int userID) => new CManageProfiles.User { UserID = userID, Name = "member", IsMember = true };

        /// <summary>
        /// Adds a user with no recon groups ticked in the rights tree and returns the new ID.
        /// </summary>
        private static int NewUserID() => CManageUsersHandler.AddUser(UserAccountTests.NewUser(), UserAccountTests.Rights());

        [Fact]
        public void A_created_profile_gives_its_members_its_permissions()
        {
            TestSession.SignIn();
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                int member = NewUserID();
                int outsider = NewUserID();
                // Only manage reports is granted; the checks below expect exactly that permission
                // to reach the member.
                CManageProfiles.ProfilePermission permission = new CManageProfiles.ProfilePermission
                {
                    UserProfileName = TestSession.Unique("Auditor"),
                    HandleManageReports = true,
                    HandleReconcileManually = false,
                    HandleUsersSettings = false
                };
                int profileID = CManageProfilesHandler.AddProfile(permission, new List<CManageProfiles.User> { Member(member) });

                // Credentials are read from the store and should report a Custom profile type with
                // this profile's ID.
                CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(member);
                Assert.Equal(CUserCredentials.Profile.Custom, credentials.ProfileType);
                Assert.Equal(profileID, credentials.UserInfo.UserProfileID);
                Assert.True(credentials.ProfilePermission.HandleManageReports);
                Assert.False(credentials.ProfilePermission.HandleReconcileManually);
                // The profile does not grant all entities, so the member gets no blanket entity
                // permission.
                Assert.False(credentials.PermissionToAllEntities);
                // The outsider was never added to the profile, so they stay on the User type.
                Assert.Equal(CUserCredentials.Profile.User, CUserCredentialsHandler.GetUserCredentials(outsider).ProfileType);
                // Exactly one member is stored for the profile.
                Assert.Equal(new[] { member }, CManageProfilesHandler.GetProfileMembers(profileID).Select(m => m.UserID).ToArray());
                Assert.Empty(dialogs.Texts);
            }
        }

        [Fact]
        public void An_edited_profile_changes_its_members_permissions_and_a_removed_member_falls_back_to_user()
        {
            TestSession.SignIn();
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                int stays = NewUserID();
                int leaves = NewUserID();
                string name = TestSession.Unique("Clerk");
                int profileID = CManageProfilesHandler.AddProfile(new CManageProfiles.ProfilePermission { UserProfileName = name }, new List<CManageProfiles.User> { Member(stays), Member(leaves) });

                // The stored permission is cloned, so UpdateProfile gets the old and new state
                // side by side; only the name and the all-entities right change.
                CManageProfiles.ProfilePermission before = CManageProfilesHandler.GetProfiles().Single(p => p.UserProfileID == profileID).UserProfilePermission;
                CManageProfiles.ProfilePermission after = (CManageProfiles.ProfilePermission)before.Clone();
                after.UserProfileName = name + " all";
                after.HasRightsToAllEntites = true;
                CManageProfilesHandler.UpdateProfile(before, after);
                // Current members come from the checked-users list filtered on IsMember. Passing
                // them with a new list that holds only stays removes leaves, and the call is
                // expected to return true.
                List<CManageProfiles.User> membersBefore = CManageProfilesHandler.GetCheckedUsersListByProfile(profileID).Where(u => u.IsMember).ToList();
                bool moved = CManageProfilesHandler.UpdateProfileMembers(membersBefore, new List<CManageProfiles.User> { Member(stays) }, profileID, after.UserProfileName);

                Assert.True(moved);
                CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(stays);
                // The profile name reaches the credentials in lower case; a profile named Clerk7
                // all, for example, reads back as clerk7 all.
                Assert.Equal((name + " all").ToLower(), credentials.UserInfo.UserProfileName);
                Assert.True(credentials.PermissionToAllEntities);
                // Removed from the profile, leaves falls back to the User type.
                Assert.Equal(CUserCredentials.Profile.User, CUserCredentialsHandler.GetUserCredentials(leaves).ProfileType);
                Assert.Empty(dialogs.Texts);
            }
        }

        [Fact]
        public void A_deleted_profile_is_gone_and_its_members_are_users_again()
        {
            TestSession.SignIn();
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                int member = NewUserID();
                string name = TestSession.Unique("Temp");
                int profileID = CManageProfilesHandler.AddProfile(new CManageProfiles.ProfilePermission { UserProfileName = name }, new List<CManageProfiles.User> { Member(member) });

                // Delete takes both the profile's ID and its name.
                CManageProfilesHandler.DeleteProfile(profileID, name);

                Assert.DoesNotContain(CManageProfilesHandler.GetProfiles(), p => p.UserProfileID == profileID);
                CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(member);
                Assert.Equal(CUserCredentials.Profile.User, credentials.ProfileType);
                // The former member is still among the active login users, so deleting a profile
                // does not deactivate its members.
                Assert.Contains(CLoginUsers(), id => id == member);
                Assert.Empty(dialogs.Texts);
            }
        }

        /// <summary>
        /// IDs of the users CLoginHandler.GetActiveUsers returns.
        /// </summary>
        private static IEnumerable<int> CLoginUsers() => EvvaFen.BusinessLogic.Login.CLoginHandler.GetActiveUsers().Select(u => u.UserID);
    }
}
