/*
 * Sits between the user screens and CManageUsersStore. It loads users with their rights groups,
 * fills defaults for a new user, reads checked entity and recon group IDs out of rights XML, and
 * saves users with audit entries. A user's rights travel as a DataTable written to XML with its
 * schema into User.Rights; GetSelectedReconGroupIDs, GetSelectedEntityIDs and UpdateUser read that
 * text back into a DataTable. UpdateUser and AddUser log readable 'label: value' lines, and
 * UpdateUser logs only the lines that differ. Store calls sit in try blocks that show a message
 * box on error and fall back to a default value.
 */
using DevExpress.XtraGrid.Columns;
using Newtonsoft.Json;
using MiteVio;
using EvvaFen.BusinessLogic.AuditLogHelper;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.BusinessLogic.UserCredentials;
using EvvaFen.Storage.ManageUsers;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static EvvaFen.BusinessLogic.ManageUsers.CManageUsers;

namespace EvvaFen.BusinessLogic.ManageUsers
{
    class CManageUsersHandler
    {
        #region GetUsers
        
        /// <summary>
        /// Loads the users and all user-to-rights-group pairs. It then attaches to each user the
        /// groups carrying its UserID, a comma list of their names and a FullName.
        /// </summary>
        public static List<User> GetUsers()
        //-----------------------------------------------------------------------------------
        {

            List<User> usersList = new List<User>();
            try
            {
                CManageUsersStore manageUsersStore = new CManageUsersStore();
                usersList = manageUsersStore.GetUsers();
                List<UserRightsGroup> userRightsGroups = manageUsersStore.GetUsersRightsGroups();

                // Nested scan over every pair for every user: u users and p pairs cost u times p
                // comparisons.
                foreach (User user in usersList)
                {
                    user.RightsGroups = new List<RightsGroup>();
                    string rightsGroupInfo = "";
                    foreach(UserRightsGroup userRightsGroup in userRightsGroups)
                    {
                        if(userRightsGroup.UserID == user.UserID)
                        {
                            user.RightsGroups.Add(new RightsGroup { RightsGroupID = userRightsGroup.RightsGroupID, RightsGroupName = userRightsGroup.RightsGroupName});
                            rightsGroupInfo += userRightsGroup.RightsGroupName + ", ";   
                        }
                    }
                    // For groups 'A' and 'B' the loop builds 'A, B, '; Trim gives 'A, B,' and
                    // TrimEnd(',') gives 'A, B'. A user with no groups gets an empty string.
                    rightsGroupInfo = rightsGroupInfo.Trim().TrimEnd(',');
                    user.RightsGroupsInfo = rightsGroupInfo;

                    // FullName stays empty when the first name is blank, even if a last name is
                    // set. Otherwise it is the trimmed first name, a space and the untrimmed last
                    // name.
                    string fullName = "";
                    if(user.FirstName.Trim() != "")
                    {
                        fullName = user.FirstName.Trim() + " " + user.LastName.ToString();
                    }
                    user.FullName = fullName;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error GetUsers", MessageBoxButtons.OK, MessageBoxIcon.Error); }

            return usersList;

        } //GetUsers()
        #endregion GetUsers

        #region CountLicenseAvailableUsers

        /// <summary>
        /// Returns the store's count, or 0 after an error message.
        /// </summary>
        public static int CountLicenseAvailableUsers()
        //-----------------------------------------------------------------------------------
        {

            try
            {
                CManageUsersStore manageUsersStore = new CManageUsersStore();
                return manageUsersStore.CountLicenseAvailableUsers();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error CheckIfUserNameExist", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            return 0;
        } //CountLicenseAvailableUsers()
        #endregion CountLicenseAvailableUsers

        #region GetSelectedReconGroupIDs
        
        /// <summary>
        /// Parses the rights XML and returns the ReconGroupID of every checked row that has one;
        /// blank text gives an empty list. The text must carry its schema, as AddUser and
        /// UpdateUser write it, because DataTable.ReadXml into an empty table does not infer
        /// columns.
        /// </summary>
        public static List<int> GetSelectedReconGroupIDs(string rights)
        //-----------------------------------------------------------------------------------
        {

            List<int> ReconGroupIDs = new List<int>();
            if (rights.Trim() != "")
            {
                DataTable dtSelectedRights = new DataTable();
                StringReader strRights = new StringReader(rights);

                dtSelectedRights.Clear();
                dtSelectedRights.ReadXml(strRights);
                // If the XML has no IsChecked column, one is added with null in every row. No row
                // then passes the filter, and the result is empty instead of a filter error.
                if (!dtSelectedRights.Columns.Contains("IsChecked")) { dtSelectedRights.Columns.Add("IsChecked", typeof(bool)); }
                // Rows with no ReconGroupID drop out here. For example, the rows (entity 5, no
                // group, checked), (5, group 12, checked) and (5, group 13, unchecked) give [12].
                dtSelectedRights = new DataView(dtSelectedRights) { RowFilter = "IsChecked = 1 AND ReconGroupID IS NOT NULL" }.ToTable();

                foreach (DataRow Row in dtSelectedRights.Rows)
                {
                    ReconGroupIDs.Add(Convert.ToInt32(Row["ReconGroupID"]));
                }
            }

            return ReconGroupIDs;

        } //GetSelectedReconGroupIDs()

        #endregion GetSelectedReconGroupIDs

        #region GetSelectedEntityIDs
        
        /// <summary>
        /// Same parsing as GetSelectedReconGroupIDs, but returns each checked row's EntityID once.
        /// </summary>
        public static List<int> GetSelectedEntityIDs(string rights)
        //-----------------------------------------------------------------------------------
        {

            List<int> entityIDs = new List<int>();
            if (rights.Trim() != "")
            {
                DataTable dtSelectedRights = new DataTable();
                StringReader strRights = new StringReader(rights);

                dtSelectedRights.Clear();
                dtSelectedRights.ReadXml(strRights);
                if (!dtSelectedRights.Columns.Contains("IsChecked")) { dtSelectedRights.Columns.Add("IsChecked", typeof(bool)); }
                dtSelectedRights = new DataView(dtSelectedRights) { RowFilter = "IsChecked = 1 AND EntityID IS NOT NULL" }.ToTable();

                foreach (DataRow drRights in dtSelectedRights.Rows)
                {
                    // Several checked rows can share an EntityID, so Contains keeps the list
                    // distinct: the checked rows (5, no group), (5, 12) and (5, 13) give [5].
                    if(!entityIDs.Contains(Convert.ToInt32(drRights["EntityID"])))
                    {
                        entityIDs.Add(Convert.ToInt32(drRights["EntityID"]));
                    }
                    
                }
            }
            return entityIDs;

        } //GetSelectedEntityIDs()

        #endregion GetSelectedEntityIDs

        #region SetupNewUserDefaultSettings

        /// <summary>
        /// Builds an unsaved User with fixed profile values, UserID -1 and no rights groups. It
        /// then picks the language whose culture code matches the current culture, and falls back
        /// to 'en' if none does. It throws when neither exists, which also happens when GetLanguage
        /// failed and returned an empty list.
        /// </summary>
        public static User SetupNewUserDefaultSettings()
        //-----------------------------------------------------------------------------------
        {
            User usersList = new User();
            //Find and seelct profile
            usersList.UserProfileName = "user";
            usersList.UserProfileID = 4;
            usersList.UserID = -1;
            usersList.RightsGroups = new List<RightsGroup>();


            bool foundLanguage = false;
            List<Language> languages = GetLanguage();
            // Uses the two-letter language of the culture. For example, "sv-SE" gives "sv"; the
            // invariant culture (no locale set) gives "iv" and so falls back to "en".
            string langCulture = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // The loop does not break, so if several languages share the code the last one wins;
            // the 'en' fallback loop below behaves the same way.
            foreach (Language language in languages)
            {
                if(language.LanguageCulture == langCulture)
                {
                    usersList.LanguageName = language.LanguageName;
                    usersList.LanguageID = language.LanguageID;
                    foundLanguage = true;
                }
            }
            if(!foundLanguage)
            { 
                foreach (Language language in languages)
                {
                    if (language.LanguageCulture == "en")
                    {
                        usersList.LanguageName = language.LanguageName;
                        usersList.LanguageID = language.LanguageID;
                        foundLanguage = true;
                    }
                }
            }
            if(!foundLanguage)
            {
                throw new Exception("Error database. Language table has no language! Contact Elravik AB for help!");
            }
            return usersList;
        } //SetupNewUserDefaultSettings()

        #endregion

        #region CheckIfUserNameExist
        
        /// <summary>
        /// Returns true after an error message when the store throws, so a failed check reads as
        /// the name being taken.
        /// </summary>
        public static bool CheckIfUserNameExist(string userName, int userID)
        //-----------------------------------------------------------------------------------
        {

            try
            {
                CManageUsersStore manageUsersStore = new CManageUsersStore();
                return manageUsersStore.CheckIfUserNameExist(userName, userID);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error CheckIfUserNameExist", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            return true;
        } //CheckIfUserNameExist()
        #endregion CheckIfUserNameExist

        #region GetUserProfiles
        
        /// <summary>
        /// Empty list after an error message if the store throws.
        /// </summary>
        public static List<UserProfile> GetUserProfiles()
        {

            List<UserProfile> userProfiles = new List<UserProfile>();
            try
            {
                CManageUsersStore manageUsersStore = new CManageUsersStore();
                userProfiles = manageUsersStore.GetUserProfiles();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error GetUserProfiles", MessageBoxButtons.OK, MessageBoxIcon.Error); }

            return userProfiles;
        } //GetUserProfiles()
        #endregion GetUserProfiles

        #region GetLanguage

        /// <summary>
        /// Returns the stored languages, or an empty list after an error message;
        /// SetupNewUserDefaultSettings needs a non-empty list.
        /// </summary>
        public static List<Language> GetLanguage()
        {

            List<Language> languages = new List<Language>();
            try
            {
                CManageUsersStore manageUsersStore = new CManageUsersStore();
                languages = manageUsersStore.GetLanguage();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error GetUserProfiles", MessageBoxButtons.OK, MessageBoxIcon.Error); }

            return languages;
        } //GetLanguage()
        #endregion GetLanguage

        #region UpdateUser

        /// <summary>
        /// Saves 'after' with the rights from dtRightsAfter and then logs the differences. The
        /// rights XML of 'before' is parsed only for the audit text and the EntityAdmin merge. If
        /// saving fails, the method returns after the error message, so no audit entry is written.
        /// </summary>
        public static void UpdateUser(User before, User after, DataTable dtRightsAfter, bool hasRightsToAllEntites)
        {
            //Just to get Entityname for Audit log.
            DataTable dtRightsBefore = new DataTable();
            try
            {
                //Mark all as false. Because only the ones selected will be saved and i like to pass that to audit also.
                if(after.RightsGroups.Count > 0 | hasRightsToAllEntites)
                {
                    foreach (DataRow row in dtRightsAfter.Rows)
                        row["IsChecked"] = false;
                }
               

                // A failure to read before.Rights, including a null string, is swallowed here. It
                // skips the EntityAdmin merge below, so dtRightsAfter is saved as given.
                try
                {
                    //Get Entityname for Audit Log.
                    StringReader RightsBefore = new StringReader(before.Rights);
                    dtRightsBefore.ReadXml(RightsBefore);

                    // For an EntityAdmin, dtRightsAfter is replaced by the merge result. The merge
                    // starts from the stored rights and copies over only the check states of recon
                    // groups present in dtRightsAfter.
                    if (AppSetting.userCredentials.ProfileType == CUserCredentials.Profile.EntityAdmin)
                    {
                        dtRightsAfter = EntityAdminChangesUserRights(dtRightsBefore, dtRightsAfter);
                    }

                }
                catch { }

                StringWriter RightsAfter = new StringWriter();
                // WriteSchema keeps the column definitions in the text, so ReadXml can rebuild the
                // table later.
                dtRightsAfter.WriteXml(RightsAfter, XmlWriteMode.WriteSchema);
                after.Rights = RightsAfter.ToString();

                CManageUsersStore manageUsersStore = new CManageUsersStore();
                manageUsersStore.UpdateUser(after);


            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error UpdateUser", MessageBoxButtons.OK, MessageBoxIcon.Error); return; }


            #region AuditLog: User Updated

            //Get before and after criteria.
            string passwordBefore = before.Password;
            string passwordAfter = after.Password;

            #region Write out EntityRightsSetting in readable text for AuditLog

            //Before rigths 
            List<string> userEntitesRightsBefore = new List<string>();

            // Each recon group row becomes 'EntityName - ReconGroupName - TRUE' or '... - FALSE';
            // rows without a ReconGroupID are left out, and the after table below is rendered the
            // same way.
            foreach (DataRow Row in dtRightsBefore.Rows)
            {
                if (Row["ReconGroupID"] != DBNull.Value)
                {
                    userEntitesRightsBefore.Add(Row["EntityName"].ToString() + " - " + Row["ReconGroupName"].ToString() + " - " + Row["IsChecked"].ToString().ToUpper());
                }
            }
            // After rigths 
            List<string> userEntitesRightsAfter = new List<string>();
            foreach (DataRow Row in dtRightsAfter.Rows)
            {
                if (Row["ReconGroupID"] != DBNull.Value)
                {
                    userEntitesRightsAfter.Add(Row["EntityName"].ToString() + " - " + Row["ReconGroupName"].ToString() + " - " + Row["IsChecked"].ToString().ToUpper());
                }
            }
            #endregion Write out EntityRightsSetting in readable text for AuditLog
            #region Write out Other user settings in readable text for AuditLog

            //Other settings before
            List<string> UserSettingsBefore = new List<string>();
            UserSettingsBefore.Add("Activated: " + before.Activated);
            UserSettingsBefore.Add("Win Aut: " + before.WinAut);
            UserSettingsBefore.Add("Profile ID: " + before.UserProfileID);
            UserSettingsBefore.Add("Profile: " + before.UserProfileName);
            UserSettingsBefore.Add("Language: " + before.LanguageName);
            UserSettingsBefore.Add("User Name: " + before.UserName);
            UserSettingsBefore.Add("Password: " + "********");
            UserSettingsBefore.Add("First Name: " + before.FirstName);
            UserSettingsBefore.Add("Last Name: " + before.LastName);
            UserSettingsBefore.Add("Email Adress: " + before.EmailAdress);

            //Other settings after
            List<string> UserSettingsAfter = new List<string>();
            UserSettingsAfter.Add("Activated: " + after.Activated);
            UserSettingsAfter.Add("Win Aut: " + after.WinAut);
            UserSettingsAfter.Add("Profile ID: " + after.UserProfileID);
            UserSettingsAfter.Add("Profile: " + after.UserProfileName);
            UserSettingsAfter.Add("Language: " + after.LanguageName);
            UserSettingsAfter.Add("User Name: " + after.UserName);
            // The password itself is never logged. Both lists show a mask, and the after list says
            // 'Password changed' when the two strings differ, so that line then appears in the
            // diff.
            if (!string.Equals(passwordBefore, passwordAfter))
            {
                UserSettingsAfter.Add("Password: " + "Password changed");
            }
            else
            {
                UserSettingsAfter.Add("Password: " + "********");
            }

            UserSettingsAfter.Add("First Name: " + after.FirstName);
            UserSettingsAfter.Add("Last Name: " + after.LastName);
            UserSettingsAfter.Add("Email Adress: " + after.EmailAdress);

            //Get only settings for after. And only settings before. They can be so many differences. UserAfter might have been added new setting. 
            List<string> onlyOtherUserSettingsAfter = UserSettingsAfter.Except(UserSettingsBefore).ToList();
            List<string> onlyOtherUserSettingsBefore = UserSettingsBefore.Except(UserSettingsAfter).ToList();

            #endregion Write out Other user settings in readable text for AuditLog

            // For rights only the after side is diffed: a recon group whose check state changed,
            // or that is new, appears here with its new state.
            List<string> onlyUserEntitesRightsAfter = userEntitesRightsAfter.Except(userEntitesRightsBefore).ToList();


            #region Find removed or added rigths groups

            List<int> rightsGroupsBeforeID = new List<int>();
            foreach (RightsGroup rightsGroup in before.RightsGroups)
            {
                rightsGroupsBeforeID.Add(rightsGroup.RightsGroupID);
            }

            List<int> rightsGroupsAfterID = new List<int>();
            foreach (RightsGroup rightsGroup in after.RightsGroups)
            {
                rightsGroupsAfterID.Add(rightsGroup.RightsGroupID);
            }

            // Groups left or joined: before {1, 2} and after {2, 3} give onlyMemberOfBefore [1]
            // and onlyMemberOfAfter [3].
            List<int> onlyMemberOfBefore = rightsGroupsBeforeID.Except(rightsGroupsAfterID).ToList();
            List<int> onlyMemberOfAfter = rightsGroupsAfterID.Except(rightsGroupsBeforeID).ToList();
            #endregion Find removed or added rigths groups

            // An entry is written only if some other setting, recon group right or group
            // membership changed.
            if (onlyOtherUserSettingsAfter.Count > 0 || onlyUserEntitesRightsAfter.Count > 0 || onlyMemberOfBefore.Count > 0 || onlyMemberOfAfter.Count > 0)
            {
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.User_Updated, new { userType = CAuditLogHelper.OperationTypes.UserSettings_UserUpdated, userID = after.UserID, userName = after.UserName, userProfileName = after.UserProfileName, onlyOtherUserSettingsAfterJSON = onlyOtherUserSettingsAfter, onlyOtherUserSettingsBeforeJSON = onlyOtherUserSettingsBefore, onlyUserEntitesRightsAfterJSON = onlyUserEntitesRightsAfter, onlyMemberOfBefore = before.RightsGroups, onlyMemberOfAfter = after.RightsGroups });
            }


            #endregion AuditLog
        } //UpdateUser()


        #endregion UpdateUser

        #region AddUser

        /// <summary>
        /// Saves the new user with dtRights written to XML with its schema, and returns the ID from
        /// the store, or 0 if saving failed.
        /// </summary>
        public static int AddUser(User user, DataTable dtRights)
        {
            int userID = 0;
            try
            {
                StringWriter RightsAfter = new StringWriter();
                dtRights.WriteXml(RightsAfter, XmlWriteMode.WriteSchema);
                user.Rights = RightsAfter.ToString();

                CManageUsersStore manageUsersStore = new CManageUsersStore();
                userID = manageUsersStore.AddUser(user);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error UpdateUser", MessageBoxButtons.OK, MessageBoxIcon.Error); }


            #region AuditLog

            #region Other User Settings
            List<string> userSettings = new List<string>();

            // Unlike UpdateUser, no password line is logged here.
            userSettings.Add("Activated: " + user.Activated);
            userSettings.Add("Win Aut: " + user.WinAut);
            userSettings.Add("Profile ID: " + user.UserProfileID);
            userSettings.Add("Profile: " + user.UserProfileName);
            userSettings.Add("Language: " + user.LanguageName);
            userSettings.Add("User Name: " + user.UserName);
            userSettings.Add("First Name: " + user.FirstName);
            userSettings.Add("Last Name: " + user.LastName);
            userSettings.Add("Email Adress: " + user.EmailAdress);

            #endregion Other User Settings

            List<string> userRights = new List<string>();

            foreach (DataRow dataRow in dtRights.Rows)
            {
                // Only checked recon group rows are listed, as 'EntityName - ReconGroupName'.
                // IsChecked is converted before the ReconGroupID test, so every row needs a value
                // there that Convert.ToBoolean accepts.
                if (Convert.ToBoolean(dataRow["IsChecked"]) && dataRow["ReconGroupID"] != DBNull.Value)
                {
                    userRights.Add(dataRow["EntityName"].ToString() + " - " + dataRow["ReconGroupName"].ToString());
                }
            }

            AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.User_Created, new { userType = CAuditLogHelper.OperationTypes.UserSettings_UserCreated, userID = userID, userName = user.UserName, userProfileName = user.UserProfileName, otherUserSettings = userSettings, userEntitesRightsJSON = userRights, userRightsGroups = user.RightsGroups });
            #endregion AuditLog

            return userID;

        } //AddUser()
        #endregion AddUser

        #region EntityAdminChangesUserRights

        /// <summary>
        /// Returns a copy of dtRightsBefore in which each recon group also present in dtRightsAfter
        /// takes its IsChecked value from there. Rows only in the before table keep their stored
        /// state, and rows only in the after table are dropped. For example, before (group 1
        /// checked, group 2 checked) and after (group 1 unchecked) give group 1 unchecked and group
        /// 2 checked.
        /// </summary>
        public static DataTable EntityAdminChangesUserRights(DataTable dtRightsBefore, DataTable dtRightsAfter)
        //-----------------------------------------------------------------------------------
        {
            DataTable dtRightsNew = new DataTable();
            try
            {
                // Copy clones schema and rows, so dtRightsBefore itself is not changed.
                dtRightsNew = dtRightsBefore.Copy();

                foreach(DataRow OriginalRow in dtRightsAfter.Rows)
                {
                    if(OriginalRow["ReconGroupID"] != DBNull.Value)
                    {
                        bool OriginalIsChecked = Convert.ToBoolean(OriginalRow["IsChecked"]);
                        int OriginalReconGroupID = Convert.ToInt32(OriginalRow["ReconGroupID"]);

                        foreach(DataRow NewRow in dtRightsNew.Rows)
                        {
                            if(NewRow["ReconGroupID"] != DBNull.Value)
                            {
                                if(OriginalReconGroupID == Convert.ToInt32(NewRow["ReconGroupID"]))
                                {
                                    // Every copied row with this ReconGroupID is updated, not only
                                    // the first.
                                    NewRow["IsChecked"] = OriginalIsChecked;
                                }
                            }                            
                        }

                    }
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Error EntityAdminChangesUserRights", MessageBoxButtons.OK, MessageBoxIcon.Error); }

            // On an error the message is shown and the copy is returned as updated so far, or an
            // empty table if the copy itself failed.
            return dtRightsNew;
        } //EntityAdminChangesUserRights
        #endregion EntityAdminChangesUserRights
    }
}
