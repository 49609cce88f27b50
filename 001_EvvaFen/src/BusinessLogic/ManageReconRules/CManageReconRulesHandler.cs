using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.Storage.ManageReconRules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.ManageReconRules
{
    class CManageReconRulesHandler
    {
        public static List<CManageReconRules.ReconGroup> GetReconGroupsList()
        {
            List<CManageReconRules.ReconGroup> reconGroups = new List<CManageReconRules.ReconGroup>();

            try
            {

                reconGroups = new CManageReconRulesStore().GetReconGroupsList();
                // There are three cases. A user whose PermissionToAllEntities is anything but true
                // and who is not EntityAdmin keeps only the groups listed in
                // ReconGroupsPermission. An EntityAdmin keeps only groups whose EntityID is in
                // EntitiesPermission. Everyone else sees every group.
                if (AppSetting.userCredentials.PermissionToAllEntities != true && AppSetting.userCredentials.ProfileType != BusinessLogic.UserCredentials.CUserCredentials.Profile.EntityAdmin)
                {
                    // The loop runs from the end because RemoveAt shifts later items down. For
                    // example, with three groups where index 2 and then index 1 are removed, no
                    // unvisited item changes position.
                    for (int i = reconGroups.Count - 1; i >= 0; i--)
                        if (!AppSetting.userCredentials.ReconGroupsPermission.Contains(reconGroups[i].ReconGroupID))
                            reconGroups.RemoveAt(i);
                }
                else if (AppSetting.userCredentials.ProfileType == BusinessLogic.UserCredentials.CUserCredentials.Profile.EntityAdmin)
                {
                    for (int i = reconGroups.Count - 1; i >= 0; i--)
                        if (!AppSetting.userCredentials.EntitiesPermission.Contains(reconGroups[i].EntityID))
                            reconGroups.RemoveAt(i);
                }
            }
            catch (Exception ex)
            {
                // If an exception is thrown partway through filtering, the list returned is only
                // partly filtered.
                MessageBox.Show(ex.Message, "Error GetReconGroupsList", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return reconGroups;
        }

        public static List<CManageReconRules.ReconRule> GetReconRuleListForReconGroup(int reconGroupID)
        {
            List<CManageReconRules.ReconRule> reconRuleList = new List<CManageReconRules.ReconRule>();

            try
            {

                reconRuleList = new CManageReconRulesStore().GetReconRuleListForReconGroup(reconGroupID);

                // The user list is fetched once per call and then searched for each rule.
                List<CManageUsers.User> users = CManageUsersHandler.GetUsers();

                // When SUpdatedByUserID is null, the editor is looked up by the rule's own
                // UpdatedByUserID. Otherwise the linked standard rule's editor is used. In both
                // branches a blank FullName falls back to UserName.
                foreach (CManageReconRules.ReconRule reconRule in reconRuleList)
                {
                    if(reconRule.SUpdatedByUserID==null)
                    {
                        List<CManageUsers.User> matchUsers = users.Where(x => x.UserID == reconRule.UpdatedByUserID).ToList();
                        // Only the first matching user is used. If no user matches,
                        // UpdateByUserName keeps whatever value the store set.
                        if (matchUsers.Count > 0)
                        {
                            reconRule.UpdateByUserName = matchUsers[0].FullName;
                            if (matchUsers[0].FullName.Trim() == "")
                                reconRule.UpdateByUserName = matchUsers[0].UserName;
                        }
                    }
                    else if(reconRule.SUpdatedByUserID != null)
                    {
                        List<CManageUsers.User> matchUsers = users.Where(x => x.UserID == reconRule.SUpdatedByUserID).ToList();
                        if (matchUsers.Count > 0)
                        {
                            reconRule.UpdateByUserName = matchUsers[0].FullName;
                            if (matchUsers[0].FullName.Trim() == "")
                                reconRule.UpdateByUserName = matchUsers[0].UserName;
                        }
                    }

                    string reconRuleFullName = "";
                    // A null SReconRuleID means the rule has its own settings, giving a name like
                    // "12 - <type> - Bank". Otherwise the standard rule's ID, settings and name
                    // are used with a "(S)" marker, for example "7 - (S) <type> - Cash". The type
                    // text comes from ReconTypeTranslation.
                    if (reconRule.SReconRuleID == null)
                    {
                        reconRuleFullName = reconRule.ReconRuleID + " - " + BusinessLogic.ManageReconRules.CReconRuleHandler.ReconTypeTranslation(reconRule.ReconRuleSettings.ReconGeneral.TransRelationship, reconRule.ReconRuleSettings.ReconGeneral.NoDateCheck, reconRule.ReconRuleSettings.ReconGeneral.ReconType) + " - " + reconRule.ReconRuleName;
                        reconRule.LastUpdated = reconRule.UpdateDate;
                    }
                    else
                    {
                        reconRuleFullName = reconRule.SReconRuleID + " - (S) " + BusinessLogic.ManageReconRules.CReconRuleHandler.ReconTypeTranslation(reconRule.SReconRuleSettings.ReconGeneral.TransRelationship, reconRule.SReconRuleSettings.ReconGeneral.NoDateCheck, reconRule.SReconRuleSettings.ReconGeneral.ReconType) + " - " + reconRule.SReconRuleName;
                        // A link row has no date of its own; the template's date goes with its
                        // editor shown above.
                        reconRule.LastUpdated = reconRule.SUpdateDate;
                    }

                    reconRule.ReconRuleFullName = reconRuleFullName;
                }

          
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetReconRuleListForReconGroup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return reconRuleList;
        }

        /// <summary>
        /// The list goes to the store unchanged, so any order values must already be set on the
        /// rules.
        /// </summary>
        public static void ChangeReconRulesOrder(List<CManageReconRules.ReconRule> reconRules)
        {
            try
            {
                new CManageReconRulesStore().ChangeReconRulesOrder(reconRules);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error ChangeReconRulesOrder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The dictionary goes to the store unchanged. A failure only shows a message box, and the
        /// caller is not told about it.
        /// </summary>
        public static void UpdateBackGroundSettings(Dictionary<int, bool> changedReconGroups)
        {
            try
            {
                new CManageReconRulesStore().UpdateBackGroundSettings(changedReconGroups);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error UpdateBackGroundSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
