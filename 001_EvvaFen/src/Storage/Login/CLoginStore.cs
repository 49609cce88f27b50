/*
 * Database access for the login flow: the schema version check, the list of activated users to log
 * in against, and writing and reading a user's last login time. InsertUserLoginDate writes a
 * timestamp trimmed to whole seconds, also kept in AppSetting.dateLogIn, which GetUserLogDate
 * reads back from the Users row. Failures are rethrown as a new Exception prefixed with the method
 * name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen.Storage.Login
{
    class CLoginStore
    {
        /// <summary>
        /// Returns DBVersion from the first row of GeneralSettings, or -1 when the table has no
        /// rows; a value outside the Int16 range makes Convert.ToInt16 throw, and that error
        /// surfaces as the wrapped exception.
        /// </summary>
        public Int16 GetDBVersion()
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandText = @"SELECT 
  GeneralSettings.DBVersion AS 'DBVersion'
FROM dbo.GeneralSettings";

                command.CommandType = CommandType.Text;

                SqlDataReader dr = command.ExecuteReader();

                while (dr.Read())
                {
                    // The first row decides; any further rows are ignored.
                    return Convert.ToInt16(dr["DBVersion"]);
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("GetDBVersion: " + ex.Message);
            }

            return -1;
        }

        /// <summary>
        /// Only users with Activated = 1 are listed, in no set order; Password is copied as stored.
        /// </summary>
        public List<CLogin.ActiveUser> GetActiveUsers()
        {
            List<CLogin.ActiveUser> activeUsers = new List<CLogin.ActiveUser>();

            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandText = @"SELECT 
  UserID AS 'UserID',
  UserName AS 'UserName',
  Password AS 'Password',
  WinAut AS 'WinAut',
  IsLogged AS 'IsLogged'
FROM dbo.Users
WHERE Activated = 1";

                command.CommandType = CommandType.Text;

                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    // IsLogged may be NULL in the table and stays null here, while WinAut is
                    // converted directly, so a NULL WinAut makes Convert.ToBoolean throw and ends
                    // the read with the wrapped exception.
                    bool? _isLogged = null;
                    if (dr["IsLogged"] != DBNull.Value)
                    {
                        _isLogged = Convert.ToBoolean(dr["IsLogged"]);
                    }

                    activeUsers.Add(new CLogin.ActiveUser
                    {
                        UserID = Convert.ToInt32(dr["UserID"]),
                        UserName = dr["UserName"].ToString(),
                        Password = dr["Password"].ToString(),
                        WinAut = Convert.ToBoolean(dr["WinAut"]),
                        IsLogged = _isLogged
                    });
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("GetActiveUsers: " + ex.Message);
            }

            return activeUsers;
        }

        /// <summary>
        /// Marks the user as logged in and stamps LastLogIn with the current local time.
        /// </summary>
        public void InsertUserLoginDate(int userID)
        {
            string strSqlCommand = "UPDATE dbo.Users set IsLogged = 1, LastLogIn = @LastLogIn where UserID = @UserID";

            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = new SqlCommand(strSqlCommand, sqlConnection);
                command.CommandTimeout = 3600;

                DateTime dt = DateTime.Now;

                // Rebuilding the DateTime from its parts drops fractional seconds: 14:05:09.873
                // becomes 14:05:09, and that same value goes to both the global and the database.
                DateTime dtTmp = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);

                // The global is set before the update runs, so it holds the new time even if the
                // update then fails.
                AppSetting.dateLogIn = dtTmp; // Set global variable

                command.Parameters.AddWithValue("@LastLogIn", dtTmp);
                command.Parameters.AddWithValue("@UserID", userID);

                sqlConnection.Open();
                command.ExecuteNonQuery();
                
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("InsertUserLoginDate: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads back the LastLogin written by InsertUserLoginDate for one user.
        /// </summary>
        public DateTime? GetUserLogDate(int userID)
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandText = @"SELECT 
  Users.LastLogin AS 'LastLogin'
FROM dbo.Users
WHERE
  Users.UserID = @UserID";

                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@UserID", userID);

                SqlDataReader dr = command.ExecuteReader();

                while (dr.Read())
                {
                    // A NULL LastLogin gives DateTime.MinValue, not null; null is returned only
                    // when the user ID has no row.
                    return dr["LastLogin"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["LastLogin"]);
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("GetUserLogDate: " + ex.Message);
            }
            
            return null;
        }
    }
}
