/*
 * Sits between the rights-group screens and CManageRightsGroupsStore, with no fields, so no state
 * is shared between calls. Every store call sits in a try block that shows a message box on error
 * and falls back to a default result (an empty list, -1 or nothing) instead of throwing. Group
 * changes are followed by an AuditLog entry built from readable 'label: value' lines and ID/name
 * member pairs, so before and after can be diffed with Except. Membership is kept apart from group
 * settings: AddRightsGroup and UpdateRightsGroup only log members, while DeleteOrAddMembers
 * compares stored members with a new list and sends just the difference to the store.
 */
using DevExpress.Office.Drawing;
using Newtonsoft.Json;
using MiteVio;
using EvvaFen.BusinessLogic.AuditLogHelper;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.Storage.ManageRightsGroups;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups;

namespace EvvaFen.BusinessLogic.ManageRightsGroups
{
    class CManageRightsGroupsHandler
    {
        #region GetRightsGroups
        
        /// <summary>
        /// Returns the store's list, or an empty list after an error message if the store throws.
        /// </summary>
        public static List<RightsGroup> GetRightsGroups()
        //-----------------------------------------------------------------------------------
        {

            List<RightsGroup> rightsGroups = new List<RightsGroup>();
            try
            {
                CManageRightsGroupsStore manageRightsGroupsStore = new CManageRightsGroupsStore();
                rightsGroups = manageRightsGroupsStore.GetRightsGroups();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error GetRightsGroups", MessageBoxButtons.OK, MessageBoxIcon.Error); }

            return rightsGroups;

        } //GetRightsGroups()

        #endregion GetRightsGroups

        #region AddRightsGroup
        
        /// <summary>
        /// Stores the group and returns its new ID, or -1 if the store call throws. newMembersList
        /// only feeds the audit entry; this method does not pass the members to the store.
        /// </summary>
        public static int AddRightsGroup(RightsGroup rightsGroup, List<User> newMembersList)
        //-----------------------------------------------------------------------------------
        {
            int rightsGroupID = -1;
            try
            {
                // Members are reduced to ID and name pairs, so the log entry carries neither
                // IsMember nor UserProfilePermission.
                List<AuditLogRightsGroupMember> membersAuditLogList = new List<AuditLogRightsGroupMember>();
                foreach (CManageRightsGroups.User member in newMembersList)
                {
                    membersAuditLogList.Add(new AuditLogRightsGroupMember() { UserID = member.UserID, Name = member.Name });
                }

                CManageRightsGroupsStore manageRightsGroupsStore = new CManageRightsGroupsStore();
                rightsGroupID = manageRightsGroupsStore.AddRightsGroup(rightsGroup);
                // The new ID is copied onto the group before AuditLog_RightsGroupSettingsToText
                // runs, so the logged 'Rights Group ID' line shows the stored ID and not the
                // caller's value.
                rightsGroup.RightsGroupID = rightsGroupID;

                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.RightsGroup_Created, new { auditLogType = CAuditLogHelper.OperationTypes.RightsGroup_Created, rightsGroupSettingsAfter = AuditLog_RightsGroupSettingsToText(rightsGroup), membersAuditLogList });
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error AddRightsGroup", MessageBoxButtons.OK, MessageBoxIcon.Error); }

            // Still -1 when the store call failed; if only the audit call failed, the new ID is
            // returned.
            return rightsGroupID;

        } //AddRightsGroup()

        #endregion AddRightsGroup

        #region AuditLog_RightsGroupSettingsToText

        /// <summary>
        /// Renders the three group settings as 'label: value' strings; for example, ID 7 gives
        /// 'Rights Group ID: 7'. Because each line carries its label, UpdateRightsGroup can diff
        /// two such lists with Except and still show which setting changed.
        /// </summary>
        private static List<string> AuditLog_RightsGroupSettingsToText(RightsGroup rightsGroup)
        {
            List<string> rightsGroupSettings = new List<string>();

            rightsGroupSettings.Add("Rights Group ID: " + rightsGroup.RightsGroupID);
            rightsGroupSettings.Add("Rights Group Name: " + rightsGroup.RightsGroupName);
            rightsGroupSettings.Add("Rights Group Conditions: " + rightsGroup.RightsGroupConditions);

            return rightsGroupSettings;
        } //AuditLog_RightsGroupSettingsToText()

        /// <summary>
        /// ID and name snapshot of a member, used only in audit entries.
        /// </summary>
        public class AuditLogRightsGroupMember
        {
            
            public int UserID { get; set; }
            public string Name { get; set; }
        }

        #endregion AuditLog_RightsGroupSettingsToText

        #region UpdateRightsGroup

        /// <summary>
        /// Saves 'after' through the store and logs what changed. Only the group settings are
        /// diffed. The two member lists are logged in full, and this method does not change
        /// membership in the store.
        /// </summary>
        public static void UpdateRightsGroup(RightsGroup before, RightsGroup after, List<User> beforeMembersList, List<User> afterMembersList)
        //-----------------------------------------------------------------------------------
        {

            try
            {
                List<AuditLogRightsGroupMember> membersAuditLogListBefore = new List<AuditLogRightsGroupMember>();
                List<AuditLogRightsGroupMember> membersAuditLogListAfter = new List<AuditLogRightsGroupMember>();
                foreach (User member in beforeMembersList)
                {
                    membersAuditLogListBefore.Add(new AuditLogRightsGroupMember() { UserID = member.UserID, Name = member.Name });
                }
                foreach (User member in afterMembersList)
                {
                    membersAuditLogListAfter.Add(new AuditLogRightsGroupMember() { UserID = member.UserID, Name = member.Name });
                }

                List<string> rightsGroupSettingsBefore = AuditLog_RightsGroupSettingsToText(before);
                List<string> rightsGroupSettingsAfter = AuditLog_RightsGroupSettingsToText(after);

                // Set difference in both directions. Renaming 'Finance' to 'Sales' leaves ['Rights
                // Group Name: Sales'] here and ['Rights Group Name: Finance'] in the next list,
                // while the unchanged ID and conditions lines drop out of both. Except also drops
                // duplicate lines.
                List<string> onlyRightsGroupSettingsAfter = rightsGroupSettingsAfter.Except(rightsGroupSettingsBefore).ToList();
                List<string> onlyRightsGroupSettingsBefore = rightsGroupSettingsBefore.Except(rightsGroupSettingsAfter).ToList();

                CManageRightsGroupsStore manageRightsGroupsStore = new CManageRightsGroupsStore();
                // The store receives only 'after'; 'before' is used solely for the audit diff.
                manageRightsGroupsStore.UpdateRightsGroup(after);


                // The entry is written even when both diff lists are empty, that is, when no group
                // setting changed.
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.RightsGroup_Updated, new { auditLogType = CAuditLogHelper.OperationTypes.RightsGroup_Updated, onlyRightsGroupSettingsAfter, onlyRightsGroupSettingsBefore, beforeMembersList = membersAuditLogListBefore, afterMembersList = membersAuditLogListAfter });
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error UpdateRightsGroup", MessageBoxButtons.OK, MessageBoxIcon.Error); }

        } //UpdateRightsGroup()

        #endregion UpdateRightsGroup

        #region DeleteRightsGroup
        
        /// <summary>
        /// Deletes by ID. The name is passed in only so the audit entry can show it.
        /// </summary>
        public static void DeleteRightsGroup(int rightsGroupID, string rightGroupName)
        //-----------------------------------------------------------------------------------
        {

            try
            {
                CManageRightsGroupsStore manageRightsGroupsStore = new CManageRightsGroupsStore();
                manageRightsGroupsStore.DeleteRightsGroup(rightsGroupID);

                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.RightsGroup_Deleted, new { auditLogType = CAuditLogHelper.OperationTypes.RightsGroup_Deleted, RightsGroupID = rightsGroupID, RightsGroupName = rightGroupName });
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error DeleteRightsGroup", MessageBoxButtons.OK, MessageBoxIcon.Error); }

        } //DeleteRightsGroup()


        #endregion DeleteRightsGroup

        #region GetRightsGroupsMembers
        
        /// <summary>
        /// Returns the group's members sorted by name, or an empty list after an error message.
        /// </summary>
        public static List<RightsGroupMember> GetRightsGroupsMembers(int rightsGroupID)
        //-----------------------------------------------------------------------------------
        {

            List<RightsGroupMember> rightsGroupsMembers = new List<RightsGroupMember>();
            try
            {
                CManageRightsGroupsStore manageRightsGroupsStore = new CManageRightsGroupsStore();
                rightsGroupsMembers = manageRightsGroupsStore.GetRightsGroupsMembers(rightsGroupID);
                // OrderBy is a stable sort with the default string comparer, so members with equal
                // names keep the store's order.
                rightsGroupsMembers = rightsGroupsMembers.OrderBy(o => o.Name).ToList();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error GetRightsGroupsMembers", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            return rightsGroupsMembers;

        } //GetRightsGroupsMembers()

        #endregion GetRightsGroupsMembers

        #region GetAllUsers
        
        /// <summary>
        /// Returns all users except those whose profile permission grants rights to all entities,
        /// sorted by name.
        /// </summary>
        public static List<User> GetAllUsers()
        //-----------------------------------------------------------------------------------
        {

            List<User> allUser = new List<User>();
            try
            {
                CManageRightsGroupsStore manageRightsGroupsStore = new CManageRightsGroupsStore();
                allUser = manageRightsGroupsStore.GetAllUsers();

                //Remove Entityadmin if he has rights to all entites.
                for (int i = allUser.Count - 1;  i >= 0; i--)
                {
                    // Walking from the last index down means RemoveAt(i) only shifts elements
                    // already checked, so no user is skipped.
                    User user = allUser[i];
                    // A blank permission string is kept without parsing. A null string, or JSON
                    // that fails to parse, throws into the catch below; the method then returns
                    // the list as filtered so far and unsorted.
                    if (user.UserProfilePermission.Trim() != "")
                    {
                        if (JsonConvert.DeserializeObject<CManageProfiles.ProfilePermission>(user.UserProfilePermission).HasRightsToAllEntites)
                        {
                            allUser.RemoveAt(i);

                        }
                    }
                }
                allUser = allUser.OrderBy(o => o.Name).ToList();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error GeAllUsers", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            return allUser;

        } //GetAllUsers()

        #endregion GetAllUsers

        #region GetCheckedUsersListByRightGroup
        
        /// <summary>
        /// Returns every user from GetAllUsers, with IsMember set for those found in the group.
        /// Users with rights to all entities are already filtered out, so they never appear here
        /// even if they are members. Both helpers return empty lists on errors, which here gives an
        /// unmarked or empty list and not an exception.
        /// </summary>
        public static List<User> GetCheckedUsersListByRightGroup(int rightsGroupID)
        //-----------------------------------------------------------------------------------
        {

            List<User> allUsers = GetAllUsers();
            List<RightsGroupMember> rightsGroupsMembers = GetRightsGroupsMembers(rightsGroupID);

            foreach (RightsGroupMember rightsGroupsMember in rightsGroupsMembers)
            {
                foreach (User user in allUsers)
                {
                    if(rightsGroupsMember.UserID == user.UserID)
                    {
                        user.IsMember = true;
                        // Stops at the first user with a matching ID; with m members and n users
                        // the scan makes at most m times n comparisons.
                        break;
                    }
                }
            }

            return allUsers;
        } //GetCheckedUsersListByRightGroup()

        #endregion GetCheckedUsersListByRightGroup

        #region DeleteOrAddMembers
        
        /// <summary>
        /// Brings stored membership in line with newMembersList by sending only the IDs to remove
        /// and the IDs to add. For example, stored {1, 2, 3} and new {2, 3, 4} give onlyBefore [1]
        /// and onlyAfter [4]; identical sets send two empty lists.
        /// </summary>
        public static void DeleteOrAddMembers(int rightsGroupID, List<User> newMembersList)
        //-----------------------------------------------------------------------------------
        {
            // Current membership is read from the store first. If that read fails, it comes back
            // empty after an error message, and every ID in newMembersList is then treated as an
            // addition.
            List<RightsGroupMember> rightsGroupsMembers = GetRightsGroupsMembers(rightsGroupID);

            List<int> beforeMemberList = new List<int>();
            List<int> afterMemberList = new List<int>();

            foreach (RightsGroupMember member in rightsGroupsMembers)
            {
                beforeMemberList.Add(member.UserID);
            }

            foreach (User member in newMembersList)
            {
                afterMemberList.Add(member.UserID);
            }

            List<int> onlyBeforeMemberList = beforeMemberList.Except(afterMemberList).ToList();
            List<int> onlyAfterMemberList = afterMemberList.Except(beforeMemberList).ToList();


            try
            {
                CManageRightsGroupsStore manageRightsGroupsStore = new CManageRightsGroupsStore();
                manageRightsGroupsStore.DeleteOrAddMembers(rightsGroupID, onlyBeforeMemberList, onlyAfterMemberList);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error UserMembersPerRightGroup", MessageBoxButtons.OK, MessageBoxIcon.Error); }

        } //DeleteOrAddMembers()

        #endregion DeleteOrAddMembers

        #region RightsGroupNameExist
        
        /// <summary>
        /// True when another group already has this name, ignoring case and surrounding spaces in
        /// the input; the stored name is lowercased but not trimmed. The group with rightGroupID is
        /// skipped, so saving a group under its own name is no conflict, and an ID that matches no
        /// group checks against all of them.
        /// </summary>
        public static bool RightsGroupNameExist(string name, int rightGroupID)
        //-----------------------------------------------------------------------------------
        {

            // Loads every group on each call. If loading fails, the list is empty and the method
            // returns false.
            List<RightsGroup> RightsGroupsAll = GetRightsGroups();

            foreach (RightsGroup RightsGroup in RightsGroupsAll)
            {
                if (name.Trim().ToLower() == RightsGroup.RightsGroupName.ToLower() && rightGroupID != RightsGroup.RightsGroupID)
                {
                    return true;
                }
            }
            return false;
        } //RightsGroupNameExist()

        #endregion RightsGroupNameExist

    }
}
