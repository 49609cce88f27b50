/*
 * Answers whether a ReconGroups name is already used within one entity, optionally ignoring one
 * group so that it does not match itself while being edited.
 */
using System;
using System.Data.SqlClient;

namespace EvvaFen.Storage.ReconGroup
{
    internal class CReconGroupStore
    {
        #region Public methods
        /// <summary>
        /// Example: entity 3, exclude 10 and name " Bank " is trimmed to "Bank". The result is true
        /// only if a group other than 10 in entity 3 has a name LIKE "Bank"; the same name under
        /// entity 4 does not count. Pass -1 to exclude nothing.
        /// </summary>
        public Boolean CheckReconGroupNameExist(
            int entityID,
            int excludeReconGroupID,
            string checkReconGroupName)
        {
            try
            {
                using (SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString))
                {
                string sqlCommandText = @"SELECT 
  ReconGroups.ReconGroupID AS 'ReconGroupID'
FROM dbo.ReconGroups
WHERE
  ReconGroups.EntityID = @EntityID AND 
  ReconGroups.ReconGroupID != @ReconGroupID AND 
  ReconGroups.ReconGroupName LIKE @ReconGroupName";
                SqlCommand sqlCommand;
                if (excludeReconGroupID == -1)
                {
                    sqlCommandText = @"SELECT 
  ReconGroups.ReconGroupID AS 'ReconGroupID'
FROM dbo.ReconGroups
WHERE
  ReconGroups.EntityID = @EntityID AND 
  ReconGroups.ReconGroupName LIKE @ReconGroupName";
                    sqlCommand = new SqlCommand(sqlCommandText, myConnection);
                    sqlCommand.Parameters.AddWithValue("@EntityID", entityID);
                    // Trim runs on the input, so a null name throws inside the try and is wrapped
                    // with the method prefix.
                    sqlCommand.Parameters.AddWithValue("@ReconGroupName", checkReconGroupName.Trim());
                }
                else
                {
                    sqlCommand = new SqlCommand(sqlCommandText, myConnection);
                    sqlCommand.Parameters.AddWithValue("@EntityID", entityID);
                    sqlCommand.Parameters.AddWithValue("@ReconGroupID", excludeReconGroupID);
                    sqlCommand.Parameters.AddWithValue("@ReconGroupName", checkReconGroupName.Trim());
                }
                myConnection.Open();
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
                // The first returned row means a match.
                while (sqlDataReader.Read())
                {
                    // Returning from inside the loop disposes the connection through the using block.
                    return true;
                }
                sqlDataReader.Close();
                myConnection.Close(); 
                }
            }
            catch (Exception ex)
            {
                // Only the original message is kept behind the prefix.
                throw new Exception("CheckReconGroupNameExist: " + ex.Message);
            }
            return false;
        }
        #endregion
    }
}
