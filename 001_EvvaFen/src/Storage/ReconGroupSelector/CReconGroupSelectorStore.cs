/*
 * Builds the table behind an entity and reconciliation-group selector, with an optional per-group
 * count of open transactions. Four boolean UI-state columns are added before the query runs, and
 * the adapter then appends the columns the query returns. The flag chooses between two SQL texts.
 * The first is a batch that counts open transactions into a temp table and joins it. The second is
 * a plain query that reports zero for every group. Any failure is rethrown as a plain Exception
 * whose message is prefixed with the class and method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace EvvaFen.Storage.ReconGroupSelector
{
    class CReconGroupSelectorStore
    {
        /// <summary>
        /// When enableCountOpenTrans is true, the Rows column holds real counts, but the query is
        /// heavier. When it is false, Rows is always 0 and the EntityNo column is not returned at
        /// all, so callers must not rely on EntityNo in that mode.
        /// </summary>
        public DataTable LoadEntitiesReconGroupsAndSumOpenTrans(bool enableCountOpenTrans)
        {
            DataTable entitiesReconGroups = new DataTable("EntitiesReconGroups");

            // These columns are created before Fill so they sit ahead of the query columns. The
            // query never supplies them, so every loaded row takes the DefaultValue of false.
            entitiesReconGroups.Columns.Add("IsChecked", typeof(Boolean));
            entitiesReconGroups.Columns["IsChecked"].DefaultValue = false;

            entitiesReconGroups.Columns.Add("IsSelected", typeof(Boolean));
            entitiesReconGroups.Columns["IsSelected"].DefaultValue = false;

            entitiesReconGroups.Columns.Add("IsExpanded", typeof(Boolean));
            entitiesReconGroups.Columns["IsExpanded"].DefaultValue = false;

            entitiesReconGroups.Columns.Add("IsHidden", typeof(Boolean));
            entitiesReconGroups.Columns["IsHidden"].DefaultValue = false;
            try
            {
                // The batch first drops any #TempCountOpenTrans left on this connection. It then
                // counts, per group, the transactions with no ReconID, no OpUserID and an
                // UpdateType of 0 or more. The final SELECT joins those counts, and COALESCE turns
                // groups with no such transactions into 0. For example, a group with 3 open
                // transactions gets Rows = 3, and a group with none gets Rows = 0. The FULL OUTER
                // JOINs keep entities without groups and groups without entities, and the missing
                // side is left NULL.
                string strSQL = "if object_id('tempdb..#TempCountOpenTrans') is not null drop table #TempCountOpenTrans" +
                    "\r\nSELECT " +
                    "\r\n  COUNT(Transactions.TransID) AS 'Count'," +
                    "\r\n  ReconGroups.ReconGroupID AS 'ReconGroupID'" +
                    "\r\nINTO #TempCountOpenTrans" +
                    "\r\nFROM dbo.UpdateTrans WITH (NOLOCK) INNER JOIN" +
                    "\r\n  dbo.Transactions WITH (NOLOCK) ON UpdateTrans.UpdateID = Transactions.UpdateID INNER JOIN" +
                    "\r\n  dbo.Accounts WITH (NOLOCK) ON Transactions.AccountID = Accounts.AccountID INNER JOIN" +
                    "\r\n  dbo.ReconGroups WITH (NOLOCK) ON Accounts.ReconGroupID = ReconGroups.ReconGroupID" +
                    "\r\nWHERE" +
                    "\r\n  Transactions.ReconID IS NULL AND " +
                    "\r\n  UpdateTrans.UpdateType >= 0 AND Transactions.OpUserID IS NULL" +
                    "\r\nGROUP BY ReconGroups.ReconGroupID " +
                    "\r\n" +
                    "\r\n" +
                    "\r\nSELECT " +
                    "\r\n  Entities.EntityID AS 'EntityID'," +
                    "\r\n  Entities.EntityName AS 'EntityName'," +
                    "\r\n  Entities.EntityNo as 'EntityNo'," +
                    "\r\n  ReconGroups.ReconGroupID AS 'ReconGroupID'," +
                    "\r\n  ReconGroups.ReconGroupName AS 'ReconGroupName'," +
                    "\r\n  '' AS 'UpdateID',  " +
                    "\r\n  COALESCE(#TempCountOpenTrans.Count, 0) AS 'Rows'" +
                    "\r\nFROM dbo.Transactions WITH (NOLOCK) RIGHT OUTER JOIN" +
                    "\r\n  dbo.Accounts WITH (NOLOCK) ON Transactions.AccountID = Accounts.AccountID FULL OUTER JOIN" +
                    "\r\n  dbo.ReconGroups WITH (NOLOCK) ON Accounts.ReconGroupID = ReconGroups.ReconGroupID FULL OUTER JOIN" +
                    "\r\n  dbo.Entities WITH (NOLOCK) ON ReconGroups.EntityID = Entities.EntityID LEFT OUTER JOIN" +
                    "\r\n#TempCountOpenTrans ON ReconGroups.ReconGroupID = #TempCountOpenTrans.ReconGroupID" +
                    "\r\nGROUP BY Entities.EntityID, Entities.EntityName, Entities.EntityNo,ReconGroups.ReconGroupID, ReconGroups.ReconGroupName, #TempCountOpenTrans.ReconGroupID, #TempCountOpenTrans.Count" +
                    "\r\nORDER BY Entities.EntityName ASC,  ReconGroups.ReconGroupName ASC";

                // This query has no temp table and no EntityNo. Rows is the constant 0, and the
                // GROUP BY collapses the transaction-level join to one row per entity/group pair.
                if(enableCountOpenTrans == false)
                {
                    strSQL = "SELECT " +
                    "\r\n  Entities.EntityID AS 'EntityID'," +
                    "\r\n  Entities.EntityName AS 'EntityName'," +
                    "\r\n  ReconGroups.ReconGroupID AS 'ReconGroupID'," +
                    "\r\n  ReconGroups.ReconGroupName AS 'ReconGroupName'," +
                    "\r\n'' AS 'UpdateID',  " +
                    "\r\n0 AS 'Rows'" +
                    "\r\nFROM dbo.Transactions WITH (NOLOCK) RIGHT OUTER JOIN" +
                    "\r\n  dbo.Accounts WITH (NOLOCK) ON Transactions.AccountID = Accounts.AccountID FULL OUTER JOIN" +
                    "\r\n  dbo.ReconGroups WITH (NOLOCK) ON Accounts.ReconGroupID = ReconGroups.ReconGroupID FULL OUTER JOIN" +
                    "\r\n  dbo.Entities WITH (NOLOCK) ON ReconGroups.EntityID = Entities.EntityID" +
                    "\r\nGROUP BY Entities.EntityID, Entities.EntityName, ReconGroups.ReconGroupID, ReconGroups.ReconGroupName" +
                    "\r\nORDER BY Entities.EntityName ASC,  ReconGroups.ReconGroupName ASC";
                }

                // Runs before any database access in this method.
                BusinessLogic.Login.CLoginHandler.CheckUserLogInDate();
                SqlConnection sql = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlComm = new SqlCommand(strSQL, sql);
                // The timeout is in seconds, so 3600 allows the batch up to one hour.
                sqlComm.CommandTimeout = 3600;
                sql.Open();

                SqlDataAdapter sqlCommAdapter = new SqlDataAdapter(sqlComm);
                // Fill loads the result set of the final SELECT, because SELECT INTO returns no
                // rows to the client.
                sqlCommAdapter.Fill(entitiesReconGroups);

                sql.Close();
                sqlCommAdapter.Dispose();
            }
            catch (Exception ex)
            {
                // Only the message text of the original exception is carried over. No inner
                // exception is attached.
                throw new Exception("CReconGroupSelectorStore:LoadEntitiesReconGroupsAndSumOpenTrans: " + ex.Message);
            }
            return entitiesReconGroups;
        }
    }
}
