/*
 * Loads, edits and rolls back reconciliations of transactions in SQL Server and lays out an entity
 * summary in a WinForms grid. Read methods build their SQL, fill a DataTable, and show a message
 * box instead of throwing when the query fails, so callers get an empty result. The transaction
 * loaders append a boolean RSelect column that UndoReconciled later reads to find the rows the
 * user ticked. Cell writes go through the shared static connection scUpdateCell, which must be set
 * and opened first. LoadEntityInfo refreshes the static dtReconcileAndUpdateInfo cache before it
 * reads per-group dates and users from it through ReadFromReconcileAndUpdateInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Globalization;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.BusinessLogic.AuditLogHelper;
using System.Drawing;
using System.IO;
using MiteVio;


namespace EvvaFen
{
  /// <summary>
  /// Groups the database reads and writes behind the reconciliation screens; apart from the static
  /// caches and the shared update connection, each method opens and closes its own connection.
  /// </summary>
  class CReconcileGrid
  {
    /// <summary>
    /// Undoes every reconciliation that has at least one row with RSelect true, for all rows
    /// sharing that ReconID, in one database transaction, then returns a copy of dt without those
    /// rows and writes one audit entry. Example: ReconIDs [5,5,7,7,7] with only row 3 ticked: row 4
    /// is skipped, then row 3 triggers the undo of ReconID 7, rows 4, 3 and 2 are removed, and the
    /// scan resumes at row 1.
    /// </summary>
    public DataTable UndoReconciled( DataTable dt, int entityID, string entityName, int reconGroupID, string reconGroupName)
    {
      CLoginHandler.CheckUserLogInDate();
      //slajda så de delete poster længere nede på rette plads
      dt.DefaultView.Sort = "ReconID ASC";
      // Working on a sorted copy keeps the rows of one ReconID next to each other and leaves the
      // caller's rows untouched; only the caller's DefaultView.Sort is changed. If anything below
      // throws, the copy is dropped with it.
      dt = dt.DefaultView.ToTable().Copy();
      //Audit
      var reconciledIds = new List<long>();
      using (SqlConnection connection = new SqlConnection( AppSetting.strConnectionString))
      {
        connection.Open();
        // Every UPDATE and DELETE below runs in this one transaction, so either all of the
        // selected reconciliations are undone or none are.
        SqlTransaction dataOperationsTransaction = connection.BeginTransaction("ElravikTransaction");
        try
        {
          string strSql = "";
          // Scans from the bottom up, so deleting rows at or above the current index never skips a
          // row that has not been examined yet.
          for (int i = dt.Rows.Count - 1; i >= 0; i--)
          {
            if (dt.Rows[i]["RSelect"] != DBNull.Value &&
              Convert.ToBoolean(dt.Rows[i]["RSelect"]))
            {
              //Get ReconID
              long longReconID = Convert.ToInt64(dt.Rows[i]["ReconID"]);
              // Rows of the same reconciliation at higher indexes were already passed, so remove them too.
              for (int j = dt.Rows.Count - 1; j > i; j--)
              {
                // The RowState check must come first, because reading a field of a row already
                // marked Deleted throws.
                if (dt.Rows[j].RowState != DataRowState.Deleted &&
                  Convert.ToInt64(dt.Rows[j]["ReconID"]) == longReconID)
                {
                  dt.Rows[j].Delete();
                }
              }
              //Delete Transactions
                strSql = @"UPDATE Transactions SET ReconDate = NULL, ReconRuleID = NULL, ReconUserID = NULL, ReconID = NULL WHERE ReconID = @ReconID
DELETE FROM ReconTrans WHERE ReconTrans.ReconID = @ReconID";
              // The batch detaches every transaction carrying this ReconID and removes its
              // ReconTrans rows. Both statements run once per reconciliation, however many of its
              // rows are ticked.
              SqlCommand cmd = new SqlCommand(strSql, connection, dataOperationsTransaction);
              cmd.CommandTimeout = 3600;
              cmd.Parameters.AddWithValue("@ReconID", longReconID);
              cmd.ExecuteNonQuery();

              // The ID is recorded once per undone reconciliation, so the audit list holds no
              // duplicates.
              dt.Rows[i].Delete();
              reconciledIds.Add(longReconID);
              // Steps past the ticked row so the inner loop starts at the next row up.
              i--;
              //Backward jump
              for (; i >= 0; i--)
              {
                // At the first row with another ReconID, i is moved forward by one to cancel the
                // outer loop's coming decrement, so that row is the next one examined. If the loop
                // runs off the top, i ends at -1 and the outer loop stops.
                if (Convert.ToInt64(dt.Rows[i]["ReconID"]) != longReconID)
                {
                  i++;
                  //Forward jump but only one
                  break;
                }
                dt.Rows[i].Delete();
              }
            }
            // Stops once row 0 has been examined; otherwise the for condition would end the loop
            // on its next decrement.
            if (i == 0)
            {
              break;
            }
          }
          // AcceptChanges drops every row marked Deleted from the copy, so the returned table
          // holds only the rows still reconciled.
          dt.AcceptChanges();

          dataOperationsTransaction.Commit();
        }
        catch (Exception ex1)
        {
          // The original error is kept as text, because the rollback below may throw its own
          // exception.
          string strCommitExceptionType = "Commit Exception Type: " + ex1.GetType()?.ToString()+ "  Message: " + ex1.Message;
          try
          {
            dataOperationsTransaction.Rollback();
          }
          catch (Exception ex2)
          {
            string strRollbackExceptionType = "Transaction RollBack Error: " + ex2.GetType()?.ToString()+ "  Message: " + ex2.Message;
            // If the rollback itself fails, the thrown message carries only the rollback error.
            throw new Exception("UndoReconciled: " + strRollbackExceptionType);
          }
          // After a successful rollback the caller gets a new exception whose message holds the
          // original error type and message.
          throw new Exception("UndoReconciled - Transaction RollBack Performed: " + strCommitExceptionType);
        }
      }
      // The audit entry is written only after the commit succeeds, and it lists the ReconIDs that
      // were undone.
      AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.ReconciliationUndo, new
      {
        OperationType = CAuditLogHelper.OperationTypes.ReconciliationUndo,
        EntityId = entityID,
        EntityName = entityName,
        ReconGroupId = reconGroupID,
        ReconGroupName = reconGroupName,
        ReconciledIds = reconciledIds,
      });
      return dt;
    }
    /// <summary>
    /// Set by LoadEntityInfo on each call.
    /// </summary>
    static Assembly assembly;
    /// <summary>
    /// Reads the localized labels for the entity overview; it is valid only after LoadEntityInfo
    /// has set it.
    /// </summary>
    static ResourceManager resourceManager;
    /// <summary>
    /// Fills the combo box with the distinct days on which the group's transactions were
    /// reconciled, newest first, and selects the newest. Style 120 yields 'yyyy-mm-dd hh:mi:ss' and
    /// the first 10 characters keep the date, so one day appears once even with many
    /// reconciliations, e.g. '2023-04-07'.
    /// </summary>
    public static void LoadReconDate( ToolStripComboBox tscb, int intReconGroupID)
    {
      tscb.Items.Clear();
      DataTable dt = new DataTable();
      string strSql = @"SELECT DISTINCT
  SUBSTRING(REPLACE(CONVERT(VARCHAR, Transactions.ReconDate, 120), '/', '-'), 1, 10) AS 'ReconDate'
FROM dbo.Accounts INNER JOIN 
  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN 
  dbo.Transactions ON Accounts.AccountID = Transactions.AccountID
WHERE
  ReconGroups.ReconGroupID = "+ intReconGroupID.ToString()+ @" AND Transactions.ReconID IS NOT NULL
ORDER BY SUBSTRING(REPLACE(CONVERT(VARCHAR, Transactions.ReconDate, 120), '/', '-'), 1, 10) DESC
";
      // If the query fails the error is shown and dt stays empty, so the combo box is left cleared
      // with no selection.
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand sqlCommand = new SqlCommand(strSql, sqlConnection);
        sqlCommand.CommandTimeout = 3600;
        sqlConnection.Open();
        SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlCommand);
        sqlAdapter.Fill(dt);
        sqlConnection.Close();
        sqlAdapter.Dispose();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error LoadReconDate", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      int i;
      for (i = 0; i < dt.Rows.Count; i++)
      {
        tscb.Items.Add(dt.Rows[i]["ReconDate"].ToString());
      }
      // With no dates there is nothing to select, and setting SelectedIndex to 0 on an empty list
      // would throw.
      if (i == 0)
      {
        return;
      }
      tscb.SelectedIndex = 0;
    }
    /// <summary>
    /// Returns the saved filter for one column of the group's column settings as a DataTable read
    /// from its stored XML. It returns null when no settings row matches, when the query fails, or
    /// when FilterSettings is NULL or empty.
    /// </summary>
    public DataTable GetFilterSettings( int intReconGroupID, string strColumnName)
    {
      DataTable dtHelpTable = new DataTable();

      string strSql = @"SELECT 
  ColumnsSettings.IsFiltered AS 'IsFiltered',
  ColumnsSettings.FilterSettings AS 'FilterSettings'
FROM dbo.ReconGroups INNER JOIN
  dbo.ColumnsSettings ON ReconGroups.ColumnsSettingsID = ColumnsSettings.ColumnsSettingsID
WHERE
  ColumnsSettings.ColumnName LIKE @ColumnName AND 
  ReconGroups.ReconGroupID = " + intReconGroupID.ToString();
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand sqlCommand = new SqlCommand(strSql, sqlConnection);
        sqlCommand.CommandTimeout = 3600;
        // The name is matched with LIKE, so % or _ in it act as wildcards. A null name becomes an
        // empty pattern, which matches only an empty ColumnName.
        sqlCommand.Parameters.AddWithValue("@ColumnName", strColumnName ?? "");
        sqlConnection.Open();
        SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlCommand);
        sqlAdapter.Fill(dtHelpTable);
        sqlConnection.Close();
        sqlAdapter.Dispose();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error GetFilterSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      if (dtHelpTable.Rows.Count == 0)
      {
        return null;
      }
      DataTable dtFilterSettingsReturn = null;
      // Only the first matching row is used. A NULL FilterSettings turns into "" through ToString,
      // which takes the null path.
      if (dtHelpTable.Rows[0]["FilterSettings"].ToString() != "")
      {
        dtFilterSettingsReturn = new DataTable();
        StringReader stringReader = new StringReader(dtHelpTable.Rows[0]["FilterSettings"].ToString());
        // This ReadXml call is outside the try, so XML that cannot be read throws to the caller. A
        // DataTable with no columns cannot infer a schema, so the stored XML must carry its own.
        dtFilterSettingsReturn.ReadXml(stringReader);
      }
      return dtFilterSettingsReturn;
    }
    /// <summary>
    /// Returns the group's column settings as objects sorted by their Order value; if the query
    /// fails the result is an empty array.
    /// </summary>
    public static CColumnSettings[] GetColumnSettings( int intReconGroupID)
    {
      DataTable dtHelpTable = new DataTable();
      string strSql = @"SELECT 
  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID',
  ColumnsSettings.ColumnsSettingsName AS 'ColumnsSettingsName',
  ColumnsSettings.ColumnName AS 'ColumnName',
  ColumnsSettings.GridColumnName AS 'GridColumnName',
  ColumnsSettings.ShowColumn AS 'ShowColumn',
  ColumnsSettings.IsEditable AS 'IsEditable',
  ColumnsSettings.IsFiltered AS 'IsFiltered',
  ColumnsSettings.FilterSettings AS 'FilterSettings',
  ColumnsSettings.[Order] AS 'Order'
FROM dbo.ReconGroups INNER JOIN
  dbo.ColumnsSettings ON ReconGroups.ColumnsSettingsID = ColumnsSettings.ColumnsSettingsID
WHERE
  ReconGroups.ReconGroupID = " + intReconGroupID.ToString() + @"
ORDER BY ColumnsSettings.[Order] ASC";
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand sqlCommand = new SqlCommand(strSql, sqlConnection);
        sqlCommand.CommandTimeout = 3600;
        sqlConnection.Open();
        SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlCommand);
        sqlAdapter.Fill(dtHelpTable);
        sqlConnection.Close();
        sqlAdapter.Dispose();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error GetColumnSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // A NULL in a text column becomes an empty string through Convert.ToString. A NULL in an ID,
      // flag or Order column makes the conversion throw, and this projection is outside the try.
      return (from row in dtHelpTable.AsEnumerable() select new CColumnSettings
      {
        ID = Convert.ToInt32(row["ColumnsSettingsID"]),
        Name = Convert.ToString(row["ColumnsSettingsName"]),
        ColumnName = Convert.ToString(row["ColumnName"]),
        GridColumnName = Convert.ToString(row["GridColumnName"]),
        ShowColumn = Convert.ToBoolean(row["ShowColumn"]),
        IsEditable = Convert.ToBoolean(row["IsEditable"]),
        IsFiltered = Convert.ToBoolean(row["IsFiltered"]),
        FilterSettings = Convert.ToString(row["FilterSettings"]),
        Order = Convert.ToInt32(row["Order"])
      }).ToArray<CColumnSettings>();
    }
    /// <summary>
    /// Lists the saved grid layouts (ID, name, type) of one group; the table is empty when none
    /// exist or the query fails.
    /// </summary>
    public DataTable LoadGridLayoutsList( int reconGroupId)
    {
      DataTable dtHelpTable = new DataTable();
      string strSql = @"SELECT
TransactionGridLayouts.GridLayoutID as 'GridLayoutID',
TransactionGridLayouts.Name as 'Name',
TransactionGridLayouts.Type as 'Type'
FROM dbo.TransactionGridLayouts
WHERE TransactionGridLayouts.ReconGroupID = "+reconGroupId.ToString();

      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand sqlCommand = new SqlCommand(strSql, sqlConnection);
        sqlCommand.CommandTimeout = 3600;
        sqlConnection.Open();
        SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlCommand);
        sqlAdapter.Fill(dtHelpTable);
        sqlConnection.Close();
        sqlAdapter.Dispose();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error Can't load GridLayouts", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return dtHelpTable;

    }
    /// <summary>
    /// Loads the group's open transactions: ReconID is NULL, OpUserID is NULL, and the transaction
    /// belongs to a load whose UpdateType is zero or more. They come sorted by SAmount ascending,
    /// with account details joined in.
    /// </summary>
    public DataTable LoadReconGroupTrans( int intReconGroupID)
    {
      DataTable dt = new DataTable();
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
        connection.Open();
        SqlCommand cmd = connection.CreateCommand();
        cmd.CommandTimeout = 3600;
        cmd.CommandText = @"SELECT 
  Transactions.AccountID AS 'AccountID',
  Transactions.Amount AS 'Amount',
  Transactions.Date1 AS 'Date1',
  Transactions.Date2 AS 'Date2',
  Transactions.DevID AS 'DevID',
  Transactions.Extra1 AS 'Extra1',
  Transactions.Extra2 AS 'Extra2',
  Transactions.Extra3 AS 'Extra3',
  Transactions.Extra4 AS 'Extra4',
  Transactions.Extra5 AS 'Extra5',
  Transactions.Extra6 AS 'Extra6',
  Transactions.Extra7 AS 'Extra7',
  Transactions.Extra8 AS 'Extra8',
  Transactions.Extra9 AS 'Extra9',
  Transactions.Extra10 AS 'Extra10',
  Transactions.Extra11 AS 'Extra11',
  Transactions.Extra12 AS 'Extra12',
  Transactions.Extra13 AS 'Extra13',
  Transactions.Extra14 AS 'Extra14',
  Transactions.Extra15 AS 'Extra15',
  Transactions.Extra16 AS 'Extra16',
  Transactions.Extra17 AS 'Extra17',
  Transactions.Extra18 AS 'Extra18',
  Transactions.Extra19 AS 'Extra19',
  Transactions.Extra20 AS 'Extra20',
  Transactions.Extra21 AS 'Extra21',
  Transactions.Extra22 AS 'Extra22',
  Transactions.Extra23 AS 'Extra23',
  Transactions.Extra24 AS 'Extra24',
  Transactions.Extra25 AS 'Extra25',
  Transactions.Extra26 AS 'Extra26',
  Transactions.Extra27 AS 'Extra27',
  Transactions.Extra28 AS 'Extra28',
  Transactions.Extra29 AS 'Extra29',
  Transactions.Extra30 AS 'Extra30',
  Transactions.Amount2 AS 'Amount2',
  Transactions.SAmount2 AS 'SAmount2',
  Transactions.Flag AS 'Flag',
  Transactions.Notes AS 'Notes',
  Transactions.Period AS 'Period',
  Transactions.ReconID AS 'ReconID',
  Transactions.[Ref] AS 'Ref',
  Transactions.RefType AS 'RefType',
  Transactions.SAmount AS 'SAmount',
  Transactions.Text AS 'Text',
  Transactions.TransID AS 'TransID',
  Accounts.Account AS 'Account',
  Accounts.AccountType AS 'AccountType',
  Accounts.ReconGroupID AS 'ReconGroupID'
FROM dbo.Transactions INNER JOIN
  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN
  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID
WHERE
  Transactions.ReconID IS NULL AND 
  Accounts.ReconGroupID = " + intReconGroupID.ToString() + @" AND 
  UpdateTrans.UpdateType >= 0 AND Transactions.OpUserID IS NULL
ORDER BY Transactions.SAmount ASC";
        // Because the join to UpdateTrans is inner, a transaction whose UpdateID has no
        // UpdateTrans row is left out.
        cmd.CommandType = CommandType.Text;
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dt);
        connection.Close();
        adapter.Dispose();

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error LoadReconGroupTrans", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      // The selection column is added even after a failed query, so callers always find RSelect.
      // It is non-null with default false, so new rows start unticked.
      dt.Columns.Add(new DataColumn()
      {
        ColumnName = "RSelect",
        DataType = typeof(bool),
        DefaultValue = false,
        AllowDBNull = false
      });
      return dt;
    }
    /// <summary>
    /// Loads the group's reconciled transactions whose ReconDate is on or after strReconciledDate,
    /// sorted by SAmount, together with the reconciling user, rule and date.
    /// </summary>
    public DataTable LoadReconGroupTransReconciled( int intReconGroupID, string strReconciledDate)
    {
      DataTable dt = new DataTable();
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
        connection.Open();
        SqlCommand cmd = connection.CreateCommand();
        cmd.CommandTimeout = 3600;
        cmd.CommandText = @"SELECT 
  Transactions.AccountID AS 'AccountID',
  Transactions.Amount AS 'Amount',
  Transactions.Date1 AS 'Date1',
  Transactions.Date2 AS 'Date2',
  Transactions.DevID AS 'DevID',
  Transactions.Extra1 AS 'Extra1',
  Transactions.Extra2 AS 'Extra2',
  Transactions.Extra3 AS 'Extra3',
  Transactions.Extra4 AS 'Extra4',
  Transactions.Extra5 AS 'Extra5',
  Transactions.Extra6 AS 'Extra6',
  Transactions.Extra7 AS 'Extra7',
  Transactions.Extra8 AS 'Extra8',
  Transactions.Extra9 AS 'Extra9',
  Transactions.Extra10 AS 'Extra10',
  Transactions.Extra11 AS 'Extra11',
  Transactions.Extra12 AS 'Extra12',
  Transactions.Extra13 AS 'Extra13',
  Transactions.Extra14 AS 'Extra14',
  Transactions.Extra15 AS 'Extra15',
  Transactions.Extra16 AS 'Extra16',
  Transactions.Extra17 AS 'Extra17',
  Transactions.Extra18 AS 'Extra18',
  Transactions.Extra19 AS 'Extra19',
  Transactions.Extra20 AS 'Extra20',
  Transactions.Extra21 AS 'Extra21',
  Transactions.Extra22 AS 'Extra22',
  Transactions.Extra23 AS 'Extra23',
  Transactions.Extra24 AS 'Extra24',
  Transactions.Extra25 AS 'Extra25',
  Transactions.Extra26 AS 'Extra26',
  Transactions.Extra27 AS 'Extra27',
  Transactions.Extra28 AS 'Extra28',
  Transactions.Extra29 AS 'Extra29',
  Transactions.Extra30 AS 'Extra30',
  Transactions.Amount2 AS 'Amount2',
  Transactions.SAmount2 AS 'SAmount2',
  Transactions.Flag AS 'Flag',
  Transactions.Notes AS 'Notes',
  Transactions.Period AS 'Period',
  Transactions.ReconID AS 'ReconID',
  Transactions.[Ref] AS 'Ref',
  Transactions.RefType AS 'RefType',
  Transactions.SAmount AS 'SAmount',
  Transactions.Text AS 'Text',
  Transactions.TransID AS 'TransID',
  Accounts.Account AS 'Account',
  Accounts.AccountType AS 'AccountType',
  Accounts.ReconGroupID AS 'ReconGroupID',
  Transactions.ReconDate AS 'ReconDate',
  Transactions.ReconRuleID AS 'ReconRuleID',
  Users.UserName AS 'UserName'
FROM dbo.Transactions INNER JOIN
  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN
  dbo.Users ON Transactions.ReconUserID = Users.UserID
WHERE
  Transactions.ReconID IS NOT NULL AND 
  Accounts.ReconGroupID = " + intReconGroupID.ToString() + @" AND 
  Transactions.ReconDate >= @ReconciledDate
ORDER BY Transactions.SAmount ASC";
        // SQL Server converts the text to a datetime. A date-only value such as '2023-04-07' means
        // midnight, so that whole day is included. A null date becomes '', which converts to
        // 1900-01-01 and so keeps every reconciled row.
        cmd.Parameters.AddWithValue("@ReconciledDate", strReconciledDate ?? "");
        // The inner join to Users drops any reconciled transaction whose ReconUserID matches no
        // user.
        cmd.CommandType = CommandType.Text;
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dt);
        connection.Close();
        adapter.Dispose();

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error LoadReconGroupTransReconciled", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      // Unlike LoadReconGroupTrans, this RSelect column allows DBNull, which UndoReconciled checks
      // for before converting.
      DataColumn idCol = new DataColumn("RSelect", typeof(bool));
      idCol.DefaultValue = false;
      dt.Columns.Add(idCol);

      return dt;
    }
    /// <summary>
    /// Wraps a column name in square brackets, first trimming every leading and trailing bracket
    /// and doubling any ']' left inside. Examples: "Extra1" gives "[Extra1]", "[Notes]" gives
    /// "[Notes]", "a]b" gives "[a]]b]" and null gives "[]".
    /// </summary>
    static string QuoteColumnName(string columnName)
    {
      return "[" + (columnName ?? "").Trim('[', ']').Replace("]", "]]") + "]";
    }
    /// <summary>
    /// Writes one cell of one transaction through the shared scUpdateCell connection with no
    /// transaction of its own. The connection must already be open, and failures are only shown to
    /// the user.
    /// </summary>
    public static void WriteCellContent( string strColumnName, long longTransID, string strContent)
    {
      // The parameter name is built from the raw column name, so that name must also be usable
      // after '@'.
      string strSql = "UPDATE dbo.Transactions set " + QuoteColumnName(strColumnName) + " = @" + strColumnName + " where TransID = @TransID";
      try
      {
        SqlCommand cmd = new SqlCommand(strSql, scUpdateCell);
        // The value is always sent as text; SQL Server converts it to the column's type and raises
        // an error if it cannot.
        cmd.Parameters.AddWithValue("@" + strColumnName, strContent);
        cmd.Parameters.AddWithValue("@TransID", longTransID);
        cmd.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error WriteCellContent", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    /// <summary>
    /// Same as WriteCellContent but against ReconTransHistory. Here longTransID is matched against
    /// TransHistoryID, and the value uses a fixed parameter name.
    /// </summary>
    public static void WriteCellContentHistory( string strColumnName, long longTransID, string strContent)
    {
      string strSql = "UPDATE dbo.ReconTransHistory set "+ QuoteColumnName(strColumnName) + " = @value where TransHistoryID = @TransHistoryID";
      try
      {
        SqlCommand cmd = new SqlCommand(strSql, scUpdateCell);
        cmd.Parameters.AddWithValue("@value", strContent);
        cmd.Parameters.AddWithValue("@TransHistoryID", longTransID);
        cmd.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error WriteCellContent", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    /// <summary>
    /// Sets one column to the same value on every listed transaction inside one transaction on
    /// scUpdateCell, then writes a hand-reconciliation audit entry. On any failure the updates are
    /// rolled back, the error is shown and no audit entry is written. An empty list commits nothing
    /// and still logs zero transactions.
    /// </summary>
    public static void WriteCellContent(string columnName, List<long> transIds, string content, int entityID, string entityName, int reconGroupID, string reconGroupName)
    {
      string strSql = "UPDATE dbo.Transactions set " + QuoteColumnName(columnName) + " = @Content where TransID = @TransID";
      using (var sqlTransaction = scUpdateCell.BeginTransaction())
      {
        try
        {
          SqlCommand cmd = new SqlCommand(strSql, scUpdateCell, sqlTransaction);
          cmd.Transaction = sqlTransaction;

          // One command is reused for every ID. Its parameters are cleared after each run, because
          // adding @Content and @TransID a second time would give duplicate names.
          foreach ( long transId in transIds)
          {
            cmd.Parameters.AddWithValue("@Content", content);
            cmd.Parameters.AddWithValue("@TransID", transId);
            cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
          }
          sqlTransaction.Commit();
        }
        catch (Exception ex)
        {
          try
          {
            // Errors from the rollback are ignored, so the user sees only the original error.
            sqlTransaction.Rollback();
          }
          catch (Exception)
          {
          }
          MessageBox.Show(ex.Message, "Error WriteCellContent", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
      }
      //Audit
      AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.ReconciliationByHand, new
      {
        OperationType = CAuditLogHelper.OperationTypes.TransactionChanged,
        EntityId = entityID,
        EntityName = entityName,
        ReconGroupId = reconGroupID,
        ReconGroupName = reconGroupName,
        NumberOfTransactions = transIds.Count,
        TransIds = transIds,
      });
    }
    /// <summary>
    /// Draws a read-only summary for one entity into dgv. It shows an entity banner, then a block
    /// for each recon group (header, last reconciliation and update info, column labels, one row
    /// per account) and a bold subtotal row after each group. Rows are added by position rather
    /// than by binding.
    /// </summary>
    public static void LoadEntityInfo(int intEntityID, DataGridView dgv)
    {
      DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
      assembly = Assembly.Load("EvvaFen");
      resourceManager = new ResourceManager("EvvaFen.Lang.Lang", assembly);
      // Sets the UI culture of the whole current thread to the user's language, which
      // resourceManager uses for the labels below.
      Thread.CurrentThread.CurrentUICulture = new CultureInfo(AppSetting.userCredentials.UserInfo.LanguageCulture);

      // Must run before the group loop, which reads the cache this call fills.
      GetLastReconcileAndUpdateInfo();

      DataTable dt = new DataTable();
      dgv.Columns.Clear();

      // The first temp table holds every account of the entity's groups. The second holds the
      // count and sum of open transactions per account. The LEFT JOIN gives 0 to accounts with no
      // open transactions. Sorting by group name keeps each group's accounts together, which the
      // loop's group-change check relies on.
      string strSql = @"If Object_Id('Tempdb..#TempReconGroupInfo') IS NOT NULL DROP TABLE #TempReconGroupInfo
If Object_Id('Tempdb..#TempSumCount') IS NOT NULL DROP TABLE #TempSumCount

SELECT 
Entities.EntityName AS 'Entity',
ReconGroups.ReconGroupName AS 'ReconGroupName',
ReconGroups.ReconGroupID AS 'ReconGroupID',
Accounts.Account AS 'Account',
Accounts.AccountType AS 'AccountType',
Accounts.Balance AS 'Balance',
Accounts.AccountID AS 'AccountID'
INTO #TempReconGroupInfo
FROM  Accounts WITH (NOLOCK),Entities WITH (NOLOCK),ReconGroups WITH (NOLOCK)
WHERE Accounts.ReconGroupID=ReconGroups.ReconGroupID
	AND 
	Entities.EntityID=ReconGroups.EntityID
	AND Entities.EntityID = @EntityID 

SELECT 
COALESCE(SUM(Transactions.Amount),0) AS 'SumOpenTransactions',
COALESCE(COUNT(Transactions.Amount),0) AS 'OpenTransactions',
Accounts.AccountID
INTO #TempSumCount 
FROM UpdateTrans WITH (NOLOCK),Transactions WITH (NOLOCK),ReconGroups WITH (NOLOCK), Accounts WITH (NOLOCK)
WHERE UpdateTrans.UpdateID = Transactions.UpdateID
	AND
	Transactions.AccountID=Accounts.AccountID
	AND 
	Accounts.ReconGroupID=ReconGroups.ReconGroupID
	AND 
	Transactions.ReconID IS NULL
	AND
	UpdateTrans.UpdateType >= 0
GROUP BY Accounts.AccountID

SELECT 
  #TempReconGroupInfo.Entity,
  #TempReconGroupInfo.ReconGroupName,
  #TempReconGroupInfo.ReconGroupID,
  #TempReconGroupInfo.Account,
  #TempReconGroupInfo.AccountType,
  #TempReconGroupInfo.Balance,
  ISNULL(#TempSumCount.OpenTransactions,0) AS 'OpenTransactions',
  ISNULL(#TempSumCount.SumOpenTransactions,0) AS 'SumOpenTransactions',
  #TempReconGroupInfo.AccountID
FROM #TempReconGroupInfo LEFT OUTER JOIN 
#TempSumCount ON #TempSumCount.AccountID = #TempReconGroupInfo.AccountID
ORDER BY #TempReconGroupInfo.ReconGroupName ASC";
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
        connection.Open();
        SqlCommand cmd = connection.CreateCommand();
        cmd.CommandTimeout = 3600;
        cmd.CommandText = strSql;
        cmd.Parameters.AddWithValue("@EntityID", intEntityID);
        cmd.CommandType = CommandType.Text;
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dt);
        connection.Close();
        adapter.Dispose();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error LoadEntityInfo", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      if (dt.Rows.Count == 0)
      {
        // When the entity has no accounts, the grid is left with its columns cleared and nothing
        // added.
        return;
      }
      //ReconGroup Permissions
      if (!AppSetting.userCredentials.PermissionToAllEntities &&
        AppSetting.userCredentials.ProfileType != EvvaFen.BusinessLogic.UserCredentials.CUserCredentials.Profile.EntityAdmin)
      {
        //Remove ReconGroups from rows
        for (int i = dt.Rows.Count - 1; i >= 0; i--)
        {
          if (dt.Rows[i]["ReconGroupID"] != DBNull.Value)
          {
            int intReconGroupID = Convert.ToInt32(dt.Rows[i]["ReconGroupID"]);
            if (!AppSetting.userCredentials.ReconGroupsPermission.Contains(intReconGroupID))
            {
              dt.Rows[i].Delete();
            }
          }
        }
        dt.AcceptChanges();
      }

      // The five columns are only positional slots: Account, Balance, open count, open sum and a
      // spare. The layout rows written below put other text into the same slots.
      DataGridViewColumn column0 = new DataGridViewColumn();
      DataGridViewCell cell0 = new DataGridViewTextBoxCell();
      column0.CellTemplate = cell0;
      column0.HeaderText = "Account";
      column0.Name = "Account";
      column0.DataPropertyName = "Account";
      column0.Width = 200;
      dgv.Columns.Add(column0);

      DataGridViewColumn column1 = new DataGridViewColumn();
      DataGridViewCell cell1 = new DataGridViewTextBoxCell();
      cell1.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
      column1.CellTemplate = cell1;
      column1.HeaderText = "Balance";
      column1.Name = "Balance";
      column1.DataPropertyName = "Balance";
      column1.Width = 100;
      dgv.Columns.Add(column1);

      DataGridViewColumn column2 = new DataGridViewColumn();
      DataGridViewCell cell2 = new DataGridViewTextBoxCell();
      cell2.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
      column2.CellTemplate = cell2;
      column2.HeaderText = "OpenTransactions";
      column2.Name = "OpenTransactions";
      column2.DataPropertyName = "OpenTransactions";
      column2.Width = 100;
      dgv.Columns.Add(column2);

      DataGridViewColumn column3 = new DataGridViewColumn();
      DataGridViewCell cell3 = new DataGridViewTextBoxCell();
      cell3.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
      column3.CellTemplate = cell3;
      column3.HeaderText = "OpenSum";
      column3.Name = "OpenSum";
      column3.DataPropertyName = "OpenSum";
      column3.Width = 100;
      dgv.Columns.Add(column3);

      DataGridViewColumn column4 = new DataGridViewColumn();
      DataGridViewCell cell4 = new DataGridViewTextBoxCell();
      column4.CellTemplate = cell4;
      column4.HeaderText = "Extra";
      column4.Name = "Extra";
      column4.DataPropertyName = "Extra";
      dgv.Columns.Add(column4);

      dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      dgv.ReadOnly = true;
      dgv.AllowUserToAddRows = false;
      dgv.AllowUserToResizeRows = false;
      dgv.RowHeadersVisible = false;
      dgv.ColumnHeadersVisible = false;
      dgv.CellBorderStyle = DataGridViewCellBorderStyle.None;

      // Running totals for the current group, written as a subtotal row when the group changes and
      // once more after the loop.
      decimal decSaldo = 0;
      int intCounter = 0;
      bool bolFirstReconGroupDone = true;

      string strReconGroupName = "";
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        if (i == 0)
        {
          dgv.Rows.Add(new Object[] { dt.Rows[0]["Entity"].ToString() });
          dgv.Rows[dgv.Rows.Count - 1].Height = 30;
          foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
          {
            cell.Style.BackColor = AppSetting.colorEntityBackColor;
            cell.Style.Font = new Font("Microsoft Sans Serif", 14, FontStyle.Bold);
            cell.Style.ForeColor = Color.White;
          }
        }
        // A change of group name, not of ID, starts a new block, so two groups with the same name
        // would share one block and one subtotal.
        if (strReconGroupName != dt.Rows[i]["ReconGroupName"].ToString())
        {
          // Closes the previous group with its subtotal. Example: accounts with 3 and 2 open items
          // summing 100.50 and -20.25 give a row "", "", "5", "80.25" in a culture that uses '.'
          // as decimal sign.
          if (!bolFirstReconGroupDone)
          {
            dgv.Rows.Add(new Object[] { "", "", intCounter.ToString(), Convert.ToDecimal(decSaldo).ToString("N", CultureInfo.CurrentCulture) });
            foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
            {
              cell.Style.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
            }
          }

          dgv.Rows.Add(new Object[] { dt.Rows[i]["ReconGroupName"].ToString() });
          foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
          {
            cell.Style.BackColor = AppSetting.colorReconGroupsBackColor;
            cell.Style.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
          }

          dgv.Rows.Add(new Object[] { resourceManager.GetString("CReconcileGrid_EntityOver_AR"), resourceManager.GetString("CReconcileGrid_EntityOver_Updated"),
            resourceManager.GetString("CReconcileGrid_EntityOver_LR"), resourceManager.GetString("CReconcileGrid_EntityOver_LRB") });
          foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
          {
            cell.Style.BackColor = AppSetting.colorReconGroupsBackColor;
            cell.Style.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
          }

          string strReconDate = "";
          string strUserName = "";
          string strLastReconciliation = "";
          string strUpdateDate = "";
          ReadFromReconcileAndUpdateInfo(Convert.ToInt32(dt.Rows[i]["ReconGroupID"]), out strReconDate, out strUserName, out strLastReconciliation, out strUpdateDate);

          // The values follow the label row above: the last reconciliation percentage, the last
          // update date, the latest reconciliation date and that reconciliation's user.
          dgv.Rows.Add(new Object[] { strLastReconciliation, strUpdateDate, strReconDate, strUserName });
          foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
          {
            cell.Style.Font = new Font(AppSetting.fontStandard, FontStyle.Regular);
          }

          dgv.Rows.Add(new Object[] { resourceManager.GetString("CReconcileGrid_EntityOver_Account"), resourceManager.GetString("CReconcileGrid_EntityOver_Balance"),
            resourceManager.GetString("CReconcileGrid_EntityOver_Open"), resourceManager.GetString("CReconcileGrid_EntityOver_Sum") });
          foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
          {
            cell.Style.BackColor = AppSetting.colorReconGroupsBackColor;
            cell.Style.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
          }
          decSaldo = 0;
          intCounter = 0;
          strReconGroupName = dt.Rows[i]["ReconGroupName"].ToString();
          bolFirstReconGroupDone = false;
        }

        // A NULL sum adds nothing and is shown as 0.
        if (dt.Rows[i]["SumOpenTransactions"] == DBNull.Value)
        {
          decSaldo = decSaldo + 0;
          dgv.Rows.Add(new Object[] { dt.Rows[i]["Account"].ToString(), Convert.ToDecimal(dt.Rows[i]["Balance"]).ToString("N", CultureInfo.CurrentCulture),
          dt.Rows[i]["OpenTransactions"].ToString(), Convert.ToDecimal(0).ToString("N", CultureInfo.CurrentCulture)});
          foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
          {
            cell.Style.Font = new Font(AppSetting.fontStandard, FontStyle.Regular);
          }
        }
        else
        {
          decSaldo = decSaldo + Convert.ToDecimal(dt.Rows[i]["SumOpenTransactions"]);
          dgv.Rows.Add(new Object[] { dt.Rows[i]["Account"].ToString(), Convert.ToDecimal(dt.Rows[i]["Balance"]).ToString("N", CultureInfo.CurrentCulture),
          dt.Rows[i]["OpenTransactions"].ToString(), Convert.ToDecimal(dt.Rows[i]["SumOpenTransactions"]).ToString("N", CultureInfo.CurrentCulture)});
          foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
          {
            cell.Style.Font = new Font(AppSetting.fontStandard, FontStyle.Regular);
          }
        }
        intCounter = intCounter + Convert.ToInt32(dt.Rows[i]["OpenTransactions"]);
        foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
        {
          // Only the open sum column is right-aligned on each account row; the other cells keep
          // their default alignment.
          if (cell.ColumnIndex == 3 /*Saldo*/)
          {
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
          }
        }
      }

      // Writes the subtotal of the last group, which the group-change check inside the loop never
      // reaches.
      dgv.Rows.Add(new Object[] { "", "", intCounter.ToString(), Convert.ToDecimal(decSaldo).ToString("N", CultureInfo.CurrentCulture) });
      foreach (DataGridViewCell cell in dgv.Rows[dgv.Rows.Count - 1].Cells)
      {
        cell.Style.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
      }
      dgv.ClearSelection();
    }
    /// <summary>
    /// Reads the user's Rights XML into a table. A missing user makes Rows[0] throw inside the try,
    /// so the error is shown and an empty table is returned. A NULL Rights value also leaves the
    /// table empty.
    /// </summary>
    static DataTable GetUserRights( int intUserID)
    {
      DataTable dtHelpTable = new DataTable();
      DataTable dtRights = new DataTable();
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
        sqlConnection.Open();
        SqlCommand sqlCommand = sqlConnection.CreateCommand();
        sqlCommand.CommandText = @"SELECT 
  Users.Rights AS 'Rights'
FROM dbo.Users INNER JOIN 
  dbo.UserProfiles ON Users.UserProfileID = UserProfiles.UserProfileID
WHERE
  Users.UserID = " + intUserID.ToString();
        sqlCommand.CommandType = CommandType.Text;
        SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlCommand);
        sqlAdapter.Fill(dtHelpTable);
        sqlConnection.Close();
        sqlAdapter.Dispose();
        // The join to UserProfiles is inner, so a user without a matching profile counts as
        // missing.
        if (dtHelpTable.Rows[0]["Rights"] != DBNull.Value)
        {
          StringReader stringReader = new StringReader(dtHelpTable.Rows[0]["Rights"].ToString());
          dtRights.ReadXml(stringReader);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error GetUserRights", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return dtRights;
    }
    /// <summary>
    /// Finds the first cached row for the group and returns its values as display strings, or ""
    /// for any value that is missing. Because the cache is sorted by group and then latest
    /// ReconDate, the first match holds the most recent reconciliation and its user.
    /// GetLastReconcileAndUpdateInfo must have run first, because the cache is null until then.
    /// </summary>
    static void ReadFromReconcileAndUpdateInfo(int intReconGroupID, out string strReconDate, out string strUserName, out string strLastReconciliation, out string strUpdateDate)
    {
      strReconDate = "";
      strUserName = "";
      strLastReconciliation = "";
      strUpdateDate = "";

      for (int i = 0; i < dtReconcileAndUpdateInfo.Rows.Count; i++)
      {
        if (Convert.ToInt32(dtReconcileAndUpdateInfo.Rows[i]["ReconGroupID"]) == intReconGroupID)
        {
          if (dtReconcileAndUpdateInfo.Rows[i]["ReconDate"] != DBNull.Value)
          {
            // An empty format string gives the general date and time pattern of the current
            // culture.
            strReconDate = Convert.ToDateTime(dtReconcileAndUpdateInfo.Rows[i]["ReconDate"]).ToString("", CultureInfo.CurrentCulture);
          }
          if (dtReconcileAndUpdateInfo.Rows[i]["UserName"] != DBNull.Value)
          {
            strUserName = dtReconcileAndUpdateInfo.Rows[i]["UserName"].ToString();
          }
          if (dtReconcileAndUpdateInfo.Rows[i]["LastReconciliation"] != DBNull.Value)
          {
            // The stored value is shown as a whole-number percentage, e.g. 87 gives "87%"; a value
            // outside the Int16 range would make this conversion throw.
            strLastReconciliation = Convert.ToInt16(dtReconcileAndUpdateInfo.Rows[i]["LastReconciliation"]).ToString() + "%";
          }
          if (dtReconcileAndUpdateInfo.Rows[i]["UpdateDate"] != DBNull.Value)
          {
            strUpdateDate = Convert.ToDateTime(dtReconcileAndUpdateInfo.Rows[i]["UpdateDate"]).ToString("", CultureInfo.CurrentCulture);
          }
          break;
        }
      }
    }

    /// <summary>
    /// The cache is shared by all callers and replaced on every LoadEntityInfo call.
    /// </summary>
    static DataTable dtReconcileAndUpdateInfo;
    /// <summary>
    /// Rebuilds the cache with one row per group and reconciling user. Each row holds that user's
    /// latest ReconDate, the group's LastReconciliation value, and the latest UpdateDate of any
    /// transaction in the group. Groups with no reconciled transactions get no row, so their fields
    /// show blank.
    /// </summary>
    static void GetLastReconcileAndUpdateInfo()
    {
      dtReconcileAndUpdateInfo = new DataTable();

      try
      {
        SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
        connection.Open();
        SqlCommand cmd = connection.CreateCommand();
        cmd.CommandTimeout = 3600;
        cmd.CommandText = @"If Object_Id('Tempdb..#TempReconInfo') IS NOT NULL DROP TABLE #TempReconInfo

SELECT DISTINCT
  Max(Transactions.ReconDate) AS 'ReconDate',
  Transactions.ReconUserID AS 'ReconUserID',
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  ReconGroups.LastReconciliation AS 'LastReconciliation', 
  a.UpdateDate AS 'UpdateDate', 
  ReconGroups.ReconGroupName AS 'ReconGroupName'
INTO #TempReconInfo
FROM dbo.ReconGroups WITH (NOLOCK) INNER JOIN
  (
  SELECT DISTINCT
  Max(UpdateTrans.UpdateDate) AS 'UpdateDate',
  ReconGroups.ReconGroupID AS 'ReconGroupID'
FROM dbo.Accounts WITH (NOLOCK) INNER JOIN 
  dbo.ReconGroups WITH (NOLOCK) ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN 
  dbo.Transactions WITH (NOLOCK) ON Accounts.AccountID = Transactions.AccountID INNER JOIN 
  dbo.UpdateTrans WITH (NOLOCK) ON Transactions.UpdateID = UpdateTrans.UpdateID
  GROUP BY ReconGroups.ReconGroupID
  ) a 
  ON ReconGroups.ReconGroupID = a.ReconGroupID INNER JOIN
  dbo.Accounts WITH (NOLOCK) ON ReconGroups.ReconGroupID = Accounts.ReconGroupID INNER JOIN
  dbo.Transactions WITH (NOLOCK) ON Accounts.AccountID = Transactions.AccountID
WHERE Transactions.ReconID IS NOT NULL

GROUP BY Transactions.ReconUserID, ReconGroups.ReconGroupID, ReconGroups.LastReconciliation, a.ReconGroupID, a.UpdateDate, ReconGroups.ReconGroupName
ORDER BY ReconGroups.ReconGroupID, Max(Transactions.ReconDate) DESC

SELECT
  #TempReconInfo.ReconDate,
  Users.UserName,
  #TempReconInfo.ReconGroupID,
  #TempReconInfo.LastReconciliation, 
  #TempReconInfo.UpdateDate, 
  #TempReconInfo.ReconGroupName
FROM #TempReconInfo LEFT OUTER JOIN
dbo.Users WITH (NOLOCK) ON #TempReconInfo.ReconUserID = Users.UserID
ORDER BY ReconGroupID, ReconDate DESC";
        cmd.CommandType = CommandType.Text;
        SqlDataAdapter sqlAdapter = new SqlDataAdapter(cmd);
        // If the query fails the error is shown and the cache stays as an empty table, so every
        // lookup returns blanks instead of failing.
        sqlAdapter.Fill(dtReconcileAndUpdateInfo);
        connection.Close();
        sqlAdapter.Dispose();

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error GetLastReconcileAndUpdateInfo", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Shared by all three write methods. It must be assigned and opened before any of them runs,
    /// and it stays open between calls.
    /// </summary>
    public static SqlConnection scUpdateCell;
  }
}
