/*
 * Connects the profile screens to CManageProfilesStore. It loads profiles and turns their stored
 * permission JSON into ProfilePermission objects, saves new or edited permissions back as JSON,
 * replaces profile memberships and deletes profiles. Each method that calls the store creates its
 * own store and wraps its work in a try/catch; on an exception it shows the error in a message box
 * and returns a default or partial result instead of rethrowing. Create, update, membership and
 * delete operations also write an audit log entry, an anonymous object holding the operation type
 * and before/after details. Permission changes are compared as lists of "label: value" lines built
 * by AuditLog_ProfilePerimissionToText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using EvvaFen.Storage.ManageProfiles;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.AuditLogHelper;
using static EvvaFen.BusinessLogic.AuditLogHelper.CAuditLogHelper;
using MiteVio;

namespace EvvaFen.BusinessLogic.ManageProfiles
{
    class CManageProfilesHandler
    {
        /// <summary>
        /// Profiles whose JSON is blank keep a null UserProfilePermission. If anything throws
        /// partway, the error is shown and the list is returned with only the profiles before that
        /// point parsed.
        /// </summary>
        public static List<CManageProfiles.Profile> GetProfiles()
        {
            List<CManageProfiles.Profile> profiles = new List<CManageProfiles.Profile>();

            try
            {
                CManageProfilesStore store = new CManageProfilesStore();
                profiles = store.GetProfiles();

                foreach (var profile in profiles)
                {
                    if (profile.UserProfilePermissionJSON.Trim() != "")
                    {
                        profile.UserProfilePermission = JsonConvert.DeserializeObject<CManageProfiles.ProfilePermission>(profile.UserProfilePermissionJSON);
                        // The row's ID overrides the one inside the JSON. AddProfile serializes
                        // the permissions before the store assigns the new ID, so the stored JSON
                        // can carry an outdated value.
                        profile.UserProfilePermission.UserProfileID = profile.UserProfileID;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetProfiles", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return profiles;
        }

        /// <summary>
        /// Returns the new profile ID from the store, or -1 if an exception occurs before the store
        /// returns one. The name is trimmed and the profile is never a default one. The given
        /// members are written under the new ID right after the profile row.
        /// </summary>
        public static int AddProfile(CManageProfiles.ProfilePermission profilePermission, List<CManageProfiles.User> listNewProfileMembers)
        {
            int userProfileID = -1;
            try
            {
                List<AuditLogProfileMember> auditLogProfileMembers = new List<AuditLogProfileMember>();
                foreach (var li in listNewProfileMembers)
                {
                    auditLogProfileMembers.Add(new AuditLogProfileMember() { UserID = li.UserID, Name = li.Name });
                }
                CManageProfiles.Profile profile = new CManageProfiles.Profile();
                profile.UserProfileName = profilePermission.UserProfileName.Trim();
                profile.IsDefaultProfile = false;
                profile.UserProfilePermissionJSON = JsonConvert.SerializeObject(profilePermission);

                CManageProfilesStore store = new CManageProfilesStore();
                userProfileID = store.AddProfile(profile);
                store.UpdateProfileMembers(listNewProfileMembers, userProfileID);

                // Because the ID is set after serialization, the audit text shows the new ID while
                // the stored JSON keeps the value the caller passed. This also changes the
                // caller's profilePermission object.
                profilePermission.UserProfileID = userProfileID; //AuditLog
                var listAfterProfilePermission = AuditLog_ProfilePerimissionToText(profilePermission);

                // The payload records the operation type, every permission line and the initial
                // members.
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.EntityUserRights_MockProfile, new { OperationTypes.Profile_Created, listAfterProfilePermission, auditLogProfileMembers });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error AddProfile", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return userProfileID;
        }

        public static void UpdateProfile(CManageProfiles.ProfilePermission before, CManageProfiles.ProfilePermission after)
        {
            try
            {
                // Profiles named sysadmin, admin, entityadmin or user, in any letter case, are
                // left unchanged: there is no store write and no audit entry. The comparison uses
                // the untrimmed name.
                if(after.UserProfileName.ToLower() =="sysadmin" || after.UserProfileName.ToLower() == "admin" || after.UserProfileName.ToLower() == "entityadmin" || after.UserProfileName.ToLower() == "user")
                {
                    return;
                }

                CManageProfiles.Profile profile = new CManageProfiles.Profile();
                profile.UserProfileName = after.UserProfileName.Trim();
                profile.UserProfileID = after.UserProfileID;
                profile.IsDefaultProfile = false;
                // The whole after object, including its ID and name, becomes the new JSON; nothing
                // from before is stored.
                profile.UserProfilePermissionJSON = JsonConvert.SerializeObject(after);

                CManageProfilesStore store = new CManageProfilesStore();
                store.UpdateProfile(profile);
                
                // Only a change of HasRightsToAllEntites from false to true removes the profile's
                // memberships in right groups through the store. Turning the flag off again
                // restores nothing.
                if(before.HasRightsToAllEntites == false && after.HasRightsToAllEntites)
                {
                    store.DeleteMembershipInRightGroupsIfProfileHasFullEntityRights(profile.UserProfileID);
                }

                var listBeforeProfilePermission = AuditLog_ProfilePerimissionToText(before);
                var listAfterProfilePermission = AuditLog_ProfilePerimissionToText(after);

                // Set differences of the text lines leave only the changed fields. For example,
                // switching HandleLicence from false to true gives before ["Handle Licence:
                // False"] and after ["Handle Licence: True"]. Each label appears once per list, so
                // any change puts a line in both lists, and testing the before list alone decides
                // whether to log.
                var listBeforeProfilePermissionDifferences = listBeforeProfilePermission.Except(listAfterProfilePermission).ToList();
                var listAfterProfilePermissionDifferences = listAfterProfilePermission.Except(listBeforeProfilePermission).ToList();

                if (listBeforeProfilePermissionDifferences.Count > 0)
                {
                    AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.EntityUserRights_UpdateMockProfile, new { OperationTypes.Profile_Updated, profile.UserProfileID, profile.UserProfileName, listBeforeProfilePermissionDifferences, listAfterProfilePermissionDifferences });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error UpdateProfile", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Produces one "label: value" line per permission property in a fixed order, with bools
        /// rendered as True or False. A property not listed here is invisible to the audit
        /// comparison, so an update that changes only that property writes no entry.
        /// </summary>
        private static List<string> AuditLog_ProfilePerimissionToText(CManageProfiles.ProfilePermission profilePermission)
        {
            List<string> profileList = new List<string>();
            profileList.Add("UserProfileID: " + profilePermission.UserProfileID.ToString());
            profileList.Add("Profile Name: " + profilePermission.UserProfileName);
            profileList.Add("Rights To All Entities: " + profilePermission.HasRightsToAllEntites.ToString());
            profileList.Add("Handle Entities, ReconGroups And Accounts: " + profilePermission.HandleEntitiesReconGroupsAccounts.ToString());
            profileList.Add("Handle Users Settings: " + profilePermission.HandleUsersSettings.ToString());
            profileList.Add("Handle Standard ReconRules: " + profilePermission.HandleStandardReconRules.ToString());
            profileList.Add("Handle ReconRules: " + profilePermission.HandleReconRules.ToString());
            profileList.Add("Handle Undo Update Balance: " + profilePermission.HandleUndoUpdateBalance.ToString());
            profileList.Add("Handle Undo Update Balance Only For Their Own Imports: " + profilePermission.HandleUndoUpdateBalanceOnlyForTheirOwnImports.ToString());
            profileList.Add("Handle Manage Imports: " + profilePermission.HandleManageImports.ToString());
            profileList.Add("Handle Manage Reports: " + profilePermission.HandleManageReports.ToString());
            profileList.Add("Handle Licence: " + profilePermission.HandleLicence.ToString());
            profileList.Add("Handle Options: " + profilePermission.HandleOptions.ToString());
            profileList.Add("Handle Move Transactions: " + profilePermission.HandleMoveTransactions.ToString());
            profileList.Add("Handle Update Balance: " + profilePermission.HandleUpdateBalance.ToString());
            profileList.Add("Handle Search Trans: " + profilePermission.HandleSearchTrans.ToString());
            profileList.Add("Handle Auto Reconcile: " + profilePermission.HandleAutoReconcile.ToString());
            profileList.Add("Handle Register Transactions: " + profilePermission.HandleRegisterTransactions.ToString());
            profileList.Add("Handle Deviation Settings: " + profilePermission.HandleDeviationSettings.ToString());
            profileList.Add("Handle Reconcile Manually: " + profilePermission.HandleReconcileManually.ToString());
            profileList.Add("Handle Undo Reconciled: " + profilePermission.HandleUndoReconciled.ToString());
            profileList.Add("Handle Update Cells: " + profilePermission.HandleUpdateCells.ToString());
            return profileList;
        }

        /// <summary>
        /// Returns an empty list if the store call throws.
        /// </summary>
        public static List<CManageProfiles.ProfileMember> GetProfileMembers(int userProfileID)
        {
            List<CManageProfiles.ProfileMember> profiles = new List<CManageProfiles.ProfileMember>();

            try
            {
                CManageProfilesStore store = new CManageProfilesStore();
                profiles = store.GetProfileMembers(userProfileID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetProfileMembers", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return profiles;
        }

        /// <summary>
        /// Users come back ordered by Name with the default string comparer used by OrderBy.
        /// </summary>
        public static List<CManageProfiles.User> GetAllUsers()
        {
            List<CManageProfiles.User> users = new List<CManageProfiles.User>();

            try
            {
                CManageProfilesStore store = new CManageProfilesStore();
                users = store.GetAllUsers();
                
                users = users.OrderBy(x => x.Name).ToList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetAllUsers", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return users;
        }

        /// <summary>
        /// Returns every user, with IsMember set true for those whose UserID appears among the
        /// profile's members; the others keep the IsMember value the store gave them. The inner
        /// loop stops at the first matching user, and member IDs that match no user are ignored.
        /// </summary>
        public static List<CManageProfiles.User> GetCheckedUsersListByProfile(int userProfileID)
        {
            List<CManageProfiles.User> allUsers = GetAllUsers();
            
            List<CManageProfiles.ProfileMember> profileMembers = GetProfileMembers(userProfileID);

            foreach (var profileMember in profileMembers)
            {
                foreach (var user in allUsers)
                {
                    if(profileMember.UserID == user.UserID)
                    {
                        user.IsMember = true;
                        break;
                    }
                }
            }
            return allUsers;
        }

        /// <summary>
        /// Reports whether another profile already uses the name, ignoring letter case and spaces
        /// around the given name; stored names are lowercased but not trimmed. A match with the
        /// same ID is skipped, so a profile can keep its own name. With name " Sales " and ID 5, a
        /// stored "sales" with ID 5 gives false, and with ID 7 gives true. An ID that matches no
        /// profile checks a brand new name.
        /// </summary>
        public static bool ProfileNameExist(string name, int userProfileID)
        {
            List<CManageProfiles.Profile> profiles = GetProfiles();

            foreach (var li in profiles)
            {
                if (name.Trim().ToLower() == li.UserProfileName.ToLower())
                {
                    if(userProfileID != li.UserProfileID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the profile's whole member list with listProfileMembersAfter. A null before
        /// list means the profile had no earlier members: it gets no comparison, no initial clear
        /// and a shorter audit entry. Returns true only when at least one earlier member is missing
        /// from the new list, and false both when nothing changed and when members were only added.
        /// </summary>
        public static bool UpdateProfileMembers(List<CManageProfiles.User> listProfileMembersBefore, List<CManageProfiles.User> listProfileMembersAfter, int userProfileID, string profileName)
        {
            bool auditlog = false;
            try
            {
                List<AuditLogProfileMember> deleteUsersfromProfile = new List<AuditLogProfileMember>();
                if(listProfileMembersBefore != null)
                {
                    List<int> listIntBefore = new List<int>();
                    foreach (var li in listProfileMembersBefore)
                    {
                        listIntBefore.Add(li.UserID);
                    }
                    List<int> listIntAfter = new List<int>();
                    foreach (var li in listProfileMembersAfter)
                    {
                        listIntAfter.Add(li.UserID);
                    }

                    // SequenceEqual also compares order, so the same users in a different order
                    // count as a change and are rewritten and logged. An equal list returns early
                    // with no store write and no audit entry.
                    if(listIntBefore.SequenceEqual(listIntAfter))
                    {
                        return false;
                    }

                    // Example: before IDs [3, 5, 8] and after [5, 9] give removed [3, 8], which
                    // are logged with their names taken from the before list.
                    var listDeleteProfileUsers = listIntBefore.Except(listIntAfter).ToList();
                    
                    if (listDeleteProfileUsers.Count > 0)
                    {
                        auditlog = true;
                        foreach (var li in listProfileMembersBefore)
                        {
                            if (listDeleteProfileUsers.Contains(li.UserID))
                            {
                                deleteUsersfromProfile.Add(new AuditLogProfileMember() { UserID = li.UserID, Name = li.Name});
                            }
                        }
                    }
                }

                // Clearing and then inserting leaves the store holding exactly the after list; an
                // empty after list leaves the profile with no members.
                if (listProfileMembersBefore != null)
                {
                    CManageProfilesStore store = new CManageProfilesStore();
                    store.ClearProfileMembers(userProfileID);
                }

                if (listProfileMembersAfter.Count > 0)
                {
                    CManageProfilesStore store = new CManageProfilesStore();
                    store.UpdateProfileMembers(listProfileMembersAfter, userProfileID);
                }
                else
                {
                    CManageProfilesStore store = new CManageProfilesStore();
                    store.ClearProfileMembers(userProfileID);
                }

                List<AuditLogProfileMember> listBefore = new List<AuditLogProfileMember>();
                List<AuditLogProfileMember> listAfter = new List<AuditLogProfileMember>();
                if (listProfileMembersBefore != null)
                {
                    foreach (var li in listProfileMembersBefore)
                    {
                        listBefore.Add(new AuditLogProfileMember() {  UserID = li.UserID, Name = li.Name });
                    }
                }
                foreach (var li in listProfileMembersAfter)
                {
                    listAfter.Add(new AuditLogProfileMember() { UserID = li.UserID, Name = li.Name });
                }

                // Only the entry for a profile with an earlier list carries the before, after and
                // removed members.
                if(listProfileMembersBefore != null)
                {
                    AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.EntityUserRights_changeMembershipInMockProfile, new { OperationTypes.ProfileMembers_Changed, userProfileID, profileName, listBefore, listAfter, deleteUsersfromProfile });
                }
                else
                {
                    AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.EntityUserRights_changeMembershipInMockProfile, new { OperationTypes.ProfileMembers_Changed, userProfileID, profileName, listAfter });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error UpdateProfileMembers", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return auditlog;
        }

        /// <summary>
        /// Members are read before the delete so the audit entry can still list who belonged to the
        /// profile.
        /// </summary>
        public static void DeleteProfile( int userProfileID, string profileName)
        {
            try
            {
                List<CManageProfiles.User> users = GetCheckedUsersListByProfile(userProfileID).Where(x => x.IsMember == true).ToList(); //getProfile users to use as AuditLog

                List<AuditLogProfileMember> deleteUsersfromProfile = new List<AuditLogProfileMember>();
                
                foreach (var li in users)
                {
                    deleteUsersfromProfile.Add(new AuditLogProfileMember() { UserID = li.UserID, Name = li.Name });
                }

                CManageProfilesStore store = new CManageProfilesStore();
                store.DeleteProfile(userProfileID);

                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.EntityUserRights_DeleteMockProfile, new { OperationTypes.Profile_Deleted, userProfileID, profileName, deleteUsersfromProfile });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error DeleteProfile", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Unlike GetProfiles, this parses the JSON without a blank check and keeps whatever ID the
        /// JSON holds. If reading fails, the message is shown and the profile built so far is
        /// returned, which is an empty Profile when the store call itself throws.
        /// </summary>
        public static CManageProfiles.Profile GetProfile(int userProfileID)
        {
            CManageProfiles.Profile profile = new CManageProfiles.Profile();

            try
            {
                CManageProfilesStore store = new CManageProfilesStore();
                profile = store.GetProfile(userProfileID);
                profile.UserProfilePermission = JsonConvert.DeserializeObject<CManageProfiles.ProfilePermission>(profile.UserProfilePermissionJSON);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetProfile", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return profile;
        }

        /// <summary>
        /// An ID and name pair used inside audit payloads; it has no IsMember field, so the log
        /// carries only these two values.
        /// </summary>
        public class AuditLogProfileMember
        {
            public int UserID { get; set; }
            public string Name { get; set; }
        }
    }
}
