/*
 * Manages user profiles in dbo.UserProfiles and which users belong to them through
 * Users.UserProfileID. A profile carries a name, a default flag and a permission set kept as a
 * JSON string, which is stored and returned without being parsed here. UpdateProfileMembers
 * assigns listed users to a profile, while ClearProfileMembers and DeleteProfile move a profile's
 * users to the profile named 'user'. DeleteMembershipInRightGroupsIfProfileHasFullEntityRights
 * picks users by their current profile, so it only reaches them while they are still assigned.
 * Every write calls CLoginHandler.CheckUserLogInDate first, and each method rethrows failures with
 * a class and method prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic.ManageProfiles;
using System.Data;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen.Storage.ManageProfiles
{
    class CManageProfilesStore
    {
        /// <summary>
        /// Returns all profiles sorted by name in the database; an empty table gives an empty list.
        /// </summary>
        public List<CManageProfiles.Profile> GetProfiles()
        {
            List<CManageProfiles.Profile> listProfiles = new List<CManageProfiles.Profile>();

            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = @"SELECT 
  UserProfiles.UserProfileID AS 'UserProfileID',
  UserProfiles.UserProfileName AS 'UserProfileName',
  UserProfiles.IsDefaultProfile AS 'IsDefaultProfile',
  UserProfiles.UserProfilePermission AS 'UserProfilePermission'
FROM dbo.UserProfiles
ORDER BY UserProfiles.UserProfileName ASC";

                sqlConnection.Open();
                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    listProfiles.Add(new CManageProfiles.Profile
                    {
                        UserProfileID = Convert.ToInt32(dr["UserProfileID"]),
                        UserProfileName = dr["UserProfileName"].ToString(),
                        IsDefaultProfile = Convert.ToBoolean(dr["IsDefaultProfile"]),
                        UserProfilePermissionJSON = dr["UserProfilePermission"].ToString()
                    });
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:GetProfiles: " + ex.Message);
            }

            return listProfiles;
        }

        /// <summary>
        /// Inserts a new profile and returns its UserProfileID from the OUTPUT clause, or -1 if no
        /// row comes back. The name is trimmed, so "  Sales " is stored as "Sales"; a null name
        /// makes Trim throw, and that comes back as the wrapped exception.
        /// </summary>
        public int AddProfile(CManageProfiles.Profile profile)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);

                SqlCommand command = new SqlCommand(@"INSERT INTO dbo.UserProfiles (UserProfileName, IsDefaultProfile, UserProfilePermission) OUTPUT inserted.UserProfileID VALUES(@UserProfileName, @IsDefaultProfile, @UserProfilePermission)", sqlConnection);

                command.Parameters.AddWithValue("@UserProfileName", profile.UserProfileName.Trim());
                // New profiles are always stored as non-default, whatever profile.IsDefaultProfile
                // holds.
                command.Parameters.AddWithValue("@IsDefaultProfile", false);
                command.Parameters.AddWithValue("@UserProfilePermission", profile.UserProfilePermissionJSON);

                sqlConnection.Open();
                int userProfileID = -1;
                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    userProfileID = Convert.ToInt32(dr["UserProfileID"]);
                    break;
                }
                dr.Close();
                
                sqlConnection.Close();
                
                return userProfileID;
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:AddProfile: " + ex.Message);
            }
        }

        /// <summary>
        /// Unlike AddProfile, this writes profile.IsDefaultProfile as given, so an update can set
        /// or clear the default flag; an unknown UserProfileID updates no row.
        /// </summary>
        public void UpdateProfile(CManageProfiles.Profile profile)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);

                SqlCommand command = new SqlCommand(@"UPDATE dbo.UserProfiles set UserProfileName = @UserProfileName, IsDefaultProfile = @IsDefaultProfile, UserProfilePermission = @UserProfilePermission where UserProfileID = @UserProfileID", sqlConnection);

                command.Parameters.AddWithValue("@UserProfileID", profile.UserProfileID);
                command.Parameters.AddWithValue("@UserProfileName", profile.UserProfileName.Trim());
                command.Parameters.AddWithValue("@IsDefaultProfile", profile.IsDefaultProfile);
                command.Parameters.AddWithValue("@UserProfilePermission", profile.UserProfilePermissionJSON);

                sqlConnection.Open();
                command.ExecuteNonQuery();

                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:UpdateProfile: " + ex.Message);
            }
        }

        /// <summary>
        /// Lists the activated users of one profile; users assigned to it whose Activated is not 1
        /// are left out.
        /// </summary>
        public List<CManageProfiles.ProfileMember> GetProfileMembers(int userProfileID)
        {
            List<CManageProfiles.ProfileMember> listProfileMembers = new List<CManageProfiles.ProfileMember>();

            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = @"SELECT 
  Users.UserID AS 'UserID',
  Users.UserName AS 'UserName',
  Users.FirstName AS 'FirstName',
  Users.LastName AS 'LastName'
FROM dbo.Users INNER JOIN 
  dbo.UserProfiles ON Users.UserProfileID = UserProfiles.UserProfileID
WHERE
  UserProfiles.UserProfileID = @UserProfileID AND Users.Activated = 1";

                command.Parameters.AddWithValue("@UserProfileID", userProfileID);

                sqlConnection.Open();
                SqlDataReader dr = command.ExecuteReader();

                while (dr.Read())
                {
                    string strFullName = "";
                    // Display name rule: "jdoe" with John Doe gives "jdoe (John Doe)", and with no
                    // last name the inner Trim removes the trailing space to give "jdoe (John)";
                    // with a blank first name only the user name is shown and any last name is
                    // dropped.
                    if (dr["FirstName"].ToString().Trim() != "")
                    {
                        strFullName = dr["UserName"].ToString().Trim() + " (" + (dr["FirstName"].ToString().Trim() + " " + dr["LastName"].ToString().Trim()).Trim() + ")";
                    }
                    else
                    {
                        strFullName = dr["UserName"].ToString().Trim();
                    }

                    listProfileMembers.Add(new CManageProfiles.ProfileMember {
                        UserID = Convert.ToInt32(dr["UserID"]),
                        Name = strFullName
                    });
                }

                dr.Close();
                sqlConnection.Close();

                // Sorting happens in memory after the reader closes, on the built display name
                // with the default culture-aware string comparison, so members sort by user name
                // rather than by first or last name.
                listProfileMembers = listProfileMembers.OrderBy(x => x.Name).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:GetProfileMembers: " + ex.Message);
            }

            return listProfileMembers;
        }

        /// <summary>
        /// Lists every activated user outside the profile named 'sysadmin', for choosing profile
        /// members. The inner join leaves out users whose UserProfileID matches no profile, and no
        /// order is applied.
        /// </summary>
        public List<CManageProfiles.User> GetAllUsers()
        {
            List<CManageProfiles.User> listUsers = new List<CManageProfiles.User>();

            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = @"SELECT 
  Users.UserID AS 'UserID',
  Users.FirstName AS 'FirstName',
  Users.LastName AS 'LastName',
  Users.UserName AS 'UserName'
FROM dbo.Users INNER JOIN 
  dbo.UserProfiles ON Users.UserProfileID = UserProfiles.UserProfileID
WHERE
  Users.Activated = 1 AND UserProfiles.UserProfileName != 'sysadmin'";

                sqlConnection.Open();
                SqlDataReader dr = command.ExecuteReader();

                while (dr.Read())
                {
                    string strFullName = "";
                    // Same display name rule as in GetProfileMembers.
                    if (dr["FirstName"].ToString().Trim() != "")
                    {
                        strFullName = dr["UserName"].ToString().Trim() + " (" + (dr["FirstName"].ToString().Trim() + " " + dr["LastName"].ToString().Trim()).Trim() + ")";
                    }
                    else
                    {
                        strFullName = dr["UserName"].ToString().Trim();
                    }

                    listUsers.Add(new CManageProfiles.User
                    {
                        UserID = Convert.ToInt32(dr["UserID"]),
                        Name = strFullName
                    });
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:GeAllUsers: " + ex.Message);
            }

            return listUsers;
        }

        /// <summary>
        /// Points each listed user at userProfileID with one UPDATE per user on one shared
        /// connection. Each statement commits on its own, so if one fails, the earlier ones stay
        /// applied; an empty list changes nothing. Users already in the profile but missing from
        /// the list are not removed here; ClearProfileMembers moves a profile's users out.
        /// </summary>
        public void UpdateProfileMembers(List<CManageProfiles.User> listProfileMembers, int userProfileID)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                foreach (CManageProfiles.User userMember in listProfileMembers)
                {
                    SqlCommand command = new SqlCommand(@"UPDATE dbo.Users set UserProfileID = @UserProfileID where UserID = @UserID", sqlConnection);
                    command.Parameters.AddWithValue("@UserProfileID", userProfileID);
                    command.Parameters.AddWithValue("@UserID", userMember.UserID);
                    command.ExecuteNonQuery();
                }

                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:UpdateProfileMembers: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves every user of the given profile to the profile named 'user'.
        /// </summary>
        public void ClearProfileMembers(int userProfileID)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                // TOP 1 without ORDER BY takes any one row if several profiles are named 'user';
                // if none exists, the variable stays NULL and the users end up with a NULL
                // UserProfileID.
                SqlCommand command = new SqlCommand(@"DECLARE @UserProfileID AS INT;
SET @UserProfileID = (SELECT TOP 1 UserProfileID FROM UserProfiles WHERE UserProfileName = 'user')
UPDATE dbo.Users set UserProfileID = @UserProfileID where UserProfileID = @ProfileID", sqlConnection);

                // The caller's profile goes in @ProfileID, kept apart from the batch's own
                // @UserProfileID variable, which holds the target profile.
                command.Parameters.AddWithValue("@ProfileID", userProfileID);
                command.ExecuteNonQuery();

                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:ClearProfileMembers: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the profile's users to the 'user' profile and then deletes the profile row, as one
        /// batch on one command. The reassignment runs first so no user keeps the deleted ID.
        /// </summary>
        public void DeleteProfile(int userProfileID)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                SqlCommand command = new SqlCommand(@"DECLARE @UserProfileID AS INT;
SET @UserProfileID = (SELECT TOP 1 UserProfileID FROM UserProfiles WHERE UserProfileName = 'user')
UPDATE dbo.Users Set UserProfileID = @UserProfileID WHERE UserID IN(SELECT UserID FROM dbo.Users WHERE UserProfileID = @OldUserProfileID)
DELETE FROM dbo.UserProfiles WHERE UserProfileID = @OldUserProfileID", sqlConnection);

                // @OldUserProfileID names the profile being removed; the batch declares
                // @UserProfileID for the 'user' profile that the members move to.
                command.Parameters.AddWithValue("@OldUserProfileID", userProfileID);
                command.ExecuteNonQuery();

                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:DeleteProfile: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the profile with the given ID; when none matches, the newly constructed Profile
        /// comes back unchanged rather than null, so a null check cannot detect a miss.
        /// </summary>
        public CManageProfiles.Profile GetProfile(int userProfileID)
        {
            CManageProfiles.Profile profile = new CManageProfiles.Profile();
            
            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = @"SELECT 
  UserProfiles.UserProfileID AS 'UserProfileID',
  UserProfiles.UserProfileName AS 'UserProfileName',
  UserProfiles.IsDefaultProfile AS 'IsDefaultProfile',
  UserProfiles.UserProfilePermission AS 'UserProfilePermission'
FROM dbo.UserProfiles
WHERE UserProfileID = @UserProfileID";

                command.Parameters.AddWithValue("@UserProfileID", userProfileID);
                sqlConnection.Open();

                SqlDataReader dr = command.ExecuteReader();

                while (dr.Read())
                {
                    profile.UserProfileID = Convert.ToInt32(dr["UserProfileID"]);
                    profile.UserProfileName = dr["UserProfileName"].ToString();
                    profile.IsDefaultProfile = Convert.ToBoolean(dr["IsDefaultProfile"]);
                    profile.UserProfilePermissionJSON = dr["UserProfilePermission"].ToString();
                    break;
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:GetProfile: " + ex.Message);
            }
            
            return profile;
        }

        /// <summary>
        /// Deletes every UsersRightsGroups row belonging to users now in the profile. The query
        /// checks no rights itself and removes the memberships of all current members. It selects
        /// by current UserProfileID, so once ClearProfileMembers or DeleteProfile has moved the
        /// users away, they no longer match.
        /// </summary>
        public void DeleteMembershipInRightGroupsIfProfileHasFullEntityRights(int userProfileID)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = sqlConnection.CreateCommand();

                command.CommandType = CommandType.Text;
                command.CommandText = @"DELETE FROM UsersRightsGroups WHERE UserID IN (SELECT Users.UserID FROM dbo.Users WHERE Users.UserProfileID = @UserProfileID)";
                
                command.Parameters.AddWithValue("@UserProfileID", userProfileID);
                
                sqlConnection.Open();
                command.ExecuteNonQuery();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CManageProfilesStore:DeleteMembershipInRightGroupsIfProfileHasFullEntityRights: " + ex.Message);
            }
        }
    }
}
