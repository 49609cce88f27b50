/*
 * Reads and writes the reconciliation data of one reconciliation group in SQL Server.
 * LoadOpenTrans fetches the still-open transactions. UpdateReconcileInDB writes back a table whose
 * rows carry a ReconID grouping key: for each group it creates a ReconTrans row, marks the group's
 * transactions with the new database ReconID, and, when the first row has a DevID and the amounts
 * do not net to zero, books the remainder as a deviation pair through InsertDeviationTrans. All
 * writes of one UpdateReconcileInDB call share one SqlConnection and SqlTransaction, which the
 * private helpers receive as arguments, while LoadDefaultDiviationAccountID, CreateUpdateID,
 * LoadOpenTrans and GetReconRuleSettings open their own connections. DevID numbers come from
 * GetMaxDeviationID once per call and are then counted up in memory, and deviation rows share one
 * UpdateTrans row that AcceptUpdateID switches to type 3 just before commit.
 */
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.BusinessLogic.Reconcile;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace EvvaFen.Storage.Reconcile
{
    /// <summary>
    /// Declares no fields: every method works only on its arguments, the shared AppSetting
    /// connection string and user ID, and the database, so separate calls do not affect each other
    /// through object state.
    /// </summary>
    internal class CReconcileAutoStore
    {
        #region LoadOpenTrans(reconGroupID)
        /// <summary>
        /// Returns each transaction of the given group that is still open: ReconID is NULL,
        /// OpUserID is NULL and the UpdateTrans batch it belongs to has an UpdateType of 0 or
        /// higher. Rows come sorted by Date1 and then by SAmount, both ascending, so rows on the
        /// same date are ordered by SAmount, which this class fills with the unsigned Amount for
        /// the deviation rows it writes.
        /// </summary>
        public static DataTable LoadOpenTrans(int reconGroupID)
        {
            DataTable dt = new DataTable();
            string strProc = "";

            // The inner join to UpdateTrans drops any transaction whose UpdateID has no
            // UpdateTrans row. The UpdateType >= 0 test hides batches with a negative type, as the
            // deviation batches from CreateUpdateID have until AcceptUpdateID sets them to 3,
            // given a positive AppSetting.intUserID. The aliases match the column names that
            // UpdateReconcileInDB and InsertDeviationTrans read, such as DevID, AccountType,
            // Amount2 and Extra1 to Extra30.
            strProc = "SELECT \r\n" +
                      "  Transactions.ReconID AS 'ReconID',\r\n" +
                      "  Transactions.DevID AS 'DevID',\r\n" +
                      "  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n" +
                      "  Accounts.AccountID AS 'AccountID',\r\n" +
                      "  Accounts.AccountType AS 'AccountType',\r\n" +
                      "  Accounts.Account AS 'Account',\r\n" +
                      "  Transactions.TransID AS 'TransID',\r\n" +
                      "  Transactions.Date1 AS 'Date1',\r\n" +
                      "  Transactions.Date2 AS 'Date2',\r\n" +
                      "  Transactions.Period AS 'Period',\r\n" +
                      "  Transactions.RefType AS 'RefType',\r\n" +
                      "  Transactions.[Ref] AS 'Ref',\r\n" +
                      "  Transactions.Amount AS 'Amount',\r\n" +
                      "  Transactions.SAmount AS 'SAmount',\r\n" +
                      "  Transactions.Text AS 'Text',\r\n" +
                      "  Transactions.Notes AS 'Notes',\r\n" +
                      "  Transactions.Extra1 AS 'Extra1',\r\n" +
                      "  Transactions.Extra2 AS 'Extra2',\r\n" +
                      "  Transactions.Extra3 AS 'Extra3',\r\n" +
                      "  Transactions.Extra4 AS 'Extra4',\r\n" +
                      "  Transactions.Extra5 AS 'Extra5',\r\n" +
                      "  Transactions.Extra6 AS 'Extra6',\r\n" +
                      "  Transactions.Extra7 AS 'Extra7',\r\n" +
                      "  Transactions.Extra8 AS 'Extra8',\r\n" +
                      "  Transactions.Extra9 AS 'Extra9',\r\n" +
                      "  Transactions.Extra10 AS 'Extra10',\r\n" +
                      "  Transactions.Extra11 AS 'Extra11',\r\n" +
                      "  Transactions.Extra12 AS 'Extra12',\r\n" +
                      "  Transactions.Extra13 AS 'Extra13',\r\n" +
                      "  Transactions.Extra14 AS 'Extra14',\r\n" +
                      "  Transactions.Extra15 AS 'Extra15',\r\n" +
                      "  Transactions.Extra16 AS 'Extra16',\r\n" +
                      "  Transactions.Extra17 AS 'Extra17',\r\n" +
                      "  Transactions.Extra18 AS 'Extra18',\r\n" +
                      "  Transactions.Extra19 AS 'Extra19',\r\n" +
                      "  Transactions.Extra20 AS 'Extra20',\r\n" +
                      "  Transactions.Extra21 AS 'Extra21',\r\n" +
                      "  Transactions.Extra22 AS 'Extra22',\r\n" +
                      "  Transactions.Extra23 AS 'Extra23',\r\n" +
                      "  Transactions.Extra24 AS 'Extra24',\r\n" +
                      "  Transactions.Extra25 AS 'Extra25',\r\n" +
                      "  Transactions.Extra26 AS 'Extra26',\r\n" +
                      "  Transactions.Extra27 AS 'Extra27',\r\n" +
                      "  Transactions.Extra28 AS 'Extra28',\r\n" +
                      "  Transactions.Extra29 AS 'Extra29',\r\n" +
                      "  Transactions.Extra30 AS 'Extra30',\r\n" +
                      "  Transactions.Amount2 AS 'Amount2',\r\n" +
                      "  Transactions.SAmount2 AS 'SAmount2',\r\n" +
                      "  Transactions.Flag AS 'Flag'\r\n" +
                      "FROM dbo.Transactions INNER JOIN\r\n" +
                      "  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN\r\n" +
                      "  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN\r\n" +
                      "  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID\r\n" +
                      "WHERE\r\n" +
                      "  ReconGroups.ReconGroupID = @ReconGroupID AND \r\n" +
                      "  Transactions.ReconID IS NULL AND \r\n" +
                      "  UpdateTrans.UpdateType >= 0 AND Transactions.OpUserID IS NULL\r\n" +
                      "ORDER BY Transactions.Date1 ASC,  Transactions.SAmount ASC\r\n";

            try
            {
                SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand myCommand = new SqlCommand(strProc, conn);
                // 3600 seconds, so a query on a large group may run for up to one hour before the
                // command is cancelled.
                myCommand.CommandTimeout = 3600;
                // The group ID is passed as a parameter, never spliced into the SQL text.
                myCommand.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                conn.Open();
                SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
                // Fill reads the whole result into dt; because the connection was opened
                // explicitly above, Fill leaves it open until the Close call below.
                myDataAdapter.Fill(dt);
                conn.Close();
                myDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure surfaces as a plain Exception whose message is the original message
                // prefixed with the method name; the original exception type is not passed on.
                throw new Exception("LoadOpenTrans: " + ex.Message);
            }

            return dt;
        }
        #endregion

        //Update in DB
        public void UpdateReconcileInDB(int reconGroupID, int reconRuleID, DataTable dtReconTrans, Elravik.ReconRule rule, CReconcileAutoModel.UpdateReconciledInDBInfo updateReconciledInDBInfo)
        {
            //Needed to know if deviation must be created here or if it already is done in DB, for example by an integration
            Boolean deviationExsist = false;
            // Only the presence of the column is tested here; each row's own IsDivationTrans value
            // decides later whether that row is booked as a deviation. While this flag is true, no
            // deviation is computed from group totals.
            if (dtReconTrans.Columns.Contains("IsDivationTrans"))
            {
                deviationExsist = true;
            }

            using (SqlConnection conn = new SqlConnection(AppSetting.strConnectionString))
            {

                conn.Open();

                // Sorting by ReconID makes all rows of one group contiguous, which both inner
                // loops rely on: they walk forward from the group's first row and stop at the
                // first row whose ReconID differs. ToTable builds a new table, so the caller's
                // rows are not reordered, and the row edits made later in the deviation branch
                // change only this copy.
                DataView dvReconTrans = dtReconTrans.DefaultView;
                dvReconTrans.Sort = "ReconID asc";
                dtReconTrans = dvReconTrans.ToTable();

                // The caller's progress object is reset here; the loop raises UpdatedTransactions
                // for each saved row and checks CancelUpdate once per group.
                updateReconciledInDBInfo.UpdateInProgress = true;
                updateReconciledInDBInfo.UpdatedTransactions = 0;

                //Needed to handle deviation transactions
                int? defaultDiviationAccountID = LoadDefaultDiviationAccountID(reconGroupID);


                // Every write below passes this transaction, so the ReconTrans rows, the
                // Transactions updates, the deviation inserts and the UpdateTrans acceptance are
                // committed or rolled back together. Calls that open their own connection, such as
                // CreateUpdateID, are outside it.
                SqlTransaction transaction = conn.BeginTransaction("ElravikTransaction");

                try
                {
                    //needed to call CReconcileUtilityHandler if reconcile is created
                    bool reconciledIsCreated = false;
                    // Only a placeholder: it is overwritten with the ReconDate of the first
                    // ReconTrans row inserted, and it is read only when reconciledIsCreated is
                    // true.
                    DateTime reconUserDate = DateTime.Now;

                    //Loop on all reconciled trans
                    String sqlCommandText = "";
                    // -1 means no DevID has been handed out yet in this call. The first deviation
                    // reads the current maximum and later ones count up from it, so each deviation
                    // candidate of one call takes the next number.
                    long deviationID = -1;
                    // -1 means no UpdateTrans row exists yet for this call. One is created lazily
                    // at the first deviation and reused for every later deviation, so a call
                    // without deviations creates none.
                    int updateID = -1;


                    // The inner save loop also advances i and leaves it on the last row of the
                    // current group; this loop's i++ then moves to the first row of the next
                    // group, so each group is handled once.
                    for (int i = 0; i < dtReconTrans.Rows.Count; i++)
                    {
                        // Rows without a ReconID were not matched and are skipped; they get no
                        // ReconTrans row and are not counted in UpdatedTransactions.
                        if (dtReconTrans.Rows[i]["ReconID"] != DBNull.Value)
                        {
                            // Cancellation is honoured only between groups. Returning here skips
                            // Commit, so the writes of earlier groups in this call are never
                            // committed, and UpdateInProgress stays true.
                            if (updateReconciledInDBInfo.CancelUpdate)
                            {
                                return;
                            }

                            //Save info in ReconTrans table
                            int reconIDExsist = Convert.ToInt32(dtReconTrans.Rows[i]["ReconID"]);
                            // reconIDExsist is the grouping key from the input table and is used
                            // only to find where the group ends; reconID will hold the key the
                            // database assigns to the new ReconTrans row, which is what gets
                            // written to the transactions.
                            long reconID = -1;
                            DateTime reconDate = DateTime.Now;
                            //Save
                            sqlCommandText = "INSERT INTO dbo.ReconTrans (UserID, ReconRuleID) OUTPUT inserted.ReconID, inserted.ReconDate VALUES(@UserID, @ReconRuleID)";
                            // The ReconTrans row is created first with placeholders, a negated
                            // user ID and rule -1, and completed with the real user and rule after
                            // the group's rows are saved. OUTPUT returns the generated ReconID and
                            // the ReconDate, which the INSERT does not supply and so comes from
                            // the database.
                            using (var myCommand = new SqlCommand(sqlCommandText, conn, transaction))
                            {
                                myCommand.CommandTimeout = 3600;
                                myCommand.Parameters.AddWithValue("@UserID", (AppSetting.intUserID * -1));
                                myCommand.Parameters.AddWithValue("@ReconRuleID", -1);
                                SqlDataReader dataReader = myCommand.ExecuteReader();
                                while (dataReader.Read())
                                {
                                    // Only the first returned row is used, and the break stops
                                    // after it. The ReconDate read here is stamped on every
                                    // transaction of this group.
                                    reconID = Convert.ToInt32(dataReader["ReconID"]);
                                    reconDate = Convert.ToDateTime(dataReader["ReconDate"]);
                                    // The ReconDate of the first group is kept as reconUserDate
                                    // and handed to CReconcileUtilityHandler after commit; later
                                    // groups do not change it.
                                    if (!reconciledIsCreated)
                                    {
                                        reconciledIsCreated = true;
                                        reconUserDate = Convert.ToDateTime(dataReader["ReconDate"]);
                                    }
                                    break;
                                }
                                dataReader.Close();
                            }

                            //If needed save info about deviation in db
                            if (!deviationExsist && dtReconTrans.Rows[i]["DevID"] != DBNull.Value)
                            {
                                // Runs only when the table has no IsDivationTrans column and the
                                // group's first row has a DevID. The two flags record which kind
                                // of row is currently chosen as the template for the deviation: a
                                // row on the group's default deviation account beats a bank row
                                // (AccountType 1), which beats any other row.
                                Boolean hasBankTransaction = false;
                                Boolean hasDefaultAccountTransaction = false;
                                // An int is compared with an int? here, so when the group has no
                                // default deviation account this is false for every row and only
                                // the bank and date rules apply.
                                if (Convert.ToInt32(dtReconTrans.Rows[i]["AccountID"]) == defaultDiviationAccountID)
                                {
                                    hasDefaultAccountTransaction = true;
                                }
                                else if (Convert.ToInt32(dtReconTrans.Rows[i]["AccountType"]) == 1)
                                {
                                    hasBankTransaction = true;
                                }
                                // The group's first row is the starting pick for date and
                                // template; the loops below may replace it.
                                DateTime createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[i]["Date1"]);
                                Int32 dataRowFromTaken = i;
                                decimal deviationAmount = 0;
                                decimal deviationAmount2 = 0;
                                // NewRow gives a row with this table's columns that is never added
                                // to the table; it only carries values into InsertDeviationTrans.
                                DataRow drDeviation = dtReconTrans.NewRow();


                                //Calculate deviation amounts
                                if (!rule.DeviationCollectInfoFromLastTrans)
                                {
                                    // Earliest-date mode. Example with no default deviation
                                    // account and rows A (other account, 5 Mar, +100.00), B (bank,
                                    // 7 Mar, -60.00), C (bank, 6 Mar, -38.00): A is the start, B
                                    // is picked as the first bank row, then C replaces B because 6
                                    // Mar is earlier. deviationAmount ends at 2.00 and the
                                    // template is C.
                                    for (int x = i; x < dtReconTrans.Rows.Count; x++)
                                    {
                                        // The group ends at the first row with another ReconID. x
                                        // starts at i, so the sums always include the group's
                                        // first row.
                                        if (reconIDExsist != Convert.ToInt32(dtReconTrans.Rows[x]["ReconID"]))
                                        {
                                            break;
                                        }

                                        // Summing Amount over the whole group gives what remains
                                        // after matching. A NULL Amount2 adds nothing to
                                        // deviationAmount2.
                                        deviationAmount += Convert.ToDecimal(dtReconTrans.Rows[x]["Amount"]);
                                        if (dtReconTrans.Rows[x]["Amount2"] != DBNull.Value)
                                        {
                                            deviationAmount2 += Convert.ToDecimal(dtReconTrans.Rows[x]["Amount2"]);
                                        }

                                        //Take date first or accourding to the rule
                                        if (Convert.ToInt32(dtReconTrans.Rows[x]["AccountID"]) == defaultDiviationAccountID && !hasDefaultAccountTransaction)
                                        {
                                            // The first row on the default deviation account takes
                                            // over regardless of date, even when a bank row was
                                            // already chosen.
                                            createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                            dataRowFromTaken = x;
                                            hasDefaultAccountTransaction = true;
                                        }

                                        if (Convert.ToInt32(dtReconTrans.Rows[x]["AccountType"]) == 1 && !hasBankTransaction && !hasDefaultAccountTransaction)
                                        {
                                            // The first bank row seen while no default-account row
                                            // is chosen replaces a non-bank pick regardless of
                                            // date.
                                            createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                            dataRowFromTaken = x;
                                            hasBankTransaction = true;
                                        }
                                        else if (Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]) < createDeviationDate && hasBankTransaction != false && Convert.ToInt32(dtReconTrans.Rows[x]["AccountType"]) == 1 && !hasDefaultAccountTransaction)
                                        {
                                            // A later bank row replaces the chosen bank row only
                                            // when its Date1 is earlier.
                                            createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                            dataRowFromTaken = x;
                                        }
                                        else if (Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]) < createDeviationDate && !hasBankTransaction && !hasDefaultAccountTransaction)
                                        {
                                            // With neither a bank row nor a default-account row
                                            // chosen, any row with an earlier Date1 takes over.
                                            createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                            dataRowFromTaken = x;
                                        }
                                        else if (Convert.ToInt32(dtReconTrans.Rows[x]["AccountID"]) == defaultDiviationAccountID && Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]) < createDeviationDate && !hasBankTransaction)
                                        {
                                            // Another default-account row with an earlier date
                                            // replaces the current pick only when a
                                            // default-account row is already the pick and no bank
                                            // row is flagged.
                                            if (hasDefaultAccountTransaction)
                                            {
                                                createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                                dataRowFromTaken = x;
                                            }
                                        }
                                    }
                                }

                                //Calculate deviation amounts and collect from last trans
                                if (rule.DeviationCollectInfoFromLastTrans)
                                {
                                    // Latest-date mode: the same rules as above with the date
                                    // tests reversed, so within a kind a later Date1 replaces the
                                    // pick. In the example above, B (7 Mar) is picked as the first
                                    // bank row and C (6 Mar) does not replace it, so the template
                                    // is B and deviationAmount is still 2.00.
                                    for (int x = i; x < dtReconTrans.Rows.Count; x++)
                                    {
                                        if (reconIDExsist != Convert.ToInt32(dtReconTrans.Rows[x]["ReconID"]))
                                        {
                                            break;
                                        }

                                        // The same sums as in the earliest-date loop; the mode
                                        // only changes which row is used as the template and which
                                        // date it carries.
                                        deviationAmount += Convert.ToDecimal(dtReconTrans.Rows[x]["Amount"]);
                                        if (dtReconTrans.Rows[x]["Amount2"] != DBNull.Value)
                                        {
                                            deviationAmount2 += Convert.ToDecimal(dtReconTrans.Rows[x]["Amount2"]);
                                        }

                                        //Take date last or accourding to the rule
                                        if (Convert.ToInt32(dtReconTrans.Rows[x]["AccountID"]) == defaultDiviationAccountID && !hasDefaultAccountTransaction)
                                        {
                                            createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                            dataRowFromTaken = x;
                                            hasDefaultAccountTransaction = true;
                                        }

                                        if (Convert.ToInt32(dtReconTrans.Rows[x]["AccountType"]) == 1 && !hasBankTransaction && !hasDefaultAccountTransaction)
                                        {
                                            createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                            dataRowFromTaken = x;
                                            hasBankTransaction = true;
                                        }
                                        else if (Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]) > createDeviationDate && hasBankTransaction != false && Convert.ToInt32(dtReconTrans.Rows[x]["AccountType"]) == 1 && !hasDefaultAccountTransaction)
                                        {
                                            // A later bank row replaces the chosen bank row only
                                            // when its Date1 is later.
                                            createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                            dataRowFromTaken = x;
                                        }
                                        else if (Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]) > createDeviationDate && !hasBankTransaction && !hasDefaultAccountTransaction)
                                        {
                                            // With no bank row or default-account row chosen, any
                                            // later-dated row takes over.
                                            createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                            dataRowFromTaken = x;
                                        }
                                        else if (Convert.ToInt32(dtReconTrans.Rows[x]["AccountID"]) == defaultDiviationAccountID && Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]) > createDeviationDate && !hasBankTransaction)
                                        {
                                            // As in the earliest-date loop, this applies only when
                                            // a default-account row is already the pick and no
                                            // bank row is flagged.
                                            if (hasDefaultAccountTransaction)
                                            {
                                                createDeviationDate = Convert.ToDateTime(dtReconTrans.Rows[x]["Date1"]);
                                                dataRowFromTaken = x;

                                            }
                                        }
                                    }
                                }

                                //Save deviation
                                drDeviation.ItemArray = dtReconTrans.Rows[dataRowFromTaken].ItemArray;
                                // All columns, including Date1, AccountID, Period, Text and the
                                // Extra fields, come from the template row copied above, and only
                                // the fields set below differ. ReconID becomes the database key of
                                // the new ReconTrans row, which InsertDeviationTrans writes on the
                                // reconciled half of the pair.
                                drDeviation["ReconID"] = reconID;
                                // A number is taken even when the amount later turns out to be
                                // zero and nothing is inserted, so the DevIDs written by one call
                                // can have gaps.
                                if (deviationID == -1)
                                {
                                    // The maximum is read inside the transaction, so it includes
                                    // DevIDs already written in this call.
                                    deviationID = GetMaxDeviationID(reconGroupID, conn, transaction) + 1;
                                }
                                else
                                {
                                    deviationID++;
                                }

                                if (updateID == -1)
                                {
                                    // CreateUpdateID uses its own connection outside the
                                    // transaction, and it is called at most once per call because
                                    // updateID is kept afterwards.
                                    updateID = CreateUpdateID();
                                }

                                // Notes always reads "Deviation: " followed by the DevID, for
                                // example "Deviation: 101" when the recon group had no DevID yet
                                // and GetMaxDeviationID returned 100.
                                drDeviation["DevID"] = deviationID;
                                drDeviation["Notes"] = "Deviation: " + deviationID.ToString();
                                drDeviation["Amount"] = deviationAmount;
                                // SAmount is the unsigned deviation: the minus sign is removed
                                // from the decimal's text and the text is parsed back, so -2.50
                                // becomes 2.50. Amount keeps its sign, which InsertDeviationTrans
                                // uses to build the pair.
                                drDeviation["SAmount"] = Convert.ToDecimal(deviationAmount.ToString().Replace("-", ""));
                                drDeviation["Amount2"] = deviationAmount2;
                                drDeviation["SAmount2"] = Convert.ToDecimal(deviationAmount2.ToString().Replace("-", ""));
                                // A group whose amounts already net to zero gets no deviation
                                // rows, although its DevID number is still used up. Only Amount is
                                // tested here, not Amount2.
                                if (deviationAmount != 0)
                                {
                                    // Inserts an open row for deviationAmount and a reconciled row
                                    // for its negation under reconID. The reconciled row brings
                                    // the group's Amount total to zero: a remainder of 2.00 leaves
                                    // an open +2.00 and a reconciled -2.00.
                                    InsertDeviationTrans(drDeviation, updateID, reconDate, reconRuleID, AppSetting.intUserID, conn, transaction);
                                }
                            }

                            //Save transactions
                            Boolean transRowExsist = false;
                            string strTetx = "";
                            // The save loop continues from the group's first row with the same i,
                            // so when it finishes i points into this group and the outer loop
                            // resumes at the right place.
                            for (; i < dtReconTrans.Rows.Count; i++)
                            {

                                DataRow dtrTrans = dtReconTrans.Rows[i];
                                // This row starts the next group. Stepping i back one leaves it on
                                // this group's last row, because the outer for adds one before its
                                // next test; without the step back, the next group's first row
                                // would be skipped.
                                if (reconIDExsist != Convert.ToInt32(dtrTrans["ReconID"]))
                                {
                                    i--;
                                    break;
                                }

                                // This is set on the first pass, which is always row i of this
                                // group, so the normal-save branch below and the ReconTrans update
                                // after the loop run for every group.
                                transRowExsist = true;
                                strTetx = strTetx + dtrTrans["TransID"].ToString() + ",";

                                //If deviation transaction from another system are saving deviation here
                                if (deviationExsist && dtrTrans["IsDivationTrans"] != DBNull.Value && Convert.ToBoolean(dtrTrans["IsDivationTrans"]))
                                {
                                    // Rows flagged as deviations by another system get the same
                                    // lazy UpdateTrans creation and DevID numbering as computed
                                    // deviations, so both kinds share one DevID sequence per call.
                                    if (updateID == -1)
                                    {
                                        updateID = CreateUpdateID();
                                    }
                                    if (deviationID == -1)
                                    {
                                        deviationID = GetMaxDeviationID(reconGroupID, conn, transaction) + 1;
                                    }
                                    else
                                    {
                                        deviationID++;
                                    }

                                    // These edits change only the sorted copy in memory. This
                                    // branch runs no UPDATE for the row's own TransID; its values
                                    // are inserted as a new deviation pair instead.
                                    dtrTrans["ReconID"] = reconID;
                                    dtrTrans["DevID"] = deviationID;
                                    dtrTrans["Notes"] = "Deviation: " + deviationID.ToString();
                                    // Both amounts are negated before the insert, and
                                    // InsertDeviationTrans negates again for the reconciled half:
                                    // an incoming Amount of 5.00 gives an open row of -5.00 and a
                                    // reconciled row of +5.00.
                                    dtrTrans["Amount"] = Convert.ToDecimal(dtrTrans["Amount"]) * -1;
                                    dtrTrans["Amount2"] = Convert.ToDecimal(dtrTrans["Amount2"]) * -1;

                                    InsertDeviationTrans(dtrTrans, updateID, reconDate, reconRuleID, AppSetting.intUserID, conn, transaction);

                                }


                                //Save normal transaction
                                else if (transRowExsist)
                                {
                                    // Normal rows are marked reconciled in place by TransID with
                                    // the database ReconID, this group's ReconDate, the rule ID
                                    // passed in and the current user.
                                    long transID = Convert.ToInt64(dtrTrans["TransID"]);

                                    sqlCommandText = "UPDATE dbo.Transactions set ReconID = @ReconID, ReconDate = @ReconDate, ReconRuleID = @ReconRuleID, \r\n                                              ReconUserID = @ReconUserID where TransID = @TransID";

                                    using (var myCommand = new SqlCommand(sqlCommandText, conn, transaction))
                                    {
                                        myCommand.CommandTimeout = 3600;
                                        myCommand.CommandText = sqlCommandText;
                                        myCommand.Parameters.AddWithValue("@ReconID", reconID);
                                        myCommand.Parameters.AddWithValue("@ReconDate", reconDate);
                                        myCommand.Parameters.AddWithValue("@ReconRuleID", reconRuleID);
                                        myCommand.Parameters.AddWithValue("@ReconUserID", AppSetting.intUserID);
                                        myCommand.Parameters.AddWithValue("@TransID", transID);
                                        myCommand.ExecuteNonQuery();
                                    }
                                }

                                // Counted for every row of the group, deviation rows included,
                                // after that row's write has run.
                                updateReconciledInDBInfo.UpdatedTransactions += 1;
                            }
                            if (transRowExsist)
                            {
                                //Update UserID in ReconTrans 
                                sqlCommandText = "UPDATE dbo.ReconTrans set UserID = @UserID, ReconRuleID = @ReconRuleID where ReconID = @ReconID";
                                // Replaces the placeholders written when the ReconTrans row was
                                // inserted with the current user and the rule ID passed in.
                                using (var myCommand = new SqlCommand(sqlCommandText, conn, transaction))
                                {
                                    myCommand.CommandTimeout = 3600;
                                    myCommand.CommandText = sqlCommandText;
                                    myCommand.Parameters.AddWithValue("@ReconID", reconID);
                                    myCommand.Parameters.AddWithValue("@ReconRuleID", reconRuleID);
                                    myCommand.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
                                    myCommand.ExecuteNonQuery();
                                }
                            }

                        }
                    }

                    //Update UpdateID to "Ok"
                    if (updateID != -1)
                    {
                        // Type 3 is written inside the transaction, so the batch leaves its
                        // negative placeholder type at the same commit that makes its deviation
                        // rows visible; LoadOpenTrans only returns rows from batches with
                        // UpdateType >= 0.
                        AcceptUpdateID(updateID, 3, conn, transaction);
                        updateID = -1;
                    }

                    // Commit happens only after all groups are written, so a failure in any group
                    // rolls back every group of this call.
                    transaction.Commit();



                    if (reconciledIsCreated)
                    {
                        // Runs after commit, on data already saved, with the first ReconDate of
                        // this call and the current user ID.
                        CReconcileUtilityHandler.CheckIfReconciledIsNotZeroAndUndoReconciliation(reconUserDate, AppSetting.intUserID);
                    }
                }
                catch (Exception ex)
                {
                    // The original error is turned into text before the rollback; neither
                    // exception thrown below carries it as an inner exception.
                    string commitExceptionType = "Commit Exception Type: " + ex.GetType() + "  Message: " + ex.Message;
                    try
                    {
                        //attempt to roll back the transaction
                        transaction.Rollback();
                    }
                    catch (Exception exRollback)
                    {
                        // If Rollback itself fails, only the rollback error is reported and the
                        // original message is not included.
                        string rollBackExceptionType = "Transaction RollBack Error: " + exRollback.GetType() + "  Message: " + exRollback.Message;
                        throw new Exception("ReconcileDB: " + rollBackExceptionType);
                    }
                    // Normal failure path: every write this call made on the shared transaction
                    // has been undone before this is thrown.
                    throw new Exception("ReconcileDB - Transaction RollBack Performed: " + commitExceptionType);
                }
            }

            // Reached only on success; exceptions and cancellation leave UpdateInProgress true.
            updateReconciledInDBInfo.UpdateInProgress = false;
        }

        #region LoadDefaultDiviationAccountID(reconGroupID)
        /// <summary>
        /// Returns the group's default deviation account, or null when that column is NULL. Rows[0]
        /// is read outside the try, so an unknown group ID throws an IndexOutOfRangeException
        /// without the method-name prefix.
        /// </summary>
        public int? LoadDefaultDiviationAccountID(int reconGroupID)
        {
            DataTable dt = new DataTable();

            try
            {
                // Uses a separate connection opened and closed here, so this read is not part of
                // any caller's transaction.
                SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
                conn.Open();
                SqlCommand commandSourceData = conn.CreateCommand();

                commandSourceData.CommandText = "SELECT \r\n" +
                                                "  ReconGroups.DefaultDiviationAccountID AS 'DefaultDiviationAccountID'\r\n" +
                                                "FROM dbo.ReconGroups\r\n" +
                                                "WHERE\r\n" +
                                                "  ReconGroups.ReconGroupID = @ReconGroupID";
                commandSourceData.CommandType = CommandType.Text;
                commandSourceData.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                SqlDataAdapter sqlDA = new SqlDataAdapter(commandSourceData);
                sqlDA.Fill(dt);
                conn.Close();
                sqlDA.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception("LoadDefaultDiviationAccountID: " + ex.Message);
            }

            if (dt.Rows[0]["DefaultDiviationAccountID"] != DBNull.Value)
            {
                return Convert.ToInt32(dt.Rows[0]["DefaultDiviationAccountID"]);
            }
            // A null result makes every AccountID comparison against it false in
            // UpdateReconcileInDB, so no row counts as being on the default deviation account.
            return null;
        }
        #endregion

        #region GetMaxDeviationID
        /// <summary>
        /// Returns the highest DevID used by any transaction whose account belongs to the group, or
        /// 100 when none has a DevID, so the first deviation numbered in such a group is 101. It
        /// needs the caller's open connection and transaction.
        /// </summary>
        private long GetMaxDeviationID(int reconGroupID, SqlConnection conn, SqlTransaction transaction)
        {
            long deviationID = -1;

            try
            {

                DataTable ds = new DataTable();
                //Get Max DevID from DB
                var deviationCommandText = "SELECT \r\n" +
                                           "  Max(Transactions.DevID) AS 'DevID'\r\n" +
                                           "FROM dbo.Transactions INNER JOIN \r\n" +
                                           "  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN \r\n" +
                                           "  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID\r\n" +
                                           "WHERE\r\n" +
                                           "  ReconGroups.ReconGroupID = @ReconGroupID";


                // MAX over rows that have no DevID yields NULL, which comes back as DBNull whose
                // text is empty; that is the case tested below.
                using (SqlCommand commandSourceData = new SqlCommand(deviationCommandText, conn, transaction))
                {
                    commandSourceData.CommandType = CommandType.Text;
                    commandSourceData.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                    SqlDataAdapter sqlDevDA = new SqlDataAdapter(commandSourceData);
                    sqlDevDA.Fill(ds);
                    sqlDevDA.Dispose();

                    //Set deviationID
                    if (ds.Rows[0]["DevID"].ToString() == "")
                    {
                        deviationID = 100;
                    }
                    else
                    {
                        deviationID = Convert.ToInt64(ds.Rows[0]["DevID"]);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetMaxDeviationID: " + ex.Message);
            }

            return deviationID;
        }
        #endregion

        #region CreateUpdateID
        /// <summary>
        /// Creates one UpdateTrans row for this call's deviations and returns its generated
        /// UpdateID, or -1 if the INSERT returns no row. The row is written on its own connection,
        /// independent of the caller's transaction.
        /// </summary>
        private int CreateUpdateID()
        {
            int updateID = -1;
            string strProc = "INSERT INTO dbo.UpdateTrans (PathInfo, UserID, UpdateType) OUTPUT inserted.UpdateID VALUES(@PathInfo, @UserID, @UpdateType)";
            try
            {
                SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand myCommand = new SqlCommand(strProc, conn);
                myCommand.CommandTimeout = 3600;
                myCommand.Parameters.AddWithValue("@PathInfo", "Deviation");
                myCommand.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
                // UpdateType is set to the negated user ID, so with a positive user ID the batch
                // fails the UpdateType >= 0 test in LoadOpenTrans until AcceptUpdateID overwrites
                // it.
                myCommand.Parameters.AddWithValue("@UpdateType", AppSetting.intUserID * -1);
                conn.Open();
                SqlDataReader dataReader = myCommand.ExecuteReader();
                while (dataReader.Read())
                {
                    updateID = Convert.ToInt32(dataReader["UpdateID"]);
                    break;
                }
                dataReader.Close();

                conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CreateUpdateID: " + ex.Message);
            }

            return updateID;
        }
        #endregion

        #region InsertDeviationTrans(dr, updateID, reconDate, reconRuleID, reconUserID, conn, transaction)
        /// <summary>
        /// Writes one deviation as two Transactions rows under updateID: an open row with no
        /// ReconID, ReconDate, ReconRuleID or ReconUserID that carries dr's Amount, and a
        /// reconciled row under dr's ReconID that carries the negated Amount and Amount2. dr must
        /// already hold the final DevID, ReconID and amounts. Returns the TransID of the open row.
        /// </summary>
        private long InsertDeviationTrans(DataRow dr, int updateID, DateTime reconDate, int reconRuleID, int reconUserID, SqlConnection conn, SqlTransaction transaction)
        {
            long transID = -1;

            // Read once and used for both rows, the second time with its sign flipped.
            decimal amount = Convert.ToDecimal(dr["Amount"]);

            //Add transaction
            string sqlCommandText = "INSERT INTO dbo.Transactions (Date1, Date2, Period, RefType, Ref, Amount, SAmount, Amount2, SAmount2, Text, Notes, Extra1, Extra2, Extra3, Extra4, Extra5, Extra6, Extra7, Extra8, Extra9, Extra10, Extra11, Extra12, Extra13, Extra14, Extra15, Extra16, Extra17, Extra18, Extra19, Extra20, Extra21, Extra22, Extra23, Extra24, Extra25, Extra26, Extra27, Extra28, Extra29, Extra30, AccountID, ReconID, UpdateID, DevID, ReconDate, ReconRuleID, ReconUserID) \r\n" +
                                    "            VALUES(@Date1, @Date2, @Period, @RefType, @Ref, @Amount, @SAmount, @Amount2, @SAmount2, @Text, @Notes, @Extra1, @Extra2, @Extra3, @Extra4, @Extra5, @Extra6, @Extra7, @Extra8, @Extra9, @Extra10, @Extra11, @Extra12, @Extra13, @Extra14, @Extra15, @Extra16, @Extra17, @Extra18, @Extra19, @Extra20, @Extra21, @Extra22, @Extra23, @Extra24, @Extra25, @Extra26, @Extra27, @Extra28, @Extra29, @Extra30, @AccountID, @ReconID, @UpdateID, @DevID, @ReconDate, @ReconRuleID, @ReconUserID)";

            try
            {
                // First, the open row. It is inserted with a temporary DevID so that its new
                // TransID can be found again afterwards.
                using (var myCommand = new SqlCommand(sqlCommandText, conn, transaction))
                {
                    myCommand.CommandTimeout = 3600;
                    myCommand.Parameters.AddWithValue("@Date1", Convert.ToDateTime(dr["Date1"]));
                    if (dr["Date2"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Date2", Convert.ToDateTime(dr["Date2"]));
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Date2", DBNull.Value);
                    }
                    myCommand.Parameters.AddWithValue("@Period", Convert.ToInt32(dr["Period"]));
                    if (dr["RefType"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@RefType", dr["RefType"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@RefType", DBNull.Value);
                    }
                    if (dr["Ref"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Ref", dr["Ref"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Ref", DBNull.Value);
                    }
                    myCommand.Parameters.AddWithValue("@Amount", amount);
                    myCommand.Parameters.AddWithValue("@SAmount", Convert.ToDecimal(dr["SAmount"]));
                    if (dr["Amount2"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Amount2", Convert.ToDecimal(dr["Amount2"]));
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Amount2", DBNull.Value);
                    }
                    if (dr["SAmount2"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@SAmount2", Convert.ToDecimal(dr["SAmount2"]));
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@SAmount2", DBNull.Value);
                    }
                    if (dr["Text"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Text", dr["Text"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Text", DBNull.Value);
                    }
                    if (dr["Notes"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Notes", dr["Notes"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Notes", DBNull.Value);
                    }

                    if (dr["Extra1"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra1", dr["Extra1"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra1", DBNull.Value);
                    }
                    if (dr["Extra2"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra2", dr["Extra2"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra2", DBNull.Value);
                    }

                    myCommand.Parameters.AddWithValue("@AccountID", Convert.ToInt32(dr["AccountID"]));
                    myCommand.Parameters.AddWithValue("@UpdateID", updateID);
                    // The temporary marker is the negated user ID. GetTransIDDeviationTrans looks
                    // the row up by it, and the UPDATE below replaces it with the real DevID.
                    myCommand.Parameters.AddWithValue("@DevID", AppSetting.intUserID * -1);
                    // Leaving ReconID and the other recon columns NULL keeps this row
                    // unreconciled, which is the ReconID IS NULL condition LoadOpenTrans looks
                    // for.
                    myCommand.Parameters.AddWithValue("@ReconID", DBNull.Value);
                    myCommand.Parameters.AddWithValue("@ReconDate", DBNull.Value);
                    myCommand.Parameters.AddWithValue("@ReconRuleID", DBNull.Value);
                    myCommand.Parameters.AddWithValue("@ReconUserID", DBNull.Value);
                    if (dr["Extra3"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra3", dr["Extra3"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra3", DBNull.Value);
                    }
                    if (dr["Extra4"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra4", dr["Extra4"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra4", DBNull.Value);
                    }
                    if (dr["Extra5"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra5", dr["Extra5"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra5", DBNull.Value);
                    }
                    if (dr["Extra6"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra6", dr["Extra6"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra6", DBNull.Value);
                    }
                    if (dr["Extra7"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra7", dr["Extra7"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra7", DBNull.Value);
                    }
                    if (dr["Extra8"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra8", dr["Extra8"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra8", DBNull.Value);
                    }
                    if (dr["Extra9"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra9", dr["Extra9"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra9", DBNull.Value);
                    }
                    if (dr["Extra10"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra10", dr["Extra10"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra10", DBNull.Value);
                    }
                    if (dr["Extra11"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra11", dr["Extra11"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra11", DBNull.Value);
                    }
                    if (dr["Extra12"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra12", dr["Extra12"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra12", DBNull.Value);
                    }
                    if (dr["Extra13"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra13", dr["Extra13"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra13", DBNull.Value);
                    }
                    if (dr["Extra14"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra14", dr["Extra14"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra14", DBNull.Value);
                    }
                    if (dr["Extra15"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra15", dr["Extra15"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra15", DBNull.Value);
                    }
                    if (dr["Extra16"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra16", dr["Extra16"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra16", DBNull.Value);
                    }
                    if (dr["Extra17"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra17", dr["Extra17"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra17", DBNull.Value);
                    }
                    if (dr["Extra18"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra18", dr["Extra18"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra18", DBNull.Value);
                    }
                    if (dr["Extra19"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra19", dr["Extra19"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra19", DBNull.Value);
                    }
                    if (dr["Extra20"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra20", dr["Extra20"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra20", DBNull.Value);
                    }
                    if (dr["Extra21"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra21", dr["Extra21"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra21", DBNull.Value);
                    }
                    if (dr["Extra22"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra22", dr["Extra22"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra22", DBNull.Value);
                    }
                    if (dr["Extra23"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra23", dr["Extra23"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra23", DBNull.Value);
                    }
                    if (dr["Extra24"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra24", dr["Extra24"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra24", DBNull.Value);
                    }
                    if (dr["Extra25"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra25", dr["Extra25"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra25", DBNull.Value);
                    }
                    if (dr["Extra26"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra26", dr["Extra26"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra26", DBNull.Value);
                    }
                    if (dr["Extra27"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra27", dr["Extra27"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra27", DBNull.Value);
                    }
                    if (dr["Extra28"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra28", dr["Extra28"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra28", DBNull.Value);
                    }
                    if (dr["Extra29"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra29", dr["Extra29"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra29", DBNull.Value);
                    }
                    if (dr["Extra30"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra30", dr["Extra30"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra30", DBNull.Value);
                    }
                    myCommand.Parameters.AddWithValue("@OpUserID", DBNull.Value);
                    myCommand.ExecuteNonQuery();

                }

                //Get TransID from my transaction
                transID = GetTransIDDeviationTrans((AppSetting.intUserID * -1), conn, transaction);

                //Set correct DevID
                sqlCommandText = "UPDATE dbo.Transactions set DevID = @DevID where DevID = @TempDevID";
                // Renames the marker to the real DevID before the next deviation is inserted with
                // the same marker; without this, the next lookup would find more than one row and
                // read whichever comes first.
                using (var myCommand = new SqlCommand(sqlCommandText, conn, transaction))
                {
                    myCommand.CommandTimeout = 3600;
                    myCommand.Parameters.AddWithValue("@DevID", Convert.ToInt64(dr["DevID"]));
                    myCommand.Parameters.AddWithValue("@TempDevID", AppSetting.intUserID * -1);
                    myCommand.ExecuteNonQuery();
                }

                //Add opposite transaction
                sqlCommandText = "INSERT INTO dbo.Transactions (Date1, Date2, Period, RefType, Ref, Amount, SAmount, Amount2, SAmount2, Text, Notes, Extra1, Extra2, Extra3, Extra4, Extra5, Extra6, Extra7, Extra8, Extra9, Extra10, Extra11, Extra12, Extra13, Extra14, Extra15, Extra16, Extra17, Extra18, Extra19, Extra20, Extra21, Extra22, Extra23, Extra24, Extra25, Extra26, Extra27, Extra28, Extra29, Extra30, AccountID, ReconID, UpdateID, DevID, ReconDate, ReconRuleID, ReconUserID) \r\n" +
                          "                          VALUES(@Date1, @Date2, @Period, @RefType, @Ref, @Amount, @SAmount, @Amount2, @SAmount2, @Text, @Notes, @Extra1, @Extra2, @Extra3, @Extra4, @Extra5, @Extra6, @Extra7, @Extra8, @Extra9, @Extra10, @Extra11, @Extra12, @Extra13, @Extra14, @Extra15, @Extra16, @Extra17, @Extra18, @Extra19, @Extra20, @Extra21, @Extra22, @Extra23, @Extra24, @Extra25, @Extra26, @Extra27, @Extra28, @Extra29, @Extra30, @AccountID, @ReconID, @UpdateID, @DevID, @ReconDate, @ReconRuleID, @ReconUserID)";
                // Second, the reconciled row: it has the same descriptive fields as the open row,
                // the opposite sign, and the ReconID, ReconDate, rule and user of the group, so it
                // is closed as soon as it is written.
                using (var myCommand = new SqlCommand(sqlCommandText, conn, transaction))
                {
                    myCommand.CommandTimeout = 3600;
                    myCommand.Parameters.AddWithValue("@Date1", Convert.ToDateTime(dr["Date1"]));
                    if (dr["Date2"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Date2", Convert.ToDateTime(dr["Date2"]));
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Date2", DBNull.Value);
                    }
                    myCommand.Parameters.AddWithValue("@Period", Convert.ToInt32(dr["Period"]));
                    if (dr["RefType"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@RefType", dr["RefType"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@RefType", DBNull.Value);
                    }
                    if (dr["Ref"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Ref", dr["Ref"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Ref", DBNull.Value);
                    }
                    // Negated here, so an open +2.00 becomes a reconciled -2.00; SAmount keeps the
                    // same unsigned value on both rows.
                    myCommand.Parameters.AddWithValue("@Amount", amount * -1);
                    myCommand.Parameters.AddWithValue("@SAmount", Convert.ToDecimal(dr["SAmount"]));

                    if (dr["Amount2"] != DBNull.Value)
                    {

                        decimal amount2 = Convert.ToDecimal(dr["Amount2"]);
                        myCommand.Parameters.AddWithValue("@Amount2", (amount2 * -1));
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Amount2", DBNull.Value);
                    }
                    if (dr["SAmount2"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@SAmount2", Convert.ToDecimal(dr["SAmount2"]));
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@SAmount2", DBNull.Value);
                    }
                    if (dr["Text"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Text", dr["Text"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Text", DBNull.Value);
                    }
                    if (dr["Notes"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Notes", dr["Notes"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Notes", DBNull.Value);
                    }
                    if (dr["Extra1"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra1", dr["Extra1"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra1", DBNull.Value);
                    }
                    if (dr["Extra2"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra2", dr["Extra2"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra2", DBNull.Value);
                    }

                    myCommand.Parameters.AddWithValue("@AccountID", Convert.ToInt32(dr["AccountID"]));
                    myCommand.Parameters.AddWithValue("@UpdateID", updateID);
                    // This row gets the real DevID directly, because its TransID is not needed.
                    myCommand.Parameters.AddWithValue("@DevID", Convert.ToInt64(dr["DevID"]));
                    // dr's ReconID must be set; UpdateReconcileInDB assigns the new ReconTrans key
                    // to the row before each call.
                    myCommand.Parameters.AddWithValue("@ReconID", Convert.ToInt64(dr["ReconID"]));
                    myCommand.Parameters.AddWithValue("@ReconDate", reconDate);
                    myCommand.Parameters.AddWithValue("@ReconRuleID", reconRuleID);
                    myCommand.Parameters.AddWithValue("@ReconUserID", reconUserID);
                    if (dr["Extra3"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra3", dr["Extra3"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra3", DBNull.Value);
                    }
                    if (dr["Extra4"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra4", dr["Extra4"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra4", DBNull.Value);
                    }
                    if (dr["Extra5"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra5", dr["Extra5"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra5", DBNull.Value);
                    }
                    if (dr["Extra6"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra6", dr["Extra6"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra6", DBNull.Value);
                    }
                    if (dr["Extra7"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra7", dr["Extra7"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra7", DBNull.Value);
                    }
                    if (dr["Extra8"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra8", dr["Extra8"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra8", DBNull.Value);
                    }
                    if (dr["Extra9"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra9", dr["Extra9"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra9", DBNull.Value);
                    }
                    if (dr["Extra10"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra10", dr["Extra10"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra10", DBNull.Value);
                    }
                    if (dr["Extra11"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra11", dr["Extra11"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra11", DBNull.Value);
                    }
                    if (dr["Extra12"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra12", dr["Extra12"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra12", DBNull.Value);
                    }
                    if (dr["Extra13"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra13", dr["Extra13"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra13", DBNull.Value);
                    }
                    if (dr["Extra14"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra14", dr["Extra14"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra14", DBNull.Value);
                    }
                    if (dr["Extra15"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra15", dr["Extra15"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra15", DBNull.Value);
                    }
                    if (dr["Extra16"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra16", dr["Extra16"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra16", DBNull.Value);
                    }
                    if (dr["Extra17"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra17", dr["Extra17"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra17", DBNull.Value);
                    }
                    if (dr["Extra18"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra18", dr["Extra18"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra18", DBNull.Value);
                    }
                    if (dr["Extra19"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra19", dr["Extra19"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra19", DBNull.Value);
                    }
                    if (dr["Extra20"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra20", dr["Extra20"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra20", DBNull.Value);
                    }
                    if (dr["Extra21"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra21", dr["Extra21"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra21", DBNull.Value);
                    }
                    if (dr["Extra22"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra22", dr["Extra22"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra22", DBNull.Value);
                    }
                    if (dr["Extra23"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra23", dr["Extra23"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra23", DBNull.Value);
                    }
                    if (dr["Extra24"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra24", dr["Extra24"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra24", DBNull.Value);
                    }
                    if (dr["Extra25"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra25", dr["Extra25"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra25", DBNull.Value);
                    }
                    if (dr["Extra26"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra26", dr["Extra26"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra26", DBNull.Value);
                    }
                    if (dr["Extra27"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra27", dr["Extra27"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra27", DBNull.Value);
                    }
                    if (dr["Extra28"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra28", dr["Extra28"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra28", DBNull.Value);
                    }
                    if (dr["Extra29"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra29", dr["Extra29"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra29", DBNull.Value);
                    }
                    if (dr["Extra30"] != DBNull.Value)
                    {
                        myCommand.Parameters.AddWithValue("@Extra30", dr["Extra30"].ToString());
                    }
                    else
                    {
                        myCommand.Parameters.AddWithValue("@Extra30", DBNull.Value);
                    }
                    myCommand.Parameters.AddWithValue("@OpUserID", DBNull.Value);
                    myCommand.ExecuteNonQuery();
                }


            }
            catch (Exception ex)
            {
                // Errors from any of the four commands are reported with this prefix, and the
                // caller's catch then rolls back the whole transaction.
                throw new Exception("InsertDeviationTrans: " + ex.Message);
            }

            return transID;
        }
        #endregion

        #region GetTransIDDeviationTrans
        /// <summary>
        /// Finds the TransID of the row carrying the given temporary DevID within the caller's
        /// transaction. The first row of the result is taken; with no match, Rows[0] throws and the
        /// error is rethrown with the method name.
        /// </summary>
        private long GetTransIDDeviationTrans(int userIDMinusOne, SqlConnection conn, SqlTransaction transaction)
        {
            long transID = -1;

            try
            {

                DataTable ds = new DataTable();
                //Get TransID of the temporarily marked deviation transaction
                var DeviationTransCommandText = "SELECT \r\n" +
                                                "  Transactions.TransID AS 'TransID'\r\n" +
                                                "FROM dbo.Transactions\r\n" +
                                                "WHERE\r\n" +
                                                "  Transactions.DevID = @DevID";


                using (SqlCommand commandSourceData = new SqlCommand(DeviationTransCommandText, conn, transaction))
                {
                    commandSourceData.CommandTimeout = 3600;
                    commandSourceData.CommandType = CommandType.Text;
                    commandSourceData.Parameters.AddWithValue("@DevID", userIDMinusOne);
                    SqlDataAdapter sqlDevDA = new SqlDataAdapter(commandSourceData);
                    sqlDevDA.Fill(ds);
                    sqlDevDA.Dispose();
                    transID = Convert.ToInt64(ds.Rows[0]["TransID"]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetTransIDDeviationTrans: " + ex.Message);
            }

            return transID;
        }
        #endregion

        #region AcceptUpdateID
        /// <summary>
        /// Sets the UpdateType of one UpdateTrans row inside the caller's transaction;
        /// UpdateReconcileInDB uses it to move its deviation batch from the negative placeholder to
        /// 3.
        /// </summary>
        private void AcceptUpdateID(int updateID, int updateType, SqlConnection conn, SqlTransaction transaction)
        {
            try
            {
                using (SqlCommand commandSourceData = new SqlCommand("UPDATE dbo.UpdateTrans set UpdateType = @UpdateType where UpdateID = @UpdateID", conn, transaction))
                {
                    commandSourceData.CommandTimeout = 3600;
                    commandSourceData.Parameters.AddWithValue("@UpdateID", updateID);
                    commandSourceData.Parameters.AddWithValue("@UpdateType", updateType.ToString());
                    commandSourceData.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("AcceptUpdateID: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Loads the XML settings of one reconciliation rule into the DataSet layout built by
        /// CReconRuleHandler.SetupDataSetReconRule. When the rule is linked to a ReconRulesStandard
        /// row, the standard rule's settings are used instead of the rule's own. If no rule
        /// matches, the DataSet is returned as it was built, without reading any XML.
        /// </summary>
        public DataSet GetReconRuleSettings(int reconRuleID)
        {
            DataSet dsrecon = CReconRuleHandler.SetupDataSetReconRule();

            // The LEFT OUTER JOIN keeps rules without a standard rule; for them SReconRuleID is
            // NULL and the CASE picks ReconRules.ReconSettings.
            String strProc = "SELECT \r\n" +
                             "  CASE WHEN ReconRulesStandard.SReconRuleID IS NULL THEN ReconRules.ReconSettings ELSE ReconRulesStandard.SReconSettings END AS 'ReconSettings'\r\n" +
                             "FROM dbo.ReconRules LEFT OUTER JOIN\r\n" +
                             "  dbo.ReconRulesStandard ON ReconRules.SReconRuleID = ReconRulesStandard.SReconRuleID\r\n" +
                             "WHERE ReconRuleID = @ReconRuleID";


            try
            {
                SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand myCommand = new SqlCommand(strProc, conn);
                myCommand.CommandTimeout = 3600;
                myCommand.Parameters.AddWithValue("@ReconRuleID", reconRuleID);
                conn.Open();
                SqlDataReader dataReader = myCommand.ExecuteReader();

                while (dataReader.Read())
                {
                    StringReader sr = new StringReader(dataReader["ReconSettings"].ToString());
                    // Clear removes the rows from every table while keeping the tables, so the
                    // rows read below replace, rather than add to, any already present.
                    dsrecon.Clear();
                    // DTD processing is prohibited and no resolver is set, so the settings XML
                    // cannot pull in external entities or documents while it is parsed.
                    using (XmlReader xmlReader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        dsrecon.ReadXml(xmlReader);
                    }
                    // Returns after the first row, closing the reader and connection first.
                    dataReader.Close();
                    conn.Close();
                    return dsrecon;
                }
                dataReader.Close();

                conn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CReconcileAutoStore:GetReconRuleSettings: " + ex.Message);
            }

            // Reached only when the query returned no row.
            return dsrecon;
        }
    }
}
