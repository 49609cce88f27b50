/*
 * Provides the data and UI helpers of a reconciliation client that works against a SQL Server
 * database. It loads entities and recon groups with their counts of open transactions, and saves
 * tree view state into the user history dataset. It runs start-up checks that undo stale or
 * unbalanced reconciliations and finish or roll back interrupted history moves. It moves old
 * reconciled transactions into ReconTransHistory, writes and updates DBLog rows, and styles
 * WinForms grids. Each database helper opens its own SqlConnection from
 * AppSetting.strConnectionString. Shared progress and limits live in static fields:
 * ReadTransLimitAndCount fills the values that CheckTransLimit reads, and MoveToHistoryTrans
 * reports progress through longMovedRowed. A history move records its progress in
 * ReconTransHistoryOp.Status as 1, then 2, then 3, and CheckAndRepairMoveToHistory reads that
 * value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;

using EvvaFen.BusinessLogic.Login;


namespace EvvaFen
{
    /// <summary>
    /// Mixes static helpers with three instance methods: LoadEntitiesReconGroupsAndSumOpenTrans,
    /// GetTreeViewStateToDataTable and GetAccountViewStateToDataTable. Callers need an object only
    /// for those three.
    /// </summary>
    class CAppFunctions
    {
        /// <summary>
        /// CheckMaxReconciledOnReconGroup sets this to true just before it calls MoveToHistoryTrans
        /// and back to false when the call returns. If the move throws, the reset line is not
        /// reached and the flag keeps its true value.
        /// </summary>
        public static bool boolMovingTransToHistory;
        /// <summary>
        /// CheckTransLimit resets this to 0 on each call. It then sets it to the number of
        /// reconciled transactions whose ReconTrans.ReconDate is on or before today minus
        /// intHistoryDaysLimit days.
        /// </summary>
        public static int intMovableTransCount;
        /// <summary>
        /// Holds the total row count of Transactions, read by ReadTransLimitAndCount. It holds -1
        /// before the read and after a failed read.
        /// </summary>
        public static int intTransCount;
        /// <summary>
        /// Holds GeneralSettings.HistoryTransLimit. CheckTransLimit only looks for movable rows
        /// once intTransCount is at or above this value.
        /// </summary>
        public static int intHistoryTransLimit;
        /// <summary>
        /// Holds the number of days back from today. A reconciliation dated at or before that
        /// cutoff counts as movable in CheckTransLimit.
        /// </summary>
        public static int intHistoryDaysLimit;
        /// <summary>
        /// Holds GeneralSettings.HistoryRGTransLimit. ReadTransLimitAndCount fills it but does not
        /// reset it to -1, so a failed read leaves the previous value.
        /// CheckMaxReconciledOnReconGroup reads the same setting again through
        /// GetHistoryRGTransLimit instead of using this field.
        /// </summary>
        public static int intHistoryRGTransLimit;
        /// <summary>
        /// Holds the running row count of the current bulk copy, set by OnSqlRowsCopied every 50
        /// rows. Nothing sets it back to zero when a new move starts, so it shows the previous
        /// move's count until the first notification arrives.
        /// </summary>
        public static long longMovedRowed;

        /// <summary>
        /// DBLog.Status of an entry: 0 for an error or warning, 1 for information (as the import
        /// job writes them), 2 for a step that has started and is updated when it ends.
        /// </summary>
        public enum MsgLogicTypesPk
        {
            Error,
            Info,
            Start
        }

        /// <summary>
        /// DBLog.TypeID values of the background reconciliation (see InsertDBLogExtended): a failed
        /// or blocked group is an error (below zero, so the error mail carries it), a reconciled
        /// group is AutoReconciled(BJ).
        /// </summary>
        public static class EntryTypesPk
        {
            public const int BckgProcess = -2;
            /// <summary>
            /// Shares the value -2 with BckgProcess. All DBLog writers here map -2 to the type text
            /// "Error Reconcilation(BJ)".
            /// </summary>
            public const int ReconcileBlocked = -2;
            public const int ReconcileTB = 2;
        }


        /// <summary>
        /// Returns one row per entity and recon group, sorted by entity name and then group name.
        /// Above each entity's rows it inserts an entity-only header row whose ReconGroupID is
        /// null, so the table can feed a two-level tree. With boolWithoutCount false, Rows holds
        /// each group's number of open transactions. With true, a lighter query runs and Rows is
        /// always 0. A failed query shows a message box, and the method then works on whatever rows
        /// were loaded.
        /// </summary>
        public DataTable LoadEntitiesReconGroupsAndSumOpenTrans(bool boolWithoutCount)
        {
            // These UI flag columns exist before Fill, and Fill appends the query's columns after
            // them. Their DefaultValue of false makes both the loaded rows and the inserted header
            // rows start unchecked, unselected, collapsed and visible.
            // GetAccountViewStateToDataTable later reads IsHidden back.
            DataTable dtEntitiesReconGroups = new DataTable("EntitiesReconGroups");
            dtEntitiesReconGroups.Columns.Add("IsChecked", typeof(bool));
            dtEntitiesReconGroups.Columns["IsChecked"].DefaultValue = false;
            dtEntitiesReconGroups.Columns.Add("IsSelected", typeof(bool));
            dtEntitiesReconGroups.Columns["IsSelected"].DefaultValue = false;
            dtEntitiesReconGroups.Columns.Add("IsExpanded", typeof(bool));
            dtEntitiesReconGroups.Columns["IsExpanded"].DefaultValue = false;

            dtEntitiesReconGroups.Columns.Add("IsHidden", typeof(bool));
            dtEntitiesReconGroups.Columns["IsHidden"].DefaultValue = false;



            try
            {
                // The first batch counts open transactions per recon group into a temp table,
                // dropping any copy left on the connection first. A transaction is open when it
                // has no ReconID, its update has UpdateType >= 0 and it has no OpUserID, which
                // history moves use to mark rows. The second SELECT outer-joins every entity,
                // group and account, so entities without groups and groups without open rows still
                // appear, and COALESCE turns a missing count into 0. NOLOCK reads do not wait for
                // other writers and can see uncommitted rows.
                string cmdText = "if object_id('tempdb..#TempCountOpenTrans') is not null drop table #TempCountOpenTrans\r\n" +
                                    "SELECT \r\n" +
                                    "  COUNT(Transactions.TransID) AS 'Count',\r\n" +
                                    "  ReconGroups.ReconGroupID AS 'ReconGroupID'\r\n" +
                                    "INTO #TempCountOpenTrans\r\n" +
                                    "FROM dbo.UpdateTrans WITH (NOLOCK) INNER JOIN\r\n" +
                                    "  dbo.Transactions WITH (NOLOCK) ON UpdateTrans.UpdateID = Transactions.UpdateID INNER JOIN\r\n" +
                                    "  dbo.Accounts WITH (NOLOCK) ON Transactions.AccountID = Accounts.AccountID INNER JOIN\r\n" +
                                    "  dbo.ReconGroups WITH (NOLOCK) ON Accounts.ReconGroupID = ReconGroups.ReconGroupID\r\n" +
                                    "WHERE\r\n" +
                                    "  Transactions.ReconID IS NULL AND \r\n" +
                                    "  UpdateTrans.UpdateType >= 0 AND Transactions.OpUserID IS NULL\r\n" +
                                    "GROUP BY ReconGroups.ReconGroupID \r\n" +
                                    "\r\n\r\n" +
                                    "SELECT \r\n" +
                                    "  Entities.EntityID AS 'EntityID',\r\n" +
                                    "  Entities.EntityName AS 'EntityName',\r\n" +
                                    "  Entities.EntityNo as 'EntityNo',\r\n" +
                                    "  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n" +
                                    "  ReconGroups.ReconGroupName AS 'ReconGroupName',\r\n" +
                                    "  '' AS 'UpdateID',  \r\n" +
                                    "  COALESCE(#TempCountOpenTrans.Count, 0) AS 'Rows'\r\n" +
                                    "FROM dbo.Transactions WITH (NOLOCK) RIGHT OUTER JOIN\r\n" +
                                    "  dbo.Accounts WITH (NOLOCK) ON Transactions.AccountID = Accounts.AccountID FULL OUTER JOIN\r\n" +
                                    "  dbo.ReconGroups WITH (NOLOCK) ON Accounts.ReconGroupID = ReconGroups.ReconGroupID FULL OUTER JOIN\r\n" +
                                    "  dbo.Entities WITH (NOLOCK) ON ReconGroups.EntityID = Entities.EntityID LEFT OUTER JOIN\r\n" +
                                    "#TempCountOpenTrans ON ReconGroups.ReconGroupID = #TempCountOpenTrans.ReconGroupID\r\n" + 
                                    "GROUP BY Entities.EntityID, Entities.EntityName, Entities.EntityNo,ReconGroups.ReconGroupID, ReconGroups.ReconGroupName, #TempCountOpenTrans.ReconGroupID, #TempCountOpenTrans.Count\r\n" +
                                    "ORDER BY Entities.EntityName ASC,  ReconGroups.ReconGroupName ASC";

                // Uses the same joins and ordering without the temp table. EntityNo is not
                // selected here, so that column is missing from the result when counts are
                // skipped.
                if (boolWithoutCount)
                {
                    cmdText =
                    "SELECT \r\n" +
                    "  Entities.EntityID AS 'EntityID',\r\n" +
                    "  Entities.EntityName AS 'EntityName',\r\n" +
                    "  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n" +
                    "  ReconGroups.ReconGroupName AS 'ReconGroupName',\r\n" +
                    "'' AS 'UpdateID',  \r\n" +
                    "0 AS 'Rows'\r\n" +
                    "FROM dbo.Transactions WITH (NOLOCK) RIGHT OUTER JOIN\r\n" +
                    "  dbo.Accounts WITH (NOLOCK) ON Transactions.AccountID = Accounts.AccountID FULL OUTER JOIN\r\n" +
                    "  dbo.ReconGroups WITH (NOLOCK) ON Accounts.ReconGroupID = ReconGroups.ReconGroupID FULL OUTER JOIN\r\n" +
                    "  dbo.Entities WITH (NOLOCK) ON ReconGroups.EntityID = Entities.EntityID\r\n" +
                    "GROUP BY Entities.EntityID, Entities.EntityName, ReconGroups.ReconGroupID, ReconGroups.ReconGroupName\r\n" +
                    "ORDER BY Entities.EntityName ASC,  ReconGroups.ReconGroupName ASC";
                }

                CLoginHandler.CheckUserLogInDate();
                var myConn = new SqlConnection(AppSetting.strConnectionString);
                var myCommand = new SqlCommand(cmdText, myConn);
                // 3600 seconds lets a query run for up to one hour before it times out. Most
                // commands in this class use the same value.
                myCommand.CommandTimeout = 3600;
                myConn.Open();
                var myAdapter = new SqlDataAdapter(myCommand);

                myAdapter.Fill(dtEntitiesReconGroups);
                myConn.Close();
                myAdapter.Dispose();
            }
            catch (Exception ex)
            {
                // After an error the method carries on. An empty table returns at once, and a
                // partly filled one still gets its header rows.
                MessageBox.Show(ex.Message, "Error LoadEntitiesReconGroupsAndSumOpenTrans", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // With no rows there is nothing to group, and the header walk below would index row
            // -1.
            if (dtEntitiesReconGroups.Rows.Count == 0)
            {
                return dtEntitiesReconGroups;
            }

            DataRow drDataRowToAdd;
            // The walk starts at the last row and moves upward. An InsertAt at index intCount + 1
            // only shifts rows that have already been visited, so the rows still to visit keep
            // their indices. strEntityName and intEntityID describe the block just passed.
            int intCount = dtEntitiesReconGroups.Rows.Count-1;
            string strEntityName = dtEntitiesReconGroups.Rows[intCount]["EntityName"].ToString();
            int intEntityID = Convert.ToInt32(dtEntitiesReconGroups.Rows[intCount]["EntityID"]);

            int p = 0;
            while (intCount >= 0)
            {
                // A change of EntityID at intCount means row intCount + 1 is the first row of the
                // block below. A header goes above that row unless its ReconGroupID is already
                // null. A null ReconGroupID marks an entity with no groups, whose outer-join row
                // already serves as its header. Example: rows [A/g1, A/g2, B/g3]. At index 1 the
                // EntityID changes, so a B header goes in at index 2. After the loop an A header
                // goes in at index 0, giving [A, A/g1, A/g2, B, B/g3].
                if (intEntityID != Convert.ToInt32(dtEntitiesReconGroups.Rows[intCount]["EntityID"]))
                {
                    if (dtEntitiesReconGroups.Rows[intCount+1]["ReconGroupID"] != DBNull.Value)
                    {
                        p++;
                        drDataRowToAdd = dtEntitiesReconGroups.NewRow();
                        drDataRowToAdd["EntityName"] = strEntityName;
                        drDataRowToAdd["EntityID"] = intEntityID;
                        dtEntitiesReconGroups.Rows.InsertAt(drDataRowToAdd, intCount + 1);
                    }

                    // The new block's entity is taken from the current row, which is that block's
                    // last row when read from below.
                    strEntityName = dtEntitiesReconGroups.Rows[intCount]["EntityName"].ToString();
                    intEntityID = Convert.ToInt32(dtEntitiesReconGroups.Rows[intCount]["EntityID"]);
                }
                intCount--;
            }
            // When the loop ends, intCount is -1, so this tests row 0, the top of the first
            // entity's block, which no entity change inside the loop can reach.
            if (dtEntitiesReconGroups.Rows[intCount+1]["ReconGroupID"] != DBNull.Value)
            {
                p++;
                drDataRowToAdd = dtEntitiesReconGroups.NewRow();
                drDataRowToAdd["EntityName"] = strEntityName;
                drDataRowToAdd["EntityID"] = intEntityID;
                dtEntitiesReconGroups.Rows.InsertAt(drDataRowToAdd, 0);
            }
            // Set after all header rows are inserted. From here on, the names and counts of rows
            // already in the table can no longer be changed, including edits from a bound grid.
            dtEntitiesReconGroups.Columns["EntityName"].ReadOnly = true;
            dtEntitiesReconGroups.Columns["Rows"].ReadOnly = true;

            return dtEntitiesReconGroups;
        }


        /// <summary>
        /// Counts the open transactions of one recon group with the same filter as the list query,
        /// but without NOLOCK, so the read waits for uncommitted changes. A group that does not
        /// exist or has no open rows gives 0. A failed query shows a message box and also returns
        /// 0, so callers cannot tell an error from an empty group.
        /// </summary>
        public static Int64 GetOpenTrans(int intReconGroupID)
        {
            DataTable dtGetOpenTrans = new DataTable();
            try
            {
                string cmdText =
                    "SELECT \r\n" +
                    "  COUNT(Transactions.TransID) AS 'Count'\r\n" +
                    "FROM dbo.UpdateTrans INNER JOIN\r\n" +
                    "  dbo.Transactions ON UpdateTrans.UpdateID = Transactions.UpdateID INNER JOIN\r\n" +
                    "  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN\r\n" +
                    "  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID\r\n" +
                    "WHERE\r\n" +
                    "  Transactions.ReconID IS NULL AND \r\n" +
                    "  UpdateTrans.UpdateType >= 0 AND Transactions.OpUserID IS NULL AND\r\n" +
                    "  ReconGroups.ReconGroupID = @ReconGroupID";

                CLoginHandler.CheckUserLogInDate();
                var myConn = new SqlConnection(AppSetting.strConnectionString);
                var myCommand = new SqlCommand(cmdText, myConn);
                myCommand.CommandTimeout = 3600;
                myCommand.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                myConn.Open();
                var myAdapter = new SqlDataAdapter(myCommand);

                myAdapter.Fill(dtGetOpenTrans);
                myConn.Close();
                myAdapter.Dispose();

                if (dtGetOpenTrans.Rows.Count > 0)
                {
                    // COUNT returns 0 rather than NULL, but the DBNull check guards the conversion
                    // either way.
                    if (dtGetOpenTrans.Rows[0]["Count"] == DBNull.Value)
                    {
                        return 0;
                    }
                    else
                    {
                        return Convert.ToInt64(dtGetOpenTrans.Rows[0]["Count"]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetOpenTrans", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return 0;
        }


        /// <summary>
        /// Copies the checked, selected and expanded state of a two-level TreeView into dt by
        /// position. dt must list each root node followed by its child nodes, the layout produced
        /// by LoadEntitiesReconGroupsAndSumOpenTrans. It also rebuilds CUser.dsUserHistory's
        /// TreeViewHistory table, with one row per child node only. If dt has fewer rows than the
        /// tree has nodes, the row index runs past the end and throws.
        /// </summary>
        public void GetTreeViewStateToDataTable(TreeView treeView, DataTable dt)
        {
            // The history table is emptied first so it holds only the groups of the tree as it is
            // now.
            CUser.dsUserHistory.Tables["TreeViewHistory"].Clear();
            int i = 0;
            foreach (TreeNode tn in treeView.Nodes)
            {
                // Root rows get their flags written into dt but are not added to the history
                // table.
                dt.Rows[i]["IsChecked"] = tn.Checked;
                dt.Rows[i]["IsSelected"] = tn.IsSelected;
                dt.Rows[i]["IsExpanded"] = tn.IsExpanded;

                i++;
                foreach (TreeNode cn in tn.Nodes)
                {
                    dt.Rows[i]["IsChecked"] = cn.Checked;
                    dt.Rows[i]["IsSelected"] = cn.IsSelected;
                    // Child rows store the parent node's expansion state, not their own.
                    dt.Rows[i]["IsExpanded"] = tn.IsExpanded;
                    // The value order must match the column order of TreeViewHistory:
                    // ReconGroupID, IsChecked, IsSelected, IsExpanded. The TreeList version below
                    // adds a fifth value, IsHidden.
                    CUser.dsUserHistory.Tables["TreeViewHistory"].Rows.Add(new object[]
                                                        {
                                                            Convert.ToInt32(dt.Rows[i]["ReconGroupID"]),
                                                            Convert.ToBoolean(dt.Rows[i]["IsChecked"]),
                                                            Convert.ToBoolean(dt.Rows[i]["IsSelected"]),
                                                            Convert.ToBoolean(dt.Rows[i]["IsExpanded"])
                                                        });
                    i++;
                }
            }
        }
        /// <summary>
        /// Does the same job for a DevExpress TreeList. It reads each node's bound row through
        /// GetRow(node.Id), which must be a DataRowView. Each child node adds one TreeViewHistory
        /// row with its ReconGroupID, its own Checked and Selected state, the parent's Expanded
        /// state and the row's IsHidden value. Unlike the TreeView version, it writes nothing back
        /// into a DataTable.
        /// </summary>
        public void GetAccountViewStateToDataTable(DevExpress.XtraTreeList.TreeList tl)
        {
            CUser.dsUserHistory.Tables["TreeViewHistory"].Clear();

            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tn in tl.Nodes)
            {
               DataRow dr = ((DataRowView)tl.GetRow(tn.Id)).Row;
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode cn in tn.Nodes)
                {
                    DataRow dr2 = ((DataRowView)tl.GetRow(cn.Id)).Row;
                    CUser.dsUserHistory.Tables["TreeViewHistory"].Rows.Add(new object[]
                                                        {
                                                            Convert.ToInt32(dr2["ReconGroupID"]),
                                                            cn.Checked,
                                                            cn.Selected,
                                                            tn.Expanded,
                                                            Convert.ToBoolean(dr2["IsHidden"])
                                                        });
                }
            }
        }

        /// <summary>
        /// Returns the UserID of the user named sysadmin. LIKE without wildcards matches the whole
        /// name, and the database collation decides whether case matters. The first row wins, and
        /// -1 means no such user. Errors do not show a message box; they are rethrown with only the
        /// message kept, prefixed with the method name.
        /// </summary>
        public static int GetSysAdminID()
        {
            try
            {
                DataTable dtSysAdmin = new DataTable();
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdGetSysAdmin = myConn.CreateCommand();
                cmdGetSysAdmin.CommandText = "SELECT \r\n" +
                                                "  Users.UserID AS 'UserID'\r\n" +
                                                "FROM dbo.Users\r\n" +
                                                "WHERE\r\n" +
                                                "  Users.UserName LIKE 'sysadmin'";

                cmdGetSysAdmin.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdGetSysAdmin);
                da.Fill(dtSysAdmin);
                myConn.Close();
                da.Dispose();

                if (dtSysAdmin.Rows.Count == 0)
                {
                    return -1;
                }
                else
                {
                    return Convert.ToInt32(dtSysAdmin.Rows[0]["UserID"]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetSysAdminID: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets AppSetting.intUserID to the sysadmin ID. Later calls here that read intUserID then
        /// act as that user, including the repairs, DBLog rows and history operations. When the
        /// account is missing, intUserID is left at -1, a message box is shown and the method
        /// returns false. Exceptions from GetSysAdminID pass through.
        /// </summary>
        public static bool LoginAsSysAdmin()
        {
            AppSetting.intUserID = GetSysAdminID();
            if (AppSetting.intUserID == -1)
            {
                MessageBox.Show("User account sysadmin is missing!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the database balance checks and the reconciliation repairs in a fixed order. The
        /// first query compares transaction amounts with account balances. If they differ, that
        /// difference is returned at once and no repair runs. Otherwise both repairs of the current
        /// user's reconciliations run. Then the method returns the sum of amounts over
        /// reconciliations held by positive user IDs, which is 0 when each of them balances.
        /// </summary>
        public static Decimal CheckDiffDatabase()
        {
            Decimal dec;

            DataTable dtDiffDatabase = new DataTable();
            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdDiffDatabase = myConn.CreateCommand();
                cmdDiffDatabase.CommandTimeout = 3600;
                // Takes the sum of amounts of transactions from updates with UpdateType > 0, minus
                // the sum of all Accounts.Balance values. The inner join to UpdateTrans drops
                // accounts without transactions from the left side, but the subquery still sums
                // every account. Example: balances total 1000 and the matching transactions total
                // 990, so Difference is -10.
                cmdDiffDatabase.CommandText = "SELECT \r\n" +
                                                "  COALESCE(SUM(Transactions.Amount),0) - \r\n" +
                                                "  (\r\n" +
                                                "  	SELECT \r\n" +
                                                "  SUM(Accounts.Balance)\r\n" +
                                                "FROM dbo.Accounts\r\n" +
                                                "  ) AS 'Difference'\r\n" +
                                                "FROM dbo.Transactions RIGHT OUTER JOIN\r\n" +
                                                "  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN\r\n" +
                                                "  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID\r\n" +
                                                "WHERE\r\n" +
                                                "  UpdateTrans.UpdateType > 0";


                cmdDiffDatabase.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdDiffDatabase);
                da.Fill(dtDiffDatabase);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckDiffDatabase1", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (dtDiffDatabase.Rows[0]["Difference"] != DBNull.Value)
            {
                // Only a nonzero difference ends the method here. NULL or 0 carries on to the next
                // checks.
                if (Convert.ToDecimal(dtDiffDatabase.Rows[0]["Difference"]) != 0)
                {
                    dec = Convert.ToDecimal(dtDiffDatabase.Rows[0]["Difference"]);
                    return dec;
                }
            }
            dtDiffDatabase.Reset();
            dtDiffDatabase = new DataTable();
            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdDiffDatabase = myConn.CreateCommand();
                cmdDiffDatabase.CommandTimeout = 3600;
                // Sums the amounts of all reconciled transactions. Each balanced reconciliation
                // contributes 0 to this total.
                cmdDiffDatabase.CommandText =
                                            "SELECT \r\n" +
                                                "  SUM(Transactions.Amount) AS 'Difference'\r\n" +
                                            "FROM dbo.Transactions --INNER JOIN \r\n" +
                                                "  --dbo.Accounts ON Transactions.AccountID = Accounts.AccountID\r\n" +
                                            "WHERE\r\n" +
                                                "  Transactions.ReconID IS NOT NULL";

                cmdDiffDatabase.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdDiffDatabase);
                da.Fill(dtDiffDatabase);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckDiffDatabase2", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (dtDiffDatabase.Rows[0]["Difference"] != DBNull.Value)
            {
                if (Convert.ToDecimal(dtDiffDatabase.Rows[0]["Difference"]) != 0)
                {
                    dec = Convert.ToDecimal(dtDiffDatabase.Rows[0]["Difference"]);
                }
            }

            //Repair active RRUserID non negative numbers
            CheckAndRepairReconciledAppUserIDNonNegative();
            // The repairs run before the last query so that its sum reflects the repaired data.
            // The non-negative repair first reopens unbalanced positive-user reconciliations. The
            // negative repair then removes this user's negative-ID ones.
            CheckAndRepairReconciledAppUserIDNegative();

            dtDiffDatabase.Reset();
            dtDiffDatabase = new DataTable();
            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdDiffDatabase = myConn.CreateCommand();
                cmdDiffDatabase.CommandTimeout = 3600;
                // Sums transactions whose ReconTrans row has a positive UserID. After the
                // non-negative repair, any group with a nonzero total has been reopened, so a
                // nonzero result means rows changed in between or a repair failed. COALESCE gives
                // 0 when there are no such rows.
                cmdDiffDatabase.CommandText = "SELECT DISTINCT\r\n" +
                                                "  COALESCE(SUM(Transactions.Amount),0) AS 'Difference'\r\n" +
                                                "FROM dbo.Transactions INNER JOIN \r\n" +
                                                "  dbo.ReconTrans ON Transactions.ReconID = ReconTrans.ReconID\r\n" +
                                                "WHERE\r\n" +
                                                "  ReconTrans.ReconID IS NOT NULL AND \r\n" +
                                                "  ReconTrans.UserID > 0";

                cmdDiffDatabase.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdDiffDatabase);
                da.Fill(dtDiffDatabase);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckDiffDatabase3", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            dec = Convert.ToDecimal(dtDiffDatabase.Rows[0]["Difference"]);

            return dec;
        }

        /// <summary>
        /// Finds reconciliations held by positive user IDs whose transactions do not sum to zero,
        /// and clears ReconID on those transactions so they are open again. The ReconTrans rows
        /// themselves are kept. Example: ReconID 57 holds +100 and -90, the sum is 10, so both
        /// transactions lose their ReconID. Each ReconID is cleared by its own command outside any
        /// transaction, so an error part way through keeps the earlier updates.
        /// </summary>
        private static void CheckAndRepairReconciledAppUserIDNonNegative()
        {
            DataTable dtCheckAndRepairReconciledAppUserIDNonNegative = new DataTable();
            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdCheckAndRepairReconciledAppUserIDNonNegative = myConn.CreateCommand();
                cmdCheckAndRepairReconciledAppUserIDNonNegative.CommandTimeout = 3600;
                // The filters sit in HAVING so they apply after grouping by user and ReconID. The
                // last condition keeps only groups whose SUM is not zero.
                cmdCheckAndRepairReconciledAppUserIDNonNegative.CommandText =
                                                "SELECT \r\n" +
                                                "  ReconTrans.UserID AS 'UserID',\r\n" +
                                                "  ReconTrans.ReconID AS 'ReconID',\r\n" +
                                                "  SUM(Transactions.Amount) AS 'Amount'\r\n" +
                                                "FROM dbo.Transactions INNER JOIN \r\n" +
                                                "  dbo.ReconTrans ON Transactions.ReconID = ReconTrans.ReconID\r\n" +
                                                "GROUP BY ReconTrans.UserID, ReconTrans.ReconID\r\n" +
                                                "HAVING\r\n" +
                                                "  ReconTrans.ReconID IS NOT NULL AND \r\n" +
                                                "  ReconTrans.UserID > 0\r\n" +
                                                "AND\r\n" +
                                                "  SUM(Transactions.Amount) != 0";

                cmdCheckAndRepairReconciledAppUserIDNonNegative.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdCheckAndRepairReconciledAppUserIDNonNegative);
                da.Fill(dtCheckAndRepairReconciledAppUserIDNonNegative);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                // If this read fails, the table stays empty and the update phase below has nothing
                // to do.
                MessageBox.Show(ex.Message, "Error CheckAndRepairReconciledAppUserIDNonNegative1", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }



            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                for (int i = 0; i < dtCheckAndRepairReconciledAppUserIDNonNegative.Rows.Count; i++)
                {

                    string cmdText = "UPDATE dbo.Transactions set ReconID = NULL where ReconID = @ReconID";
                     SqlCommand cmdG = new SqlCommand(cmdText, myConn);

                    cmdG.CommandTimeout = 3600;
                    cmdG.Parameters.AddWithValue("@ReconID", Convert.ToInt64(dtCheckAndRepairReconciledAppUserIDNonNegative.Rows[i]["ReconID"]));
                    cmdG.ExecuteNonQuery();
                }

                myConn.Close();
             }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckAndRepairReconciledAppUserIDNonNegative2", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes every reconciliation whose ReconTrans.UserID is the negated current user ID, for
        /// example -7 for user 7, whatever the amounts sum to. The transactions first lose their
        /// ReconID, then all ReconTrans rows with that UserID are deleted. The two phases use
        /// separate connections. A failed read leaves the table empty, but the delete still runs.
        /// </summary>
        private static void CheckAndRepairReconciledAppUserIDNegative()
        {
            DataTable dtCheckAndRepairReconciledAppUserIDNegative = new DataTable();

             try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdCheckAndRepairReconciledAppUserIDNegative = myConn.CreateCommand();
                cmdCheckAndRepairReconciledAppUserIDNegative.CommandTimeout = 3600;
                cmdCheckAndRepairReconciledAppUserIDNegative.CommandText =
                                                "SELECT \r\n" +
                                                "  ReconTrans.UserID AS 'UserID',\r\n" +
                                                "  ReconTrans.ReconID AS 'ReconID',\r\n" +
                                                "  SUM(Transactions.Amount) AS 'Amount'\r\n" +
                                                "FROM dbo.Transactions INNER JOIN \r\n" +
                                                "  dbo.ReconTrans ON Transactions.ReconID = ReconTrans.ReconID\r\n" +
                                                "GROUP BY ReconTrans.UserID, ReconTrans.ReconID\r\n" +
                                                "HAVING\r\n" +
                                                "  ReconTrans.ReconID IS NOT NULL AND ReconTrans.UserID = @UserID";

                cmdCheckAndRepairReconciledAppUserIDNegative.CommandType = CommandType.Text;
                // The stored user ID is negative, so the current ID is multiplied by -1 to match
                // it.
                cmdCheckAndRepairReconciledAppUserIDNegative.Parameters.AddWithValue("@UserID", AppSetting.intUserID * -1);
                SqlDataAdapter da = new SqlDataAdapter(cmdCheckAndRepairReconciledAppUserIDNegative);
                da.Fill(dtCheckAndRepairReconciledAppUserIDNegative);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckAndRepairReconciledAppUserIDNegative1", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                for (int i = 0; i < dtCheckAndRepairReconciledAppUserIDNegative.Rows.Count; i++)
                {

                    string cmdText = "UPDATE dbo.Transactions set ReconID = NULL where ReconID = @ReconID";
                    SqlCommand cmdG = new SqlCommand(cmdText, myConn);

                    cmdG.CommandTimeout = 3600;
                    cmdG.Parameters.AddWithValue("@ReconID", Convert.ToInt64(dtCheckAndRepairReconciledAppUserIDNegative.Rows[i]["ReconID"]));
                    cmdG.ExecuteNonQuery();
                }



                // This runs even when no transactions were found, so it also removes ReconTrans
                // rows of this user that have no transactions.
                string cmdText2 = "DELETE FROM dbo.ReconTrans WHERE ReconTrans.UserID = @UserID";
                SqlCommand cmdG2 = new SqlCommand(cmdText2, myConn);
                cmdG2.CommandTimeout = 3600;
                cmdG2.Parameters.AddWithValue("@UserID", AppSetting.intUserID*-1);
                cmdG2.ExecuteNonQuery();

                myConn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckAndRepairReconciledAppUserIDNegative2", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Finds negative-ID reconciliations of other users, that is UserID &lt; 0 and not this
        /// user's negated ID, that are at least 24 hour boundaries old. One Yes/No question decides
        /// for all of them: Yes clears each one's transactions and deletes its ReconTrans row,
        /// while No leaves every one. DATEDIFF(hour) counts hour boundaries crossed, so a
        /// reconciliation from 10:59 counts as 24 at 10:00 the next day, after 23 hours and 1
        /// minute.
        /// </summary>
        public static void CheckAndRepairReconciledAppUserIDNegativeMinusOneDay()
        {
            DataTable dtCheckAndRepairReconciledAppUserIDNegativeMinusOneDay = new DataTable();

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdCheckAndRepairReconciledAppUserIDNegativeMinusOneDay = myConn.CreateCommand();
                cmdCheckAndRepairReconciledAppUserIDNegativeMinusOneDay.CommandTimeout = 3600;
                cmdCheckAndRepairReconciledAppUserIDNegativeMinusOneDay.CommandText =
                                                "SELECT \r\n" +
                                                "  ReconTrans.ReconID AS 'ReconID',\r\n" +
                                                "  ReconTrans.UserID AS 'UserID',\r\n" +
                                                "  ReconTrans.ReconDate AS 'ReconDate',\r\n" +
                                                "  COUNT(Transactions.TransID) AS 'Count',\r\n" +
                                                "  DATEDIFF(DAY, ReconTrans.ReconDate, GETDATE()) AS 'Days'\r\n" +
                                                "FROM dbo.Transactions INNER JOIN \r\n" +
                                                "  dbo.ReconTrans ON Transactions.ReconID = ReconTrans.ReconID\r\n" +
                                                "WHERE\r\n" +
                                                "  ReconTrans.ReconID IS NOT NULL AND \r\n" +
                                                "  ReconTrans.UserID < 0 AND \r\n" +
                                                "  ReconTrans.UserID != @UserID AND \r\n" +
                                                "DATEDIFF(hour, ReconTrans.ReconDate, GETDATE()) >= 24\r\n" +
                                                "GROUP BY ReconTrans.UserID, ReconTrans.ReconDate, ReconTrans.ReconID";

                cmdCheckAndRepairReconciledAppUserIDNegativeMinusOneDay.CommandType = CommandType.Text;
                cmdCheckAndRepairReconciledAppUserIDNegativeMinusOneDay.Parameters.AddWithValue("@UserID", AppSetting.intUserID * -1);
                SqlDataAdapter da = new SqlDataAdapter(cmdCheckAndRepairReconciledAppUserIDNegativeMinusOneDay);
                da.Fill(dtCheckAndRepairReconciledAppUserIDNegativeMinusOneDay);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckAndRepairReconciledAppUserIDNegativeMinusOneDay1", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                // The answer is taken on the first row only and reused for every later row. The
                // question names only the first row's user, even when rows of other users follow.
                bool boolCheckAll = false;
                for (int i = 0; i < dtCheckAndRepairReconciledAppUserIDNegativeMinusOneDay.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        string strText = AppSetting.resourceManager.GetString("CAppFunctions_MB_Text2_RepairReconciledUserIDNegativeMinusOneDay");
                        // When AppSetting.shortReseller is 1, the product name in the resource
                        // text is replaced with the reseller's name.
                        if (AppSetting.shortReseller == 1)
                            strText = strText.Replace ("EvvaFen", "Talrito Avstemming");

                        // The message joins Text1, the user's name and Text2. The stored UserID is
                        // negative, so it is negated back before the name lookup.
                        if (!boolCheckAll && MessageBox.Show(AppSetting.resourceManager.GetString("CAppFunctions_MB_Text1_RepairReconciledUserIDNegativeMinusOneDay") + GetUserNameMinusOne(Convert.ToInt32(dtCheckAndRepairReconciledAppUserIDNegativeMinusOneDay.Rows[i]["UserID"]) * -1) + strText, AppSetting.resourceManager.GetString("CAppFunctions_MB_Header_RepairReconciledUserIDNegativeMinusOneDay"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            boolCheckAll = true;
                        }
                    }

                        if (boolCheckAll == true)
                        {
                            // Both statements run in one batch with the same @ReconID. The
                            // transactions are freed before the ReconTrans row they point to is
                            // removed.
                            string cmdText = "UPDATE dbo.Transactions set ReconID = NULL where ReconID = @ReconID\r\n" +
                                "DELETE FROM dbo.ReconTrans WHERE ReconTrans.ReconID = @ReconID";

                            SqlCommand cmdG = new SqlCommand(cmdText, myConn);
                            cmdG.CommandTimeout = 3600;
                            cmdG.Parameters.AddWithValue("@ReconID", Convert.ToInt64(dtCheckAndRepairReconciledAppUserIDNegativeMinusOneDay.Rows[i]["ReconID"]));
                            cmdG.ExecuteNonQuery();
                        }
                }

                myConn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckAndRepairReconciledAppUserIDNegativeMinusOneDay2", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Finishes or rolls back history moves whose ReconTransHistoryOp row is still Active. It
        /// acts on the current user's operations, and on other users' operations whose Date is more
        /// than 24 hours old. Status 1 means the copy may be partial while the originals are
        /// untouched, so the copied rows and the operation row are deleted. Status 2 means the
        /// originals are already marked, so the move is completed and the row is set to Status 3.
        /// Other statuses, and other users' newer operations, are left as they are.
        /// </summary>
        public static void CheckAndRepairMoveToHistory()
        {
            DataTable dtCheckAndRepairMoveToHistoryOp = new DataTable();

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdCheckAndRepairMoveToHistoryOp = myConn.CreateCommand();
                cmdCheckAndRepairMoveToHistoryOp.CommandTimeout = 3600;
                cmdCheckAndRepairMoveToHistoryOp.CommandText =
                                                    "SELECT \r\n" +
                                                    "  ReconTransHistoryOp.Active AS 'Active',\r\n" +
                                                    "  ReconTransHistoryOp.[Date] AS 'Date',\r\n" +
                                                    "  ReconTransHistoryOp.ReconDate AS 'ReconDate',\r\n" +
                                                    "  ReconTransHistoryOp.ReconGroupID AS 'ReconGroupID',\r\n" +
                                                    "  ReconTransHistoryOp.ReconHistoryID AS 'ReconHistoryID',\r\n" +
                                                    "  ReconTransHistoryOp.Status AS 'Status',\r\n" +
                                                    "  ReconTransHistoryOp.UserID AS 'UserID'\r\n" +
                                                    "FROM dbo.ReconTransHistoryOp\r\n" +
                                                    "WHERE\r\n" +
                                                    "  ReconTransHistoryOp.Active = 1";

                cmdCheckAndRepairMoveToHistoryOp.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdCheckAndRepairMoveToHistoryOp);
                da.Fill(dtCheckAndRepairMoveToHistoryOp);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckAndRepairMoveToHistory1", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                for (int i = 0; i < dtCheckAndRepairMoveToHistoryOp.Rows.Count; i++)
                {
                    // Operations started by this same user are handled without any age check.
                    if (Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["UserID"]) == AppSetting.intUserID)
                    {
                        if (Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["Status"]) == 1)
                        {
                            // This rolls back a move that did not reach the marking step. It
                            // deletes the history rows and the operation row, then clears OpUserID
                            // on every transaction marked by this user, not only on this
                            // operation's rows.
                            string cmdText = "DELETE FROM dbo.ReconTransHistory WHERE ReconTransHistory.ReconHistoryID = @ReconHistoryID\r\n" +
                                            "DELETE FROM dbo.ReconTransHistoryOp WHERE ReconTransHistoryOp.ReconHistoryID = @ReconHistoryID\r\n" +
                                            "UPDATE Transactions SET OpUserID = NULL WHERE OpUserID = @OpUserID";

                            SqlCommand cmdG = new SqlCommand(cmdText, myConn);
                            cmdG.CommandTimeout = 3600;
                            cmdG.Parameters.AddWithValue("@ReconHistoryID", Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["ReconHistoryID"]));
                            cmdG.Parameters.AddWithValue("@OpUserID", AppSetting.intUserID);

                            cmdG.ExecuteNonQuery();
                        }

                        if (Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["Status"]) == 2)
                        {
                            // This completes a move whose originals are already marked with
                            // OpUserID. ReconTrans rows are deleted through the marked
                            // transactions' ReconIDs before the transactions are deleted, because
                            // the join needs the transactions to find them. The operation row is
                            // then closed with Active = 0 and Status = 3.
                            string cmdText = "DELETE ReconTrans FROM ReconTrans INNER JOIN\r\n" +
"(\r\n" +
"SELECT \r\n" +
"  Transactions.ReconID AS 'ReconID'\r\n" +
"FROM dbo.Transactions\r\n" +
"WHERE\r\n" +
"  Transactions.OpUserID = @OpUserID\r\n" +
") a ON ReconTrans.ReconID = a.ReconID\r\n" +
"DELETE FROM Transactions WHERE Transactions.OpUserID = @OpUserID\r\n" +
"UPDATE dbo.ReconTransHistoryOp SET Active = 0, Status = 3 where ReconHistoryID IN (@ReconHistoryID)";

                            SqlCommand cmdG = new SqlCommand(cmdText, myConn);
                            cmdG.CommandTimeout = 3600;
                            cmdG.Parameters.AddWithValue("@ReconHistoryID", Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["ReconHistoryID"]));
                            cmdG.Parameters.AddWithValue("@OpUserID", AppSetting.intUserID);

                            cmdG.ExecuteNonQuery();
                        }
                    }

                    // The two UserID tests exclude each other, so each operation row gets at most
                    // one repair.
                    if (Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["UserID"]) != AppSetting.intUserID)
                    {
                        DateTime dt = Convert.ToDateTime(dtCheckAndRepairMoveToHistoryOp.Rows[i]["Date"]);
                        // Hours since the operation's Date. Example: an operation dated 30 hours
                        // ago gives 30, which is above 24, so it is repaired. One dated 20 hours
                        // ago is skipped.
                        double l = ((TimeSpan)(DateTime.Now - dt)).TotalHours;

                        if (l > 24)
                        {
                            if (Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["Status"]) == 1)
                            {
                                string cmdText = "DELETE FROM dbo.ReconTransHistory WHERE ReconTransHistory.ReconHistoryID = @ReconHistoryID\r\n" +
                                                "DELETE FROM dbo.ReconTransHistoryOp WHERE ReconTransHistoryOp.ReconHistoryID = @ReconHistoryID\r\n" +
                                                "UPDATE Transactions SET OpUserID = NULL WHERE OpUserID = @OpUserID";

                                SqlCommand cmdG = new SqlCommand(cmdText, myConn);
                                cmdG.CommandTimeout = 3600;
                                cmdG.Parameters.AddWithValue("@ReconHistoryID", Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["ReconHistoryID"]));
                                cmdG.Parameters.AddWithValue("@OpUserID", Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["UserID"]));

                                cmdG.ExecuteNonQuery();
                            }

                            if (Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["Status"]) == 2)
                            {
                                string cmdText = "DELETE ReconTrans FROM ReconTrans INNER JOIN\r\n" +
    "(\r\n" +
    "SELECT \r\n" +
    "  Transactions.ReconID AS 'ReconID'\r\n" +
    "FROM dbo.Transactions\r\n" +
    "WHERE\r\n" +
    "  Transactions.OpUserID = @OpUserID\r\n" +
    ") a ON ReconTrans.ReconID = a.ReconID\r\n" +
    "DELETE FROM Transactions WHERE Transactions.OpUserID = @OpUserID\r\n" +
    "UPDATE dbo.ReconTransHistoryOp SET Active = 0, Status = 3 where ReconHistoryID IN (@ReconHistoryID)";

                                SqlCommand cmdG = new SqlCommand(cmdText, myConn);
                                cmdG.CommandTimeout = 3600;
                                cmdG.Parameters.AddWithValue("@ReconHistoryID", Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["ReconHistoryID"]));
                                cmdG.Parameters.AddWithValue("@OpUserID", Convert.ToInt32(dtCheckAndRepairMoveToHistoryOp.Rows[i]["UserID"]));

                                cmdG.ExecuteNonQuery();
                            }
                        }
                    }
                }

                myConn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckAndRepairMoveToHistory2", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the active rows of the Operation table. Rows of the current user, and rows of
        /// other users whose Date is at least 2 hours away from now, are undone. Their OpUserID
        /// transactions are deleted, ReconTransHistory.OpUserID is reset to 0, and their Operation
        /// rows become inactive with OperationType 2. The method returns true when at least one
        /// other user's operation was too recent and was left untouched. It returns false
        /// otherwise, including after an error.
        /// </summary>
        public static bool CheckRepairUndoReconcileHistory()
        {
            DataTable dtCheckRepairUndoReconcileHistory = new DataTable();

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdCheckRepairUndoReconcileHistory = myConn.CreateCommand();
                cmdCheckRepairUndoReconcileHistory.CommandTimeout = 3600;
                cmdCheckRepairUndoReconcileHistory.CommandText = "SELECT * FROM Operation WHERE Active = 'True'";

                cmdCheckRepairUndoReconcileHistory.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdCheckRepairUndoReconcileHistory);
                da.Fill(dtCheckRepairUndoReconcileHistory);
                da.Dispose();

                bool boolUnable = false;
                for (int i = 0; i < dtCheckRepairUndoReconcileHistory.Rows.Count; i++)
                {
                    if (Convert.ToInt32(dtCheckRepairUndoReconcileHistory.Rows[i]["UserID"]) == AppSetting.intUserID)
                    {
                        // Every active row of this user runs the same batch. Its last statement
                        // deactivates all of them, so later rows of the same user only repeat work
                        // that is already done.
                        string cmdText = "DELETE FROM Transactions WHERE OpUserID = @OpUserID\r\n" +
                            "UPDATE ReconTransHistory SET OpUserID = 0 WHERE OpUserID = @OpUserID\r\n" +
                            "UPDATE Operation SET Active = 'False', OperationType = 2 WHERE Active = 'True' AND UserID = @OpUserID";

                        SqlCommand cmdG = new SqlCommand(cmdText, myConn);
                        cmdG.CommandTimeout = 3600;
                        cmdG.Parameters.AddWithValue("@OpUserID", AppSetting.intUserID);
                        cmdG.ExecuteNonQuery();
                    }

                    if (Convert.ToInt32(dtCheckRepairUndoReconcileHistory.Rows[i]["UserID"]) != AppSetting.intUserID)
                    {
                        // This takes the distance in whole hours in either direction. The
                        // difference is truncated toward zero, and the sign is dropped by removing
                        // "-" from its text. Example: a Date 3.7 hours ago gives -3, then 3, which
                        // is more than 1, so it is undone. A Date 1.9 hours ago gives -1, then 1,
                        // so it counts as still in use.
                        int intDateDiff = (int)((TimeSpan)(Convert.ToDateTime(dtCheckRepairUndoReconcileHistory.Rows[i]["Date"]) - DateTime.Now)).TotalHours;
                        intDateDiff = Convert.ToInt32((intDateDiff.ToString().Replace("-", "")));

                        int intUserID = Convert.ToInt32(dtCheckRepairUndoReconcileHistory.Rows[i]["UserID"]);
                        if (intDateDiff > 1)
                        {
                            string cmdText = "DELETE FROM Transactions WHERE OpUserID = @OpUserID\r\n" +
                            "UPDATE ReconTransHistory SET OpUserID = 0 WHERE OpUserID = @OpUserID\r\n" +
                            "UPDATE Operation SET Active = 'False', OperationType = 2 WHERE Active = 'True' AND UserID = @OpUserID";

                            SqlCommand cmdG = new SqlCommand(cmdText, myConn);
                            cmdG.CommandTimeout = 3600;
                            cmdG.Parameters.AddWithValue("@OpUserID", intUserID);
                            cmdG.ExecuteNonQuery();
                        }
                        else
                        {
                            boolUnable = true;
                        }


                    }
                }

                // All rows are processed first. Only then does the flag make the method return
                // true, closing the connection on that path as well.
                if (boolUnable)
                {
                    myConn.Close();
                    return boolUnable;
                }

                myConn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckRepairUndoReconcileHistory", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Clears ReconGroups.AutoReconciliationActive wherever it holds the current user's ID, so
        /// groups this user had marked are free again. Errors are shown in a message box titled
        /// with a different method name, then ignored.
        /// </summary>
        public static void CheckAndRepairAutoReconciliationActiveUserID()
        {
            CLoginHandler.CheckUserLogInDate();

            string cmdText = "UPDATE dbo.ReconGroups SET AutoReconciliationActive = NULL WHERE AutoReconciliationActive = @UserID";

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand myCommand = new SqlCommand(cmdText, myConn);
                myCommand.CommandTimeout = 3600;
                myCommand.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
                myConn.Open();

                myCommand.ExecuteNonQuery();
                myConn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckAndRepairActiveReconUserID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the name of the user with the given ID, or an empty string when the name is
        /// NULL. An ID with no user leaves the table empty, so Rows[0] throws inside the try. That
        /// leads to a message box and an empty string.
        /// </summary>
        public static string GetUserNameMinusOne(int intUserID)
        {
            DataTable dt = new DataTable();

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdGetUserNameMinusOne = myConn.CreateCommand();
                cmdGetUserNameMinusOne.CommandText = "SELECT \r\n" +
                                                            "  Users.UserName AS 'UserName'\r\n" +
                                                            "FROM dbo.Users\r\n" +
                                                            "WHERE\r\n" +
                                                            "  Users.UserID = @UserID";

                cmdGetUserNameMinusOne.CommandType = CommandType.Text;
                cmdGetUserNameMinusOne.Parameters.AddWithValue("@UserID", intUserID);
                SqlDataAdapter da = new SqlDataAdapter(cmdGetUserNameMinusOne);
                da.Fill(dt);
                myConn.Close();
                da.Dispose();

                if (dt.Rows[0]["UserName"] != DBNull.Value)
                    return dt.Rows[0]["UserName"].ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetUserNameMinusOne", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return "";
        }

 



        /// <summary>
        /// Takes a value typed into a number box when the box is left, as .NET does; Mono takes it only
        /// on Enter or the spin buttons, so a value left with Tab never reached ValueChanged.
        /// </summary>
        public static void TakeTypedValueOnLeave(params NumericUpDown[] boxes)
        {
            foreach (NumericUpDown box in boxes)
            {
                box.Leave += (sender, e) =>
                {
                    // Text that does not parse is ignored, and Value keeps its old number. A
                    // parsed number is clamped into [Minimum, Maximum]. Example: with Minimum 0
                    // and Maximum 100, a typed 250 becomes 100.
                    if (decimal.TryParse(box.Text, out decimal typed))
                        box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, typed));
                };
            }
        }

        /// <summary>
        /// Draws a text cell holding '&' as it is; Mono's drawing of grid cells takes '&' as a mnemonic marker.
        /// </summary>
        private static void DrawCellTextAsIs(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            // All other cells are left to the default painting: cells already handled, header
            // cells where an index is -1, values that are not strings, text without '&', and cells
            // that are not text boxes.
            if (e.Handled || e.RowIndex < 0 || e.ColumnIndex < 0 || !(e.FormattedValue is string text) || text.IndexOf('&') < 0
                || !(dgv[e.ColumnIndex, e.RowIndex] is DataGridViewTextBoxCell))
                return;
            // Paints the background, border and selection of the cell, but not its text, which is
            // drawn next.
            e.Paint(e.CellBounds, e.PaintParts & ~DataGridViewPaintParts.ContentForeground);
            // Alignment names end in Left, Center or Right, such as MiddleRight, and that suffix
            // picks the horizontal flag. The text is always centered vertically.
            string align = e.CellStyle.Alignment.ToString();
            // NoPrefix makes TextRenderer draw '&' as a literal character. EndEllipsis cuts text
            // that is too long with "...".
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                | (align.EndsWith("Right") ? TextFormatFlags.Right : align.EndsWith("Center") ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            // The text is inset 2 pixels from each side edge. The cell's font is used, or the
            // grid's font when the cell has none, with the selection color for selected cells.
            TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font ?? dgv.Font, System.Drawing.Rectangle.Inflate(e.CellBounds, -2, 0),
                selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, flags);
            // Marks the cell as painted so the grid does not draw the text again, with '&' hidden,
            // on top.
            e.Handled = true;
        }

        /// <summary>
        /// Applies the shared grid look: the '&amp;'-safe cell painter, header colors from
        /// AppSetting.colorAppColor1 with white bold text, and user-resizable headers 23 pixels
        /// high. When boolDefaultFontSize is false, fonts and column widths come from
        /// DataGridViewFontSize. When it is true, the grid uses AppSetting.fontStandard. Each call
        /// adds the CellPainting handler once more.
        /// </summary>
        public static void DataGridViewStandard(DataGridView dgv, bool boolDefaultFontSize)
        {
            dgv.CellPainting += DrawCellTextAsIs;
            // Visual styles are turned off because the header BackColor settings below do not show
            // while visual styles are in use.
            dgv.EnableHeadersVisualStyles = false;
            dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            dgv.ColumnHeadersHeight = 23;


            dgv.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dgv.ColumnHeadersDefaultCellStyle.BackColor = AppSetting.colorAppColor1;
            dgv.ColumnHeadersDefaultCellStyle.SelectionBackColor = AppSetting.colorAppColor1;
            dgv.RowHeadersDefaultCellStyle.BackColor = AppSetting.colorAppColor1;
            dgv.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
            dgv.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold);
            if (!boolDefaultFontSize)
            {
                DataGridViewFontSize(dgv);
                return;
            }
            dgv.DefaultCellStyle.Font = AppSetting.fontStandard;
            dgv.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(AppSetting.fontStandard, System.Drawing.FontStyle.Bold);
        }

        /// <summary>
        /// Sets the cell and header fonts to AppSetting.intFontSizeDataGridView, then sizes the
        /// known columns to match. Date1 and Date2 get 100 pixels at sizes 10 and 11, 90 pixels at
        /// sizes 8 and 9, and 88 pixels otherwise. Period is 20 pixels narrower. Example: at size
        /// 10, Date1 and Date2 are 100 and Period is 80. Flag and RSelect are always 25. Columns
        /// the grid lacks are skipped.
        /// </summary>
        public static void DataGridViewFontSize(DataGridView dgv)
        {
            dgv.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", AppSetting.intFontSizeDataGridView);
            dgv.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", AppSetting.intFontSizeDataGridView, System.Drawing.FontStyle.Bold);

            int intWidth = 88;
            if (AppSetting.intFontSizeDataGridView == 11)
            {
                intWidth = 100;
            }
            if (AppSetting.intFontSizeDataGridView == 10)
            {
                intWidth = 100;
            }
            if (AppSetting.intFontSizeDataGridView == 9)
            {
                intWidth = 90;
            }
            if (AppSetting.intFontSizeDataGridView == 8)
            {
                intWidth = 90;
            }


            if (dgv.Columns.Contains ("Period"))
            {
                dgv.Columns["Period"].Width = intWidth - 20;
            }

            if (dgv.Columns.Contains("Date1"))
            {
                dgv.Columns["Date1"].Width = intWidth;
            }

            if (dgv.Columns.Contains("Date2"))
            {
                dgv.Columns["Date2"].Width = intWidth;
            }
            if (dgv.Columns.Contains("Flag"))
            {
                dgv.Columns["Flag"].Width = 25;
            }
            if (dgv.Columns.Contains("RSelect"))
            {
                dgv.Columns["RSelect"].Width = 25;
            }
        }


        /// <summary>
        /// Checks whether the group's ExportToAccountID points at an account that exists. When the
        /// joined Account is NULL, because the ID is unset, refers to a missing account, or the
        /// account's name is NULL, ExportToAccountID is set to NULL and the method returns false. A
        /// missing group, or a read error, makes Rows[0] throw in the second try, which also
        /// returns false.
        /// </summary>
        public static bool CheckExportToAccountIDIsEnable(int intReconGroupID)
        {
            bool boolEnable = true;

            DataTable dt = new DataTable();
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdCheckExportToAccountIDIsEnable = myConn.CreateCommand();
                cmdCheckExportToAccountIDIsEnable.CommandTimeout = 3600;
                cmdCheckExportToAccountIDIsEnable.CommandText =
                    "SELECT \r\n" +
                    "  ReconGroups.ExportToAccountID AS 'ExportToAccountID',\r\n" +
                    "  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n" +
                    "  Accounts.Account AS 'Account'\r\n" +
                    "FROM dbo.Accounts RIGHT OUTER JOIN\r\n" +
                    "  dbo.ReconGroups ON Accounts.AccountID = ReconGroups.ExportToAccountID\r\n" +
                    "WHERE\r\n" +
                    "  ReconGroups.ReconGroupID = @ReconGroupID";

                cmdCheckExportToAccountIDIsEnable.CommandType = CommandType.Text;
                cmdCheckExportToAccountIDIsEnable.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                SqlDataAdapter da = new SqlDataAdapter(cmdCheckExportToAccountIDIsEnable);
                da.Fill(dt);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckExportToAccountIDIsEnable1", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                // The RIGHT OUTER JOIN keeps the group row even when no account matches, so a NULL
                // Account stands for every unmatched case.
                if (dt.Rows[0]["Account"] == DBNull.Value)
                {
                    string updateText = "UPDATE dbo.ReconGroups set ExportToAccountID = @ExportToAccountID where ReconGroupID = @ReconGroupID";

                    try
                    {
                        CLoginHandler.CheckUserLogInDate();
                        var myConn = new SqlConnection(AppSetting.strConnectionString);
                        var myCommand = new SqlCommand(updateText, myConn);
                        myCommand.CommandTimeout = 3600;
                        myCommand.Parameters.AddWithValue("@ExportToAccountID", DBNull.Value);
                        myCommand.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                        myConn.Open();
                        myCommand.ExecuteNonQuery();
                        myConn.Close();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error CheckExportToAccountIDIsEnable2", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (dt.Rows[0]["ExportToAccountID"] == DBNull.Value)
                {
                    boolEnable = false;
                }
            }
            catch
            {
                return false;
            }
            return boolEnable;
        }

        /// <summary>
        /// Returns true when at least one account belongs to the group. COUNT always yields one
        /// row, and the RIGHT OUTER JOIN with the filter gives 0 both for a group without accounts
        /// and for an unknown group ID.
        /// </summary>
        public static bool CheckIfAnyAccountsOnReconGroup(int intReconGroupID)
        {
            bool boolIfAny = false;

            DataTable dt = new DataTable();
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdIfAnyAccountsOnReconGroup = myConn.CreateCommand();
                cmdIfAnyAccountsOnReconGroup.CommandTimeout = 3600;
                cmdIfAnyAccountsOnReconGroup.CommandText =
                    "SELECT \r\n" +
                    "  COUNT(Accounts.AccountID) AS 'AccountIDCount'\r\n" +
                    "FROM dbo.Accounts RIGHT OUTER JOIN\r\n" +
                    "  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID\r\n" +
                    "WHERE\r\n" +
                    "  ReconGroups.ReconGroupID = @ReconGroupID";


                cmdIfAnyAccountsOnReconGroup.CommandType = CommandType.Text;
                cmdIfAnyAccountsOnReconGroup.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                SqlDataAdapter da = new SqlDataAdapter(cmdIfAnyAccountsOnReconGroup);
                da.Fill(dt);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckIfAnyAccountsOnReconGroup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (Convert.ToInt32(dt.Rows[0]["AccountIDCount"]) > 0)
            {
                return true;
            }

            return boolIfAny;
        }



        /// <summary>
        /// Keeps the number of reconciled transactions in a group under
        /// GeneralSettings.HistoryRGTransLimit. Counts per reconcile day are added up from the
        /// newest day back. On the first day where the running total goes above the limit,
        /// everything reconciled up to and including that day is moved to history. Example: with a
        /// limit of 1000 and newest-first counts 600, 500 and 300, the total reaches 1100 on the
        /// second day. That day and all older ones are moved, and the newest 600 stay. A limit of
        /// -1 means the read failed and nothing is done.
        /// </summary>
        public static void CheckMaxReconciledOnReconGroup(int reconGroupID)
        {
            int maxReconciledOnReconGroup = GetHistoryRGTransLimit();
            if (maxReconciledOnReconGroup == -1)
                return;
            DataTable dt = new DataTable();
            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdCheckReconciledOnReconGroup = myConn.CreateCommand();
                cmdCheckReconciledOnReconGroup.CommandTimeout = 3600;

                // CONVERT style 120 gives 'yyyy-mm-dd hh:mi:ss', and the first 10 characters are
                // the date. That text groups rows per day and sorts in date order when ordered as
                // a string.
                cmdCheckReconciledOnReconGroup.CommandText = "SELECT \r\n" +
                                                                "  SUBSTRING(REPLACE(CONVERT(VARCHAR, ReconTrans.ReconDate, 120), '/', '-'), 1, 10) AS 'ReconDate',\r\n" +
                                                                "  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n" +
                                                                "  COUNT(Transactions.TransID) AS 'ReconciledCount'\r\n" +
                                                                "FROM dbo.ReconGroups INNER JOIN \r\n" +
                                                                "  dbo.Accounts ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN \r\n" +
                                                                "  dbo.Transactions ON Accounts.AccountID = Transactions.AccountID INNER JOIN\r\n" +
                                                                "  dbo.ReconTrans ON ReconTrans.ReconID = Transactions.ReconID\r\n" +
                                                                "WHERE\r\n" +
                                                                "  ReconGroups.ReconGroupID = @ReconGroupID AND Transactions.ReconID IS NOT NULL\r\n" +
                                                                "GROUP BY SUBSTRING(REPLACE(CONVERT(VARCHAR, ReconTrans.ReconDate, 120), '/', '-'), 1, 10), ReconGroups.ReconGroupID\r\n" +
                                                                "ORDER BY SUBSTRING(REPLACE(CONVERT(VARCHAR, ReconTrans.ReconDate, 120), '/', '-'), 1, 10) DESC";

                cmdCheckReconciledOnReconGroup.CommandType = CommandType.Text;
                cmdCheckReconciledOnReconGroup.Parameters.AddWithValue("@ReconGroupID", reconGroupID);

                SqlDataAdapter da = new SqlDataAdapter(cmdCheckReconciledOnReconGroup);
                da.Fill(dt);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                // Unlike most readers here, a failure is rethrown to the caller instead of being
                // shown in a message box.
                throw new Exception("CheckMaxReconciledOnReconGroup: " + ex.Message);
            }

            int intTotalCount = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                intTotalCount = intTotalCount + Convert.ToInt32(dt.Rows[i]["ReconciledCount"]);
                if (intTotalCount > maxReconciledOnReconGroup)
                {
                    boolMovingTransToHistory = true;
                    // Pending window messages are processed before the long move begins.
                    Application.DoEvents();
                    // The 'yyyy-mm-dd' text is parsed back to a date at midnight.
                    // MoveToHistoryTrans adds a day to it so the whole day is included.
                    MoveToHistoryTrans(reconGroupID, Convert.ToDateTime(dt.Rows[i]["ReconDate"].ToString()));
                    boolMovingTransToHistory = false;
                    break;
                }
            }
        }

        #region CheckTransLimit

        /// <summary>
        /// Returns true when the total transaction count is at or above HistoryTransLimit, no
        /// history move is active, and at least one reconciled transaction has a ReconDate on or
        /// before today minus HistoryDaysLimit days. Example: with a limit of 500000, a count of
        /// 620000 and 365 days, reconciliations from a year ago or earlier are counted. Any such
        /// row makes the result true. intMovableTransCount keeps that count for the caller.
        /// </summary>
        public static bool CheckTransLimit()
        {
            ReadTransLimitAndCount();
            intMovableTransCount = 0;

            if (intTransCount >= intHistoryTransLimit)
            {
                DateTime dt2 = DateTime.Today;
                DateTime dt = dt2.AddDays(-(intHistoryDaysLimit));

                DataTable dtC = new DataTable();
                try
                {
                    CLoginHandler.CheckUserLogInDate();

                    SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                    myConn.Open();

                    SqlCommand cmdGetCountTransOp = myConn.CreateCommand();
                    cmdGetCountTransOp.CommandTimeout = 3600;
                    cmdGetCountTransOp.CommandText = "SELECT \r\n" +
                                                        "  ReconTransHistoryOp.Active AS 'Active'\r\n" +
                                                        "FROM dbo.ReconTransHistoryOp\r\n" +
                                                        "WHERE\r\n" +
                                                        "  ReconTransHistoryOp.Active = 1";

                    cmdGetCountTransOp.CommandType = CommandType.Text;

                    SqlDataAdapter da1 = new SqlDataAdapter(cmdGetCountTransOp);
                    da1.Fill(dtC);
                    da1.Dispose();

                    // Any active ReconTransHistoryOp row means a move is unfinished, so no new one
                    // is suggested until it has been completed or repaired.
                    if (dtC.Rows.Count > 0)
                    {
                        myConn.Close();
                        return false;
                    }


                    SqlCommand cmdGetCountTrans = myConn.CreateCommand();
                    cmdGetCountTrans.CommandTimeout = 3600;
                    cmdGetCountTrans.CommandText = "SELECT \r\n" +
                                                        "  COUNT(Transactions.TransID) AS 'TransCount'\r\n" +
                                                        "FROM dbo.Transactions INNER JOIN \r\n" +
                                                        "  dbo.ReconTrans ON Transactions.ReconID = ReconTrans.ReconID\r\n" +
                                                        "WHERE\r\n" +
                                                        "  ReconTrans.ReconDate <= @Date1 AND \r\n" +
                                                        "  Transactions.ReconID IS NOT NULL";

                    cmdGetCountTrans.CommandType = CommandType.Text;
                    cmdGetCountTrans.Parameters.AddWithValue("@Date1", dt);

                    // Only the first row is read. The COUNT query returns exactly one row.
                    SqlDataReader reader = cmdGetCountTrans.ExecuteReader();
                    while (reader.Read())
                    {
                        intMovableTransCount = Convert.ToInt32(reader["TransCount"]);
                        break;
                    }
                    reader.Close();

                    if (intMovableTransCount > 0)
                    {
                        return true;
                    }

                    myConn.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error CheckTransLimit", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region ReadTransLimitAndCount

        /// <summary>
        /// Resets the count and two limits to -1, then reads the Transactions row count and the
        /// first GeneralSettings row on one connection. Each reader is closed before the next
        /// command runs, because a connection without MARS allows only one open reader. On failure,
        /// only intTransCount and intHistoryTransLimit are set back to -1.
        /// </summary>
        public static void ReadTransLimitAndCount()
        {
            intTransCount = -1;
            intHistoryTransLimit = -1;
            intHistoryDaysLimit = -1;

            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand cmdCount = new SqlCommand("SELECT \r\n" +
                                                        "  COUNT(Transactions.TransID) AS 'TransCount'\r\n" +
                                                        "FROM dbo.Transactions"
                                                        , myConn);
                cmdCount.CommandTimeout = 3600;
                myConn.Open();

                SqlDataReader reader = cmdCount.ExecuteReader();
                while (reader.Read())
                {
                    intTransCount = Convert.ToInt32(reader["TransCount"]);
                    break;
                }
                reader.Close();

                // With several GeneralSettings rows, only the first one returned is used, because
                // of the break in the loop below.
                SqlCommand cmdRead = new SqlCommand("SELECT \r\n" +
                                                        "  GeneralSettings.HistoryTransLimit AS 'HistoryTransLimit',\r\n" +
                                                        "  GeneralSettings.HistoryDaysLimit AS 'HistoryDaysLimit',\r\n" +
                                                        "  GeneralSettings.HistoryRGTransLimit AS 'HistoryRGTransLimit'\r\n" +
                                                        "FROM dbo.GeneralSettings\r\n"
                                                        , myConn);
                cmdRead.CommandTimeout = 3600;

                reader = cmdRead.ExecuteReader();
                while (reader.Read())
                {
                    intHistoryTransLimit = Convert.ToInt32(reader["HistoryTransLimit"]);
                    intHistoryDaysLimit = Convert.ToInt32(reader["HistoryDaysLimit"]);
                    intHistoryRGTransLimit = Convert.ToInt32(reader["HistoryRGTransLimit"]);
                    break;
                }
                reader.Close();
                myConn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error ReadTransLimitAndCount", MessageBoxButtons.OK, MessageBoxIcon.Error);
                intTransCount = -1;
                intHistoryTransLimit = -1;
            }
        }
        #endregion

        #region MoveToHistoryTrans

        /// <summary>
        /// Moves a group's reconciled transactions into ReconTransHistory in two steps. The
        /// reconciliations have Transactions.ReconDate before the day after dateReconDateTo. First
        /// an operation row with Status 1 is created. The matching rows are then streamed into
        /// ReconTransHistory by SqlBulkCopy, stamped with the new ReconHistoryID and with OpUserID
        /// set to the current user. Then one batch marks the originals, sets Status 2, deletes the
        /// originals and their ReconTrans rows, and closes the operation with Status 3.
        /// CheckAndRepairMoveToHistory uses Status to undo or finish a move that stopped part way.
        /// </summary>
        public static void MoveToHistoryTrans(int intReconGroupID, DateTime dateReconDateTo)
        {
            CLoginHandler.CheckUserLogInDate();

            int intReconHistoryID = CreateReconHistoryID(intReconGroupID, dateReconDateTo);
            // A failed insert has already shown a message box, and no rows are touched.
            if (intReconHistoryID == -1)
                return;

            string connectionString = AppSetting.strConnectionString;


            using (SqlConnection sourceConnection = new SqlConnection(connectionString))
            {
                sourceConnection.Open();
                // Selects the columns of ReconTransHistory from Transactions, with ReconUserID
                // given the alias UserID. ReconHistoryID and OpUserID come from parameters, so
                // every copied row carries this move's ID and the current user's ID. The WHERE
                // condition on ReconGroupID drops the unmatched rows of the full outer joins, so
                // they act as inner joins.
                string query =
"SELECT \r\n" +
  "Transactions.UpdateID AS 'UpdateID',\r\n" +
"--  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n" +
  "Transactions.AccountID AS 'AccountID',\r\n" +
  "@ReconHistoryID AS 'ReconHistoryID',\r\n" +
  "Transactions.ReconID AS 'ReconID',\r\n" +
  "Transactions.ReconDate AS 'ReconDate',\r\n" +
  "Transactions.ReconRuleID AS 'ReconRuleID',\r\n" +
  "Transactions.ReconUserID AS 'UserID',\r\n" +
  "Transactions.Date1 AS 'Date1',\r\n" +
  "Transactions.Date2 AS 'Date2',\r\n" +
  "Transactions.Period AS 'Period',\r\n" +
  "Transactions.RefType AS 'RefType',\r\n" +
  "Transactions.[Ref] AS 'Ref',\r\n" +
  "Transactions.Amount AS 'Amount',\r\n" +
  "Transactions.SAmount AS 'SAmount',\r\n" +
  "Transactions.Text AS 'Text',\r\n" +
  "Transactions.Notes AS 'Notes',\r\n" +
  "Transactions.Extra1 AS 'Extra1',\r\n" +
  "Transactions.Extra2 AS 'Extra2',\r\n" +
  "Transactions.Extra3 AS 'Extra3',\r\n" +
  "Transactions.Extra4 AS 'Extra4',\r\n" +
  "Transactions.Extra5 AS 'Extra5',\r\n" +
  "Transactions.Extra6 AS 'Extra6',\r\n" +
  "Transactions.Extra7 AS 'Extra7',\r\n" +
  "Transactions.Extra8 AS 'Extra8',\r\n" +
  "Transactions.Extra9 AS 'Extra9',\r\n" +
  "Transactions.Extra10 AS 'Extra10',\r\n" +
  "Transactions.Extra11 AS 'Extra11',\r\n" +
  "Transactions.Extra12 AS 'Extra12',\r\n" +
  "Transactions.Extra13 AS 'Extra13',\r\n" +
  "Transactions.Extra14 AS 'Extra14',\r\n" +
  "Transactions.Extra15 AS 'Extra15',\r\n" +
  "Transactions.Extra16 AS 'Extra16',\r\n" +
  "Transactions.Extra17 AS 'Extra17',\r\n" +
  "Transactions.Extra18 AS 'Extra18',\r\n" +
  "Transactions.Extra19 AS 'Extra19',\r\n" +
  "Transactions.Extra20 AS 'Extra20',\r\n" +
  "Transactions.Extra21 AS 'Extra21',\r\n" +
  "Transactions.Extra22 AS 'Extra22',\r\n" +
  "Transactions.Extra23 AS 'Extra23',\r\n" +
  "Transactions.Extra24 AS 'Extra24',\r\n" +
  "Transactions.Extra25 AS 'Extra25',\r\n" +
  "Transactions.Extra26 AS 'Extra26',\r\n" +
  "Transactions.Extra27 AS 'Extra27',\r\n" +
  "Transactions.Extra28 AS 'Extra28',\r\n" +
  "Transactions.Extra29 AS 'Extra29',\r\n" +
  "Transactions.Extra30 AS 'Extra30',\r\n" +
  "Transactions.Amount2 AS 'Amount2',\r\n" +
  "Transactions.SAmount2 AS 'SAmount2',\r\n" +
  "Transactions.Flag AS 'Flag',\r\n" +
  "Transactions.DevID AS 'DevID',\r\n" +
"@OpUserID AS OpUserID\r\n" +
"FROM dbo.Accounts FULL OUTER JOIN\r\n" +
  "dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID FULL OUTER JOIN\r\n" +
  "dbo.Transactions ON Accounts.AccountID = Transactions.AccountID --FULL OUTER JOIN\r\n" +
"--  dbo.TransactionsExtra ON Transactions.TransID = TransactionsExtra.TransID --FULL OUTER JOIN\r\n" +
"  --dbo.ReconTrans ON Transactions.ReconID = ReconTrans.ReconID\r\n" +
"WHERE\r\n" +
  "Transactions.ReconID IS NOT NULL AND \r\n" +
  "Transactions.ReconDate < @ReconDate AND \r\n" +
  "ReconGroups.ReconGroupID = @ReconGroupID";

                SqlCommand command = new SqlCommand(query, sourceConnection);
                command.CommandTimeout = 3600;
                command.Parameters.AddWithValue("@ReconHistoryID", intReconHistoryID);
                command.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                // Adding one day includes the whole last day. Example: a date at midnight of day D
                // selects ReconDate < midnight of D+1, which covers all of day D.
                command.Parameters.AddWithValue("@ReconDate", dateReconDateTo.AddDays(1));
                command.Parameters.AddWithValue("@UndoReconcile", 0);
                command.Parameters.AddWithValue("@OpUserID", AppSetting.intUserID);

                // The query runs asynchronously while the loop processes window messages every 100
                // ms, so the window keeps responding during a long select.
                IAsyncResult result = command.BeginExecuteReader();

                while (!result.IsCompleted)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }

                SqlDataReader reader = command.EndExecuteReader(result);

                // Create the SqlBulkCopy object.
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connectionString, SqlBulkCopyOptions.KeepIdentity | SqlBulkCopyOptions.CheckConstraints | SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.FireTriggers))
                {
                    // A timeout of 0 lets the copy run with no time limit. Rows are sent in
                    // batches of 10000.
                    bulkCopy.BulkCopyTimeout = 0;
                    bulkCopy.BatchSize = 10000;
                    bulkCopy.DestinationTableName = "dbo.ReconTransHistory";
                    // Each mapping pairs a reader alias with a history column of the same name.
                    // UserID carries Transactions.ReconUserID.
                    bulkCopy.ColumnMappings.Add("UpdateID", "UpdateID");
                    bulkCopy.ColumnMappings.Add("AccountID", "AccountID");
                    bulkCopy.ColumnMappings.Add("ReconID", "ReconID");
                    bulkCopy.ColumnMappings.Add("ReconHistoryID", "ReconHistoryID");
                    bulkCopy.ColumnMappings.Add("ReconDate", "ReconDate");
                    bulkCopy.ColumnMappings.Add("ReconRuleID", "ReconRuleID");
                    bulkCopy.ColumnMappings.Add("UserID", "UserID");
                    bulkCopy.ColumnMappings.Add("Date1", "Date1");
                    bulkCopy.ColumnMappings.Add("Date2", "Date2");
                    bulkCopy.ColumnMappings.Add("Period", "Period");
                    bulkCopy.ColumnMappings.Add("RefType", "RefType");
                    bulkCopy.ColumnMappings.Add("Ref", "Ref");
                    bulkCopy.ColumnMappings.Add("Amount", "Amount");
                    bulkCopy.ColumnMappings.Add("SAmount", "SAmount");
                    bulkCopy.ColumnMappings.Add("Text", "Text");
                    bulkCopy.ColumnMappings.Add("Notes", "Notes");
                    bulkCopy.ColumnMappings.Add("Extra1", "Extra1");
                    bulkCopy.ColumnMappings.Add("Extra2", "Extra2");
                    bulkCopy.ColumnMappings.Add("Extra3", "Extra3");
                    bulkCopy.ColumnMappings.Add("Extra4", "Extra4");
                    bulkCopy.ColumnMappings.Add("Extra5", "Extra5");
                    bulkCopy.ColumnMappings.Add("Extra6", "Extra6");
                    bulkCopy.ColumnMappings.Add("Extra7", "Extra7");
                    bulkCopy.ColumnMappings.Add("Extra8", "Extra8");
                    bulkCopy.ColumnMappings.Add("Extra9", "Extra9");
                    bulkCopy.ColumnMappings.Add("Extra10", "Extra10");
                    bulkCopy.ColumnMappings.Add("Extra11", "Extra11");
                    bulkCopy.ColumnMappings.Add("Extra12", "Extra12");
                    bulkCopy.ColumnMappings.Add("Extra13", "Extra13");
                    bulkCopy.ColumnMappings.Add("Extra14", "Extra14");
                    bulkCopy.ColumnMappings.Add("Extra15", "Extra15");
                    bulkCopy.ColumnMappings.Add("Extra16", "Extra16");
                    bulkCopy.ColumnMappings.Add("Extra17", "Extra17");
                    bulkCopy.ColumnMappings.Add("Extra18", "Extra18");
                    bulkCopy.ColumnMappings.Add("Extra19", "Extra19");
                    bulkCopy.ColumnMappings.Add("Extra20", "Extra20");
                    bulkCopy.ColumnMappings.Add("Extra21", "Extra21");
                    bulkCopy.ColumnMappings.Add("Extra22", "Extra22");
                    bulkCopy.ColumnMappings.Add("Extra23", "Extra23");
                    bulkCopy.ColumnMappings.Add("Extra24", "Extra24");
                    bulkCopy.ColumnMappings.Add("Extra25", "Extra25");
                    bulkCopy.ColumnMappings.Add("Extra26", "Extra26");
                    bulkCopy.ColumnMappings.Add("Extra27", "Extra27");
                    bulkCopy.ColumnMappings.Add("Extra28", "Extra28");
                    bulkCopy.ColumnMappings.Add("Extra29", "Extra29");
                    bulkCopy.ColumnMappings.Add("Extra30", "Extra30");
                    bulkCopy.ColumnMappings.Add("Amount2", "Amount2");
                    bulkCopy.ColumnMappings.Add("SAmount2", "SAmount2");
                    bulkCopy.ColumnMappings.Add("Flag", "Flag");
                    bulkCopy.ColumnMappings.Add("DevID", "DevID");
                     bulkCopy.ColumnMappings.Add("OpUserID", "OpUserID");


                    bulkCopy.SqlRowsCopied +=
                        new SqlRowsCopiedEventHandler(OnSqlRowsCopied);

                    // OnSqlRowsCopied is raised after every 50 rows copied.
                    bulkCopy.NotifyAfter = 50;
                    try
                    {
                        bulkCopy.WriteToServer(reader);
                    }
                    catch (Exception ex)
                    {
                        // Batches already sent stay in ReconTransHistory, and the operation row
                        // stays Active with Status 1. That is the state
                        // CheckAndRepairMoveToHistory rolls back.
                        sourceConnection.Close();
                        throw new Exception("MoveToHistoryTrans1: " + ex.Message);
                    }
                    finally
                    {
                        // The reader is closed whether the copy succeeds or fails.
                        reader.Close();
                    }
                }

                //Delete from Trans
                try
                {
                    // The temp table takes the same filter as the copy, so it lists the TransID
                    // and ReconID of the rows that were just copied. The originals are marked with
                    // the user's OpUserID before the history rows' OpUserID is reset to 0 and
                    // Status becomes 2. The transactions and then their ReconTrans rows are
                    // deleted, and the operation is closed. The statements do not run inside one
                    // transaction. If the batch stops after Status 2, the OpUserID marks let the
                    // repair finish the deletes.
                    string deleteText = "\r\n" +
                                        "SELECT\r\n" +
                                        "  Transactions.ReconID AS 'ReconID',\r\n" +
                                        "  Transactions.TransID AS 'TransID'\r\n" +
                                        "INTO #DeletedTemp\r\n" +
                                        "FROM dbo.Accounts FULL OUTER JOIN\r\n" +
                                        "  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID FULL OUTER JOIN\r\n" +
                                        "  dbo.Transactions ON Accounts.AccountID = Transactions.AccountID --FULL OUTER JOIN\r\n" +
                                        "--  dbo.TransactionsExtra ON Transactions.TransID = TransactionsExtra.TransID FULL OUTER JOIN\r\n" +
                                        "  --dbo.ReconTrans ON Transactions.ReconID = ReconTrans.ReconID\r\n" +
                                        "WHERE\r\n" +
                                        "  Transactions.ReconID IS NOT NULL AND \r\n" +
                                        "  Transactions.ReconDate < @ReconDate AND \r\n" +
                                        "  ReconGroups.ReconGroupID = @ReconGroupID\r\n" +

  "  UPDATE a SET OpUserID = @OpUserID\r\n" +
"FROM Transactions a INNER JOIN\r\n" +
"#DeletedTemp\r\n" +
 "b ON a.TransID = b.TransID\r\n" +

                                        "\r\nUPDATE ReconTransHistory SET OpUserID = 0 WHERE ReconHistoryID = @ReconHistoryID" +
                                        "\r\nUPDATE dbo.ReconTransHistoryOp SET Status = 2 where ReconHistoryID IN (@ReconHistoryID)" +

                                        "\r\n  DELETE dbo.Transactions \r\n" +
                                        " FROM dbo.Transactions INNER JOIN #DeletedTemp\r\n" +
                                        " ON Transactions.TransID = #DeletedTemp.TransID\r\n" +

                                        "\r\n  DELETE dbo.ReconTrans \r\n" +
                                        " FROM dbo.ReconTrans INNER JOIN #DeletedTemp\r\n" +
                                        " ON ReconTrans.ReconID = #DeletedTemp.ReconID\r\n" +

                                        "\r\nUPDATE dbo.ReconTransHistoryOp SET Active = 0, Status = 3 where ReconHistoryID IN (@ReconHistoryID)\r\n";


                    // Runs on the source connection, which is still open after the copy because
                    // the bulk copy used its own connection.
                    SqlCommand UpdateHistoryActive = new SqlCommand() { Connection = sourceConnection, CommandText = deleteText };

                    UpdateHistoryActive.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                    UpdateHistoryActive.Parameters.AddWithValue("@ReconDate", dateReconDateTo.AddDays(1));
                    UpdateHistoryActive.Parameters.AddWithValue("@ReconHistoryID", intReconHistoryID);
                    UpdateHistoryActive.Parameters.AddWithValue("@OpUserID", AppSetting.intUserID);
                    UpdateHistoryActive.CommandTimeout = 3600;
                    UpdateHistoryActive.ExecuteNonQuery();



                    sourceConnection.Close();
                }
                catch (Exception ex)
                {
                    sourceConnection.Close();
                    throw new Exception("MoveToHistoryTrans2: " + ex.Message);
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs on the thread that calls WriteToServer. It processes window messages so the UI can
        /// repaint and read longMovedRowed while rows are copied.
        /// </summary>
        static void OnSqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            Application.DoEvents();
            longMovedRowed = e.RowsCopied;
        }
        /// <summary>
        /// Inserts a ReconTransHistoryOp row for the current user with Active true, the group, the
        /// cut-off date and Status 1. The OUTPUT clause returns the new ReconHistoryID as a one-row
        /// result. The method returns -1 after showing a message box if the insert fails.
        /// </summary>
        private static int CreateReconHistoryID(int intReconGroupID, DateTime dateReconDate)
        {
            int intReconHistoryID = -1;
            string cmdText = "INSERT INTO dbo.ReconTransHistoryOp (UserID, Active, ReconGroupID, ReconDate, Status) OUTPUT inserted.ReconHistoryID VALUES(@UserID, @Active, @ReconGroupID, @ReconDate, @Status)";

            try
            {
                CLoginHandler.CheckUserLogInDate();

                var myConn = new SqlConnection(AppSetting.strConnectionString);
                var myCommand = new SqlCommand(cmdText, myConn);
                myCommand.CommandTimeout = 3600;

                myCommand.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
                myCommand.Parameters.AddWithValue("@Active", true);
                myCommand.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                myCommand.Parameters.AddWithValue("@ReconDate", dateReconDate);
                myCommand.Parameters.AddWithValue("@Status", 1); //Moving

                myConn.Open();

                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    intReconHistoryID = Convert.ToInt32(reader["ReconHistoryID"]);
                    break;
                }
                reader.Close();
                myConn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CreateReconHistoryID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return intReconHistoryID;
        }

        /// <summary>
        /// Reads HistoryRGTransLimit from the first GeneralSettings row. A failed query shows a
        /// message box and returns -1, which CheckMaxReconciledOnReconGroup takes as a signal to do
        /// nothing.
        /// </summary>
        private static int GetHistoryRGTransLimit()
        {
            DataTable dt = new DataTable();

            try
            {
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdGetHistoryRGTransLimit = myConn.CreateCommand();
                cmdGetHistoryRGTransLimit.CommandText = "SELECT TOP 1\r\n" +
                                                            "  GeneralSettings.HistoryRGTransLimit AS 'HistoryRGTransLimit'\r\n" +
                                                            "FROM dbo.GeneralSettings";

                cmdGetHistoryRGTransLimit.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdGetHistoryRGTransLimit);
                da.Fill(dt);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetHistoryRGTransLimit", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            return Convert.ToInt32(dt.Rows[0]["HistoryRGTransLimit"]);
        }

        #region TranslationReconType

        /// <summary>
        /// Turns the stored relationship name into localized text from AppSetting.resourceManager.
        /// "Sum" picks the SumSuper text when strNoDateCheck is "true", ignoring case, and the
        /// plain Sum text otherwise. The one-to-one and many-type names append ", " plus the
        /// debit/credit text when strDebetKredit is "true". Example: ("OneToMany", "false", "True")
        /// gives the OneToMany text followed by ", " and the DebetCredit text. Unknown names are
        /// returned unchanged.
        /// </summary>
        public static string ReconTypeTranslation(string strTransRelationship, string strNoDateCheck, string strDebetKredit)
        {
            if (strDebetKredit.ToLower() == "true")
            {
                strDebetKredit = ", " + AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_DebetCredit");
            }
            else
            {
                strDebetKredit = "";
            }
            if (strTransRelationship == "Sum" && strNoDateCheck.ToLower() == "true")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_SumSuper");
            }
            if (strTransRelationship == "Sum" && strNoDateCheck.ToLower() != "true")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_Sum");
            }
            if (strTransRelationship == "OneToOne")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_OneToOne") + strDebetKredit;
            }
            if (strTransRelationship == "OneToOneUnique")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_OneToOneUnique") + strDebetKredit;
            }
            if (strTransRelationship == "OneToOneUniqueReconWhenAllAmountCorrect")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_OneToOneUniqueWAAC") + strDebetKredit;
            }
            if (strTransRelationship == "OneToMany")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_OneToMany") + strDebetKredit;
            }
            if (strTransRelationship == "ManyToOne")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_ManyToOne") + strDebetKredit;
            }
            if (strTransRelationship == "ManyToMany")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_ManyToMany") + strDebetKredit;
            }
            return strTransRelationship;
        }
        #endregion

        #region Logging

        /// <summary>
        /// Deletes DBLog rows older than today minus AppSetting.intDBLogDeleteDaysBackInTime days,
        /// but only when at least 10000 such rows exist. Example: with 90 days, 12000 old rows are
        /// deleted, while 8000 old rows are kept until more build up. A failed count leaves
        /// rowsToBeDeleted at 0, so nothing is deleted.
        /// </summary>
        public static void DeleteOldRowsFromLog()
        {
            DateTime dateCheck = DateTime.Today.AddDays(AppSetting.intDBLogDeleteDaysBackInTime * -1);
            int rowsToBeDeleted = 0;

            DataTable dt = new DataTable();
            try
            {
                var myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdNumberOfRows = myConn.CreateCommand();
                cmdNumberOfRows.CommandTimeout = 3600;

                cmdNumberOfRows.CommandText = "SELECT \r\n" +
                                                "  COUNT(DBLog.LogID) AS 'NumberOfRows'\r\n" +
                                                "FROM dbo.DBLog\r\n" +
                                                "WHERE\r\n" +
                                                "  DBLog.LogDate < @DateCheck";

                cmdNumberOfRows.CommandType = CommandType.Text;
                cmdNumberOfRows.Parameters.AddWithValue("@DateCheck", dateCheck);
                SqlDataAdapter da = new SqlDataAdapter(cmdNumberOfRows);
                da.Fill(dt);
                myConn.Close();
                da.Dispose();

                if (dt.Rows.Count > 0)
                {
                    rowsToBeDeleted = Convert.ToInt32(dt.Rows[0]["NumberOfRows"]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error DeleteOldRowsFromLog", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (rowsToBeDeleted > 9999)
            {
                string updateText = "DELETE FROM dbo.DBLog WHERE LogDate < @DateCheck";

                try
                {
                    CLoginHandler.CheckUserLogInDate();
                    var myConn = new SqlConnection(AppSetting.strConnectionString);
                    var myCommand = new SqlCommand(updateText, myConn);
                    myCommand.CommandTimeout = 3600;
                    myCommand.Parameters.AddWithValue("@DateCheck", dateCheck);
                    myConn.Open();
                    myCommand.ExecuteNonQuery();
                    myConn.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error DeleteOldRowsFromLog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sets AppSetting.intBatchID to the highest BatchID in DBLog plus one, or to 1 when the
        /// log has no batch IDs. InsertDBLog and InsertDBLogExtended stamp every new row with this
        /// value. After an error the old value is kept.
        /// </summary>
        public static void CreateLogBatchID()
        {
            DataTable dt = new DataTable();
            try
            {
                var myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdNumberOfRows = myConn.CreateCommand();
                cmdNumberOfRows.CommandTimeout = 3600;

                cmdNumberOfRows.CommandText = "SELECT Max(DBLog.BatchID) AS 'MaxBatchID' FROM dbo.DBLog";

                cmdNumberOfRows.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdNumberOfRows);
                da.Fill(dt);
                myConn.Close();
                da.Dispose();

                if (dt.Rows.Count == 0)
                {
                    AppSetting.intBatchID = 1;
                }
                else
                {
                    if (dt.Rows[0]["MaxBatchID"] == DBNull.Value)
                    {
                        AppSetting.intBatchID = 1;
                    }
                    else
                    {
                        AppSetting.intBatchID = Convert.ToInt32(dt.Rows[0]["MaxBatchID"]) + 1;
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CreateLogBatchID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Inserts one DBLog row with counters and returns the new LogID from the OUTPUT clause, or
        /// -1 if no row came back. Type IDs without a case here, such as 4 and 100, get an empty
        /// Type. Text is cut to fit its column, and any int argument of -1 or string argument of ""
        /// is stored as NULL. On failure, withoutMessageBoxError true rethrows the error. False
        /// shows a message box and ends the process through Environment.Exit(0).
        /// </summary>
        public static long InsertDBLogExtended(bool withoutMessageBoxError, int strUserID, String strMessage, short shortStatus, int intTypeID
                                                        , int intReconGroupID, String strPathInfo, int intImportedTrans, int intExcludedTrans
                                                        , int intOpenTrans, int intReconciledTrans, int intPHours, int intPMinutes, int intPSeconds
                            , string strImportName, string strReconName)
        {
            string type = "";
            switch (intTypeID)
            {
                case 1:
                    //Update
                    type = "Updated(BJ)";
                    break;
                case 2:
                    //AutoReconcile
                    type = "AutoReconciled(BJ)";
                    break;
                case 3:
                    //Exclude
                    type = "Excluded(BJ)";
                    break;
                case -1:
                    //Update Error
                    type = "Error Update(BJ)";
                    break;
                case -2:
                    //Recon Error
                    type = "Error Reconcilation(BJ)";
                    break;
                case 11:
                    //Update
                    type = "Updated";
                    break;
                case 12:
                    //AutoReconcile
                    type = "AutoReconciled";
                    break;
                case 13:
                    //Exclude
                    type = "Excluded";
                    break;
                case 14:
                    //Reconcile
                    type = "Reconciled";
                    break;
                case 15:
                    //UndoReconcile
                    type = "UndoReconciled";
                    break;
            }

            long LogID = -1;
            try
            {
                string cmdText = "INSERT INTO dbo.DBLog (UserID, Message, [Status], [TypeID], [Type], BatchID, ReconGroupID, PathInfo, \r\n" +
                    "ImportedTrans, ExcludedTrans, OpenTrans, ReconciledTrans, PHours, PMinutes, PSeconds, ImportName, ReconName) OUTPUT inserted.LogID \r\n" +
                    "VALUES(@UserID, @Message, @Status, @TypeID, @Type, @BatchID, @ReconGroupID, @PathInfo, \r\n" +
                    "@ImportedTrans, @ExcludedTrans, @OpenTrans, @ReconciledTrans, @PHours, @PMinutes, @PSeconds, @ImportName, @ReconName)";

                var myConn = new SqlConnection(AppSetting.strConnectionString);
                var myCommand = new SqlCommand(cmdText, myConn);
                myCommand.CommandTimeout = 3600;

                // Long text is cut, not rejected. Example: a 5000-character message keeps its
                // first 4000 characters. Type, path, import name and recon name are cut to 30,
                // 1024, 256 and 50 characters.
                if (strMessage.Length > 4000)
                {
                    strMessage = strMessage.Substring(0, 4000);
                }

                if (type.Length > 30)
                {
                    type = type.Substring(0, 30);
                }

                if (strPathInfo.Length > 1024)
                {
                    strPathInfo = strPathInfo.Substring(0, 1024);
                }

                if (strImportName.Length > 256)
                {
                    strImportName = strImportName.Substring(0, 256);
                }

                if (strReconName.Length > 50)
                {
                    strReconName = strReconName.Substring(0, 50);
                }


                myCommand.Parameters.AddWithValue("@UserID", strUserID);
                myCommand.Parameters.AddWithValue("@Message", strMessage);
                myCommand.Parameters.AddWithValue("@Status", shortStatus);
                myCommand.Parameters.AddWithValue("@TypeID", intTypeID);
                myCommand.Parameters.AddWithValue("@Type", type);

                // A batch ID of -1, meaning CreateLogBatchID has not set one, is stored as NULL.
                if (AppSetting.intBatchID == -1)
                {
                    myCommand.Parameters.AddWithValue("@BatchID", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@BatchID", AppSetting.intBatchID);
                }
                // -1 is the "no value" marker for each numeric argument below, so a real value of
                // -1 cannot be stored in these columns.
                if (intReconGroupID == -1)
                {
                    myCommand.Parameters.AddWithValue("@ReconGroupID", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                }
                if (strPathInfo == "")
                {
                    myCommand.Parameters.AddWithValue("@PathInfo", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@PathInfo", strPathInfo);
                }
                if (intImportedTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@ImportedTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ImportedTrans", intImportedTrans);
                }
                if (intExcludedTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@ExcludedTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ExcludedTrans", intExcludedTrans);
                }
                if (intOpenTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@OpenTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@OpenTrans", intOpenTrans);
                }
                if (intReconciledTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@ReconciledTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ReconciledTrans", intReconciledTrans);
                }
                if (intPHours == -1)
                {
                    myCommand.Parameters.AddWithValue("@PHours", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@PHours", intPHours);
                }
                if (intPMinutes == -1)
                {
                    myCommand.Parameters.AddWithValue("@PMinutes", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@PMinutes", intPMinutes);
                }
                if (intPSeconds == -1)
                {
                    myCommand.Parameters.AddWithValue("@PSeconds", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@PSeconds", intPSeconds);
                }
                if (strImportName == "")
                {
                    myCommand.Parameters.AddWithValue("@ImportName", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ImportName", strImportName);
                }
                if (strReconName == "")
                {
                    myCommand.Parameters.AddWithValue("@ReconName", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ReconName", strReconName);
                }

                myConn.Open();


                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    LogID = Convert.ToInt64(reader["LogID"]);
                    break;
                }
                reader.Close();
                myConn.Close();
            }
            catch (Exception ex)
            {
                if (withoutMessageBoxError)
                {
                    throw new Exception("InsertDBLogExtended: " + ex.Message);
                }
                else
                {
                    MessageBox.Show("InsertDBLog: " + ex.Message, "EvvaFen - Database Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Exit code 0 ends the process here, so no caller code runs after a logging
                    // failure on this path.
                    Environment.Exit(0);
                }
            }

            return LogID;
        }

        /// <summary>
        /// Inserts a DBLog row with only user, message, status, type and batch. Its switch also
        /// knows type 4 ("BJNotEnable") and 100 ("Exception"). It returns the new LogID, or -1 if
        /// none came back. Unlike the extended insert, it does not shorten the message. Errors
        /// follow the same rule: rethrow, or a message box followed by exiting the process.
        /// </summary>
        public static long InsertDBLog(bool withoutMessageBoxError, int strUserID, String strMessage, short shortStatus, int intTypeID)
        {
            string type = "";
            switch (intTypeID)
            {
                case 1:
                    //Update
                    type = "Updated(BJ)";
                    break;
                case 2:
                    //AutoReconcile
                    type = "AutoReconciled(BJ)";
                    break;
                case 3:
                    //Exclude
                    type = "Excluded(BJ)";
                    break;
                case 4:
                    //Recon Not Enabled
                    type = "BJNotEnable";
                    break;
                case -1:
                    //Update Error
                    type = "Error Update(BJ)";
                    break;
                case -2:
                    //Recon Error
                    type = "Error Reconcilation(BJ)";
                    break;
                case 11:
                    //Update
                    type = "Updated";
                    break;
                case 12:
                    //AutoReconcile
                    type = "AutoReconciled";
                    break;
                case 13:
                    //Exclude
                    type = "Excluded";
                    break;
                case 14:
                    //Reconcile
                    type = "Reconciled";
                    break;
                case 15:
                    //UndoReconcile
                    type = "UndoReconciled";
                    break;
                case 100:
                    //Exception
                    type = "Exception";
                    break;
            }

            long LogID = -1;
            try
            {
                string cmdText = "INSERT INTO dbo.DBLog (UserID, Message, [Status], [TypeID], [Type], BatchID) OUTPUT inserted.LogID VALUES(@UserID, @Message, @Status, @TypeID, @Type, @BatchID)";

                var myConn = new SqlConnection(AppSetting.strConnectionString);
                var myCommand = new SqlCommand(cmdText, myConn);
                myCommand.CommandTimeout = 3600;

                myCommand.Parameters.AddWithValue("@UserID", strUserID);
                myCommand.Parameters.AddWithValue("@Message", strMessage);
                myCommand.Parameters.AddWithValue("@Status", shortStatus);
                myCommand.Parameters.AddWithValue("@TypeID", intTypeID);
                myCommand.Parameters.AddWithValue("@Type", type);
                if (AppSetting.intBatchID == -1)
                {
                    myCommand.Parameters.AddWithValue("@BatchID", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@BatchID", AppSetting.intBatchID);
                }

                myConn.Open();


                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    LogID = Convert.ToInt64(reader["LogID"]);
                    break;
                }
                reader.Close();
                myConn.Close();
            }
            catch (Exception ex)
            {
                if (withoutMessageBoxError)
                {
                    throw new Exception("InsertDBLog: " + ex.Message);
                }
                else
                {
                    MessageBox.Show("InsertDBLog: " + ex.Message, "EvvaFen - Database Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(0);
                }
            }
            return LogID;
        }

        /// <summary>
        /// Rewrites the message, status and type of an existing DBLog row, for example to close an
        /// entry written with status Start. The Type text is rebuilt from intTypeID, and this
        /// switch has no case for 4 or 100, so those become an empty Type. A LogID that matches no
        /// row changes nothing and raises no error.
        /// </summary>
        public static void UpdateDBLog(bool withoutMessageBoxError, long longLogID, String strMessage, short shortStatus, int intTypeID)
        {
            string type = "";
            switch (intTypeID)
            {
                case 1:
                    //Update
                    type = "Updated(BJ)";
                    break;
                case 2:
                    //AutoReconcile
                    type = "AutoReconciled(BJ)";
                    break;
                case 3:
                    //Exclude
                    type = "Excluded(BJ)";
                    break;
                case -1:
                    //Update Error
                    type = "Error Update(BJ)";
                    break;
                case -2:
                    //Recon Error
                    type = "Error Reconcilation(BJ)";
                    break;
                case 11:
                    //Update
                    type = "Updated";
                    break;
                case 12:
                    //AutoReconcile
                    type = "AutoReconciled";
                    break;
                case 13:
                    //Exclude
                    type = "Excluded";
                    break;
                case 14:
                    //Reconcile
                    type = "Reconciled";
                    break;
                case 15:
                    //UndoReconcile
                    type = "UndoReconciled";
                    break;
            }


            //Use connectionString and SQL Query to connect
            try
            {
                string updateText = "UPDATE dbo.DBLog set Message = @Message, [Status] = @Status, [Type] = @Type, [TypeID] = @TypeID where LogID = @LogID";

                var myConn = new SqlConnection(AppSetting.strConnectionString);
                var myCommand = new SqlCommand(updateText, myConn);
                myCommand.CommandTimeout = 3600;

                myCommand.Parameters.AddWithValue("@LogID", longLogID);
                myCommand.Parameters.AddWithValue("@Message", strMessage);
                myCommand.Parameters.AddWithValue("@Status", shortStatus);
                myCommand.Parameters.AddWithValue("@Type", type);
                myCommand.Parameters.AddWithValue("@TypeID", intTypeID);
                myConn.Open();

                myCommand.ExecuteNonQuery();

                myConn.Close();
            }
            catch (Exception ex)
            {
                if (withoutMessageBoxError)
                {
                    throw new Exception("UpdateDBLog: " + ex.Message);
                }
                else
                {
                    MessageBox.Show("UpdateDBLog: " + ex.Message, "EvvaFen - Database Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Updates the same fields as UpdateDBLog plus the counters and MovedTrans, which is a long
        /// so it can hold large row counts. Each counter argument of -1 becomes NULL. The message
        /// is not shortened. Errors either rethrow or show a message box and exit the process,
        /// depending on withoutMessageBoxError.
        /// </summary>
        public static void UpdateDBLogExtended(bool withoutMessageBoxError, long longLogID, String strMessage, short shortStatus, int intTypeID
, int intImportedTrans, int intExcludedTrans
, int intOpenTrans, int intReconciledTrans, int intPHours, int intPMinutes, int intPSeconds, long  intMovedTrans)
        {
            string type = "";
            switch (intTypeID)
            {
                case 1:
                    //Update
                    type = "Updated(BJ)";
                    break;
                case 2:
                    //AutoReconcile
                    type = "AutoReconciled(BJ)";
                    break;
                case 3:
                    //Exclude
                    type = "Excluded(BJ)";
                    break;
                case -1:
                    //Update Error
                    type = "Error Update(BJ)";
                    break;
                case -2:
                    //Recon Error
                    type = "Error Reconcilation(BJ)";
                    break;
                case 11:
                    //Update
                    type = "Updated";
                    break;
                case 12:
                    //AutoReconcile
                    type = "AutoReconciled";
                    break;
                case 13:
                    //Exclude
                    type = "Excluded";
                    break;
                case 14:
                    //Reconcile
                    type = "Reconciled";
                    break;
                case 15:
                    //UndoReconcile
                    type = "UndoReconciled";
                    break;
            }


            //Use connectionString and SQL Query to connect
            try
            {
                string updateText = "UPDATE dbo.DBLog set Message = @Message, [Status] = @Status, [Type] = @Type, [TypeID] = @TypeID"
                           
                            + ", ImportedTrans = @ImportedTrans, ExcludedTrans = @ExcludedTrans"
                            + ", OpenTrans = @OpenTrans, ReconciledTrans = @ReconciledTrans, PHours = @PHours, PMinutes = @PMinutes, PSeconds = @PSeconds, MovedTrans = @MovedTrans where LogID = @LogID";

                var myConn = new SqlConnection(AppSetting.strConnectionString);
                var myCommand = new SqlCommand(updateText, myConn);
                myCommand.CommandTimeout = 3600;

                myCommand.Parameters.AddWithValue("@LogID", longLogID);
                myCommand.Parameters.AddWithValue("@Message", strMessage);
                myCommand.Parameters.AddWithValue("@Status", shortStatus);
                myCommand.Parameters.AddWithValue("@Type", type);
                myCommand.Parameters.AddWithValue("@TypeID", intTypeID);
                if (intImportedTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@ImportedTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ImportedTrans", intImportedTrans);
                }
                if (intExcludedTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@ExcludedTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ExcludedTrans", intExcludedTrans);
                }
                if (intOpenTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@OpenTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@OpenTrans", intOpenTrans);
                }
                if (intReconciledTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@ReconciledTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@ReconciledTrans", intReconciledTrans);
                }
                if (intPHours == -1)
                {
                    myCommand.Parameters.AddWithValue("@PHours", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@PHours", intPHours);
                }
                if (intPMinutes == -1)
                {
                    myCommand.Parameters.AddWithValue("@PMinutes", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@PMinutes", intPMinutes);
                }
                if (intPSeconds == -1)
                {
                    myCommand.Parameters.AddWithValue("@PSeconds", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@PSeconds", intPSeconds);
                }
                if (intMovedTrans == -1)
                {
                    myCommand.Parameters.AddWithValue("@MovedTrans", DBNull.Value);
                }
                else
                {
                    myCommand.Parameters.AddWithValue("@MovedTrans", intMovedTrans);
                }

                myConn.Open();

                myCommand.ExecuteNonQuery();

                myConn.Close();
            }
            catch (Exception ex)
            {
                if (withoutMessageBoxError)
                {
                    throw new Exception("UpdateDBLogExtended: " + ex.Message);
                }
                else
                {
                    MessageBox.Show("UpdateDBLogExtended: " + ex.Message, "EvvaFen - Database Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(0);
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads PBEnable from the first GeneralSettings row. NULL gives false. Any failure,
        /// including an empty settings table that makes Rows[0] throw, is rethrown with the method
        /// name as prefix.
        /// </summary>
        public static bool IsBackGroundJobEnable()
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection myConn = new SqlConnection(AppSetting.strConnectionString);
                myConn.Open();

                SqlCommand cmdIsBackGroundJobEnable = myConn.CreateCommand();
                cmdIsBackGroundJobEnable.CommandText = "SELECT \r\n" +
                                                        "  GeneralSettings.PBEnable AS 'PBEnable'\r\n" +
                                                        "FROM dbo.GeneralSettings";

                cmdIsBackGroundJobEnable.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmdIsBackGroundJobEnable);
                da.Fill(dt);
                myConn.Close();
                da.Dispose();

                if (dt.Rows[0]["PBEnable"] == DBNull.Value)
                {
                    return false;
                }
                return Convert.ToBoolean(dt.Rows[0]["PBEnable"]);
            }
            catch (Exception ex)
            {
                throw new Exception("IsBackGroundJobEnable: " + ex.Message);
            }
        }

    }
}
