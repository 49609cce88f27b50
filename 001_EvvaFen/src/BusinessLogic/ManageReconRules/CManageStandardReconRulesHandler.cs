/*
 * A UI-facing layer over CManageStandardReconRulesStore. Each method creates a new store, makes
 * one call and returns its result. On any exception it shows a message box titled with the
 * operation and returns a default: an empty list, false, or nothing. A caller therefore cannot
 * tell a failure from an empty result. Only GetStandardReconRules adds work of its own: it matches
 * each rule's editor against the user list and builds the display name and last-updated date.
 */
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.Storage.ManageReconRules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.ManageReconRules
{
    class CManageStandardReconRulesHandler
    {
        public static List<CManageStandardReconRules.ReconRulesStandardGroup> GetReconRulesStandardGroups()
        {
            List<CManageStandardReconRules.ReconRulesStandardGroup> reconRulesStandardGroup = new List<CManageStandardReconRules.ReconRulesStandardGroup>();

            try
            {
                reconRulesStandardGroup = new CManageStandardReconRulesStore().GetReconRulesStandardGroups();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetReconRulesStandardGroups", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return reconRulesStandardGroup;
        }

        public static List<CManageStandardReconRules.StandardReconRule> GetStandardReconRules(int sReconRuleGroupID)
        {
            List<CManageStandardReconRules.StandardReconRule> standardReconRuleList = new List<CManageStandardReconRules.StandardReconRule>();

            try
            {
                standardReconRuleList = new CManageStandardReconRulesStore().GetStandardReconRules(sReconRuleGroupID);

                // The users are loaded once and searched for each rule.
                List<CManageUsers.User> users = CManageUsersHandler.GetUsers();

                foreach (CManageStandardReconRules.StandardReconRule standardRecon in standardReconRuleList)
                {
                    // SUpdatedByUserID is an int?. If it is null, it equals no UserID, so
                    // SUpdateByUserName stays unset.
                    List<CManageUsers.User> matchUsers = users.Where(x => x.UserID == standardRecon.SUpdatedByUserID).ToList();
                    if (matchUsers.Count > 0)
                    {
                        standardRecon.SUpdateByUserName = matchUsers[0].FullName;
                        // A blank or whitespace-only FullName is replaced by UserName. For
                        // example, FullName " " with UserName "jdoe" gives "jdoe".
                        if (matchUsers[0].FullName.Trim() == "")
                            standardRecon.SUpdateByUserName = matchUsers[0].UserName;
                    }


                    string reconRuleFullName = "";

                    // The full name is the ID, the translated type and the name, joined by " - ".
                    // For example, ID 7 with name "Cash" gives "7 - <type> - Cash". A null
                    // SReconRuleID concatenates as empty, so the result then begins with " - ".
                    reconRuleFullName = standardRecon.SReconRuleID + " - " + BusinessLogic.ManageReconRules.CReconRuleHandler.ReconTypeTranslation(standardRecon.SReconSettings.ReconGeneral.TransRelationship, standardRecon.SReconSettings.ReconGeneral.NoDateCheck, standardRecon.SReconSettings.ReconGeneral.ReconType) + " - " + standardRecon.SReconName;
                    // SLastUpdated copies SUpdateDate as it is, including null.
                    standardRecon.SLastUpdated = standardRecon.SUpdateDate;

                    standardRecon.SReconRuleFullName = reconRuleFullName;
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetStandardReconRules", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return standardReconRuleList;
        }

        public static void ChangeStandardReconRulesOrder(List<CManageStandardReconRules.StandardReconRule> standardReconRules)
        {
            try
            {
                // The list goes to the store unchanged, so the order values must already be set by
                // the caller.
                new CManageStandardReconRulesStore().ChangeStandardReconRulesOrder(standardReconRules);
            }
            catch (Exception ex)
            {
                // The caption used here is the same as the one in
                // CManageReconRulesHandler.ChangeReconRulesOrder.
                MessageBox.Show(ex.Message, "Error ChangeReconRulesOrder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        public static List<CManageStandardReconRules.Entity> GetEntitiesAndReconGroupsInfo()
        {
            List<CManageStandardReconRules.Entity> data = new List<CManageStandardReconRules.Entity>();

            try
            {
                data = new CManageStandardReconRulesStore().GetEntitiesAndReconGroupsInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetEntitiesAndReconGroupsInfo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return data;
        }

        public static List<CManageStandardReconRules.StandardReconRuleSharedInfo> GetStandardReconRulesSharedInfo()
        {
            List <CManageStandardReconRules.StandardReconRuleSharedInfo> data = new List<CManageStandardReconRules.StandardReconRuleSharedInfo>();

            try
            {
                data = new CManageStandardReconRulesStore().GetStandardReconRulesSharedInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetStandardReconRulesSharedInfo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return data;
        }

        public static void UpdateSharedTo(List<CManageStandardReconRules.CheckedShare> checkedSharedList, List<CManageStandardReconRules.UncheckedShare> uncheckedSharedList)
        {
            try
            {
                // Both lists go to the store in a single call.
                new CManageStandardReconRulesStore().UpdateSharedTo(checkedSharedList, uncheckedSharedList);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error UpdateSharedTo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// The optional sReconRuleGroupID is passed through to the store unchanged.
        /// </summary>
        public static bool CheckIfSReconRuleGroupNameExist(string sReconRuleGroupName, int? sReconRuleGroupID = null)
        {
            try
            {
               return new CManageStandardReconRulesStore().CheckIfSReconRuleGroupNameExist(sReconRuleGroupName, sReconRuleGroupID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckIfSReconRuleGroupNameExist", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This line is reached only after an exception, so a failed check reads as "name does
            // not exist".
            return false;
        }

        public static void AddStandardReconRuleGroup(string sReconRuleGroupName, string sReconRuleGroupDescription)
        {
            try
            {
                // The name and description go to the store unchanged, with no validation in this
                // layer.
                new CManageStandardReconRulesStore().AddStandardReconRuleGroup(sReconRuleGroupName, sReconRuleGroupDescription);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error AddStandardReconRuleGroup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void UpdateStandardReconRuleGroup(CManageStandardReconRules.ReconRulesStandardGroup reconRulesStandardGroup)
        {
            try
            {
                // The whole group object goes to the store, which decides which fields to write.
                new CManageStandardReconRulesStore().UpdateStandardReconRuleGroup(reconRulesStandardGroup);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error UpdateStandardReconRuleGroup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void DeleteStandardReconRuleGroup(CManageStandardReconRules.ReconRulesStandardGroup reconRulesStandardGroup)
        {
            try
            {
                // The whole group object is passed, not only its ID.
                new CManageStandardReconRulesStore().DeleteStandardReconRuleGroup(reconRulesStandardGroup);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error DeleteStandardReconRuleGroup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
