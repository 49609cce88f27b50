/*
 * Reads and writes the export-to-account link stored in ReconGroups.ExportToAccountID, which
 * points a recon group at an account that may belong to another recon group and entity.
 * GetExportToAccountSettings resolves that link with two queries on one connection: first the
 * target account of the given group, then the group and entity that own that account.
 * GetExportToAccountList supplies the accounts of one entity to choose from, and
 * UpdateExportToAccountSetting writes or clears the link. Each method opens its own connection
 * from AppSetting.strConnectionString and rethrows any failure as a new Exception whose message
 * starts with the method name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic.ExportToAccount;
using System.Data;

namespace EvvaFen.Storage.ExportToAccount
{
    class CExportToAccountStore
    {
        /// <summary>
        /// Returns null when the group has no target set or the target ID matches no account;
        /// otherwise it fills ReconGroupID, ExportAccount and ExportToAccountID from the first
        /// query and ExportReconGroupID and ExportEntityID from the second. Example: group 7
        /// exporting to account 42, which sits in group 9 of entity 3, yields ReconGroupID 7,
        /// ExportToAccountID 42, ExportReconGroupID 9 and ExportEntityID 3.
        /// </summary>
        public CExportToAccount.CExportToAccountSettings GetExportToAccountSettings(int reconGroupID)
        {
            CExportToAccount.CExportToAccountSettings exportToAccountetting = new CExportToAccount.CExportToAccountSettings();

            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                // The right outer join keeps the ReconGroups row even when no account matches, so
                // a missing or dangling ExportToAccountID arrives as NULL columns instead of as no
                // row; the inner join to Entities still drops groups without an entity.
                command.CommandText = @"SELECT 
  Entities.EntityID AS 'EntityID',
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  Accounts.Account AS 'Account',
  ReconGroups.ExportToAccountID AS 'ExportToAccountID'
FROM dbo.Accounts RIGHT OUTER JOIN
  dbo.ReconGroups ON Accounts.AccountID = ReconGroups.ExportToAccountID INNER JOIN
  dbo.Entities ON Entities.EntityID = ReconGroups.EntityID
WHERE
  ReconGroups.ReconGroupID = @ReconGroupID";
                sqlConnection.Open();
                command.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                SqlDataReader dr = command.ExecuteReader();

                while (dr.Read())
                {
                    // Either NULL means there is no usable target, so the method returns null at
                    // once and the second query never runs.
                    if (dr["ExportToAccountID"] == DBNull.Value || dr["Account"] == DBNull.Value)
                    {
                        exportToAccountetting = null;
                        dr.Close();
                        sqlConnection.Close();
                        return exportToAccountetting;
                    }
                    exportToAccountetting.ReconGroupID = Convert.ToInt32(dr["ReconGroupID"]);
                    exportToAccountetting.ExportAccount = dr["Account"].ToString();
                    exportToAccountetting.ExportToAccountID = Convert.ToInt32(dr["ExportToAccountID"]);
                    break;
                }

                // The reader must be closed before the next ExecuteReader on the same connection,
                // which allows only one open reader unless multiple active result sets are
                // enabled.
                dr.Close();

                SqlCommand commandGetOtherReconGroupInfo = sqlConnection.CreateCommand();
                commandGetOtherReconGroupInfo.CommandType = CommandType.Text;
                commandGetOtherReconGroupInfo.CommandText = @"SELECT 
  Entities.EntityID,
  ReconGroups.ReconGroupID AS 'ReconGroupID'
FROM Entities INNER JOIN
dbo.ReconGroups ON ReconGroups.EntityID = Entities.EntityID INNER JOIN
dbo.Accounts ON Accounts.ReconGroupID = ReconGroups.ReconGroupID
WHERE Accounts.AccountID = @AccountID";
                // If the first query returned no row, ExportToAccountID still holds the value the
                // new settings object started with, and this lookup runs with that value.
                commandGetOtherReconGroupInfo.Parameters.AddWithValue("@AccountID", exportToAccountetting.ExportToAccountID);
                dr = commandGetOtherReconGroupInfo.ExecuteReader();
                // The loop keeps overwriting, so when several rows match, the last row read wins;
                // with no match the two Export fields keep their initial values.
                while (dr.Read())
                {
                    exportToAccountetting.ExportReconGroupID = Convert.ToInt32(dr["ReconGroupID"]);
                    exportToAccountetting.ExportEntityID = Convert.ToInt32(dr["EntityID"]);
                }
                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Storage.GetExportToAccountSettings: " + ex.Message);
            }

            return exportToAccountetting;
        }

        /// <summary>
        /// Lists every account of every recon group of the entity, sorted by account name; an
        /// entity with no accounts gives an empty list.
        /// </summary>
        public List<CExportToAccount.CExportToAccountList> GetExportToAccountList(int entityID)
        {
            List<CExportToAccount.CExportToAccountList> exportToAccountList = new List<CExportToAccount.CExportToAccountList>();

            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = @"SELECT 
  Accounts.ReconGroupID AS 'ReconGroupID',
  Accounts.AccountID AS 'AccountID',
  Accounts.Account AS 'Account'
FROM dbo.Accounts INNER JOIN 
  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN 
  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID
WHERE
  Entities.EntityID = @EntityID
ORDER BY Accounts.Account ASC";
                sqlConnection.Open();
                command.Parameters.AddWithValue("@EntityID", entityID);
                SqlDataReader dr = command.ExecuteReader();

                while (dr.Read())
                {
                    exportToAccountList.Add(new CExportToAccount.CExportToAccountList
                    {
                        ReconGroupID = Convert.ToInt32(dr["ReconGroupID"]),
                        AccountID = Convert.ToInt32(dr["AccountID"]),
                        Account = dr["Account"].ToString()
                    });
                }

                dr.Close();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Storage.GetExportToAccountList: " + ex.Message);
            }

            return exportToAccountList;
        }

        /// <summary>
        /// A null exportToAccountID is sent as DBNull, which clears the group's target; a group ID
        /// with no row updates nothing and raises no error.
        /// </summary>
        public void UpdateExportToAccountSetting(int? exportToAccountID, int reconGroupID)
        {
            try
            {
                string strSqlCommand = "UPDATE dbo.ReconGroups set ExportToAccountID = @ExportToAccountID where ReconGroupID = @ReconGroupID";

                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand command = new SqlCommand(strSqlCommand, sqlConnection);
                // 3600 seconds, one hour, before the command times out.
                command.CommandTimeout = 3600;

                if (!exportToAccountID.HasValue)
                {
                    command.Parameters.AddWithValue("@ExportToAccountID", DBNull.Value);
                }
                else
                {
                    command.Parameters.AddWithValue("@ExportToAccountID", exportToAccountID);
                }

                command.Parameters.AddWithValue("@ReconGroupID", reconGroupID);

                sqlConnection.Open();
                command.ExecuteNonQuery();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Storage.UpdateExportToAccountSetting: " + ex.Message);
            }
        }
    }
}
