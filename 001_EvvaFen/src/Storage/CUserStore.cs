/*
 * Reads every row of dbo.Users ordered by user name into CUser objects, and clears the IsLogged
 * flag for one user. The single instance is reached through Instance. GetUsers calls
 * CLoginHandler.CheckUserLogInDate before querying, fills a DataTable, closes the connection and
 * only then maps the rows. Failures inside either try block are wrapped in StorageException along
 * with the method name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen.Storage
{
    internal class CUserStore
    {
        #region Sql
        /// <summary>
        /// The aliases are the keys the mapping loop reads; the table column EmailAdress is exposed
        /// as EmailAddress here.
        /// </summary>
        private const string SQL_GET_USERS = @"
            SELECT 
                Users.UserID AS 'UserID',
                Users.UserName AS 'UserName',
                Users.Title AS 'Title',
                Users.FirstName AS 'FirstName',
                Users.LastName AS 'LastName',
                Users.EmailAdress AS 'EmailAddress'
            FROM dbo.Users 
            ORDER BY UserName";
        #endregion

        #region Constructor
        /// <summary>
        /// Private, so the static _instance created with the type is the only object, reached
        /// through Instance.
        /// </summary>
        private CUserStore() { }
        #endregion

        #region Public methods
        public List<BusinessLogic.CUser> GetUsers()
        {
            List<BusinessLogic.CUser> lstUsers = new List<BusinessLogic.CUser>();
            DataTable dtUsers = new DataTable();
            try
            {
                // Called inside the try, so anything it throws is wrapped in StorageException just
                // like a database error.
                CLoginHandler.CheckUserLogInDate();
                SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
                // CommandTimeout is in seconds, so 3600 allows the query up to one hour.
                SqlCommand myCommand = new SqlCommand(SQL_GET_USERS, myConnection)
                {
                    CommandTimeout = 3600
                };
                myConnection.Open();
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(myCommand);
                sqlDataAdapter.Fill(dtUsers);
                myConnection.Close();
                sqlDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                throw new StorageException("UserStore::GetUsers()", ex);
            }
            // Mapping runs outside the try, so its errors are not wrapped. A NULL UserID makes
            // Convert.ToInt32 throw InvalidCastException, while NULL text columns become empty
            // strings.
            foreach (DataRow dR in dtUsers.Rows)
            {
                lstUsers.Add(new BusinessLogic.CUser
                {
                    ID = Convert.ToInt32(dR["UserID"]),
                    UserName = Convert.ToString(dR["UserName"]),
                    Title = Convert.ToString(dR["Title"]),
                    FirstName = Convert.ToString(dR["FirstName"]),
                    LastName = Convert.ToString(dR["LastName"]),
                    EmailAddress = Convert.ToString(dR["EmailAddress"]),
                });
            }
            return lstUsers;
        }

        public static CUserStore Instance { get { return _instance; } }

        public void LogoutUser(int userID)
        {
            string SQL_stmt;

            // Without a connection string the call returns quietly instead of throwing.
            if (AppSetting.strConnectionString == null)
                return;
            // An unknown userID updates zero rows and raises no error.
            SQL_stmt = "UPDATE dbo.Users set IsLogged = 0 where UserID = @UserID";
            try
            {
                SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand myCommand = new SqlCommand(SQL_stmt, myConnection) { CommandTimeout = 3600 };
                myCommand.Parameters.AddWithValue("@UserID", userID);
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();                
            }
            catch (Exception ex)
            {
                throw new StorageException("UserStore::LogoutUser()", ex);
            }
            return;
        }
        #endregion

        #region Private fields
        private static CUserStore _instance = new CUserStore();
        #endregion
    }
}
