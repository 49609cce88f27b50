/*
 * Reads import updates and their per-account totals from SQL Server, and reverses the effect of
 * one update on the stored data. GetTransactionUpdates and GetTransactionUpdateFromSingleUpdateID
 * run summary queries that count an update's rows in both Transactions and ReconTransHistory, and
 * map each result row to a CTransactionUpdate. GetUpdateDetails maps per-account sums to
 * CTransactionUpdateDetail. UndoReconciledUpdate and UndoUpdateID each run one T-SQL batch inside
 * a SqlTransaction. Both move the archived rows linked to the update back into Transactions and
 * clear its reconciliation, and UndoUpdateID also subtracts the update's amounts from account
 * balances and deletes the UpdateTrans row. Each method opens its own connection from
 * AppSetting.strConnectionString, so no connection is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic;


namespace EvvaFen.Storage
{
    /// <summary>
    /// Callers reach the methods through Instance, because the constructor is private. The shown
    /// methods keep nothing between calls: each builds its own SqlConnection and command.
    /// </summary>
    class CTransactionUpdateStore
    {
        #region Properties
        /// <summary>
        /// This class uses the Singleton design pattern.
        /// </summary>
        public static CTransactionUpdateStore Instance
        { 
            get
            {
                // The instance is created by the static field initializer when the type is first
                // used, so it is never null here.
                return _instance;
            }
        }
        #endregion 


        #region Constructor & Destructor
        /// <summary>
        /// Private constructor for the singleton.
        /// </summary>
        private CTransactionUpdateStore()
        {}
        #endregion
       
        #region Public methods

        /// <summary>
        /// Gets the transaction updates
        /// </summary>
        public List<CTransactionUpdate> GetTransactionUpdates(int? userID, int? maxCount)
        {
            var transactionUpdates = new List<CTransactionUpdate>();
            DataTable dataTable = new DataTable();
            // The query text is rewritten below by plain string replacement, so the replaced
            // fragments must match the constant exactly, including spacing.
            string query = SQL_SELECT_UPDATES;

            // With no maxCount, ToString on an empty nullable gives "", so "SELECT TOP @Count"
            // becomes just "SELECT" and all rows are returned. If the constant's text ever stops
            // matching, the replace does nothing and the query keeps an unbound @Count.
            if (!maxCount.HasValue)
            {
                query = query.Replace("SELECT TOP @Count", "SELECT" + maxCount.ToString());
            }
            else
            {
                // T-SQL accepts a variable in TOP only when it is in parentheses, so "TOP @Count"
                // becomes "TOP (@Count)". For example, maxCount = 50 gives "SELECT TOP (@Count)"
                // with @Count bound to 50 below.
                query = query.Replace("@Count", "(@Count)");
            }

            if (userID.HasValue)
            {
                // The user filter is put in front of the existing conditions by replacing the
                // keyword. This works because "WHERE" occurs once in SQL_SELECT_UPDATES. The
                // result reads "WHERE UpdateTrans.UserID = @UserID AND UpdateTrans.UpdateType IN
                // (1,4,5) AND ...".
                query = query.Replace("WHERE", "WHERE UpdateTrans.UserID = @UserID AND ");
            }

            try
            {
                // CheckUserLogInDate runs inside the try block, so any exception it throws also
                // reaches the caller wrapped as a StorageException.
                EvvaFen.BusinessLogic.Login.CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandTimeout = 3600; //Hard coded timeout for long running queries
                sqlCommand.CommandText = query;
                sqlCommand.CommandType = CommandType.Text;
                // Parameters are added only in the branches where the rewritten text still
                // contains their placeholders. The two checks must stay in step with the rewrites
                // above.
                if (maxCount.HasValue)
                {
                    sqlCommand.Parameters.AddWithValue("@Count", maxCount.Value);
                }
                if (userID.HasValue)
                {
                    sqlCommand.Parameters.AddWithValue("@UserID", userID.Value);
                }
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);         
                sqlDataAdapter.Fill(dataTable);
                sqlConnection.Close();
                sqlDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                // Every failure in building, running or filling the query is wrapped as a
                // StorageException with the original exception as its inner exception.
                throw new BusinessLogic.StorageException("Database error", ex);
            }
            
            //Create Contracts
            foreach (DataRow row in dataTable.Rows)
            {
                // Columns read with Convert must hold a value: Convert.ToInt32 and
                // Convert.ToDateTime throw on DBNull. The columns that can be empty go through
                // CStorageUtil instead. ImportName comes from a LEFT OUTER JOIN and is DBNull when
                // no import interface matches. TransCount is the live row count plus the archived
                // row count.
                transactionUpdates.Add(new CTransactionUpdate
                {
                    UpdateID = Convert.ToInt32(row["UpdateID"]),
                    PathInfo = CStorageUtil.GetText(row, "PathInfo"),
                    UpdateDate = Convert.ToDateTime(row["UpdateDate"]),
                    FileDate = CStorageUtil.GetValue<DateTime>(row, "FileDate"),
                    FileSize = CStorageUtil.GetValue<long>(row, "FileSize"),
                    UserID = Convert.ToInt32(row["UserID"]),
                    UserName = Convert.ToString(row["UserName"]),
                    ImportInterfaceID = CStorageUtil.GetValue<int>(row, "ImportInterfaceID"),
                    TransCount = Convert.ToInt32(row["TransCount"]),
                    IsReconciled = Convert.ToBoolean(row["IsReconciled"]),
                    ImportName = CStorageUtil.GetText(row, "ImportName")
                });
                
            }
            // Rows stay in the query's order, newest UpdateDate first. When nothing matches, the
            // list is empty rather than null.
            return transactionUpdates;
        }


        /// <summary>
        /// Looks up one update with SQL_SELECT_UPDATES_SINGLE_UPDATE_ID and maps it field by field,
        /// the same way GetTransactionUpdates does.
        /// </summary>
        public CTransactionUpdate GetTransactionUpdateFromSingleUpdateID(int updateID)
        {
            CTransactionUpdate transactionUpdate = new CTransactionUpdate();
            DataTable dataTable = new DataTable();
            string query = SQL_SELECT_UPDATES_SINGLE_UPDATE_ID;

            try
            {
                EvvaFen.BusinessLogic.Login.CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandTimeout = 3600; //Hard coded timeout for long running queries
                sqlCommand.CommandText = query;
                sqlCommand.CommandType = CommandType.Text;
                // The ID is the only parameter, and the query text is used unchanged.
                sqlCommand.Parameters.AddWithValue("@UpdateID", updateID);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dataTable);
                sqlConnection.Close();
                sqlDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                throw new BusinessLogic.StorageException("Database error", ex);
            }

            // Null is returned when the ID does not exist, when its UpdateType is not 1, 4 or 5,
            // or when it has no rows in either Transactions or ReconTransHistory. The WHERE clause
            // filters out all three cases. The caller must check for null.
            if (dataTable.Rows.Count == 0)
            {
                return null;
            }

            // Live and archived rows are merged into one row for an ID. Only the first row,
            // in UpdateDate order, is mapped.
            DataRow dataRow = dataTable.Rows[0];
            //Create Contracts
            transactionUpdate.UpdateID = Convert.ToInt32(dataRow["UpdateID"]);
            transactionUpdate.PathInfo = CStorageUtil.GetText(dataRow, "PathInfo");
            transactionUpdate.UpdateDate = Convert.ToDateTime(dataRow["UpdateDate"]);
            // FileDate, FileSize and ImportInterfaceID are read through CStorageUtil.GetValue and
            // not Convert, unlike UpdateID and UserID.
            transactionUpdate.FileDate = CStorageUtil.GetValue<DateTime>(dataRow, "FileDate");
            transactionUpdate.FileSize = CStorageUtil.GetValue<long>(dataRow, "FileSize");
            transactionUpdate.UserID = Convert.ToInt32(dataRow["UserID"]);
            transactionUpdate.UserName = Convert.ToString(dataRow["UserName"]);
            transactionUpdate.ImportInterfaceID = CStorageUtil.GetValue<int>(dataRow, "ImportInterfaceID");
            // For example, 3 live rows plus 2 archived rows for the same ID give TransCount = 5,
            // because the inner query sums both counts.
            transactionUpdate.TransCount = Convert.ToInt32(dataRow["TransCount"]);
            transactionUpdate.IsReconciled = Convert.ToBoolean(dataRow["IsReconciled"]);
            transactionUpdate.ImportName = CStorageUtil.GetText(dataRow, "ImportName");

            // A new object is built on every call; nothing is cached.
            return transactionUpdate;                
        }

        /// <summary>
        /// Returns one row per entity, recon group, account and update, giving the update's summed
        /// Amount for that account and the account's current Balance. A null or empty list means
        /// every update of type 1, 4 or 5.
        /// </summary>
        public List<CTransactionUpdateDetail> GetUpdateDetails(List<int> updateIDs = null)
         {
            DataTable dataTable = new DataTable();
            try
            {
                SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandTimeout = 3600; //Hard coded timeout for long running queries
                sqlCommand.CommandText = SQL_SELECT_UPDATEDETAILS;

                // With no IDs, each clause that holds the placeholder is cut out of the text. The
                // two temp-table SELECTs keep "WHERE UpdateTrans.UpdateType IN (1,4,5)", and the
                // two sum queries lose their WHERE entirely. Each Replace removes every match, so
                // both "AND UpdateTrans.UpdateID IN" clauses go in one call.
                if (updateIDs == null || updateIDs.Count == 0)
                {
                    sqlCommand.CommandText = SQL_SELECT_UPDATEDETAILS.Replace("AND UpdateTrans.UpdateID IN (@UpdateIDs)", "");
                    sqlCommand.CommandText = sqlCommand.CommandText.Replace("WHERE Transactions.UpdateID IN (@UpdateIDs)", "");
                    sqlCommand.CommandText = sqlCommand.CommandText.Replace("WHERE ReconTransHistory.UpdateID IN (@UpdateIDs)", "");
                }
                else
                {
                    // The IDs are written into the SQL text as a literal list and not bound as a
                    // parameter. For example, [3, 7] gives "IN (3, 7)". Because the list is made
                    // of ints, it contains only digits, minus signs, commas and spaces.
                    sqlCommand.CommandText = SQL_SELECT_UPDATEDETAILS.Replace("@UpdateIDs", String.Join(", ", updateIDs));
                }

                // The command is a single batch of several statements. Its temp tables are created
                // with SELECT INTO and exist only for this connection's session, and the adapter
                // fills dataTable from the batch's last SELECT.
                sqlCommand.CommandType = CommandType.Text;
                
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dataTable);
                sqlConnection.Close();
                sqlDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                throw new BusinessLogic.StorageException("Database error", ex);
            }

            List<CTransactionUpdateDetail> transactionUpdateDetails = new List<CTransactionUpdateDetail>();
            
            // Sum and Balance are both decimal. Sum combines live and archived amounts. Balance is
            // the account's value at the time of reading, so it is the same on every update row
            // for that account.
            foreach (DataRow row in dataTable.Rows)
            {
                transactionUpdateDetails.Add(new CTransactionUpdateDetail
                {                    
                    UpdateID = Convert.ToInt32(row["UpdateID"]),                    
                    EntityID = Convert.ToInt32(row["EntityID"]),                    
                    EntityName = CStorageUtil.GetText(row, "EntityName"),
                    ReconGroupID = Convert.ToInt32(row["ReconGroupID"]),                    
                    ReconGroupName = CStorageUtil.GetText(row, "ReconGroupName"),                    
                    Account = CStorageUtil.GetText(row, "Account"),
                    AccountID = Convert.ToInt32(row["AccountID"]),
                    AccountType = Convert.ToInt32(row["AccountType"]), 
                    Sum = Convert.ToDecimal(row["Sum"]), 
                    Balance = Convert.ToDecimal(row["Balance"]) });   
            
            }
            // The order is EntityName, ReconGroupName, Account, as set by the final SELECT.
            return transactionUpdateDetails;
        }

        /// <summary>
        /// Undo reconciled update id. Transactions are rolled back, TransHistory is removed (After Rollback)
        /// </summary>
        /// <param name="updateID"></param>
        public void UndoReconciledUpdate(int updateID)
        {
            // The using block disposes the connection on every path, including after the rethrows
            // below.
            using (var conn = new SqlConnection(AppSetting.strConnectionString))
            {
                conn.Open();
                // The whole batch runs in this one transaction, so a failure at any statement
                // undoes the Operation insert, the history moves and the ReconTrans deletes
                // together.
                SqlTransaction tr = conn.BeginTransaction("ElravikTransaction");
                try
                {
                    // The batch first writes an Operation row of type 11 and keeps its ID in a
                    // table variable. It then tags with @OpUserID the update's archived rows and
                    // every archived row that shares a ReconID with them, and sets the operation
                    // to type 12. Every tagged row is copied back into Transactions and deleted
                    // from history, the tag is cleared and the operation is set inactive. Finally
                    // it deletes the ReconTrans rows of the update's reconciled transactions and
                    // clears the recon fields on its rows whose ReconID is null.
                    using (var command = new SqlCommand(@"
If Object_Id('Tempdb..#ReconIDTable') IS NOT NULL DROP TABLE #ReconIDTable
--Undo from ReconTransHistory
DECLARE @OperationID TABLE (OperationID INT)

INSERT INTO dbo.Operation (UserID, OperationType, Active, [Description]) 
            OUTPUT INSERTED.OperationID INTO @OperationID
            VALUES(@OpUserID, 11, 1, 'Undo Recon History (U)')

UPDATE dbo.ReconTransHistory set OpUserID = @OpUserID WHERE UpdateID = @UpdateID
SELECT ReconID 
INTO #ReconIDTable
FROM ReconTransHistory 
WHERE UpdateID = @UpdateID

UPDATE
    A
SET
    A.OpUserID = @OpUserID
FROM
    ReconTransHistory A
    JOIN
    #ReconIDTable B ON A.ReconID = B.ReconID
WHERE
A.UpdateID != @UpdateID
UPDATE dbo.Operation set OperationType = 12 where OperationID = (SELECT TOP 1 OperationID FROM @OperationID)
INSERT INTO Transactions (Date1, Date2, Period, RefType, Ref, Amount, SAmount, Amount2, SAmount2, [Text], Notes, Extra1, Extra2, Extra3, Extra4, Extra5, Extra6, Extra7, Extra8, Extra9, Extra10, Extra11, Extra12, Extra13, Extra14, Extra15, Extra16, Extra17, Extra18, Extra19, Extra20, Extra21, Extra22, Extra23, Extra24, Extra25, Extra26, Extra27, Extra28, Extra29, Extra30, AccountID, DevID, Flag, UpdateID, OpUserID)
SELECT 
Date1, Date2, Period, RefType, Ref, Amount, SAmount, Amount2, SAmount2, [Text], Notes, Extra1, Extra2, Extra3, Extra4, Extra5, Extra6, Extra7, Extra8, Extra9, Extra10, Extra11, Extra12, Extra13, Extra14, Extra15, Extra16, Extra17, Extra18, Extra19, Extra20, Extra21, Extra22, Extra23, Extra24, Extra25, Extra26, Extra27, Extra28, Extra29, Extra30, AccountID, DevID, Flag, UpdateID, @OpUserID
FROM ReconTransHistory
WHERE OpUserID = @OpUserID
DELETE FROM ReconTransHistory WHERE OpUserID = @OpUserID
UPDATE Transactions  SET OpUserID = NULL WHERE OpUserID = @OpUserID
UPDATE dbo.Operation set Active = 'False' where OperationID = (SELECT TOP 1 OperationID FROM @OperationID)

--Undo From Tranactions
DELETE FROM dbo.ReconTrans WHERE ReconTrans.ReconID IN
(
SELECT DISTINCT
  Transactions.ReconID
FROM dbo.Transactions
WHERE
  Transactions.UpdateID = @UpdateID AND 
  Transactions.ReconID IS NOT NULL
)
UPDATE Transactions SET ReconDate = NULL, ReconRuleID = NULL, ReconUserID = NULL WHERE ReconID IS NULL AND UpdateID = @UpdateID
", conn, tr))
                    {
                        command.CommandTimeout = 3600; //Hard coded timeout for long running queries
                        // The current user's ID serves both as Operation.UserID and as the
                        // temporary tag that selects which ReconTransHistory rows are moved. Any
                        // history row already carrying this OpUserID is moved too.
                        command.Parameters.AddWithValue("@OpUserID", AppSetting.intUserID);
                        command.Parameters.AddWithValue("@UpdateID", updateID);
                        command.ExecuteNonQuery();
                    }
                    // The commit runs only after ExecuteNonQuery returns, so the whole batch is
                    // kept or dropped as one unit.
                    tr.Commit();
                }
                catch (Exception ex)
                {

                    try
                    {
                        // If the rollback itself fails, that failure is thrown with the rollback
                        // error as its inner exception, and the first exception is not attached.
                        tr.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        throw new BusinessLogic.StorageException("UndoReconciledUpdate - Transaction RollBack Error", ex2);
                    }
                    // After a successful rollback, the caller gets a StorageException wrapping the
                    // original error, and the data is as it was before the call.
                    throw new BusinessLogic.StorageException("UndoReconciledUpdate - Transaction RollBack Performed", ex);
                }
            }            
        }


        /// <summary>
        /// Undo update id. Transactions are rolled back.
        /// </summary>
        /// <param name="updateID"></param>
        public void UndoUpdateID(int updateID)
        {
            // Disposing the connection at the end of the using block also ends any transaction
            // that is still open.
            using (var conn = new SqlConnection(AppSetting.strConnectionString))
            {
                conn.Open();
                // The command is created before the transaction begins. It must have Transaction
                // set, as done below, before it runs: SqlCommand throws InvalidOperationException
                // when its connection has a pending local transaction that the command is not part
                // of.
                SqlCommand command = conn.CreateCommand();
                SqlTransaction tr = conn.BeginTransaction("UndoUpdate");

                try
                {
                    // The first part is the same history restore and recon clearing as in
                    // UndoReconciledUpdate. Then, because the archived rows are back in
                    // Transactions, the per-account sums taken next include them. For example, an
                    // account whose update rows total 74.50 and whose balance is 1000.00 ends at
                    // 925.50. Last, the UpdateTrans row is deleted.
                    string query = @"If Object_Id('Tempdb..#ReconIDTable') IS NOT NULL DROP TABLE #ReconIDTable
If Object_Id('Tempdb..#TempUpdateInfo') IS NOT NULL DROP TABLE #TempUpdateInfo
--Undo from ReconTransHistory
DECLARE @OperationID TABLE (OperationID INT)

INSERT INTO dbo.Operation (UserID, OperationType, Active, [Description]) 
            OUTPUT INSERTED.OperationID INTO @OperationID
            VALUES(@OpUserID, 11, 1, 'Undo Recon History (U)')

UPDATE dbo.ReconTransHistory set OpUserID = @OpUserID WHERE UpdateID = @UpdateID
SELECT ReconID 
INTO #ReconIDTable
FROM ReconTransHistory 
WHERE UpdateID = @UpdateID

UPDATE
    A
SET
    A.OpUserID = @OpUserID
FROM
    ReconTransHistory A
    JOIN
    #ReconIDTable B ON A.ReconID = B.ReconID
WHERE
A.UpdateID != @UpdateID
UPDATE dbo.Operation set OperationType = 12 where OperationID = (SELECT TOP 1 OperationID FROM @OperationID)
INSERT INTO Transactions (Date1, Date2, Period, RefType, Ref, Amount, SAmount, Amount2, SAmount2, [Text], Notes, Extra1, Extra2, Extra3, Extra4, Extra5, Extra6, Extra7, Extra8, Extra9, Extra10, Extra11, Extra12, Extra13, Extra14, Extra15, Extra16, Extra17, Extra18, Extra19, Extra20, Extra21, Extra22, Extra23, Extra24, Extra25, Extra26, Extra27, Extra28, Extra29, Extra30, AccountID, DevID, Flag, UpdateID, OpUserID)
SELECT 
Date1, Date2, Period, RefType, Ref, Amount, SAmount, Amount2, SAmount2, [Text], Notes, Extra1, Extra2, Extra3, Extra4, Extra5, Extra6, Extra7, Extra8, Extra9, Extra10, Extra11, Extra12, Extra13, Extra14, Extra15, Extra16, Extra17, Extra18, Extra19, Extra20, Extra21, Extra22, Extra23, Extra24, Extra25, Extra26, Extra27, Extra28, Extra29, Extra30, AccountID, DevID, Flag, UpdateID, @OpUserID
FROM ReconTransHistory
WHERE OpUserID = @OpUserID
DELETE FROM ReconTransHistory WHERE OpUserID = @OpUserID
UPDATE Transactions  SET OpUserID = NULL WHERE OpUserID = @OpUserID
UPDATE dbo.Operation set Active = 'False' where OperationID = (SELECT TOP 1 OperationID FROM @OperationID)

--Undo From Tranactions
DELETE FROM dbo.ReconTrans WHERE ReconTrans.ReconID IN
(
SELECT DISTINCT
  Transactions.ReconID
FROM dbo.Transactions
WHERE
  Transactions.UpdateID = @UpdateID AND 
  Transactions.ReconID IS NOT NULL
)
UPDATE Transactions SET ReconDate = NULL, ReconRuleID = NULL, ReconUserID = NULL WHERE ReconID IS NULL AND UpdateID = @UpdateID


--Undo UpdateID
--Read sum per AccountID
SELECT 
  SUM(Transactions.Amount) AS 'SumAccountID',
  Transactions.AccountID AS 'AccountID'
INTO #TempUpdateInfo
FROM dbo.Transactions INNER JOIN 
  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID
WHERE
  UpdateTrans.UpdateID = @UpdateID
GROUP BY UpdateTrans.UpdateID, Transactions.AccountID

--Updating balance minus sum per AccountID
DECLARE @ACCOUNT_ID INT
DECLARE @SUM_ACCOUNT_ID DECIMAL(20,2)

DECLARE CUR_ID CURSOR FAST_FORWARD
FOR
SELECT AccountID, SumAccountID FROM #TempUpdateInfo
OPEN CUR_ID
FETCH NEXT FROM CUR_ID INTO @ACCOUNT_ID, @SUM_ACCOUNT_ID;
WHILE @@FETCH_STATUS = 0
  BEGIN
	  UPDATE dbo.Accounts set Balance = Balance - @SUM_ACCOUNT_ID where AccountID = @ACCOUNT_ID
      FETCH NEXT FROM CUR_ID INTO @ACCOUNT_ID, @SUM_ACCOUNT_ID;
  END
CLOSE CUR_ID
DEALLOCATE CUR_ID

--Delete UpdateID
DELETE FROM UpdateTrans WHERE UpdateID = @UpdateID";

                    command.Connection = conn;
                    // Binds the command to the transaction begun above, so that ExecuteNonQuery is
                    // allowed and runs inside it.
                    command.Transaction = tr;
                    command.CommandText = query;
                    command.CommandTimeout = 3600; //Hard coded timeout for long running queries
                    // As in UndoReconciledUpdate, the current user's ID is the tag for the moved
                    // history rows and the Operation's UserID.
                    command.Parameters.AddWithValue("@OpUserID", AppSetting.intUserID);
                    command.Parameters.AddWithValue("@UpdateID", updateID);
                    command.ExecuteNonQuery();
                    tr.Commit();
                }
                catch (Exception e)
                {
                    try
                    {
                        tr.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        // Unlike UndoReconciledUpdate, these are plain Exception objects that
                        // carry only the message text. Callers that catch StorageException will
                        // not catch them, and the original stack trace is not kept.
                        throw new Exception("UndoUpdateID - Transaction RollBack Error: " + ex2.Message);
                    }
                    throw new Exception("UndoUpdateID - Transaction RollBack Performed: " + e.Message);
                }
            }
        }


        #endregion



        #region Private Members
        private int batchCount;

        private SqlConnection conn;

        /// <summary>
        /// Per update, live rows are counted per UpdateID with an IsReconciled flag of 1 when
        /// SUM(ReconID) is above zero, and archived rows are counted with IsReconciled always 1.
        /// For example, 3 unreconciled live rows and 2 archived rows give inner rows (3, flag 0)
        /// and (2, flag 1). The outer GROUP BY sums these to TransCount 5 and IsReconciled 1.
        /// "x.TransCount IS NOT NULL" drops updates with no rows in either table.
        /// </summary>
        private static readonly string SQL_SELECT_UPDATES = @"
SELECT TOP @Count
  UpdateTrans.UpdateID AS 'UpdateID',
  UpdateTrans.FileDate AS 'FileDate',
  UpdateTrans.FileSize AS 'FileSize',
  UpdateTrans.ImportInterfaceID AS 'ImportInterfaceID',
  UpdateTrans.PathInfo AS 'PathInfo',
  UpdateTrans.UpdateDate AS 'UpdateDate',
  UpdateTrans.UpdateType AS 'UpdateType',
  UpdateTrans.UserID AS 'UserID',
  Users.UserName AS 'UserName',
  SUM(x.TransCount) AS 'TransCount',
  (CASE WHEN SUM(x.IsReconciled) > 0 THEN 1 ELSE 0 END) AS 'IsReconciled',
  ImportInterfaces.ImportName AS 'ImportName'
FROM dbo.UpdateTrans INNER JOIN
  dbo.Users ON UpdateTrans.UserID = Users.UserID  LEFT OUTER JOIN
  dbo.ImportInterfaces ON UpdateTrans.ImportInterfaceID = ImportInterfaces.ImportInterfaceID LEFT OUTER JOIN
  (
SELECT SUM(TransCount) AS 'TransCount', UpdateID AS 'UpdateID', SUM(IsReconciled) AS 'IsReconciled' FROM 
(
SELECT 
  COUNT(Transactions.TransID) AS 'TransCount',
  Transactions.UpdateID AS 'UpdateID',
  ((CASE WHEN SUM(Transactions.ReconID) > 0 THEN 1 ELSE 0 END)) AS 'IsReconciled'
FROM dbo.Transactions
GROUP BY Transactions.UpdateID
HAVING COUNT(Transactions.TransID) > 0
UNION ALL
SELECT 
  COUNT(ReconTransHistory.TransHistoryID) AS 'TransCount',
  ReconTransHistory.UpdateID AS 'UpdateID',
  (1) AS 'IsReconciled'
FROM dbo.ReconTransHistory
GROUP BY ReconTransHistory.UpdateID
) u
GROUP BY u.UpdateID, u.IsReconciled
)x ON x.UpdateID = UpdateTrans.UpdateID
WHERE
  UpdateTrans.UpdateType IN (1,4,5) AND 
  x.TransCount IS NOT NULL
GROUP BY UpdateTrans.UpdateID, UpdateTrans.FileDate, UpdateTrans.FileSize, UpdateTrans.ImportInterfaceID, UpdateTrans.ImportInterfaceID, 
UpdateTrans.PathInfo, UpdateTrans.UpdateDate, UpdateTrans.UpdateType, UpdateTrans.UserID, Users.UserName, ImportInterfaces.ImportName, x.UpdateID
ORDER BY UpdateTrans.UpdateDate DESC
";

        /// <summary>
        /// Same shape as SQL_SELECT_UPDATES but for one ID. IsInHistory is 1 for live rows, 2
        /// for archived rows and 3 for both. IsReconciled is returned as the text 'True' or 'False', which
        /// Convert.ToBoolean accepts.
        /// </summary>
        private static readonly string SQL_SELECT_UPDATES_SINGLE_UPDATE_ID = @"SELECT
  UpdateTrans.UpdateID AS 'UpdateID',
  UpdateTrans.FileDate AS 'FileDate',
  UpdateTrans.FileSize AS 'FileSize',
  UpdateTrans.ImportInterfaceID AS 'ImportInterfaceID',
  UpdateTrans.PathInfo AS 'PathInfo',
  UpdateTrans.UpdateDate AS 'UpdateDate',
  UpdateTrans.UpdateType AS 'UpdateType',
  UpdateTrans.UserID AS 'UserID',
  Users.UserName AS 'UserName',
  x.TransCount AS 'TransCount',
  x.IsReconciled AS 'IsReconciled',
  ImportInterfaces.ImportName AS 'ImportName',
  x.IsInHistory AS 'IsInHistory'
FROM dbo.UpdateTrans INNER JOIN
  dbo.Users ON UpdateTrans.UserID = Users.UserID  LEFT OUTER JOIN
  dbo.ImportInterfaces ON UpdateTrans.ImportInterfaceID = ImportInterfaces.ImportInterfaceID LEFT OUTER JOIN
  (
SELECT SUM(TransCount) AS 'TransCount', UpdateID AS 'UpdateID', ((CASE WHEN SUM(IsReconciled) > 0 THEN 'True' ELSE 'False' END)) AS 'IsReconciled', SUM(IsInHistory) AS 'IsInHistory' FROM 
(
SELECT 
  COUNT(Transactions.TransID) AS 'TransCount',
  Transactions.UpdateID AS 'UpdateID',
  ((CASE WHEN SUM(Transactions.ReconID) > 0 THEN 1 ELSE 0 END)) AS 'IsReconciled',
  (1) AS 'IsInHistory'
FROM dbo.Transactions
GROUP BY Transactions.UpdateID
UNION ALL
SELECT 
  COUNT(ReconTransHistory.TransHistoryID) AS 'TransCount',
  ReconTransHistory.UpdateID AS 'UpdateID',
  (1) AS 'IsReconciled',
  (2) AS 'IsInHistory'
FROM dbo.ReconTransHistory
GROUP BY ReconTransHistory.UpdateID
) u
GROUP BY u.UpdateID
)x ON x.UpdateID = UpdateTrans.UpdateID

WHERE
  UpdateTrans.UpdateType IN (1,4,5) AND 
  x.TransCount IS NOT NULL AND UpdateTrans.UpdateID = @UpdateID
GROUP BY UpdateTrans.UpdateID, UpdateTrans.FileDate, UpdateTrans.FileSize, UpdateTrans.ImportInterfaceID, UpdateTrans.ImportInterfaceID, 
UpdateTrans.PathInfo, UpdateTrans.UpdateDate, UpdateTrans.UpdateType, UpdateTrans.UserID, Users.UserName, ImportInterfaces.ImportName, x.UpdateID, x.TransCount, x.IsReconciled, x.IsInHistory
ORDER BY UpdateTrans.UpdateDate DESC";


        /// <summary>
        /// Rows are collected into #UpdateIdTrans from live Transactions, then from
        /// ReconTransHistory through #UpdateIdTransHistory. #Sum then adds the Amounts per update
        /// and account from both sources: live 50 and 20 plus archived 30 gives 100. The final
        /// SELECT DISTINCT joins #Sum on both AccountID and UpdateID, so an account found in both
        /// sources appears once per update.
        /// </summary>
        private static readonly string SQL_SELECT_UPDATEDETAILS = @"
SELECT 
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  ReconGroups.ReconGroupName AS 'ReconGroupName',
  Accounts.AccountID AS 'AccountID',
  Accounts.Account AS 'Account',
  Accounts.Balance AS 'Balance',
  Accounts.AccountType AS 'AccountType',
  UpdateTrans.UpdateID AS 'UpdateID',
  UpdateTrans.UpdateDate AS 'UpdateDate'
INTO #UpdateIdTrans
FROM dbo.Entities INNER JOIN
  dbo.ReconGroups ON Entities.EntityID = ReconGroups.EntityID INNER JOIN
  dbo.Accounts ON ReconGroups.ReconGroupID = Accounts.ReconGroupID INNER JOIN
  dbo.Transactions ON Accounts.AccountID = Transactions.AccountID INNER JOIN
  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID
WHERE
  UpdateTrans.UpdateType IN (1,4,5) 
  AND UpdateTrans.UpdateID IN (@UpdateIDs)
GROUP BY Entities.EntityID, Entities.EntityName, ReconGroups.ReconGroupID, ReconGroups.ReconGroupName, Accounts.AccountID, Accounts.Account, Accounts.Balance, Accounts.AccountType,
UpdateTrans.UpdateID, UpdateTrans.UpdateDate
ORDER BY UpdateTrans.UpdateDate ASC



SELECT 
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  ReconGroups.ReconGroupName AS 'ReconGroupName',
  Accounts.AccountID AS 'AccountID',
  Accounts.Account AS 'Account',
  Accounts.Balance AS 'Balance',
  Accounts.AccountType AS 'AccountType',
  UpdateTrans.UpdateID AS 'UpdateID',
  UpdateTrans.UpdateDate AS 'UpdateDate'
INTO #UpdateIdTransHistory
FROM dbo.Entities INNER JOIN
  dbo.ReconGroups ON Entities.EntityID = ReconGroups.EntityID INNER JOIN
  dbo.Accounts ON ReconGroups.ReconGroupID = Accounts.ReconGroupID INNER JOIN
  dbo.ReconTransHistory ON Accounts.AccountID = ReconTransHistory.AccountID INNER JOIN
  dbo.UpdateTrans ON ReconTransHistory.UpdateID = UpdateTrans.UpdateID
WHERE
  UpdateTrans.UpdateType IN (1,4,5) 
  AND UpdateTrans.UpdateID IN (@UpdateIDs)
GROUP BY Entities.EntityID, Entities.EntityName, ReconGroups.ReconGroupID, ReconGroups.ReconGroupName, Accounts.AccountID, Accounts.Account, Accounts.Balance, Accounts.AccountType, UpdateTrans.UpdateID, UpdateTrans.UpdateDate
ORDER BY UpdateTrans.UpdateDate ASC

INSERT INTO #UpdateIdTrans (EntityID, EntityName, ReconGroupID, ReconGroupName, AccountID, Account, Balance, AccountType, UpdateID, UpdateDate)
SELECT 
  #UpdateIdTransHistory.EntityID AS 'EntityID',
  #UpdateIdTransHistory.EntityName AS 'EntityName',
  #UpdateIdTransHistory.ReconGroupID AS 'ReconGroupID',
  #UpdateIdTransHistory.ReconGroupName AS 'ReconGroupName',
  #UpdateIdTransHistory.AccountID AS 'AccountID',
  #UpdateIdTransHistory.Account AS 'Account',
  #UpdateIdTransHistory.Balance AS 'Balance',
  #UpdateIdTransHistory.AccountType AS 'AccountType',
  #UpdateIdTransHistory.UpdateID AS 'UpdateID',
  #UpdateIdTransHistory.UpdateDate AS 'UpdateDate'
FROM #UpdateIdTransHistory



SELECT SUM([Sum]) AS 'Sum',   
UpdateID AS 'UpdateID',
AccountID 'AccountID' 
INTO #Sum 
FROM 
(
SELECT 
  SUM(Transactions.Amount) AS 'Sum',
  Transactions.UpdateID AS 'UpdateID',
  Transactions.AccountID AS 'AccountID'
FROM dbo.Transactions
WHERE Transactions.UpdateID IN (@UpdateIDs)
GROUP BY Transactions.UpdateID, Transactions.AccountID
UNION ALL
SELECT 
  SUM(ReconTransHistory.Amount) AS 'Sum',
  ReconTransHistory.UpdateID AS 'UpdateID',
  ReconTransHistory.AccountID AS 'AccountID'
FROM dbo.ReconTransHistory
WHERE ReconTransHistory.UpdateID IN (@UpdateIDs)
GROUP BY ReconTransHistory.UpdateID, ReconTransHistory.AccountID
) u
GROUP BY u.UpdateID, u.AccountID
ORDER BY AccountID

SELECT DISTINCT
  #UpdateIdTrans.EntityID AS 'EntityID',
  #UpdateIdTrans.EntityName AS 'EntityName',
  #UpdateIdTrans.ReconGroupID AS 'ReconGroupID',
  #UpdateIdTrans.ReconGroupName AS 'ReconGroupName',
  #UpdateIdTrans.AccountID AS 'AccountID',
  #UpdateIdTrans.Account AS 'Account',
  #UpdateIdTrans.Balance AS 'Balance',
  #UpdateIdTrans.AccountType AS 'AccountType',
  #UpdateIdTrans.UpdateID AS 'UpdateID',
  #UpdateIdTrans.UpdateDate AS 'UpdateDate',
  #Sum.Sum AS Sum
FROM #UpdateIdTrans INNER JOIN
#Sum ON #Sum.AccountID = #UpdateIdTrans.AccountID AND #Sum.UpdateID = #UpdateIdTrans.UpdateID
ORDER BY EntityName, ReconGroupName, Account";


        /// <summary>
        /// Statically allocated instance of the singleton.
        /// </summary>
        private static CTransactionUpdateStore _instance = new CTransactionUpdateStore();
        #endregion
    }
}
