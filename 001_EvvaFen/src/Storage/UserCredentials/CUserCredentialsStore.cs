/*
 * Reads user data for rights management: the rights groups linked to one user, every pairing of an
 * entity with a ReconGroups row as a DataTable, and one user's full record. Each method opens its
 * own connection. On failure it throws a plain Exception whose message carries a class-and-method
 * prefix plus the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using static EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups;
using static EvvaFen.BusinessLogic.ManageUsers.CManageUsers;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.ManageRightsGroups;

namespace EvvaFen.Storage.UserCredentials
{
    class CUserCredentialsStore
    {
        #region Public methods
        /// <summary>
        /// Returns the rights groups linked to the user, ordered by name; the sysadmin, admin and
        /// entityadmin profiles and an unknown user give an empty list.
        /// </summary>
        public List<CManageRightsGroups.RightsGroup> GetRightsGroupsPerUser(int userID)
        {
            // The list is returned from inside the try, so the caller gets either every row or an
            // exception, never a partial list.
            List<CManageRightsGroups.RightsGroup> rightsGroups = new List<CManageRightsGroups.RightsGroup>();
            try
            {
                SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCommand = myConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // All joins are inner, so a user without UsersRightsGroups rows, or whose profile
                // row is missing, also yields nothing. The NOT LIKE patterns have no wildcards and
                // work as plain comparisons against those three profile names.
                sqlCommand.CommandText = @"SELECT 
  UsersRightsGroups.RightsGroupID AS 'RightsGroupID',
  RightsGroups.RightsGroupName AS 'RightsGroupName',
  RightsGroups.RightsGroupConditions AS 'RightsGroupConditions'
FROM dbo.UsersRightsGroups INNER JOIN 
  dbo.RightsGroups ON UsersRightsGroups.RightsGroupID = RightsGroups.RightsGroupID INNER JOIN 
  dbo.Users ON UsersRightsGroups.UserID = Users.UserID INNER JOIN 
  dbo.UserProfiles ON Users.UserProfileID = UserProfiles.UserProfileID
WHERE
  (UserProfiles.UserProfileName NOT LIKE 'sysadmin' AND 
  UserProfiles.UserProfileName NOT LIKE 'admin' AND 
  UserProfiles.UserProfileName NOT LIKE 'entityadmin') AND 
  Users.UserID = @UserID
ORDER BY RightsGroups.RightsGroupName ASC";
                sqlCommand.Parameters.AddWithValue("@UserID", userID);
                myConnection.Open();
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
                while (sqlDataReader.Read())
                {
                    CManageRightsGroups.RightsGroup rightsGroup = new CManageRightsGroups.RightsGroup();
                    rightsGroup.RightsGroupID = Convert.ToInt32(sqlDataReader["RightsGroupID"]);
                    rightsGroup.RightsGroupName = sqlDataReader["RightsGroupName"].ToString();
                    // A NULL RightsGroupConditions becomes an empty string through ToString.
                    rightsGroup.RightsGroupConditions = sqlDataReader["RightsGroupConditions"].ToString();
                    rightsGroups.Add(rightsGroup);
                }
                sqlDataReader.Close();
                myConnection.Close();
                return rightsGroups;
            }
            catch (Exception ex)
            {
                throw new Exception("CManageRightsGroupsStore:GetRightsGroupsPerUser: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns one row per ReconGroups row with its entity, in columns named EntityID, Entity,
        /// ReconGroupID and ReconGroup. The inner join drops entities without groups. Ordering by
        /// EntityID then ReconGroupID keeps each entity's rows together: entity 1 with groups 4 and
        /// 9 gives two adjacent rows repeating entity 1.
        /// </summary>
        public DataTable GetEntitiesAndReconGroupInfo()
        {
            DataTable dtEntitiesAndReconGroupInfo = new DataTable();
            try
            {
                SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
                myConnection.Open();
                SqlCommand sqlCommand = myConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = @"SELECT 
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'Entity',
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  ReconGroups.ReconGroupName AS 'ReconGroup'
FROM dbo.ReconGroups INNER JOIN 
  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID
ORDER BY Entities.EntityID ASC,  ReconGroups.ReconGroupID ASC";
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                // Fill uses the connection already opened above and leaves it open for the Close
                // that follows.
                sqlDataAdapter.Fill(dtEntitiesAndReconGroupInfo);
                sqlDataAdapter.Dispose();
                myConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageRightsGroupsStore:GetEntitiesAndReconGroupInfo: " + ex.Message);
            }
            return dtEntitiesAndReconGroupInfo;
        }

        /// <summary>
        /// Inner joins to Language and UserProfiles mean a user whose LanguageID or UserProfileID
        /// has no match returns nothing. The caller then gets a default User, exactly as for an
        /// unknown userID.
        /// </summary>
        public CManageUsers.User GetUserInfo(int userID)
        {
            CManageUsers.User userInfo = new CManageUsers.User();
            try
            {
                SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCommand = myConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = @"SELECT 
  Users.Activated AS 'Activated',
  Users.EmailAdress AS 'EmailAdress',
  Users.FirstName AS 'FirstName',
  Users.IsLogged AS 'IsLogged',
  Users.LanguageID AS 'LanguageID',
  Users.LastLogin AS 'LastLogin',
  Users.LastName AS 'LastName',
  Users.Password AS 'Password',
  Users.Rights AS 'Rights',
  Users.UserID AS 'UserID',
  Users.UserName AS 'UserName',
  Users.UserProfileID AS 'UserProfileID',
  Users.WinAut AS 'WinAut',
  UserProfiles.UserProfileName AS 'UserProfileName',
  UserProfiles.UserProfilePermission AS 'UserProfilePermission',
  [Language].LanguageName AS 'LanguageName',
  [Language].LanguageCulture AS 'LanguageCulture'
FROM dbo.Users INNER JOIN 
  dbo.[Language] ON Users.LanguageID = [Language].LanguageID INNER JOIN 
  dbo.UserProfiles ON Users.UserProfileID = UserProfiles.UserProfileID
WHERE Users.UserID = @UserID
ORDER BY UserName ASC";
                sqlCommand.Parameters.AddWithValue("@UserID", userID);
                myConnection.Open();
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
                while (sqlDataReader.Read())
                {
                    // A NULL IsLogged is turned into false rather than null, while a NULL
                    // LastLogin stays null.
                    bool? isLogged;
                    if (sqlDataReader["IsLogged"] != DBNull.Value)
                    {
                        isLogged = Convert.ToBoolean(sqlDataReader["IsLogged"]);
                    }
                    else
                    {
                        isLogged = false;
                    }
                    DateTime? lastLogin;
                    if (sqlDataReader["LastLogin"] != DBNull.Value)
                    {
                        lastLogin = Convert.ToDateTime(sqlDataReader["LastLogin"]);
                    }
                    else
                    {
                        lastLogin = null;
                    }

                    // Activated, WinAut, LanguageID and UserProfileID are converted without a NULL
                    // check, so a NULL there makes Convert throw and the call fails with the
                    // GetUserInfo prefix.
                    userInfo.Activated = Convert.ToBoolean(sqlDataReader["Activated"]);
                    userInfo.EmailAdress = sqlDataReader["EmailAdress"].ToString();
                    userInfo.FirstName = sqlDataReader["FirstName"].ToString();
                    userInfo.IsLogged = isLogged;
                    userInfo.LanguageID = Convert.ToInt32(sqlDataReader["LanguageID"]);
                    userInfo.LanguageCulture = sqlDataReader["LanguageCulture"].ToString();
                    userInfo.LastLogin = lastLogin;
                    userInfo.LastName = sqlDataReader["LastName"].ToString();
                    // The returned User holds the password decrypted with
                    // AppSetting.strPassWordKey, not with the key OAuth2Store derives.
                    userInfo.Password = CEncrypt.Decrypt(sqlDataReader["Password"].ToString(), AppSetting.strPassWordKey);
                    userInfo.Rights = sqlDataReader["Rights"].ToString();
                    userInfo.UserID = Convert.ToInt32(sqlDataReader["UserID"]);
                    userInfo.UserName = sqlDataReader["UserName"].ToString();
                    userInfo.UserProfileID = Convert.ToInt32(sqlDataReader["UserProfileID"]);
                    userInfo.WinAut = Convert.ToBoolean(sqlDataReader["WinAut"]);
                    userInfo.UserProfileName = sqlDataReader["UserProfileName"].ToString();
                    userInfo.UserProfilePermission = sqlDataReader["UserProfilePermission"].ToString();
                    userInfo.LanguageName = sqlDataReader["LanguageName"].ToString();
                    // break ends the read after the first row, so only one row ever fills
                    // userInfo.
                    break;
                }
                sqlDataReader.Close();
                myConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageUsersStore:GetUserInfo: " + ex.Message);
            }
            return userInfo;
        }
        #endregion
    }
}
