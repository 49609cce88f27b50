/*
 * Reads the import dialog's lookup data from SQL Server into DataTables: the import interfaces,
 * the entities, and per-account totals for a set of update IDs. Each method opens its own
 * connection from AppSetting.strConnectionString, fills a fresh table and closes it, so no state
 * is shared and the calls can come in any order. Any failure is rethrown as a new Exception that
 * holds only the method name and the original message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EvvaFen.Storage.Import
{
    /// <summary>
    /// What the import dialog reads: the import interfaces, the entities, and the accounts the
    /// pending updates of an import run landed on.
    /// </summary>
    internal class CImportStore
    {
        /// <summary>
        /// Every import interface, all types, with the columns CImport.ImportDB reads from its
        /// interface table.
        /// </summary>
        public DataTable GetImportInterfaces()
        {
            // The table is only returned after a successful fill. A query that matches nothing
            // gives an empty table with its columns, not null.
            DataTable dtImportInterfaces = new DataTable();
            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCommand = new SqlCommand(@"SELECT 
  ImportInterfaces.ImportInterfaceID AS 'ImportInterfaceID',
  ImportInterfaces.ImportName AS 'ImportName',
  ImportInterfaces.Type AS 'Type',
  ImportInterfaces.Script AS 'Script',
  ImportInterfaces.DLL AS 'DLL',
  ImportInterfaces.Paths AS 'Paths',
  ImportInterfaces.ActivateTranslation AS 'ActivateTranslation',
  ImportInterfaces.TranslationSettings AS 'TranslationSettings',
  ImportInterfaces.ImportMultipleEntities AS 'ImportMultipleEntities',
  ImportInterfaces.ImportMultipleEntitiesFileFilter AS 'ImportMultipleEntitiesFileFilter',
  ImportInterfaces.ImportMultipleEntitiesPath AS 'ImportMultipleEntitiesPath',
  ImportInterfaces.ExcludeTransactions AS 'ExcludeTransactions'
FROM dbo.ImportInterfaces
ORDER BY ImportInterfaces.ImportName ASC", sqlConnection);
                // Fill leaves a connection it did not open itself still open, so the explicit
                // Close below is what releases it.
                sqlConnection.Open();
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dtImportInterfaces);
                sqlConnection.Close();
                sqlDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                // The original exception is not attached as the inner exception, so callers see
                // only this prefixed message.
                throw new Exception("GetImportInterfaces: " + ex.Message);
            }
            return dtImportInterfaces;
        }

        /// <summary>
        /// All entities, as CBPImport reads them for imports that name the entity in the file.
        /// </summary>
        public DataTable GetEntities()
        {
            DataTable dtEntities = new DataTable();
            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCommand = new SqlCommand(@"SELECT 
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  Entities.EntityNo AS 'EntityNo'
FROM dbo.Entities
ORDER BY Entities.EntityName ASC", sqlConnection);
                sqlConnection.Open();
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dtEntities);
                sqlConnection.Close();
                sqlDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntities: " + ex.Message);
            }
            return dtEntities;
        }

        /// <summary>
        /// One row per account that the given updates put transactions on: its entity, recon
        /// group, the number and sum of the new rows and the account's balance before they are
        /// accepted.
        /// </summary>
        public DataTable GetImportedAccounts(List<int> updateIDs)
        {
            DataTable dtAccounts = new DataTable();
            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Each update ID gets its own SQL parameter. The IDs are bound as values rather
                // than spliced into the query text.
                List<string> parameterNames = new List<string>();
                foreach (int updateID in updateIDs)
                {
                    // The name is built before the Add, so Count gives indexes 0, 1, 2 and so on.
                    // For [17, 42] the list becomes @UpdateID0 = 17 and @UpdateID1 = 42, and the
                    // IN clause reads "@UpdateID0, @UpdateID1".
                    parameterNames.Add("@UpdateID" + parameterNames.Count);
                    sqlCommand.Parameters.AddWithValue(parameterNames[parameterNames.Count - 1], updateID);
                }
                // With an empty list the clause becomes IN (), which SQL Server rejects, so the
                // call throws. Callers need to pass at least one ID.
                sqlCommand.CommandText = @"SELECT 
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  ReconGroups.ReconGroupName AS 'ReconGroupName',
  Accounts.AccountID AS 'AccountID',
  Accounts.Account AS 'Account',
  COUNT(Transactions.TransID) AS 'Rows',
  SUM(Transactions.Amount) AS 'Sum',
  Accounts.Balance AS 'Balance'
FROM dbo.Transactions INNER JOIN 
  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN 
  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN 
  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID
WHERE
  Transactions.UpdateID IN (" + string.Join(", ", parameterNames) + @")
GROUP BY Entities.EntityID, Entities.EntityName, ReconGroups.ReconGroupID, ReconGroups.ReconGroupName, Accounts.AccountID, Accounts.Account, Accounts.Balance
ORDER BY Entities.EntityName, ReconGroups.ReconGroupName, Accounts.Account";
                sqlConnection.Open();
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dtAccounts);
                sqlConnection.Close();
                sqlDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception("GetImportedAccounts: " + ex.Message);
            }
            return dtAccounts;
        }
    }
}
