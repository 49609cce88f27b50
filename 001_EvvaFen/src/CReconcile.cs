/*
 * Reconciles a user's selection of open transactions against SQL Server inside one database
 * transaction, and also loads and saves per-recon-group deviation settings and sets transaction
 * flags. ReconcileManually reserves a ReconTrans row and checks each selected TransID for an
 * existing ReconID. When the selected amounts do not net to zero, it builds a deviation row from
 * one chosen selected row, and InsertDeviationTrans writes that row as a pair of opposite-signed
 * transactions. It then stamps ReconID, date, rule and user onto each selected row, accepts the
 * ReconTrans row, commits and writes an audit entry. Pending rows in ReconTrans, Transactions and
 * UpdateTrans carry the negated AppSetting.intUserID as a temporary marker until they are accepted
 * in the same transaction, and the caller's DataTable is edited in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;


using EvvaFen.BusinessLogic.AuditLogHelper;

using EvvaFen.BusinessLogic.Login;


using MiteVio;


namespace EvvaFen
{
  /// <summary>
  /// The private helpers and AcceptUpdateID work on the connection and transaction they are handed,
  /// which ReconcileManually opens; the static methods each open their own connection from
  /// AppSetting.strConnectionString.
  /// </summary>
  class CReconcile
  {
    /// <summary>
    /// Returns true after commit. Returns false when any selected row already has a ReconID in the
    /// database, after removing every row the database shows as reconciled from dtOpenTransactions.
    /// Database errors roll back and are rethrown wrapped in an Exception. The entity and recon
    /// group arguments only feed the audit log; the deviation lookups use
    /// AppSetting.intSelectedReconGroup. boolDeviationTransInfoFromNewest decides whether the
    /// deviation row copies the newest or the oldest selected row.
    /// </summary>
    public bool ReconcileManually(DataTable dtOpenTransactions, bool boolDeviationTransInfoFromNewest, int entityID, string entityName, int reconGroupID, string reconGroupName)
    {
      CLoginHandler.CheckUserLogInDate();

      //
      using (SqlConnection conn = new SqlConnection(AppSetting.strConnectionString))
      {
        conn.Open();
        SqlTransaction transaction;

        // BEGIN TRANSACTION *********
        // Start a local transaction.
        transaction = conn.BeginTransaction("ElravikTransaction");
        // Every database step from here runs in the transaction, so any exception reaches the
        // outer catch, which rolls back.
        try
        {
          // CREATE ReconID and Load instance values 
          long longReconID = -1;
          // Placeholders only; CreateReconID overwrites all three, with the new ReconID, the
          // ReconDate the database assigned, and rule -1.
          DateTime dateReconDate = DateTime.Now;
          int intReconRuleID = -1;
          // The ReconTrans row comes first because its ID is stamped on the deviation pair and on
          // the selected rows; it holds the negated user ID until the final UPDATE writes the real
          // one.
          CreateReconID(out longReconID, out dateReconDate, out intReconRuleID, conn, transaction);

          int i = 0;
          // Control to make sure no rows are changed
          Boolean boolOpenTransNotChanged = false;

          // Net of the selected Amounts. Example: +100.00 and -99.50 sum to 0.50, which is
          // non-zero and triggers a deviation pair, while +100.00 and -100.00 sum to 0 and skip
          // it.
          decimal selectedTransSum = 0;
          for (i = 0; i < dtOpenTransactions.Rows.Count; i++)
          {
            // A DBNull RSelect counts as not selected, and every later loop uses the same test.
            if (dtOpenTransactions.Rows[i]["RSelect"] != DBNull.Value && Convert.ToBoolean(dtOpenTransactions.Rows[i]["RSelect"]))
              selectedTransSum += Convert.ToDecimal(dtOpenTransactions.Rows[i]["Amount"]);
          }
          // Only the decision comes from selectedTransSum; the amounts written to the deviation
          // come from AppSetting.decDeviation and AppSetting.decDeviationAmount2.
          if (selectedTransSum != 0)
          {
            // SELECTED ACCOUNTID & Date
            int diviationAccountID = LoadDefaultDiviationAccountID(conn, transaction);
            // Counts selected rows seen so far, so y == 0 marks the first selected row even when
            // unselected rows come before it.
            int y = 0;
            // Set once a selected row with AccountType 1 has been taken as the template.
            bool restSelected = false;
            // Set once a selected row in the default deviation account has been taken. After that,
            // only another deviation-account row can replace the template, and only while
            // restSelected is still false.
            bool diviationRowFound = false;
            // The start value never matters, because the first selected row always overwrites it.
            DateTime dtSelectedDiviationDate = new DateTime(9999, 12, 31);
            // NewRow gives a detached row with the table's schema. It receives the chosen row's
            // values and is then overwritten into the deviation row, so no selected row is
            // changed.
            DataRow drSelected = dtOpenTransactions.NewRow();
            // Picks the template row. A deviation-account row outranks an AccountType 1 row, which
            // outranks any other row, and within a rank the date setting prefers the oldest or
            // newest. Example with the oldest setting: selected rows A (type 0, 5 Jan), B (type 1,
            // 9 Jan) and C (type 1, 3 Jan). A is taken first, B replaces it by rank, and C
            // replaces B because it is older.
            for (i = 0; i < dtOpenTransactions.Rows.Count; i++)
            {
              // Processes pending window messages between the per-row database round trips so the
              // form keeps responding.
              Application.DoEvents();
              if (dtOpenTransactions.Rows[i]["RSelect"] != DBNull.Value && Convert.ToBoolean(dtOpenTransactions.Rows[i]["RSelect"]))
              {
                // Control if any row is already reconciled
                if (CheckTransIDIsReconciled(Convert.ToInt64(dtOpenTransactions.Rows[i]["TransID"]), conn, transaction))
                  boolOpenTransNotChanged = true;

                // Find date for diviation row
                if (Convert.ToInt32(dtOpenTransactions.Rows[i]["AccountID"]) == diviationAccountID && !diviationRowFound)
                {
                  // Diviation account
                  dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                  // Assigning ItemArray copies the column values into drSelected; the two rows
                  // stay separate objects.
                  drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                  diviationRowFound = true;
                }
                else if (Convert.ToInt32(dtOpenTransactions.Rows[i]["AccountType"]) == 1 && !restSelected && !diviationRowFound)
                {
                  // Unreconciled account
                  dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                  drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                  restSelected = true;
                }

                // selected Date1
                if (y == 0)
                {
                  // The first selected row is always taken, even if a branch above already picked
                  // it. Since a non-zero sum needs at least one selected row, the template never
                  // stays the blank NewRow.
                  dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                  drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                }
                else if (!boolDeviationTransInfoFromNewest)
                {
                  // Settings = Oldest date
                  if (Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]) < dtSelectedDiviationDate && !restSelected && !diviationRowFound)
                  {
                    // Oldest mode with nothing ranked yet: any older row replaces the template.
                    dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                    drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                  }
                  else if (Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]) < dtSelectedDiviationDate && Convert.ToInt32(dtOpenTransactions.Rows[i]["AccountType"]) == 1 && restSelected != false && !diviationRowFound)
                  {
                    // Oldest mode after an AccountType 1 row was taken: only an older AccountType
                    // 1 row replaces it, and only until a deviation-account row is found.
                    dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                    drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                  }
                  else if (Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]) < dtSelectedDiviationDate && Convert.ToInt32(dtOpenTransactions.Rows[i]["AccountID"]) == diviationAccountID && !restSelected)
                  {
                    // An older deviation-account row replaces an earlier deviation-account
                    // template, which requires that no AccountType 1 row was taken first.
                    if (diviationRowFound)
                    {
                      dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                      drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                    }
                  }
                }
                else
                {
                  // Settings = Newest date
                  if (Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]) > dtSelectedDiviationDate && !restSelected && !diviationRowFound)
                  {
                    // Newest mode mirrors the three oldest-mode branches with the date comparison
                    // reversed.
                    dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                    drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                  }
                  else if (Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]) > dtSelectedDiviationDate && Convert.ToInt32(dtOpenTransactions.Rows[i]["AccountType"]) == 1 && restSelected != false && !diviationRowFound)
                  {
                    dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                    drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                  }
                  else if (Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]) > dtSelectedDiviationDate && Convert.ToInt32(dtOpenTransactions.Rows[i]["AccountID"]) == diviationAccountID && !restSelected)
                  {
                    if (diviationRowFound)
                    {
                      dtSelectedDiviationDate = Convert.ToDateTime(dtOpenTransactions.Rows[i]["Date1"]);
                      drSelected.ItemArray = dtOpenTransactions.Rows[i].ItemArray;
                    }
                  }
                }

                // Incremented only for selected rows.
                y++;
              }
            }
            // An already-reconciled selection aborts here, before anything is inserted into
            // Transactions; only the ReconTrans row exists so far.
            if (boolOpenTransNotChanged)
            {
              // delete unchanged rows
              for (i = dtOpenTransactions.Rows.Count - 1; i >= 0; i--)
              {
                // Scans every row, selected or not, so the caller's table loses all rows the
                // database now shows as reconciled.
                if (CheckTransIDIsReconciled(Convert.ToInt64(dtOpenTransactions.Rows[i]["TransID"]), conn, transaction))
                {
                  dtOpenTransactions.Rows[i].Delete();
                  // Accepting the deleted row removes it from Rows at once, which is why the scan
                  // runs from the end and keeps lower indices valid.
                  dtOpenTransactions.Rows[i].AcceptChanges();
                }
              }
              // Rollback
              DeleteReconID(longReconID, conn, transaction);

              // No Commit runs before this return. The transaction is still pending when the using
              // block disposes the connection, so SQL Server rolls it back together with the
              // DeleteReconID delete.
              return false;
            }
            // INSERT/UPDATE deviation trans
            // ADD Selected date
            drSelected["ReconID"] = longReconID;
            // ADD DEVID
            long maxDevID = GetMaxDeviationID(AppSetting.intSelectedReconGroup, conn, transaction) + 1;
            // One above the current maximum for the recon group. With no deviations yet,
            // GetMaxDeviationID yields 100, so the first one gets 101.
            drSelected["DevID"] = maxDevID;

            // ADD FLAG
            drSelected["Flag"] = 0;

            // ADD Audit Log Notes Field
            drSelected["Notes"] = "Deviation: " + maxDevID.ToString();

            // ADD Diviation Amount
            drSelected["Amount"] = AppSetting.decDeviation;
            // SAmount holds the absolute value, obtained by dropping the minus sign from the text
            // form: -12.50 becomes "12.50" and then 12.50.
            drSelected["SAmount"] = Convert.ToDecimal(AppSetting.decDeviation.ToString().Replace("-", ""));

            // ADD Diviation Amount2
            drSelected["Amount2"] = AppSetting.decDeviationAmount2;
            // Same sign stripping for the second amount.
            drSelected["SAmount2"] = Convert.ToDecimal(AppSetting.decDeviationAmount2.ToString().Replace("-", ""));

            // Left unselected so the recheck and the UPDATE loop below skip it; it stays in the
            // table as an open transaction.
            drSelected["RSelect"] = false;

            // Writes the deviation pair and returns the TransID of its open half; the negated half
            // is already reconciled under longReconID.
            long devTransID = InsertDeviationTrans(drSelected, dateReconDate, intReconRuleID, AppSetting.intUserID, conn, transaction);

            // Gives the in-memory row the key of its Transactions row.
            drSelected["TransID"] = devTransID;
            // Adding attaches the detached row, and AcceptChanges then marks it Unchanged instead
            // of Added.
            dtOpenTransactions.Rows.Add(drSelected);
            dtOpenTransactions.AcceptChanges();
          }

          // Check selected rows again before updating reconID
          for (i = 0; i < dtOpenTransactions.Rows.Count; i++)
          {
            Application.DoEvents();
            // Runs just before the UPDATEs and catches rows reconciled elsewhere since the first
            // check. When the sum was zero, this is the only check.
            if (dtOpenTransactions.Rows[i]["RSelect"] != DBNull.Value && Convert.ToBoolean(dtOpenTransactions.Rows[i]["RSelect"]))
            {
              // Control if any row is already reconciled
              if (CheckTransIDIsReconciled(Convert.ToInt64(dtOpenTransactions.Rows[i]["TransID"]), conn, transaction))
                boolOpenTransNotChanged = true;
            }
          }
          // Same abort as above, but the deviation pair may already have been inserted; that
          // insert goes away with the uncommitted transaction.
          if (boolOpenTransNotChanged)
          {
            // delete unchanged rows
            for (i = dtOpenTransactions.Rows.Count - 1; i >= 0; i--)
            {
              if (CheckTransIDIsReconciled(Convert.ToInt64(dtOpenTransactions.Rows[i]["TransID"]), conn, transaction))
              {
                dtOpenTransactions.Rows[i].Delete();
                // Accepting the whole table after each Delete removes that row immediately, as the
                // per-row AcceptChanges does in the first abort path.
                dtOpenTransactions.AcceptChanges();
              }
            }
            // Rollback
            DeleteReconID(longReconID, conn, transaction);

            return false;
          }
          // ALL OK SAVE multiple rows
          try
          {
            // Empty at first; each command below receives its real text through CommandText before
            // it executes.
            string strCommand = "";
            // Runs backwards because Delete removes a row still in the Added state at once, which
            // would shift the indices of later rows.
            for (i = dtOpenTransactions.Rows.Count - 1; i >= 0; i--)
            {
              if (dtOpenTransactions.Rows[i]["RSelect"] != DBNull.Value && Convert.ToBoolean(dtOpenTransactions.Rows[i]["RSelect"]))
              {
                SqlCommand cmd = new SqlCommand(strCommand, conn, transaction)
                {
                  CommandTimeout = 3600
                };

                // Stamps the shared ReconID, the database ReconDate, rule -1 and the current user;
                // the negated half of any deviation pair already carries the same values.
                strCommand = "UPDATE dbo.Transactions set ReconID = @ReconID, ReconDate = @ReconDate, ReconRuleID = @ReconRuleID, ReconUserID = @ReconUserID where TransID = @TransID";
                cmd.CommandText = strCommand;
                cmd.Parameters.AddWithValue("@ReconID", longReconID);
                cmd.Parameters.AddWithValue("@ReconDate", dateReconDate);
                cmd.Parameters.AddWithValue("@ReconRuleID", intReconRuleID);
                cmd.Parameters.AddWithValue("@ReconUserID", AppSetting.intUserID);
                cmd.Parameters.AddWithValue("@TransID", Convert.ToInt64(dtOpenTransactions.Rows[i]["TransID"]));

                // Execute the command.
                cmd.ExecuteNonQuery();
                // Remove from instance table
                dtOpenTransactions.Rows[i].Delete();
              }
            }

            // Accpet Datatable
            dtOpenTransactions.AcceptChanges();

            // ACCEPT ReconID
            SqlCommand cmdRecon = new SqlCommand(strCommand, conn, transaction)
            {
              CommandTimeout = 3600
            };

            // Replaces the negated user ID written by CreateReconID, which turns the pending
            // ReconTrans row into an accepted one.
            strCommand = "UPDATE dbo.ReconTrans set UserID = @UserID where ReconID = @ReconID";
            cmdRecon.CommandText = strCommand;
            cmdRecon.Parameters.AddWithValue("@ReconID", longReconID);
            cmdRecon.Parameters.AddWithValue("@UserID", AppSetting.intUserID);

            // Execute the command.
            cmdRecon.ExecuteNonQuery();
          }
          catch (Exception ex)
          {
            // Wraps and rethrows; the outer catch then rolls back and wraps the message a second
            // time.
            throw new Exception("ReconcileManually: " + ex?.ToString());
          }
          // End Control to make sure no rows are changed
          dtOpenTransactions.AcceptChanges();
          // Commit follows only after every selected row is updated and the ReconTrans row is
          // accepted.
          transaction.Commit();
          {
            // Written after Commit, so it records a reconciliation already saved. log_timestamp
            // formats the database ReconDate from CreateReconID, not the local clock.
            AuditLog.CreateLogEntry(MiteVio.AuditLog.EntryTypesPk.Reconciliation, new
            {
              Operation = CAuditLogHelper.OperationTypes.ReconciliationManually,

              TransGroupID = entityID,
              TransGroupName = entityName,

              ReconGroupID = reconGroupID,
              ReconGroupName = reconGroupName,

              log_timestamp = dateReconDate.ToString("yyyy-MM-dd HH:mm:ss"),
              ReconID = longReconID,

            });
          }
          return true;
          // END TRANSACTION *********
        }
        catch (Exception ex)
        {
          // Attempt to roll back the transaction.
          string strException = "Commit Exception Type: " + ex.GetType().ToString() + "  Message: " + ex.Message;
          // If Rollback also fails, only the rollback error is thrown, and the original
          // exception's details are dropped.
          try
          {
            transaction.Rollback();
          }
          catch (Exception ex2)
          {
            // This catch block will handle any errors that may have occurred 
            // on the server that would cause the rollback to fail, such as 
            // a closed connection.

            string strException2 = "Transaction RollBack Error: " + ex2.GetType().ToString() + "  Message: " + ex2.Message;

            throw new Exception("ReconcileManually: " + strException2);
          }
          // The message carries only the original type and message, not its stack trace.
          throw new Exception("ReconcileManually - Transaction RollBack Performed: " + strException);

        }
      }//end using (SqlConnection conn = new SqlConnection(strConnectionString))
    }

    /// <summary>
    /// Returns the group's DefaultDiviationAccountID, or 0 when it is NULL, in which case only rows
    /// with AccountID 0 match as deviation-account rows. The group must exist, because Rows[0] is
    /// read outside the try block.
    /// </summary>
    private int LoadDefaultDiviationAccountID(SqlConnection conn, SqlTransaction transaction)
    {
      DataTable dataTable = new DataTable();

      try
      {
        SqlCommand cmd = new SqlCommand("SELECT " +
              "ReconGroups.DefaultDiviationAccountID AS 'DefaultDiviationAccountID'" +
              Environment.NewLine + "FROM dbo.ReconGroups" +
              Environment.NewLine + "WHERE" +
              Environment.NewLine + "  ReconGroups.ReconGroupID = @ReconGroupID", conn, transaction);
        // Reads the group held in AppSetting rather than one passed in.
        cmd.Parameters.AddWithValue("@ReconGroupID", AppSetting.intSelectedReconGroup);
        SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);

        // Fill the data table
        dataAdapter.Fill(dataTable);

        dataAdapter.Dispose();
      }
      catch (Exception ex)
      {
        throw new Exception("LoadDefaultDiviationAccountID: " + ex?.ToString());
      }
      if (dataTable.Rows[0]["DefaultDiviationAccountID"] != DBNull.Value)
        return Convert.ToInt32(dataTable.Rows[0]["DefaultDiviationAccountID"]);
      else
        return 0;

    }

    /// <summary>
    /// Writes the deviation as two Transactions rows under one new UpdateID. The first copies dr's
    /// amounts, has no ReconID and stays open. The second negates Amount and Amount2 and is
    /// reconciled under dr's ReconID, so the two rows cancel. Returns the first row's TransID.
    /// </summary>
    private long InsertDeviationTrans(DataRow dr, DateTime dateReconDate, int intReconRuleID, int intReconUserID, SqlConnection conn, SqlTransaction transaction)
    {
      // Get UpdateID
      int intUpdateID = CreateUpdateID(conn, transaction);

      // TransID
      long longDevTransID = -1;
      // Read once because both inserts use it, the second with its sign flipped: 0.50 here gives
      // -0.50 there.
      decimal decAmount = Convert.ToDecimal(dr["Amount"]);

      // The same statement text serves both inserts; only the parameter values differ.
      string strCommand = "INSERT INTO dbo.Transactions" +
          " (Date1, Date2, Period, RefType, Ref, Amount, SAmount, Amount2, SAmount2, Text, Notes, " +
          "Extra1, Extra2, Extra3, Extra4, Extra5, Extra6, Extra7, Extra8, Extra9, Extra10, Extra11, Extra12, Extra13, Extra14, Extra15, Extra16, Extra17, Extra18, Extra19, Extra20, Extra21, Extra22, Extra23, Extra24, Extra25, Extra26, Extra27, Extra28, Extra29, Extra30, " +
          "AccountID, ReconID, UpdateID, DevID, OpUserID, ReconDate, ReconRuleID, ReconUserID) " +
          Environment.NewLine + @"            VALUES(@Date1, @Date2, @Period, @RefType, @Ref, @Amount, @SAmount, @Amount2, @SAmount2, @Text, @Notes, " +
          "@Extra1, @Extra2, @Extra3, @Extra4, @Extra5, @Extra6, @Extra7, @Extra8, @Extra9, @Extra10, @Extra11, @Extra12, @Extra13, @Extra14, @Extra15, @Extra16, @Extra17, @Extra18, @Extra19, @Extra20, @Extra21, @Extra22, @Extra23, @Extra24, @Extra25, @Extra26, @Extra27, @Extra28, @Extra29, @Extra30, " +
          "@AccountID, @ReconID, @UpdateID, @DevID, @OpUserID, @ReconDate, @ReconRuleID, @ReconUserID)";

      try
      {
        SqlCommand cmd = new SqlCommand(strCommand, conn, transaction);
        cmd.CommandTimeout = 3600;

        // Date1 and Period are converted without a DBNull check, so the template row must have
        // both set.
        cmd.Parameters.AddWithValue("@Date1", Convert.ToDateTime(dr["Date1"]));

        if (dr["Date2"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Date2", Convert.ToDateTime(dr["Date2"]));
        else
          cmd.Parameters.AddWithValue("@Date2", DBNull.Value);

        cmd.Parameters.AddWithValue("@Period", Convert.ToInt32(dr["Period"]));

        if (dr["RefType"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@RefType", dr["RefType"].ToString());
        else
          cmd.Parameters.AddWithValue("@RefType", DBNull.Value);

        if (dr["Ref"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Ref", dr["Ref"].ToString());
        else
          cmd.Parameters.AddWithValue("@Ref", DBNull.Value);

        cmd.Parameters.AddWithValue("@Amount", decAmount);
        cmd.Parameters.AddWithValue("@SAmount", Convert.ToDecimal(dr["SAmount"]));


        // DBNull is passed through, although ReconcileManually always fills Amount2 and SAmount2
        // from AppSetting.
        if (dr["Amount2"] != DBNull.Value)
        {
          Decimal amount2 = Convert.ToDecimal(dr["Amount2"]);
          cmd.Parameters.AddWithValue("@Amount2", amount2);
        }
        else
          cmd.Parameters.AddWithValue("@Amount2", DBNull.Value);

        if (dr["SAmount2"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@SAmount2", Convert.ToDecimal(dr["SAmount2"]));
        else
          cmd.Parameters.AddWithValue("@SAmount2", DBNull.Value);

        if (dr["Text"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Text", dr["Text"].ToString());
        else
          cmd.Parameters.AddWithValue("@Text", DBNull.Value);

        if (dr["Notes"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Notes", dr["Notes"].ToString());
        else
          cmd.Parameters.AddWithValue("@Notes", DBNull.Value);

        // Extra1 to Extra30, Text, Notes, Ref and RefType are copied as text, and NULL stays NULL.
        if (dr["Extra1"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra1", dr["Extra1"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra1", DBNull.Value);

        if (dr["Extra2"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra2", dr["Extra2"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra2", DBNull.Value);

        // The pair is booked in the template row's account, which is the deviation account
        // whenever a deviation-account row was selected.
        cmd.Parameters.AddWithValue("@AccountID", Convert.ToInt32(dr["AccountID"]));

        // UpdateID
        cmd.Parameters.AddWithValue("@UpdateID", intUpdateID);

        // A temporary DevID equal to the negated user ID lets GetTransIDDeviationTrans find this
        // row right after the insert; it is replaced by the real DevID below.
        cmd.Parameters.AddWithValue("@DevID", AppSetting.intUserID * -1);
        // Left without reconciliation stamps, so this row remains an open transaction.
        cmd.Parameters.AddWithValue("@ReconID", DBNull.Value);
        cmd.Parameters.AddWithValue("@ReconDate", DBNull.Value);
        cmd.Parameters.AddWithValue("@ReconRuleID", DBNull.Value);
        cmd.Parameters.AddWithValue("@ReconUserID", DBNull.Value);

        if (dr["Extra3"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra3", dr["Extra3"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra3", DBNull.Value);

        if (dr["Extra4"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra4", dr["Extra4"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra4", DBNull.Value);

        if (dr["Extra5"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra5", dr["Extra5"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra5", DBNull.Value);

        if (dr["Extra6"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra6", dr["Extra6"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra6", DBNull.Value);

        if (dr["Extra7"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra7", dr["Extra7"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra7", DBNull.Value);

        if (dr["Extra8"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra8", dr["Extra8"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra8", DBNull.Value);

        if (dr["Extra9"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra9", dr["Extra9"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra9", DBNull.Value);

        if (dr["Extra10"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra10", dr["Extra10"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra10", DBNull.Value);

        if (dr["Extra11"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra11", dr["Extra11"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra11", DBNull.Value);

        if (dr["Extra12"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra12", dr["Extra12"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra12", DBNull.Value);

        if (dr["Extra13"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra13", dr["Extra13"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra13", DBNull.Value);

        if (dr["Extra14"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra14", dr["Extra14"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra14", DBNull.Value);

        if (dr["Extra15"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra15", dr["Extra15"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra15", DBNull.Value);

        if (dr["Extra16"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra16", dr["Extra16"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra16", DBNull.Value);

        if (dr["Extra17"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra17", dr["Extra17"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra17", DBNull.Value);

        if (dr["Extra18"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra18", dr["Extra18"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra18", DBNull.Value);

        if (dr["Extra19"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra19", dr["Extra19"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra19", DBNull.Value);

        if (dr["Extra20"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra20", dr["Extra20"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra20", DBNull.Value);

        if (dr["Extra21"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra21", dr["Extra21"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra21", DBNull.Value);

        if (dr["Extra22"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra22", dr["Extra22"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra22", DBNull.Value);

        if (dr["Extra23"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra23", dr["Extra23"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra23", DBNull.Value);

        if (dr["Extra24"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra24", dr["Extra24"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra24", DBNull.Value);

        if (dr["Extra25"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra25", dr["Extra25"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra25", DBNull.Value);

        if (dr["Extra26"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra26", dr["Extra26"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra26", DBNull.Value);

        if (dr["Extra27"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra27", dr["Extra27"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra27", DBNull.Value);

        if (dr["Extra28"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra28", dr["Extra28"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra28", DBNull.Value);

        if (dr["Extra29"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra29", dr["Extra29"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra29", DBNull.Value);

        if (dr["Extra30"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra30", dr["Extra30"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra30", DBNull.Value);

        cmd.Parameters.AddWithValue("@OpUserID", DBNull.Value);

        cmd.ExecuteNonQuery();

        // Get the ID identity "inserted.TransID"
        longDevTransID = GetTransIDDeviationTrans(AppSetting.intUserID * -1, conn, transaction);

        // Update DevID in Transactions
        cmd = new SqlCommand("UPDATE dbo.Transactions set DevID = @DevID where DevID = @TempDevID", conn, transaction)
        {
          CommandTimeout = 3600
        };

        // Every row that still carries the temporary marker receives the real DevID that
        // ReconcileManually put in dr.
        cmd.Parameters.AddWithValue("@DevID", Convert.ToInt64(dr["DevID"]));
        cmd.Parameters.AddWithValue("@TempDevID", AppSetting.intUserID * -1);
        cmd.ExecuteNonQuery();


        // Insert other Deviation trans
        cmd = new SqlCommand(strCommand, conn, transaction)
        {
          CommandTimeout = 3600
        };

        // A fresh SqlCommand is needed because the first one already holds every parameter name.
        cmd.Parameters.AddWithValue("@Date1", Convert.ToDateTime(dr["Date1"]));

        if (dr["Date2"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Date2", Convert.ToDateTime(dr["Date2"]));
        else
          cmd.Parameters.AddWithValue("@Date2", DBNull.Value);

        cmd.Parameters.AddWithValue("@Period", Convert.ToInt32(dr["Period"]));

        if (dr["RefType"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@RefType", dr["RefType"].ToString());
        else
          cmd.Parameters.AddWithValue("@RefType", DBNull.Value);

        if (dr["Ref"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Ref", dr["Ref"].ToString());
        else
          cmd.Parameters.AddWithValue("@Ref", DBNull.Value);

        // Negated so this row offsets the open first row inside the reconciliation.
        cmd.Parameters.AddWithValue("@Amount", decAmount * -1);
        // SAmount is not negated, so both rows keep the same absolute value.
        cmd.Parameters.AddWithValue("@SAmount", Convert.ToDecimal(dr["SAmount"]));


        if (dr["Amount2"] != DBNull.Value)
        {
          Decimal amount2 = Convert.ToDecimal(dr["Amount2"]);
          cmd.Parameters.AddWithValue("@Amount2", amount2 * -1);
        }
        else
          cmd.Parameters.AddWithValue("@Amount2", DBNull.Value);

        if (dr["SAmount2"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@SAmount2", Convert.ToDecimal(dr["SAmount2"]));
        else
          cmd.Parameters.AddWithValue("@SAmount2", DBNull.Value);

        if (dr["Text"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Text", dr["Text"].ToString());
        else
          cmd.Parameters.AddWithValue("@Text", DBNull.Value);

        if (dr["Notes"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Notes", dr["Notes"].ToString());
        else
          cmd.Parameters.AddWithValue("@Notes", DBNull.Value);

        if (dr["Extra1"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra1", dr["Extra1"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra1", DBNull.Value);

        if (dr["Extra2"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra2", dr["Extra2"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra2", DBNull.Value);

        cmd.Parameters.AddWithValue("@AccountID", Convert.ToInt32(dr["AccountID"]));

        // UpdateID
        cmd.Parameters.AddWithValue("@UpdateID", intUpdateID);

        // Inserted directly with the real DevID and the reconciliation stamps, so this row needs
        // no marker lookup.
        cmd.Parameters.AddWithValue("@DevID", Convert.ToInt64(dr["DevID"]));
        cmd.Parameters.AddWithValue("@ReconID", Convert.ToInt64(dr["ReconID"]));
        cmd.Parameters.AddWithValue("@ReconDate", dateReconDate);
        cmd.Parameters.AddWithValue("@ReconRuleID", intReconRuleID);
        cmd.Parameters.AddWithValue("@ReconUserID", intReconUserID);

        if (dr["Extra3"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra3", dr["Extra3"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra3", DBNull.Value);

        if (dr["Extra4"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra4", dr["Extra4"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra4", DBNull.Value);

        if (dr["Extra5"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra5", dr["Extra5"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra5", DBNull.Value);

        if (dr["Extra6"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra6", dr["Extra6"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra6", DBNull.Value);

        if (dr["Extra7"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra7", dr["Extra7"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra7", DBNull.Value);

        if (dr["Extra8"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra8", dr["Extra8"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra8", DBNull.Value);

        if (dr["Extra9"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra9", dr["Extra9"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra9", DBNull.Value);

        if (dr["Extra10"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra10", dr["Extra10"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra10", DBNull.Value);

        if (dr["Extra11"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra11", dr["Extra11"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra11", DBNull.Value);

        if (dr["Extra12"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra12", dr["Extra12"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra12", DBNull.Value);

        if (dr["Extra13"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra13", dr["Extra13"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra13", DBNull.Value);

        if (dr["Extra14"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra14", dr["Extra14"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra14", DBNull.Value);

        if (dr["Extra15"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra15", dr["Extra15"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra15", DBNull.Value);

        if (dr["Extra16"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra16", dr["Extra16"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra16", DBNull.Value);

        if (dr["Extra17"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra17", dr["Extra17"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra17", DBNull.Value);

        if (dr["Extra18"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra18", dr["Extra18"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra18", DBNull.Value);

        if (dr["Extra19"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra19", dr["Extra19"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra19", DBNull.Value);

        if (dr["Extra20"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra20", dr["Extra20"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra20", DBNull.Value);

        if (dr["Extra21"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra21", dr["Extra21"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra21", DBNull.Value);

        if (dr["Extra22"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra22", dr["Extra22"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra22", DBNull.Value);

        if (dr["Extra23"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra23", dr["Extra23"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra23", DBNull.Value);

        if (dr["Extra24"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra24", dr["Extra24"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra24", DBNull.Value);

        if (dr["Extra25"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra25", dr["Extra25"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra25", DBNull.Value);

        if (dr["Extra26"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra26", dr["Extra26"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra26", DBNull.Value);

        if (dr["Extra27"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra27", dr["Extra27"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra27", DBNull.Value);

        if (dr["Extra28"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra28", dr["Extra28"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra28", DBNull.Value);

        if (dr["Extra29"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra29", dr["Extra29"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra29", DBNull.Value);

        if (dr["Extra30"] != DBNull.Value)
          cmd.Parameters.AddWithValue("@Extra30", dr["Extra30"].ToString());
        else
          cmd.Parameters.AddWithValue("@Extra30", DBNull.Value);

        cmd.Parameters.AddWithValue("@OpUserID", DBNull.Value);

        cmd.ExecuteNonQuery();

      }//end try
      catch (Exception ex)
      {
        // throw the processed error
        throw new Exception("InsertDeviationTrans: " + ex?.ToString());
      }// end catch


      // ACCEPT UpdateID OLD style
      AcceptUpdateID(intUpdateID.ToString(), (int)UPDATE_TYPE.Add, conn, transaction);

      // Return the deviation TransID
      return longDevTransID;
    }

    /// <summary>
    /// Returns the TransID of the first row whose DevID equals the value given.
    /// InsertDeviationTrans passes the negated user ID just after inserting a row with that marker.
    /// With no match, Rows[0] throws outside the try block.
    /// </summary>
    private long GetTransIDDeviationTrans(int intUserIDMinusOne, SqlConnection conn, SqlTransaction transaction)
    {
      DataTable myDataTable = new DataTable();

      try
      {
        SqlCommand cmd = new SqlCommand("SELECT " +
            "Transactions.TransID AS 'TransID'" +
            Environment.NewLine + "FROM dbo.Transactions" +
            Environment.NewLine + "WHERE" +
            Environment.NewLine + "  Transactions.DevID = @DevID", conn, transaction);
        cmd.Parameters.AddWithValue("@DevID", intUserIDMinusOne);
        SqlDataAdapter myDataAdapter = new SqlDataAdapter(cmd);

        // Fill the data table
        myDataAdapter.Fill(myDataTable);

        myDataAdapter.Dispose();
      }
      catch (Exception ex)
      {
        // throw the processed error
        throw new Exception("GetTransIDDeviationTrans: " + ex?.ToString());
      }

      // GET TransID
      return Convert.ToInt64(myDataTable.Rows[0]["TransID"]);
    }

    /// <summary>
    /// Overload for the recon group currently selected in AppSetting.
    /// </summary>
    public static decimal LoadDeviationSettings(out bool deviationTransInfoFromNewest)
    {
      return LoadDeviationSettings(AppSetting.intSelectedReconGroup, out deviationTransInfoFromNewest);
    }

    /// <summary>
    /// The deviation settings of the given recon group (FReconcileSettings).
    /// </summary>
    public static decimal LoadDeviationSettings(int reconGroupID, out bool deviationTransInfoFromNewest)
    {
      DataTable myDataTable = new DataTable();
      decimal returnValue = 0;

      try
      {
        // CHeck time out if connection is open
        CLoginHandler.CheckUserLogInDate();

        //
        SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
        conn.Open();
        // Create a SqlCommand Object
        SqlCommand cmd = conn.CreateCommand();
        cmd.CommandText = "SELECT " +
                          "ReconGroups.DeviationLimit AS 'DeviationLimit'," +
                          Environment.NewLine + "  ReconGroups.DeviationTransInfoFromNewest AS 'DeviationTransInfoFromNewest'" +
                          Environment.NewLine + "FROM dbo.ReconGroups" +
                          Environment.NewLine + "WHERE" +
                          Environment.NewLine + "  ReconGroups.ReconGroupID = @ReconGroupID";
        cmd.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
        cmd.CommandType = CommandType.Text;
        SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
        // Fill the data table
        dataAdapter.Fill(myDataTable);
        // Close connection
        conn.Close();
        dataAdapter.Dispose();
      }
      catch (Exception e)
      {
        // Errors are shown to the user and not thrown, so the caller then receives a limit of 0
        // and the oldest-date setting.
        MessageBox.Show(e.Message, "Error LoadDeviationSettings", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        deviationTransInfoFromNewest = false;
        return 0;
      }
      // A NULL limit becomes an empty string through ToString and is read as 0; the group row must
      // exist for Rows[0].
      if (myDataTable.Rows[0]["DeviationLimit"].ToString() == "")
        returnValue = 0;
      else
        returnValue = Convert.ToDecimal(myDataTable.Rows[0]["DeviationLimit"]);

      // NULL means the oldest-date mode.
      if (myDataTable.Rows[0]["DeviationTransInfoFromNewest"] == DBNull.Value)
        deviationTransInfoFromNewest = false;
      else
        deviationTransInfoFromNewest = Convert.ToBoolean(myDataTable.Rows[0]["DeviationTransInfoFromNewest"]);

      return returnValue;
    }

    /// <summary>
    /// Stores the recon group's deviation limit and whether a deviation transaction takes its
    /// information from the newest selected transaction (FReconcileSettings).
    /// </summary>
    public static void SaveDeviationSettings(int reconGroupID, decimal deviationLimit, bool deviationTransInfoFromNewest)
    {
      CLoginHandler.CheckUserLogInDate();
      using (SqlConnection conn = new SqlConnection(AppSetting.strConnectionString))
      {
        // Both settings are written together; a reconGroupID with no row updates nothing and
        // raises no error.
        SqlCommand cmd = new SqlCommand("UPDATE dbo.ReconGroups SET DeviationLimit = @DeviationLimit, DeviationTransInfoFromNewest = @DeviationTransInfoFromNewest WHERE ReconGroupID = @ReconGroupID", conn);
        cmd.Parameters.AddWithValue("@DeviationLimit", deviationLimit);
        cmd.Parameters.AddWithValue("@DeviationTransInfoFromNewest", deviationTransInfoFromNewest);
        cmd.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
        conn.Open();
        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Removes the ReconTrans row reserved by CreateReconID when ReconcileManually aborts; it runs
    /// inside the same transaction.
    /// </summary>
    private void DeleteReconID(long longReconID, SqlConnection conn, SqlTransaction transaction)
    {
      string strCommand = "DELETE FROM ReconTrans WHERE ReconTrans.ReconID = @ReconID";
      try
      {
        SqlCommand cmd = new SqlCommand(strCommand, conn, transaction)
        {
          CommandTimeout = 3600
        };

        cmd.Parameters.AddWithValue("@ReconID", longReconID);

        // Execute the command.
        cmd.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        // Only the message is kept, not the stack trace.
        throw new Exception("DeleteReconID: " + ex.Message);
      }
    }

    /// <summary>
    /// Inserts a ReconTrans row with UserID set to the negated user ID and ReconRuleID -1. The
    /// OUTPUT clause reads back the identity ReconID and the ReconDate the database assigned, so
    /// manual reconciliations from this class carry rule -1.
    /// </summary>
    private void CreateReconID(out long longReconID, out DateTime dateReconDate, out int intReconRuleID, SqlConnection conn, SqlTransaction transaction)
    {

      longReconID = -1;
      // A fallback only; the value from the OUTPUT row replaces it.
      dateReconDate = DateTime.Now;
      intReconRuleID = -1;
      // For example, user 7 is stored as -7 until the final UPDATE in ReconcileManually writes 7.
      int intUserIDMinusOne = AppSetting.intUserID * -1;

      string strCommand = "INSERT INTO dbo.ReconTrans (UserID, ReconRuleID) OUTPUT inserted.ReconID, inserted.ReconDate VALUES(@UserID, @ReconRuleID)";
      try
      {
        SqlCommand cmd = new SqlCommand(strCommand, conn, transaction)
        {
          CommandTimeout = 3600
        };

        cmd.Parameters.AddWithValue("@UserID", intUserIDMinusOne);
        cmd.Parameters.AddWithValue("@ReconRuleID", intReconRuleID);

        SqlDataReader myReader = cmd.ExecuteReader();

        // Get the inserted (@@IDENTITY) ID IN transfer master table
        while (myReader.Read())
        {
          // Get the ID @@IDENTITY (returned from Insert-command)
          longReconID = Convert.ToInt32(myReader["ReconID"]);
          dateReconDate = Convert.ToDateTime(myReader["ReconDate"]);
          // A single-row insert yields one OUTPUT row, so only the first row is read.
          break;
        }

        // Close
        myReader.Close();
      }
      catch (Exception ex)
      {
        throw new Exception("CreateReconID: " + ex.Message);
      }
    }

    /// <summary>
    /// Returns the largest DevID on any transaction whose account belongs to the recon group, or
    /// 100 when the group has none; the caller adds 1. Example: existing DevIDs 101 and 105 give
    /// 105, so the next deviation gets 106.
    /// </summary>
    private long GetMaxDeviationID(int intReconGroupID, SqlConnection conn, SqlTransaction transaction)
    {
      long intDevID = -1;
      DataTable myDataTable = new DataTable();
      try
      {
        SqlCommand cmd = new SqlCommand("SELECT " +
            "Max(Transactions.DevID) AS 'DevID'" +
            Environment.NewLine + "FROM dbo.Transactions INNER JOIN " +
            Environment.NewLine + "  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN " +
            Environment.NewLine + "  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID" +
            Environment.NewLine + "WHERE" +
            Environment.NewLine + "  ReconGroups.ReconGroupID = @ReconGroupID", conn, transaction)
        {
          CommandType = CommandType.Text
        };
        cmd.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
        SqlDataAdapter myDataAdapter = new SqlDataAdapter(cmd);
        // Fill the data table
        myDataAdapter.Fill(myDataTable);
        // Close connection
        myDataAdapter.Dispose();

        // Get the ID DEVID
        if (myDataTable.Rows.Count == 0)
          intDevID = 100;
        else if (myDataTable.Rows[0]["DevID"].ToString() == "")
          intDevID = 100;
        else
          intDevID = Convert.ToInt64(myDataTable.Rows[0]["DevID"]);
      }
      catch (Exception ex)
      {
        throw new Exception("GetMaxDeviationID: " + ex.Message);
      }
      return intDevID;
    }

    /// <summary>
    /// True when the transaction's ReconID in the database is not NULL. The query runs inside the
    /// caller's transaction, so it also sees that transaction's own uncommitted writes. The TransID
    /// must exist, because Rows[0] is read outside the try block.
    /// </summary>
    private bool CheckTransIDIsReconciled(long longTransID, SqlConnection conn, SqlTransaction transaction)
    {
      bool returnValue = false;
      DataTable myDataTable = new DataTable();
      try
      {
        SqlCommand cmd = new SqlCommand("SELECT " +
            "Transactions.ReconID AS 'ReconID'" +
            Environment.NewLine + "FROM dbo.Transactions" +
            Environment.NewLine + "WHERE" +
            Environment.NewLine + "  Transactions.TransID = @TransID", conn, transaction)
        {
          CommandType = CommandType.Text
        };
        cmd.Parameters.AddWithValue("@TransID", longTransID);
        SqlDataAdapter myDataAdapter = new SqlDataAdapter(cmd);
        // Fill the data table
        myDataAdapter.Fill(myDataTable);
        // Close connection
        myDataAdapter.Dispose();
      }
      catch (Exception ex)
      {
        throw new Exception("CheckTransIDIsReconciled: " + ex.Message);
      }
      // A NULL ReconID becomes an empty string through ToString and counts as not reconciled.
      if (myDataTable.Rows[0]["ReconID"].ToString() == "")
        returnValue = false;
      else
        returnValue = true;

      return returnValue;
    }

    // ADD FLAG
    public static void SetFlagStatus(List<Int64> transIDs, int flagValue)
    {
      // CHeck time out if connection is open
      CLoginHandler.CheckUserLogInDate();

      //
      using (SqlConnection conn = new SqlConnection(AppSetting.strConnectionString))
      {
        // All flag updates share one transaction, so either every listed TransID is updated or,
        // after an error, none is.
        conn.Open();
        SqlTransaction transaction;

        // Start a local transaction.
        transaction = conn.BeginTransaction("ElravikTransaction");

        // SET UP COMMAND
        string strCommand = "UPDATE dbo.Transactions set Flag  = @Flag where TransID = @TransID";
        // Errors are shown in a message box and not rethrown, so the caller gets no failure
        // signal.
        try
        {
          // An empty list commits an empty transaction.
          foreach (Int64 tInt64 in transIDs)
          {
            SqlCommand cmd = new SqlCommand(strCommand, conn, transaction);
            cmd.CommandTimeout = 3600;

            // A flagValue of 0 clears the flag by storing NULL; any other value is stored as
            // given.
            if (flagValue != 0)
              cmd.Parameters.AddWithValue("@Flag", flagValue);
            else
              cmd.Parameters.AddWithValue("@Flag", DBNull.Value);

            cmd.Parameters.AddWithValue("@TransID", tInt64);

            // Execute the command.
            cmd.ExecuteNonQuery();
          }
          transaction.Commit();

        }
        catch (Exception e)
        {
          // Handle errors
          MessageBox.Show(e.Message, "Error SetFlagStatus", MessageBoxButtons.OK, MessageBoxIcon.Stop);
          // Attempt to roll back the transaction.
          try
          {
            transaction.Rollback();
          }
          catch (Exception)
          {
            // This catch block will handle any errors that may have occurred 
            // on the server that would cause the rollback to fail.
          }
        }
      }//end using (SqlConnection conn = new SqlConnection(strConnectionString))
    }

    /// <summary>
    /// Inserts an UpdateTrans row with UpdateType = -UserID as a pending marker. AcceptUpdateID
    /// later sets the final type. On failure an exception is thrown, so the caller's transaction
    /// is rolled back.
    /// </summary>
    private int CreateUpdateID(SqlConnection conn, SqlTransaction transaction)
    {
      // Stays -1 if the OUTPUT clause yields no row.
      int updateID = -1;
      // ADD PathInfo
      string strCommand = "INSERT INTO dbo.UpdateTrans (PathInfo, UserID, UpdateType) OUTPUT inserted.UpdateID VALUES(@PathInfo, @UserID, @UpdateType)";
      try
      {
        // Create a SQL Command string type
        SqlCommand cmd = new SqlCommand(strCommand, conn, transaction)
        {
          CommandTimeout = 3600
        };

        // Labels the UpdateTrans row as coming from a deviation insert.
        cmd.Parameters.AddWithValue("@PathInfo", "Deviation");
        cmd.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
        cmd.Parameters.AddWithValue("@UpdateType", AppSetting.intUserID * -1);

        SqlDataReader myReader = cmd.ExecuteReader();

        // Get the inserted (@@IDENTITY) ID IN transfer master table
        while (myReader.Read())
        {
          // Get the ID @@IDENTITY (returned from Insert-command)
          updateID = Convert.ToInt32(myReader["UpdateID"]);
          // A single-row insert yields one OUTPUT row, so only the first is read.
          break;
        }

        // Close
        myReader.Close();

      }
      catch (Exception e)
      {
        throw new Exception("CreateUpdateID: " + e.Message);
      }

      return updateID;
    }

    /// <summary>
    /// Sets UpdateType for every UpdateID in a comma-separated list. The list is spliced into the
    /// SQL text because one parameter cannot expand into several IN values. The regular expression
    /// below accepts only integers separated by commas, such as "12, -3,40", and runs before the
    /// command executes.
    /// </summary>
    public void AcceptUpdateID(string strAllUpdateID, int iUpdateType, SqlConnection conn, SqlTransaction transaction)
    {
      // Accept UpdateID in UpdateTrans list
      string strCommand = "UPDATE dbo.UpdateTrans set UpdateType = @UpdateType where UpdateID IN (@UpdateID)";
      // This only builds a string; nothing reaches the database until the check below has passed.
      strCommand = strCommand.Replace("@UpdateID", strAllUpdateID);
      try
      {
        // Only a list of numeric IDs may be placed in the IN clause
        if (strAllUpdateID == null || !System.Text.RegularExpressions.Regex.IsMatch(strAllUpdateID, @"^\s*-?\d+(\s*,\s*-?\d+)*\s*$"))
          throw new ArgumentException("Invalid UpdateID list");

        SqlCommand cmd = new SqlCommand(strCommand, conn, transaction)
        {
          CommandTimeout = 3600
        };

        // Passed as a string parameter.
        cmd.Parameters.AddWithValue("@UpdateType", iUpdateType.ToString());

        // Execute the command.
        cmd.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        // throw the processed error
        throw new Exception("AcceptUpdateID: " + ex.Message);

      }
      // End Accept UpdateID in UpdateTrans liste

    }
  }
}
