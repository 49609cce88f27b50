/*
 * Builds a UserCredentials object for one user ID, with display names, a Profile, a
 * ProfilePermission flag set, and the recon groups and entities the user may or may not use.
 * GetUserCredentials reads the user record and maps the lower-cased profile name to a Profile. It
 * collects allowed recon groups by filtering the entity and recon-group table with each
 * rights-group condition, and falls back to checked rows of the Rights XML when there are no
 * rights groups. It then works out the denied groups and applies fixed permission sets to the
 * built-in profiles. On failure the store helpers show a dialog and return an empty result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EvvaFen.Storage;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.BusinessLogic.ManageRightsGroups;
using DevExpress.XtraEditors;
using Newtonsoft.Json;

namespace EvvaFen.BusinessLogic.UserCredentials
{
    /// <summary>
    /// The numeric values are set explicitly from 0 to 4, and any profile name that is not one of
    /// the four built-ins maps to Custom.
    /// </summary>
    internal class CUserCredentials
    {
        public enum Profile
        {
            SysAdmin = 0,
            Admin = 1,
            EntityAdmin = 2, 
            User = 3, 
            Custom = 4, 
        };

        /// <summary>
        /// A null list has a meaning. ReconGroupsPermission is null when the user has no rights
        /// groups and the Rights fallback did not run. ReconGroupsNoPermission and
        /// EntitiesPermission stay null whenever PermissionToAllEntities is true or
        /// ReconGroupsPermission is null.
        /// </summary>
        public class UserCredentials
        {
            public CManageUsers.User UserInfo { get; set; }
            public String FullName { get; set; }
            public String FullNameWithUserName { get; set; }
            public CManageProfiles.ProfilePermission ProfilePermission { get; set; }
            public Profile ProfileType { get; set; }
            public Boolean PermissionToAllEntities { get; set; }
            public List<int> ReconGroupsPermission { get; set; }
            public List<int> ReconGroupsNoPermission { get; set; }
            public List<int> EntitiesPermission { get; set; }
        }

        
    }

    internal class CUserCredentialsHandler
    {
        public static CUserCredentials.UserCredentials GetUserCredentials(int userID)
        {
            CUserCredentials.UserCredentials userCredentials = new CUserCredentials.UserCredentials();
            // If the store fails, GetUserInfo shows a dialog and returns a new blank User. The
            // lines below call string methods on UserProfileName, FirstName, UserProfilePermission
            // and Rights, so each of these must be non-null.
            userCredentials.UserInfo = GetUserInfo(userID);
            // Lower-casing makes the profile checks below case-insensitive, e.g. SysAdmin matches
            // sysadmin. It also changes the name stored on UserInfo itself.
            userCredentials.UserInfo.UserProfileName = userCredentials.UserInfo.UserProfileName.ToLower();
            
            String fullName = "";
            // A blank or whitespace-only first name falls back to the user name. FirstName A,
            // LastName B and UserName ab give A B (ab), while a blank FirstName gives ab (ab).
            if (userCredentials.UserInfo.FirstName.Trim() == "")            
            {
                fullName = userCredentials.UserInfo.UserName;
            } else
            {
                fullName = userCredentials.UserInfo.FirstName + " " + userCredentials.UserInfo.LastName;
            }
            userCredentials.UserInfo.FullName = fullName;
            userCredentials.FullName = fullName;
            userCredentials.FullNameWithUserName = fullName + " (" + userCredentials.UserInfo.UserName + ")";

            // Only a non-blank value is parsed as JSON, so otherwise ProfilePermission stays null.
            // SetupProfilerRights later replaces it for the built-in profiles, so the parsed value
            // lasts only for Custom.
            if (userCredentials.UserInfo.UserProfilePermission.Trim() != "")
            {
                userCredentials.ProfilePermission = JsonConvert.DeserializeObject<CManageProfiles.ProfilePermission>(userCredentials.UserInfo.UserProfilePermission);
            }

            if (userCredentials.UserInfo.Rights.Trim() != "")
            {
                DataTable rightsTable = new DataTable();
                StringReader rightsStringReader = new StringReader(userCredentials.UserInfo.Rights);
                rightsTable.ReadXml(rightsStringReader);
            }

            //Check what type of profile:
            if (userCredentials.UserInfo.UserProfileName == "sysadmin")
            {
                // Only the sysadmin and admin branches set PermissionToAllEntities here;
                // entityadmin and user leave it false.
                userCredentials.ProfileType = CUserCredentials.Profile.SysAdmin;
                userCredentials.PermissionToAllEntities = true;
            }
            else if (userCredentials.UserInfo.UserProfileName == "admin")
            {
                userCredentials.ProfileType = CUserCredentials.Profile.Admin;
                userCredentials.PermissionToAllEntities = true;
            }
            else if (userCredentials.UserInfo.UserProfileName == "entityadmin")
            {
                userCredentials.ProfileType = CUserCredentials.Profile.EntityAdmin;
            }
            else if (userCredentials.UserInfo.UserProfileName == "user")
            {
                userCredentials.ProfileType = CUserCredentials.Profile.User;
            } 
            else
            {
                userCredentials.ProfileType = CUserCredentials.Profile.Custom;
                // For custom profiles ProfilePermission is set only when UserProfilePermission is
                // non-blank, so with a blank one it is null here.
                if (userCredentials.ProfilePermission != null && userCredentials.ProfilePermission.HasRightsToAllEntites == true)
                {
                    userCredentials.PermissionToAllEntities = true;
                }
            }

            //Get the recongroups and Ids:
            DataTable reconGroupsTable = GetEntitiesAndReconGroupInfo();
            
            // If the entity and recon-group table could not be read, it is an empty DataTable. A
            // null result here means the user has no rights groups, or the rights-group lookup
            // failed, and only then can the Rights XML fallback below run. An empty list means
            // groups exist but match no recon group, and it blocks the fallback.
            userCredentials.ReconGroupsPermission = GetUserReconGroupsRights(userID, reconGroupsTable);

            
            //Use profile rights
            if ((userCredentials.PermissionToAllEntities == false) && (userCredentials.ReconGroupsPermission == null) && (userCredentials.UserInfo.Rights.Trim() != ""))
            {
                // The fallback reads the Rights XML as a DataTable. It must give IsChecked plus
                // EntityID for entity admins, or IsChecked plus ReconGroupID for other profiles,
                // and rows with DBNull in that ID column are skipped.
                userCredentials.ReconGroupsPermission = new List<int>();
                userCredentials.EntitiesPermission = new List<int>();

                //Getting rights based on what recongroups in grid is checked
                DataTable userRightsFromUserRecordCurrently = new DataTable();
                StringReader rightsStringReader = new StringReader(userCredentials.UserInfo.Rights);
                userRightsFromUserRecordCurrently.ReadXml(rightsStringReader);
                foreach (DataRow row in userRightsFromUserRecordCurrently.Rows)
                {
                    //Check if it is entityadmins
                    if (userCredentials.ProfileType == CUserCredentials.Profile.EntityAdmin)
                    {
                        // Entity admins are granted whole entities. Each checked EntityID is added
                        // once, and ReconGroupsPermission stays an empty list.
                        if (row["EntityID"] != DBNull.Value)
                        {
                            Boolean isChecked = Convert.ToBoolean(row["IsChecked"]);
                            int entityID = Convert.ToInt32(row["EntityID"]);
                            if (isChecked && !userCredentials.EntitiesPermission.Contains(entityID))
                            {
                                userCredentials.EntitiesPermission.Add(entityID);
                            }                            
                        }
                    }
                    else
                    {
                        // Other profiles are granted single recon groups. Duplicates are not
                        // filtered here, and within this method the list is only tested with
                        // Contains.
                        if (row["ReconGroupID"] != DBNull.Value)
                        {
                            Boolean isChecked = Convert.ToBoolean(row["IsChecked"]);
                            int reconGroupID = Convert.ToInt32(row["ReconGroupID"]);
                            if (isChecked)
                            {
                                userCredentials.ReconGroupsPermission.Add(reconGroupID);                                
                            }
                        }
                    }
                }
            }

            
            //Fill in ReconGroupsNoPermission
            if ((userCredentials.PermissionToAllEntities == false) && (userCredentials.ReconGroupsPermission != null))
            {

                // This block is skipped when the user has access to all entities or has no
                // permission list at all, which leaves ReconGroupsNoPermission null.
                userCredentials.ReconGroupsNoPermission = new List<int>();

                // For entity admins, every recon group whose entity is not in EntitiesPermission
                // is denied, and ReconGroupsPermission is not consulted. E.g. allowed entities {1}
                // with rows (entity 1, group 10) and (entity 2, group 20) give
                // ReconGroupsNoPermission [20].
                if (userCredentials.ProfileType == CUserCredentials.Profile.EntityAdmin)
                {
                    foreach (DataRow reconGroupRow in reconGroupsTable.Rows)
                    {
                        if (reconGroupRow["EntityID"] != DBNull.Value)
                        {
                            int entityID = Convert.ToInt32(reconGroupRow["EntityID"]);
                            int reconGroupID = Convert.ToInt32(reconGroupRow["ReconGroupID"]);
                            if (!userCredentials.EntitiesPermission.Contains(entityID))
                            {
                                userCredentials.ReconGroupsNoPermission.Add(reconGroupID);
                            }
                        }
                    }
                }
                else
                {
                    // For other profiles, EntitiesPermission is rebuilt as the entities that own
                    // at least one allowed group, and every group not allowed is denied. E.g.
                    // allowed [10] with rows (1,10), (1,11) and (2,20) give
                    // ReconGroupsNoPermission [11, 20] and EntitiesPermission [1].
                    userCredentials.EntitiesPermission = new List<int>();
                    foreach (DataRow reconGroupRow in reconGroupsTable.Rows)
                    {
                        // Rows whose ReconGroupID is DBNull add to neither list.
                        if (reconGroupRow["ReconGroupID"] != DBNull.Value)
                        {
                            int reconGroupID = Convert.ToInt32(reconGroupRow["ReconGroupID"]);
                            if (!userCredentials.ReconGroupsPermission.Contains(reconGroupID))
                            {
                                userCredentials.ReconGroupsNoPermission.Add(reconGroupID);
                            }
                            else
                            {
                                int entityID = Convert.ToInt32(reconGroupRow["EntityID"]);
                                if (!userCredentials.EntitiesPermission.Contains(entityID))
                                {
                                    userCredentials.EntitiesPermission.Add(entityID);
                                }
                            }
                        }
                    }
                }                
            }

            // This runs last so it sees the final ProfileType. For Custom, PermissionToAllEntities
            // was already taken from the parsed JSON before this point.
            SetupProfilerRights(userCredentials);            

            return userCredentials;
        }

        /// <summary>
        /// On a store error it shows a dialog and returns an empty list, which
        /// GetUserReconGroupsRights treats like a user with no rights groups.
        /// </summary>
        public static List<CManageRightsGroups.RightsGroup> GetRightsGroupsPerUser(int userID)
        {
            List<CManageRightsGroups.RightsGroup> rightsGroups = new List<CManageRightsGroups.RightsGroup>();
            try
            {
                rightsGroups = new Storage.UserCredentials.CUserCredentialsStore().GetRightsGroupsPerUser(userID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetRightsGroupsPerUser", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return rightsGroups;
        }

        /// <summary>
        /// Returns an empty DataTable after showing a dialog if the store throws.
        /// </summary>
        public static DataTable GetEntitiesAndReconGroupInfo()
        {
            DataTable reconGroupsTable = new DataTable();
            try
            {
                reconGroupsTable = new Storage.UserCredentials.CUserCredentialsStore().GetEntitiesAndReconGroupInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetEntitiesAndReconGroupInfo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return reconGroupsTable;
        }

        /// <summary>
        /// Each rights group's condition string is set on a DevExpress FilterControl bound to a
        /// DataView over the table, and the rows left in the view are read through ToTable. Each
        /// filter replaces the previous one, so the result is a union in first-seen order without
        /// duplicates. E.g. group A matching 10 and 11 and group B matching 11 and 20 give [10, 11,
        /// 20]. Returns null, not an empty list, when the user has no rights groups.
        /// </summary>
        public static List<int> GetUserReconGroupsRights(int userID, DataTable reconGroups)
        {
            List<int> userReconGroups = new List<int>();
            List<CManageRightsGroups.RightsGroup> rightsGroupsPerUser = GetRightsGroupsPerUser(userID);
            if (rightsGroupsPerUser.Count == 0)
            {
                return null;
            }
            else
            {
                FilterControl filterControl = new FilterControl();
                DataView dataView = new DataView(reconGroups);
                filterControl.SourceControl = dataView;
                foreach (CManageRightsGroups.RightsGroup rightsGroup in rightsGroupsPerUser)
                {
                    filterControl.FilterString = rightsGroup.RightsGroupConditions;
                    filterControl.ApplyFilter();
                    
                    foreach (DataRow filteredRow in dataView.ToTable().Rows)
                    { 
                        int reconGroupID = Convert.ToInt32(filteredRow["ReconGroupID"]);
                        
                        if (!userReconGroups.Contains(reconGroupID))
                        {
                            userReconGroups.Add(reconGroupID);
                        }
                    }
                    
                }
            }
            return userReconGroups;
        }

        /// <summary>
        /// Returns a new blank User after showing a dialog if the store throws.
        /// </summary>
        public static CManageUsers.User GetUserInfo(int userID)
        {
            CManageUsers.User userInfo = new CManageUsers.User();
            try
            {
                userInfo = new Storage.UserCredentials.CUserCredentialsStore().GetUserInfo(userID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetUserInfo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return userInfo;
        }

        /// <summary>
        /// Applies a fixed flag set to the four built-in profiles and replaces any
        /// ProfilePermission parsed from JSON; Custom is left untouched. Any flag not assigned here
        /// keeps the value a new ProfilePermission starts with.
        /// </summary>
        private static void SetupProfilerRights(CUserCredentials.UserCredentials userCredentials)
        {
            if ((userCredentials.ProfileType == CUserCredentials.Profile.Admin) || (userCredentials.ProfileType == CUserCredentials.Profile.SysAdmin))
            {
                // SysAdmin and Admin get the same set: every flag true except
                // HandleUndoUpdateBalanceOnlyForTheirOwnImports.
                userCredentials.ProfilePermission = new CManageProfiles.ProfilePermission();
                userCredentials.ProfilePermission.HasRightsToAllEntites = true;
                userCredentials.ProfilePermission.HandleEntitiesReconGroupsAccounts = true;
                userCredentials.ProfilePermission.HandleUsersSettings = true;
                userCredentials.ProfilePermission.HandleStandardReconRules = true;
                userCredentials.ProfilePermission.HandleReconRules = true;
                userCredentials.ProfilePermission.HandleUndoUpdateBalance = true;
                userCredentials.ProfilePermission.HandleUndoUpdateBalanceOnlyForTheirOwnImports = false;
                userCredentials.ProfilePermission.HandleManageImports = true;
                userCredentials.ProfilePermission.HandleManageReports = true;
                userCredentials.ProfilePermission.HandleLicence = true;
                userCredentials.ProfilePermission.HandleOptions = true;
                userCredentials.ProfilePermission.HandleMoveTransactions = true;
                userCredentials.ProfilePermission.HandleUpdateBalance = true;
                userCredentials.ProfilePermission.HandleSearchTrans = true;
                userCredentials.ProfilePermission.HandleAutoReconcile = true;
                userCredentials.ProfilePermission.HandleRegisterTransactions = true;
                userCredentials.ProfilePermission.HandleDeviationSettings = true;
                userCredentials.ProfilePermission.HandleReconcileManually = true;
                userCredentials.ProfilePermission.HandleUndoReconciled = true;
                userCredentials.ProfilePermission.HandleUpdateCells = true;
            }
            else if (userCredentials.ProfileType == CUserCredentials.Profile.EntityAdmin)
            {
                // Same as Admin except that HasRightsToAllEntites and HandleStandardReconRules are
                // false.
                userCredentials.ProfilePermission = new CManageProfiles.ProfilePermission();
                userCredentials.ProfilePermission.HasRightsToAllEntites = false;
                userCredentials.ProfilePermission.HandleEntitiesReconGroupsAccounts = true;
                userCredentials.ProfilePermission.HandleUsersSettings = true;
                userCredentials.ProfilePermission.HandleStandardReconRules = false;
                userCredentials.ProfilePermission.HandleReconRules = true;
                userCredentials.ProfilePermission.HandleUndoUpdateBalance = true;
                userCredentials.ProfilePermission.HandleUndoUpdateBalanceOnlyForTheirOwnImports = false;
                userCredentials.ProfilePermission.HandleManageImports = true;
                userCredentials.ProfilePermission.HandleManageReports = true;
                userCredentials.ProfilePermission.HandleLicence = true;
                userCredentials.ProfilePermission.HandleOptions = true;
                userCredentials.ProfilePermission.HandleMoveTransactions = true;
                userCredentials.ProfilePermission.HandleUpdateBalance = true;
                userCredentials.ProfilePermission.HandleSearchTrans = true;
                userCredentials.ProfilePermission.HandleAutoReconcile = true;
                userCredentials.ProfilePermission.HandleRegisterTransactions = true;
                userCredentials.ProfilePermission.HandleDeviationSettings = true;
                userCredentials.ProfilePermission.HandleReconcileManually = true;
                userCredentials.ProfilePermission.HandleUndoReconciled = true;
                userCredentials.ProfilePermission.HandleUpdateCells = true;
            }
            else if (userCredentials.ProfileType == CUserCredentials.Profile.User)
            {
                // Users have HasRightsToAllEntites false, and false for
                // HandleEntitiesReconGroupsAccounts, HandleUsersSettings,
                // HandleStandardReconRules, HandleManageImports, HandleManageReports,
                // HandleLicence, HandleOptions and HandleMoveTransactions. The other Handle flags
                // are true, except HandleUndoUpdateBalanceOnlyForTheirOwnImports.
                userCredentials.ProfilePermission = new CManageProfiles.ProfilePermission();
                userCredentials.ProfilePermission.HasRightsToAllEntites = false;
                userCredentials.ProfilePermission.HandleEntitiesReconGroupsAccounts = false;
                userCredentials.ProfilePermission.HandleUsersSettings = false;
                userCredentials.ProfilePermission.HandleStandardReconRules = false;
                userCredentials.ProfilePermission.HandleReconRules = true;
                userCredentials.ProfilePermission.HandleUndoUpdateBalance = true;
                userCredentials.ProfilePermission.HandleUndoUpdateBalanceOnlyForTheirOwnImports = false;
                userCredentials.ProfilePermission.HandleManageImports = false;
                userCredentials.ProfilePermission.HandleManageReports = false;
                userCredentials.ProfilePermission.HandleLicence = false;
                userCredentials.ProfilePermission.HandleOptions = false;
                userCredentials.ProfilePermission.HandleMoveTransactions = false;
                userCredentials.ProfilePermission.HandleUpdateBalance = true;
                userCredentials.ProfilePermission.HandleSearchTrans = true;
                userCredentials.ProfilePermission.HandleAutoReconcile = true;
                userCredentials.ProfilePermission.HandleRegisterTransactions = true;
                userCredentials.ProfilePermission.HandleDeviationSettings = true;
                userCredentials.ProfilePermission.HandleReconcileManually = true;
                userCredentials.ProfilePermission.HandleUndoReconciled = true;
                userCredentials.ProfilePermission.HandleUpdateCells = true;
            }
        }
    }
}
