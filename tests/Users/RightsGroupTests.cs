/*
 * Creates rights groups through CManageRightsGroupsHandler and checks which recon groups and
 * entities CUserCredentialsHandler then grants their members. A rights group's condition is a
 * filter over [Entity] and [ReconGroup] names. Each test makes its own entity under a unique name
 * and puts that name into the condition, so the filter can only match recon groups made in the
 * same test. The tests cover a single filter, two groups combined, an edited condition, a member
 * leaving, a deleted group, and an entity admin whose rights come from the tree, not from rights
 * groups.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using EvvaFen.BusinessLogic.ManageRightsGroups;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.UserCredentials;
using Xunit;

namespace Tests.Users
{
    /// <summary>
    /// Rights groups as FManageRightsGroups saves them (name, filter condition, members), and the
    /// recon groups CUserCredentialsHandler gives their members.
    /// </summary>
    public class RightsGroupTests
    {
        /// <summary>
        /// Adds a uniquely named rights group with the given condition. The member list goes to
        /// both AddRightsGroup and DeleteOrAddMembers; the removal test shows that
        /// DeleteOrAddMembers takes the full intended membership.
        /// </summary>
        private static int NewRightsGroup(string conditions, params int[] memberIDs)
        {
            CManageRightsGroups.RightsGroup rightsGroup = new CManageRightsGroups.RightsGroup
            {
                RightsGroupName = TestSession.Unique("rights"),
                RightsGroupConditions = conditions
            };
            List<CManageRightsGroups.User> members = memberIDs.Select(id => new CManageRightsGroups.User { UserID = id, Name = "member" }).ToList();
            int rightsGroupID = CManageRightsGroupsHandler.AddRightsGroup(rightsGroup, members);
            CManageRightsGroupsHandler.DeleteOrAddMembers(rightsGroupID, members);
            return rightsGroupID;
        }

        /// <summary>
        /// Adds a user under the given profile ID, 4 unless the caller passes another, with no
        /// recon groups ticked in the rights tree.
        /// </summary>
        private static int NewMember(int profileID = 4)
        {
            CManageUsers.User user = UserAccountTests.NewUser();
            user.UserProfileID = profileID;
            return CManageUsersHandler.AddUser(user, UserAccountTests.Rights());
        }

        [Fact]
        public void A_rights_groups_filter_limits_its_members_to_the_matching_recon_groups()
        {
            TestSession.SignIn();
            string bank = TestSession.Unique("Bank");
            int entityID = TestSession.NewEntity(bank);
            int cards = TestSession.NewReconGroup(entityID, "Cards");
            int payments = TestSession.NewReconGroup(entityID, "Payments");
            int otherEntityGroup = TestSession.NewReconGroup(TestSession.NewEntity(TestSession.Unique("Other")), "Cards");
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                int userID = NewMember();
                // Matches only the Cards group of this test's entity. Payments in the same entity
                // and Cards in the other entity must both land in the no-permission list.
                NewRightsGroup("[Entity] = '" + bank + "' And [ReconGroup] = 'Cards'", userID);

                CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(userID);
                Assert.Equal(new[] { cards }, credentials.ReconGroupsPermission.ToArray());
                Assert.Contains(payments, credentials.ReconGroupsNoPermission);
                Assert.Contains(otherEntityGroup, credentials.ReconGroupsNoPermission);
                // The only permitted entity is the one that owns the matched group.
                Assert.Equal(new[] { entityID }, credentials.EntitiesPermission.ToArray());
                Assert.Empty(dialogs.Texts);
            }
        }

        [Fact]
        public void A_member_of_two_rights_groups_gets_the_recon_groups_of_both_and_an_edit_of_the_filter_takes_effect()
        {
            TestSession.SignIn();
            string bank = TestSession.Unique("Bank");
            int entityID = TestSession.NewEntity(bank);
            int cards = TestSession.NewReconGroup(entityID, "Cards");
            int payments = TestSession.NewReconGroup(entityID, "Payments");
            int loans = TestSession.NewReconGroup(entityID, "Loans");
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                int userID = NewMember();
                NewRightsGroup("[Entity] = '" + bank + "' And [ReconGroup] = 'Cards'", userID);
                // The user is in two groups, and the permissions are the union of both filters:
                // Cards and Payments, but not Loans.
                int second = NewRightsGroup("[Entity] = '" + bank + "' And [ReconGroup] = 'Payments'", userID);

                // Sorted by ID because the order the handler returns is not asserted.
                Assert.Equal(new[] { cards, payments }, CUserCredentialsHandler.GetUserCredentials(userID).ReconGroupsPermission.OrderBy(id => id).ToArray());

                CManageRightsGroups.RightsGroup before = CManageRightsGroupsHandler.GetRightsGroups().Single(g => g.RightsGroupID == second);
                // Same ID and name, with a new condition pointing at Loans.
                CManageRightsGroups.RightsGroup after = new CManageRightsGroups.RightsGroup { RightsGroupID = second, RightsGroupName = before.RightsGroupName, RightsGroupConditions = "[Entity] = '" + bank + "' And [ReconGroup] = 'Loans'" };
                List<CManageRightsGroups.User> members = CManageRightsGroupsHandler.GetCheckedUsersListByRightGroup(second).Where(u => u.IsMember).ToList();
                // Old and new members are the same list, so only the condition changes. The user
                // then has Cards from the first group and Loans in place of Payments.
                CManageRightsGroupsHandler.UpdateRightsGroup(before, after, members, members);

                Assert.Equal(new[] { cards, loans }, CUserCredentialsHandler.GetUserCredentials(userID).ReconGroupsPermission.OrderBy(id => id).ToArray());
                Assert.Empty(dialogs.Texts);
            }
        }

        [Fact]
        public void Deleting_a_rights_group_or_leaving_it_takes_its_recon_groups_away()
        {
            TestSession.SignIn();
            string bank = TestSession.Unique("Bank");
            int cards = TestSession.NewReconGroup(TestSession.NewEntity(bank), "Cards");
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                int leaver = NewMember();
                int stayer = NewMember();
                // A condition on the entity alone matches every recon group of that entity, here
                // only Cards.
                int rightsGroupID = NewRightsGroup("[Entity] = '" + bank + "'", leaver, stayer);
                Assert.Contains(cards, CUserCredentialsHandler.GetUserCredentials(leaver).ReconGroupsPermission);

                // The list passed is the whole new membership, so leaving leaver out removes them
                // and the stored members become exactly stayer.
                CManageRightsGroupsHandler.DeleteOrAddMembers(rightsGroupID, new List<CManageRightsGroups.User> { new CManageRightsGroups.User { UserID = stayer, Name = "member" } });
                Assert.DoesNotContain(cards, CUserCredentialsHandler.GetUserCredentials(leaver).ReconGroupsPermission);
                Assert.Equal(new[] { stayer }, CManageRightsGroupsHandler.GetRightsGroupsMembers(rightsGroupID).Select(m => m.UserID).ToArray());

                CManageRightsGroupsHandler.DeleteRightsGroup(rightsGroupID, "deleted");
                Assert.DoesNotContain(CManageRightsGroupsHandler.GetRightsGroups(), g => g.RightsGroupID == rightsGroupID);
                // Once the group is deleted, stayer loses Cards as well, since no other group in
                // this test grants it.
                Assert.DoesNotContain(cards, CUserCredentialsHandler.GetUserCredentials(stayer).ReconGroupsPermission);
                Assert.Empty(dialogs.Texts);
            }
        }

        /// <summary>
        /// Rights groups are for user profiles: an entity admin's rights are the entities checked
        /// for them, even when a membership is left from an earlier profile.
        /// </summary>
        [Fact]
        public void An_entity_admin_keeps_the_entities_checked_for_them_whatever_rights_groups_they_were_in()
        {
            TestSession.SignIn();
            string bank = TestSession.Unique("Bank");
            int entityID = TestSession.NewEntity(bank);
            int cards = TestSession.NewReconGroup(entityID, "Cards");
            int otherGroup = TestSession.NewReconGroup(TestSession.NewEntity(TestSession.Unique("Other")), "Cards");
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                CManageUsers.User user = UserAccountTests.NewUser();
                // Sets the profile ID and name that the test expects to read back as the
                // EntityAdmin type; only cards is ticked in the rights tree.
                user.UserProfileID = 3;
                user.UserProfileName = "entityadmin";
                int userID = CManageUsersHandler.AddUser(user, UserAccountTests.Rights(cards));
                // A rights group covering the whole entity is added anyway; the checks below
                // expect the rights to match the tree alone.
                NewRightsGroup("[Entity] = '" + bank + "'", userID);

                CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(userID);
                Assert.Equal(CUserCredentials.Profile.EntityAdmin, credentials.ProfileType);
                Assert.Equal(new[] { entityID }, credentials.EntitiesPermission.ToArray());
                Assert.Contains(otherGroup, credentials.ReconGroupsNoPermission);
                // Cards was ticked in the tree, so it is not in the refused list.
                Assert.DoesNotContain(cards, credentials.ReconGroupsNoPermission);
                Assert.Empty(dialogs.Texts);
            }
        }
    }
}
