/*
 * Saves and loads per-user grid layouts, stored in dbo.GridLayouts as an XML string for each user
 * and grid type. AddGridLayout inserts a layout and returns its generated ID, UpdateGridLayout
 * later replaces only the XML of that ID, and GetGridLayout fetches the layout for a user and grid
 * type, returning null when none exists. The two writes call CLoginHandler.CheckUserLogInDate
 * before touching the database, so anything it throws comes back wrapped like a database error.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using EvvaFen.BusinessLogic.GridSettings;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen.Storage.GridSettings
{
    class CGridSettingsStore
    {
        /// <summary>
        /// The OUTPUT clause returns the new GridLayoutID as a one-row result set, so the insert
        /// runs through ExecuteReader rather than ExecuteNonQuery; -1 is returned if no row comes
        /// back.
        /// </summary>
        public int AddGridLayout(int userID, int gridType, string xML, string Name)
        {
            int gridLayoutID = -1;

            string strSqlCommand = @"INSERT INTO GridLayouts (UserID, GridType, XML, Name) 
OUTPUT inserted.GridLayoutID            
VALUES(@UserID, @GridType, @XML, @Name)";

            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = new SqlCommand(strSqlCommand, sqlConnection);

                command.Parameters.AddWithValue("@UserID", userID);
                command.Parameters.AddWithValue("@GridType", gridType);
                command.Parameters.AddWithValue("@XML", xML);
                command.Parameters.AddWithValue("@Name", Name);

                sqlConnection.Open();

                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    gridLayoutID = Convert.ToInt32(dr["GridLayoutID"]);
                    break;
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Storage.AddGridSettings: " + ex.Message);
            }

            return gridLayoutID;
        }

        /// <summary>
        /// Only the XML column changes; Name, UserID and GridType keep their stored values, and an
        /// unknown ID updates no row.
        /// </summary>
        public void UpdateGridLayout(int gridLayoutID, string xML)
        {
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                SqlCommand command = new SqlCommand(@"UPDATE dbo.GridLayouts set XML = @XML where GridLayoutID = @GridLayoutID", sqlConnection);
                command.Parameters.AddWithValue("@GridLayoutID", gridLayoutID);
                command.Parameters.AddWithValue("@XML", xML);
                command.ExecuteNonQuery();

                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Storage.UpdateGridLayout: " + ex.Message);
            }
        }

        /// <summary>
        /// The query does not limit rows, so when a user has several layouts for one grid type, the
        /// first row returned is used. UserID is selected but not copied into the result.
        /// </summary>
        public CGridSettings.GridLayout GetGridLayout(int userID, int gridType)
        {
            CGridSettings.GridLayout gridSettings = new CGridSettings.GridLayout();

            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = @"SELECT 
  GridLayoutID AS 'GridLayoutID',
  UserID AS 'UserID',
  GridType AS 'GridType',
  Name AS 'Name',
  XML AS 'XML'
FROM dbo.GridLayouts
WHERE UserID = @UserID AND GridType = @GridType";
                sqlConnection.Open();
                command.Parameters.AddWithValue("@UserID", userID);
                command.Parameters.AddWithValue("@GridType", gridType);

                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    gridSettings.GridLayoutID = Convert.ToInt32(dr["GridLayoutID"]);
                    gridSettings.GridType = Convert.ToInt32(dr["GridType"]);
                    gridSettings.Name = dr["Name"].ToString();
                    gridSettings.XML = dr["XML"].ToString();
                    dr.Close();
                    sqlConnection.Close();
                    // A matching row returns from inside the loop after closing the reader and
                    // connection; falling out of the loop means no row matched, and null is
                    // returned.
                    return gridSettings;
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Storage.GetGridLayout: " + ex.Message);
            }

            return null;
        }
    }
}
