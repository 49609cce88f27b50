/*
 * Imports transaction rows through a staged pipeline. An import engine, or a DLL stored with the
 * interface, turns a file, database query or API response into a table. That table is
 * date-filtered, rewritten by regex translation rules, cut down to a fixed column set, tagged with
 * a new UpdateTrans ID and bulk-copied into dbo.Transactions inside one SQL transaction. ImportDB
 * runs these steps in that order, and every helper works on the shared static dtImport table.
 * Results reach callers through static fields: new update IDs, unmatched accounts, closing
 * balances per account and rows dropped as already imported. Long steps pump Application.DoEvents
 * and poll FUpdateSelections.boolCancelImport.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using ExcelDataReader;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using EvvaFen.BusinessLogic.OAuth2;

using EvvaFen.BusinessLogic.Import;

namespace EvvaFen
{
    /// <summary>
    /// All state is static and shared by every run. ImportDB resets only intUpdateID and the three
    /// column flags, so counters such as intImported and intExcludedTransactions, the
    /// strNotImportedAccounts list and the sticky ImportError flag keep their values until a caller
    /// resets them.
    /// </summary>
    class CImport
    {
        /// <summary>
        /// Its Tick handler pumps messages on the UI thread. It is replaced on each insert run and
        /// stopped when the run ends.
        /// </summary>
        private static System.Windows.Forms.Timer aTimer = new System.Windows.Forms.Timer { Interval = 2000 };

        /// <summary>
        /// Holds -1 until CreateUpdateID stores the ID of the UpdateTrans row it inserts.
        /// InsertToTransaction stamps this value on every bulk-copied row and writes it into the
        /// exclusion script. DeleteUpdateID treats -1 as "nothing to delete".
        /// </summary>
        public static int intUpdateID = 0;

        /// <summary>
        /// True only while the duplicate-exclusion script runs in InsertToTransaction. Code
        /// reacting to the DoEvents calls around that step can read it to show that phase.
        /// </summary>
        public static bool boolExcludingTransactions = false;
        /// <summary>
        /// ImportDB appends one ID per run that reaches the update-ID step. The list is never
        /// created in this class, so a caller must assign it before ImportDB runs, or the Add call
        /// throws.
        /// </summary>
        public static List<int> ImportedUpdateIDs;
        /// <summary>
        /// Set to true whenever an UpdateTrans insert returns an ID, and never set back to false
        /// here.
        /// </summary>
        public static bool boolFirstUpdatedIDCreated = false;
        /// <summary>
        /// Accumulates unmatched accounts as "Entity: X " (only when an Entity column exists) plus
        /// the account text and ", ". Each key is added once. CheckAccountID calls Contains on it,
        /// so it must be non-null before an import.
        /// </summary>
        public static string strNotImportedAccounts;
        public static string ImportErrorMessage = "";
        /// <summary>
        /// Every failing step sets this. ImportDB returns at once while it is true, so one failure
        /// blocks later imports until a caller clears it.
        /// </summary>
        public static bool ImportError = false;

        /// <summary>
        /// UpdateExludedTransactions adds to this without resetting it, so repeated calls keep
        /// summing.
        /// </summary>
        public static int intExcludedTransactions = 0;
        /// <summary>
        /// Holds one summary row per run of equal AccountID in dtExcludedRows.
        /// UpdateExludedTransactions fills only the first three columns, leaving the rest DBNull
        /// for other code to set.
        /// </summary>
        public static DataTable dtExcludedTransactions;
        /// <summary>
        /// Starts with only the ISelect column. The adapter Fill in InsertToTransaction adds the
        /// columns of the exclusion script's result set (Account, AccountID, Amount and so on) and
        /// appends the matched rows.
        /// </summary>
        public static DataTable dtExcludedRows;

        /// <summary>
        /// Counts rows whose account was resolved, across all runs. Zero-amount rows are counted
        /// even though they are not inserted.
        /// </summary>
        public static int intImported = 0;
        /// <summary>
        /// Progress text polled while the import runs. It is only written when
        /// AppSetting.resourceManager is set, except after the engine loop, where it can become an
        /// empty string.
        /// </summary>
        public static string ImportMessage;

        /// <summary>
        /// The working table for one run. The engine or DLL replaces it, then FilterDate,
        /// RunTranslation, DeleteUnnecessaryColumn and InsertToTransaction each read and change it
        /// in that order.
        /// </summary>
        static DataTable dtImport = null;
        /// <summary>
        /// One row per resolved AccountID with the last balance seen for that account. It is filled
        /// by UpdateBalanceCheckTable during InsertToTransaction.
        /// </summary>
        public static DataTable dtBalanceCheck;
        /// <summary>
        /// Names of the columns DeleteUnnecessaryColumn kept, in reverse column order.
        /// InsertToTransaction reads it to switch on Period, Balance and Entity handling.
        /// </summary>
        static string[] strImportedTables;
        /// <summary>
        /// Index into dtImportInterfaces of the row whose ImportInterfaceID matches the requested
        /// interface.
        /// </summary>
        static int intRowSelected;
        public static string strErrorPath;

        /// <summary>
        /// These are reset to false at the start of each ImportDB call and only ever set to true by
        /// InsertToTransaction from strImportedTables. Later steps in the same run read them.
        /// </summary>
        static bool boolPeriodExist = false;
        static bool boolEnableBalanceCheck = false;
        static bool boolEnableEntity = false;

        /// <summary>
        /// Creates fresh, empty result tables. It must run before an import, because
        /// UpdateBalanceCheckTable and the exclusion Fill write into these tables. Calling it again
        /// discards the results of earlier runs.
        /// </summary>
        public static void SetupInfoDataTables()
        {
            dtBalanceCheck = new DataTable();
            dtBalanceCheck.Columns.Add("AccountID", typeof(int));
            dtBalanceCheck.Columns.Add("Balance", typeof(decimal));
            dtBalanceCheck.Columns.Add("EnableBalanceCheck", typeof(bool));

            dtExcludedTransactions = new DataTable();
            dtExcludedTransactions.Columns.Add("AccountID", typeof(int));
            dtExcludedTransactions.Columns.Add("Account", typeof(string));
            dtExcludedTransactions.Columns.Add("ExcludedRows", typeof(int));
            dtExcludedTransactions.Columns.Add("Balance", typeof(decimal));
            dtExcludedTransactions.Columns.Add("NewBalance", typeof(decimal));
            dtExcludedTransactions.Columns.Add("Sum", typeof(decimal));
            dtExcludedTransactions.Columns.Add("Sum2", typeof(decimal));
            dtExcludedTransactions.Columns.Add("EntityName", typeof(string));
            dtExcludedTransactions.Columns.Add("ReconGroupName", typeof(string));
            dtExcludedTransactions.Columns.Add("DeleteRow", typeof(bool));
            dtExcludedTransactions.Columns.Add("OrgExcludedRows", typeof(int));
            dtExcludedTransactions.Columns.Add("EntityID", typeof(int));
            dtExcludedTransactions.Columns.Add("ReconGroupID", typeof(int));

            // Fill leaves ISelect as DBNull on every row it loads. The other columns come from the
            // exclusion script's SELECT.
            dtExcludedRows = new DataTable();
            dtExcludedRows.Columns.Add("ISelect", typeof(bool));
        }

        /// <summary>
        /// Runs one import for intImportInterfaceID. Passing -1 only resets state and returns.
        /// Failures are rethrown as Exception with a step prefix and set ImportError. A cancel
        /// request or an earlier error makes it return early without an exception.
        /// </summary>
        public static void ImportDB(DataTable dtImportInterfaces, int intImportInterfaceID, string strPath, int intEntityID, bool boolExcludeImported, bool boolFilterDate, DateTime dateFrom, DateTime dateTo, bool boolActivateTranslation, DataTable dtTranslationSettings, bool boolImportMultipleEntities, DataTable dtEntityInfo)
        {
            // Reset before any work so that, if a step fails before CreateUpdateID succeeds,
            // callers see -1 rather than a previous run's ID.
            intUpdateID = -1;
            if (AppSetting.resourceManager != null)
            {
                ImportMessage = AppSetting.resourceManager.GetString("CImport_Preparing");
            }
            // Lets the UI paint the message and handle a cancel click before the flag below is
            // read.
            Application.DoEvents();
            if (FUpdateSelections.boolCancelImport == true)
            {
                return;
            }
            if(ImportError)
            {
                return;
            }

            // An empty path leaves the previous strErrorPath in place, so it always holds the last
            // non-empty path passed in.
            if (strPath != "")
            {
                strErrorPath = strPath;
            }
            boolPeriodExist = false;
            boolEnableBalanceCheck = false;
            boolEnableEntity = false;

            string strScript = "";

            if (intImportInterfaceID != -1)
            {
                #region import
                // A linear search for the interface row. If no row matches, intRowSelected ends
                // equal to the row count and the Rows indexer below throws.
                intRowSelected = 0;

                while (intRowSelected < dtImportInterfaces.Rows.Count)
                {
                    if (Convert.ToInt32(dtImportInterfaces.Rows[intRowSelected]["ImportInterfaceID"]) == intImportInterfaceID)
                    {
                        break;
                    }
                    intRowSelected = intRowSelected + 1;
                }

                // MSSQL, ODBC, OLEDB, NPG, VHFAPI and LTTransactions run the script held in
                // FUpdateSelections.strScript and read no file. Every other type uses the Script
                // stored on the interface row and reads strPath as a file.
                bool isFileImport = true;
                string importType = dtImportInterfaces.Rows[intRowSelected]["Type"].ToString();
                if (importType != "MSSQL" && importType != "ODBC" && importType != "OLEDB" && importType != "NPG" && importType != "VHFAPI" && importType != "LTTransactions")
                {
                    strScript = dtImportInterfaces.Rows[intRowSelected]["Script"].ToString();
                }
                else
                {
                    isFileImport = false;
                    strScript = FUpdateSelections.strScript;
                }

                #region dll import
                // A DLL interface bypasses the engine. The assembly is loaded from the bytes in
                // the DLL column, an instance of the first type returned by GetTypes is created,
                // and its ImportFile(strPath) method is called late-bound. Whatever table it
                // returns becomes dtImport.
                if (dtImportInterfaces.Rows[intRowSelected]["Type"].ToString() == "DLL")
                {
                    try
                    {
                        var assembly = System.Reflection.Assembly.Load((byte[])dtImportInterfaces.Rows[intRowSelected]["DLL"]);
                        dynamic act = Activator.CreateInstance(assembly.GetTypes()[0]);
                        dtImport = new DataTable();
                        dtImport = act.ImportFile(strPath);
                    }
                    catch (Exception er)
                    {
                        ImportError = true;
                        throw new Exception("Import DLL error:\r\n" + er.Message);
                    }
                }
                #endregion
                else
                {
                    // The engine path passes file name and content in through result, and reads
                    // the table, progress counters, API window and error state back out of the
                    // same object.
                    Elravik.Import.Import i = new Elravik.Import.Import();
                    Elravik.Import.ImportResult result = new Elravik.Import.ImportResult();

                    // Fetches the OAuth2 credentials stored for this interface ID, obtains an
                    // access token from the token URL and gives it to the engine before the script
                    // runs. Any failure is rethrown with only its message.
                    if (importType == "LTTransactions")
                    {
                        try
                        {
                            var credentials = OAuth2Handler.GetCredentials(intImportInterfaceID);
                            var token = i.GetMelteRelOAuth2AccessToken(credentials.AccessTokenURL, credentials.ClientID, credentials.ClientSecret);
                            i.SetMelteRelAccess(token);
                        }
                        catch (Exception er)
                        {
                            throw new Exception(er.Message);
                        }
                    }

                    if (strPath != "")
                    {
                        result.FileName = strPath;
                    }

                    string fileContent = null;
                    // Only file-based types read strPath. A missing or locked file therefore fails
                    // here with a prefixed message before the engine starts.
                    if (isFileImport)
                    {
                        try
                        {
                            fileContent = Convert.ToBase64String(File.ReadAllBytes(strPath));
                            result.FileContentByteArray = Convert.FromBase64String(fileContent);
                        }
                        catch (Exception error)
                        {
                            throw new Exception("Error reading import file:\r\n" + error.Message);
                        }
                    }
                    try
                    {
                        // Execute runs on a pool thread while this loop stays on the UI thread.
                        // Every 10 ms it builds progress text from result: the API date window and
                        // received count for VHFAPI and LTTransactions, the processed count
                        // otherwise. It forwards a cancel request by setting
                        // result.CancelImportProcess and pumps messages. The loop ends when the
                        // task completes in any state. The task is never awaited, so an exception
                        // inside Execute is not rethrown here; engine errors surface through
                        // result.ExceptionType below.
                        var task = System.Threading.Tasks.Task.Run(() =>
                        {
                            i.Execute(result, strScript, false);
                        });

                        while (!task.IsCompleted == true)
                        {
                            StringBuilder msg = new StringBuilder();
                            if (AppSetting.resourceManager != null)
                            {
                                if (importType == "VHFAPI" || importType == "LTTransactions")
                                {
                                    msg.Append(AppSetting.resourceManager.GetString("CImport_FetchingDate") + ": ");
                                    msg.Append(result.APIProcessingInfo.RequestDateFrom.ToShortDateString());
                                    msg.Append(" - ");
                                    msg.Append(result.APIProcessingInfo.RequestDateTo.ToShortDateString());
                                    msg.AppendLine();
                                    msg.AppendLine();
                                    msg.Append(AppSetting.resourceManager.GetString("CImport_ReceivedTransactions") + ": ");
                                    msg.Append(result.APIProcessingInfo.ProcessedTransactions.ToString());
                                }
                                else
                                {
                                    msg.Append(AppSetting.resourceManager.GetString("CImport_Processing") + ": ");
                                    msg.Append(result.Processed.ToString());
                                }
                            }
                            ImportMessage = msg.ToString();

                            if (FUpdateSelections.boolCancelImport)
                            {
                                result.CancelImportProcess = true;
                            }

                            Application.DoEvents();
                            System.Threading.Thread.Sleep(10);
                        }
                        // Replaces the working table with the engine's output. It may be null if
                        // the engine produced nothing, and the later steps then fail inside the
                        // try below.
                        dtImport = result.Result;
                    }
                    catch (Exception error)
                    {
                        throw new Exception("Error executing import:\r\n" + error.Message);
                    }
                    // The engine reports script or file errors through ExceptionType instead of
                    // throwing. CImportUtilityHandler turns that state into readable text for the
                    // exception.
                    if (result.ExceptionType != Elravik.Import.ImportResult.Exception.NoException)
                    {
                        ImportError = true;
                        throw new Exception("Error - check import script or import file:\r\n" + CImportUtilityHandler.GetImportEngineErrorMessage(result));
                    }
                }

                #endregion

                // The order matters. Filtering first means translation runs only on kept rows.
                // Translation runs before column pruning, so rules may read source columns outside
                // the fixed set, but their output survives only if ReplaceColumn is one of the
                // kept names. The update ID must exist before insertion because every row is
                // stamped with it.
                try
                {
                    #region filterdate
                    if (boolFilterDate == true)
                    {
                        FilterDate(dateFrom, dateTo);
                    }
                    #endregion

                    #region update translation settings
                    if (boolActivateTranslation == true)
                    {
                        RunTranslation(dtTranslationSettings);
                    }
                    #endregion

                    #region delete unnecessary column
                    DeleteUnnecessaryColumn();
                    #endregion

                    #region updateid

                    // CreateUpdateID commits its UpdateTrans row on its own connection before the
                    // insert transaction opens. A rollback inside InsertToTransaction therefore
                    // leaves that row, and its ID in ImportedUpdateIDs, in place.
                    ImportedUpdateIDs.Add(CreateUpdateID(strPath, intImportInterfaceID, boolExcludeImported));

                    #endregion

                    #region insert into database

                    // The boolean result is not read here, so a cancel or an empty table inside
                    // InsertToTransaction ends ImportDB without an exception.
                    InsertToTransaction(boolExcludeImported, intEntityID, boolImportMultipleEntities, dtEntityInfo);

                    #endregion
                }
                catch (Exception er)
                {
                    // Inner messages arrive already prefixed, so a failed lookup reads as "Import
                    // error:" followed by "CheckAccountID: ...".
                    ImportError = true;
                    throw new Exception("Import error:\r\n" + er.Message);
                }
            }
        }

        /// <summary>
        /// Collapses dtExcludedRows into one summary row per run of consecutive equal AccountID
        /// values and adds each run's size to intExcludedTransactions. The input must be grouped by
        /// AccountID to get one row per account. For example, IDs 5, 5, 7, 5 yield (5, 2), (7, 1)
        /// and (5, 1), and the counter grows by 4.
        /// </summary>
        public static void UpdateExludedTransactions()
        {
            int intOldAccountID = -1;
            int intCounter = 0;
            int intSummary = 0;
            string strAccount = "";

            for (int i = 0; i < dtExcludedRows.Rows.Count; i++)
            {
                if (intOldAccountID != Convert.ToInt32(dtExcludedRows.Rows[i]["AccountID"]))
                {
                    // The -1 sentinel skips the flush on the first row, where no earlier group
                    // exists yet.
                    if (intOldAccountID != -1)
                    {
                        dtExcludedTransactions.Rows.Add(new Object[] { intOldAccountID, strAccount, intSummary });
                        intExcludedTransactions = intExcludedTransactions + intSummary;
                        intSummary = 0;
                    }
                    intOldAccountID = Convert.ToInt32(dtExcludedRows.Rows[i]["AccountID"]);
                    strAccount = dtExcludedRows.Rows[i]["Account"].ToString();
                }
                intSummary++;
            }
            // Flushes the last group, which the loop never closes. With no excluded rows nothing
            // is added.
            if (dtExcludedRows.Rows.Count > 0)
            {
                dtExcludedTransactions.Rows.Add(new Object[] { intOldAccountID, strAccount, intSummary });
                intExcludedTransactions = intExcludedTransactions + intSummary;
            }
        }

        /// <summary>
        /// Applies every translation rule to every import row, in rule order. A rule applies when
        /// both its Account and EntityNo match the row, which requires an Entity column; when only
        /// its Account is set and matches; or always, when both are blank. A rule with only
        /// EntityNo set never applies. Rows are rewritten in place, so a later rule can read a
        /// value an earlier rule wrote.
        /// </summary>
        static void RunTranslation(DataTable dtTranslationSettings)
        {
            try
            {
                for (int i = 0; i < dtImport.Rows.Count; i++)
                {
                    for (int j = 0; j < dtTranslationSettings.Rows.Count; j++)
                    {

                        bool boolContinueTrans = false;

                        if (dtTranslationSettings.Rows[j]["Account"].ToString().Trim() != "" && dtTranslationSettings.Rows[j]["EntityNo"].ToString().Trim() != "")
                        {
                            if (dtImport.Columns.Contains("Entity") == true)
                            {
                                if (dtImport.Rows[i]["Account"].ToString().Trim() == dtTranslationSettings.Rows[j]["Account"].ToString().Trim() && dtImport.Rows[i]["Entity"].ToString().Trim() == dtTranslationSettings.Rows[j]["EntityNo"].ToString().Trim())
                                {
                                    boolContinueTrans = true;
                                }
                            }
                        }
                        else
                        {
                            if (dtTranslationSettings.Rows[j]["Account"].ToString().Trim() != "" && dtTranslationSettings.Rows[j]["EntityNo"].ToString().Trim() == "")
                            {

                                if (dtImport.Rows[i]["Account"].ToString().Trim() == dtTranslationSettings.Rows[j]["Account"].ToString().Trim())
                                {
                                    boolContinueTrans = true;
                                }
                            }
                            else if (dtTranslationSettings.Rows[j]["Account"].ToString().Trim() == "" && dtTranslationSettings.Rows[j]["EntityNo"].ToString().Trim() == "")
                            {
                                boolContinueTrans = true;
                            }
                        }

                        if (boolContinueTrans)
                        {

                            // The Search pattern runs over the row's SearchColumn value. For each
                            // match, the placeholders $1 to $n in the Replace template are filled
                            // with group values. For example, Search (\d+)-(\d+) with Replace
                            // $2/$1 turns 12-34 into 34/12. A template without placeholders is
                            // written as it stands whenever any match exists. A SearchColumn
                            // absent from dtImport throws and is reported as "Translation:".
                            string strSearchFor = dtImport.Rows[i][dtTranslationSettings.Rows[j]["SearchColumn"].ToString()].ToString();
                            string strSearchRegExp = dtTranslationSettings.Rows[j]["Search"].ToString();
                            string strInputString = dtTranslationSettings.Rows[j]["Replace"].ToString();
                            bool boolMatchFound = false;

                            // find all strings in the search column that fit the regular expression

                            foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(strSearchFor, strSearchRegExp, System.Text.RegularExpressions.RegexOptions.Singleline))
                            {
                                if (match.Success)
                                {
                                    boolMatchFound = true;

                                    // Groups start at 1 because group 0 is the whole match, which
                                    // the template has no placeholder for.
                                    for (int k = 1; k < match.Groups.Count; k++)
                                    {
                                        strInputString = strInputString.Replace("$" + k.ToString(), match.Groups[k].Value);
                                    }


                                }
                            }
                            // ReplaceColumn is created as a string column the first time any row
                            // qualifies for the rule, even without a match. Rows with no match
                            // keep their existing value, or DBNull in a new column.
                            if (!dtImport.Columns.Contains(dtTranslationSettings.Rows[j]["ReplaceColumn"].ToString()))
                            {
                                dtImport.Columns.Add(dtTranslationSettings.Rows[j]["ReplaceColumn"].ToString(), typeof(string));
                            }
                            if (boolMatchFound == true)
                            {
                                dtImport.Rows[i][dtTranslationSettings.Rows[j]["ReplaceColumn"].ToString()] = strInputString;
                            }
                        }
                    }
                }

            }
            catch (Exception er)
            {
                ImportError = true;
                throw new Exception("Translation: " + er.Message);
            }
        }

        /// <summary>
        /// Keeps only rows whose Date1 lies between dateFrom and dateTo inclusive, comparing full
        /// DateTime values, so a time of day after dateTo's time on the last day is dropped. A null
        /// or unparsable Date1 throws.
        /// </summary>
        static void FilterDate(DateTime dateFrom, DateTime dateTo)
        {
            // Walking from the end keeps unvisited indexes valid whether Delete removes a row at
            // once (rows in the Added state) or only marks it. AcceptChanges then drops the marked
            // rows.
            for (int i = dtImport.Rows.Count - 1; i >= 0; i--)
            {
                DateTime date = Convert.ToDateTime(dtImport.Rows[i]["Date1"]);
                if (date < dateFrom || date > dateTo)
                {
                    dtImport.Rows[i].Delete();
                }
            }

            dtImport.AcceptChanges();
        }

        /// <summary>
        /// Removes every column whose name is not in the fixed import set (Entity, Account, Date1,
        /// Date2, Period, RefType, Ref, Amount, Amount2, Text, Extra1 to Extra30, Balance) and
        /// records the kept names in strImportedTables. Names are matched case-sensitively.
        /// </summary>
        static void DeleteUnnecessaryColumn()
        {
            //TO show which columns we have imported
            strImportedTables = new string[0];
            // Iterating from the last column means RemoveAt never shifts a column that has not
            // been checked yet.
            int j = dtImport.Columns.Count - 1;
            int k = 0;
            for (; j >= 0; j--)
            {
                string name = dtImport.Columns[j].ColumnName;
                if (name == "Entity" || name == "Account" || name == "Date1" || name == "Date2" || name == "Period" || name == "RefType" || name == "Ref" || name == "Amount" || name == "Amount2" || name == "Text" || name == "Extra1" || name == "Extra2" || name == "Extra3" || name == "Extra4" || name == "Extra5" || name == "Extra6" || name == "Extra7" || name == "Extra8" || name == "Extra9" || name == "Extra10" || name == "Extra11" || name == "Extra12" || name == "Extra13" || name == "Extra14" || name == "Extra15" || name == "Extra16" || name == "Extra17" || name == "Extra18" || name == "Extra19" || name == "Extra20"
                    || name == "Extra21" || name == "Extra22" || name == "Extra23" || name == "Extra24" || name == "Extra25" || name == "Extra26" || name == "Extra27" || name == "Extra28" || name == "Extra29" || name == "Extra30" || name == "Balance")
                {
                    // The array grows by one per kept name. It is rebuilt from empty on each call,
                    // so names from a previous run do not linger.
                    Array.Resize(ref strImportedTables, strImportedTables.Length + 1);
                    strImportedTables[k] = name;
                    k++;
                    continue;
                }
                dtImport.Columns.RemoveAt(j);
            }
        }

        /// <summary>
        /// Reports whether an account's transactions come from updates with more than one negative
        /// UpdateType. CreateUpdateID stores minus the importing user's ID in that field. No rows
        /// or one row gives false. Otherwise the result is true if any row's UpdateType differs
        /// from the first row's. For example, rows (10, -3), (11, -3), (12, -5) give true. A
        /// database error shows a message box, sets ImportError and returns false.
        /// </summary>
        public static bool CheckCountUpdateTypeMinus(int iAccountID)
        {
            bool boolTMP = false;
            DataTable dt = new DataTable();
            try
            {
                SqlConnection conGetConn = new SqlConnection(AppSetting.strConnectionString);
                conGetConn.Open();
                SqlCommand cmdGetCommand = conGetConn.CreateCommand();
                // The account ID is an int, so the concatenated text can only be digits and a
                // minus sign.
                cmdGetCommand.CommandText = "SELECT DISTINCT\r\n  Transactions.UpdateID AS 'UpdateID',\r\n  UpdateTrans.UpdateType AS 'UpdateType'\r\nFROM dbo.Transactions RIGHT OUTER JOIN\r\n  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID\r\nWHERE\r\n  Transactions.AccountID = " + iAccountID.ToString() + " AND \r\n  UpdateTrans.UpdateType < 0";
                cmdGetCommand.CommandType = CommandType.Text;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmdGetCommand);
                dataAdapter.Fill(dt);

                conGetConn.Close();
                dataAdapter.Dispose();

                if (dt.Rows.Count == 1)
                    return false;

                for (int i = 0; i < dt.Rows.Count; i++)
                    if (Convert.ToInt32(dt.Rows[0]["UpdateType"]) != Convert.ToInt32(dt.Rows[i]["UpdateType"]))
                        return true;

            }
            catch (Exception er)
            {
                ImportError = true;
                MessageBox.Show(er.Message, "Error CheckCountUpdateTypeMinus",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return boolTMP;
        }

        /// <summary>
        /// Returns the user name behind a negative UpdateType on the account's transactions. The
        /// subquery takes one such UpdateType and negates it into a UserID; for example, -7 looks
        /// up user 7. With no ORDER BY, which value is taken when several exist is not fixed. No
        /// match, a NULL name or an error gives an empty string, and an error also shows a message
        /// box and sets ImportError.
        /// </summary>
        public static string CheckUserNameUpdateTypeMinus(int iAccountID)
        {
            string strTMP = "";
            DataTable dt = new DataTable();
            try
            {
                SqlConnection conGetConn = new SqlConnection(AppSetting.strConnectionString);
                conGetConn.Open();
                SqlCommand cmdGetCommand = conGetConn.CreateCommand();
                cmdGetCommand.CommandText = "SELECT\r\n  Users.UserName AS 'UserName'\r\nFROM dbo.Users\r\nWHERE\r\n  Users.UserID = -1*\r\n(\r\nSELECT DISTINCT TOP 1\r\n  UpdateTrans.UpdateType AS 'UpdateType'\r\nFROM dbo.Transactions INNER JOIN \r\n  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID\r\nWHERE\r\n  Transactions.AccountID = " + iAccountID.ToString() + " AND \r\n  UpdateTrans.UpdateType < 0\r\n)";
                cmdGetCommand.CommandType = CommandType.Text;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmdGetCommand);
                dataAdapter.Fill(dt);
                conGetConn.Close();
                dataAdapter.Dispose();
            }
            catch (Exception er)
            {
                ImportError = true;
                MessageBox.Show(er.Message, "Error CheckUserNameUpdateTypeMinus",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (dt.Rows.Count > 0)
                if (dt.Rows[0]["UserName"] != DBNull.Value)
                    strTMP = dt.Rows[0]["UserName"].ToString();
            return strTMP;
        }

        /// <summary>
        /// Inserts one UpdateTrans row on its own connection, outside the later insert transaction,
        /// and reads the new UpdateID through the OUTPUT clause into intUpdateID, which it returns.
        /// If no row comes back, the previous value, -1 after ImportDB, is returned.
        /// </summary>
        static int CreateUpdateID(string strPath, int intImportInterfaceID, bool boolExcludeImported)
        {
            string strCommand = "INSERT INTO dbo.UpdateTrans " +
                   "(PathInfo, FileDate, FileSize, UserID, ImportInterfaceID, UpdateType, ExcludeImported) " +
                   "OUTPUT inserted.UpdateID, inserted.UpdateDate " +
                   "VALUES(@PathInfo, @FileDate, @FileSize, @UserID, @ImportInterfaceID, @UpdateType, @ExcludeImported)";

            try
            {
                SqlConnection conInsertConnection = new SqlConnection(AppSetting.strConnectionString);
                conInsertConnection.Open();

                SqlCommand cmdInsert;

                //Only import dialog import has filesize and date, so figure that out
                try
                {
                    // The first attempt records the file's creation time and size. If anything in
                    // this block throws, the catch below retries without FileDate and with
                    // FileSize 0. One case is fi.Length on a path with no file behind it.
                    cmdInsert = new SqlCommand(strCommand, conInsertConnection);
                    cmdInsert.CommandTimeout = 3600;

                    FileInfo fi = new FileInfo(strPath);
                    DateTime dtFileCreationTime = fi.CreationTime;
                    if (dtFileCreationTime > new DateTime(9999, 12, 30, 00, 00, 00) || dtFileCreationTime < new DateTime(1900, 1, 1, 00, 00, 00))
                    {
                        dtFileCreationTime = DateTime.Today;
                    }

                    cmdInsert.Parameters.AddWithValue("@PathInfo", strPath);
                    // A path equal to one of the database or API type names, compared
                    // case-insensitively, has no file, so FileDate is NULL and FileSize 0.
                    // fi.Length is then never read.
                    if (strPath.ToUpper() == "MSSQL" || strPath.ToUpper() == "ODBC" || strPath.ToUpper() == "OLEDB" || strPath.ToUpper() == "NPG" || strPath.ToUpper() == "VHFAPI" || strPath.ToUpper() == "LTTRANSACTIONS")
                    {
                        cmdInsert.Parameters.AddWithValue("@FileDate", DBNull.Value);
                        cmdInsert.Parameters.AddWithValue("@FileSize", 0);
                    }
                    else
                    {
                        cmdInsert.Parameters.AddWithValue("@FileDate", fi.CreationTime);
                        cmdInsert.Parameters.AddWithValue("@FileSize", fi.Length);
                    }

                    cmdInsert.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
                    cmdInsert.Parameters.AddWithValue("@ImportInterfaceID", intImportInterfaceID);
                    // The negated user ID is what CheckCountUpdateTypeMinus and
                    // CheckUserNameUpdateTypeMinus later look for: UpdateType below zero, with
                    // minus its value giving a UserID.
                    cmdInsert.Parameters.AddWithValue("@UpdateType", AppSetting.intUserID * -1);
                    cmdInsert.Parameters.AddWithValue("@ExcludeImported", boolExcludeImported);
                    SqlDataReader smdReader = cmdInsert.ExecuteReader();

                    // A single-row INSERT with OUTPUT returns one row, so only the first is read.
                    while (smdReader.Read())
                    {
                        intUpdateID = Convert.ToInt32(smdReader["UpdateID"]);
                        boolFirstUpdatedIDCreated = true;
                        break;
                    }
                    smdReader.Close();
                }
                catch
                {
                    // The fallback runs on the same open connection and swallows the first error.
                    // Only a failure here reaches the outer catch and the "CreateUpdateID:"
                    // message.
                    strCommand = "INSERT INTO dbo.UpdateTrans " +
                   "(PathInfo, FileSize, UserID, ImportInterfaceID, UpdateType, ExcludeImported) " +
                   "OUTPUT inserted.UpdateID, inserted.UpdateDate " +
                   "VALUES(@PathInfo, @FileSize, @UserID, @ImportInterfaceID, @UpdateType, @ExcludeImported)";

                    cmdInsert = new SqlCommand(strCommand, conInsertConnection);
                    cmdInsert.CommandTimeout = 3600;

                    cmdInsert.Parameters.AddWithValue("@PathInfo", strPath);
                    cmdInsert.Parameters.AddWithValue("@FileSize", 0);

                    cmdInsert.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
                    cmdInsert.Parameters.AddWithValue("@ImportInterfaceID", intImportInterfaceID);
                    cmdInsert.Parameters.AddWithValue("@UpdateType", AppSetting.intUserID * -1);
                    cmdInsert.Parameters.AddWithValue("@ExcludeImported", boolExcludeImported);
                    SqlDataReader smdReader = cmdInsert.ExecuteReader();

                    while (smdReader.Read())
                    {
                        intUpdateID = Convert.ToInt32(smdReader["UpdateID"]);
                        boolFirstUpdatedIDCreated = true;
                        break;
                    }
                    smdReader.Close();
                }
                conInsertConnection.Close();
            }
            catch (Exception er)
            {
                ImportError = true;
                throw new Exception("CreateUpdateID: " + er.Message);
            }

            return intUpdateID;
        }

        /// <summary>
        /// Deletes the UpdateTrans row with the given ID. -1 means no row was created and is
        /// ignored. Only this one table is touched by the statement. Errors show a message box and
        /// set ImportError instead of throwing.
        /// </summary>
        public static void DeleteUpdateID(int iUpdateID)
        {
            if (iUpdateID == -1)
            {
                return;
            }

            string strCommand = "DELETE FROM dbo.UpdateTrans WHERE UpdateTrans.UpdateID = @UpdateID";
            try
            {
                SqlConnection conInsertConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand cmdInsert = new SqlCommand(strCommand, conInsertConnection);
                cmdInsert.CommandTimeout = 3600;
                cmdInsert.Parameters.AddWithValue("@UpdateID", iUpdateID);

                conInsertConnection.Open();

                cmdInsert.ExecuteNonQuery();

                conInsertConnection.Close();
            }
            catch (Exception er)
            {
                ImportError = true;
                MessageBox.Show(er.Message, "Error DeleteUpdateID",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called on the UI thread, while it pumps messages during an insert run.
        /// </summary>
        private static void OnTimedEvent(Object source, EventArgs e)
        {
            // A Windows Forms Timer raises Tick only while the UI thread processes messages. This
            // handler therefore runs inside the DoEvents calls of the insert loop, and never while
            // a blocking call such as WriteToServer holds the thread.
            Application.DoEvents();
        }

        /// <summary>
        /// Builds Transactions rows from dtImport and writes them in one SqlBulkCopy call inside a
        /// single SQL transaction. When requested, it then removes rows matching earlier imports
        /// and commits. It returns false for an empty table or a cancel (rolled back), otherwise
        /// whether any row resolved to an account. Account lookups run only when Account or Entity
        /// changes from the previous row, so input grouped by account needs one lookup per group.
        /// </summary>
        private static bool InsertToTransaction(bool boolExcludeImported, int intEntityID, bool boolImportMultipleEntities, DataTable dtEntityInfo)
        {
            // A new timer with a new handler is created on every call. It is stopped when the call
            // ends.
            aTimer = new System.Windows.Forms.Timer { Interval = 2000 };
            aTimer.Tick += new EventHandler(OnTimedEvent);
            aTimer.Enabled = true;
            int i = 0;
            bool boolTransFound = false;
            using (SqlConnection conAcceptConnection = new SqlConnection(AppSetting.strConnectionString))
            {
                conAcceptConnection.Open();
                // The bulk copy and the exclusion script share this transaction, so a failure or
                // cancel leaves no new Transactions rows. The UpdateTrans row from CreateUpdateID
                // is outside it.
                SqlTransaction sqltran = conAcceptConnection.BeginTransaction("UpdateTransactions");
                try
                {
                    // Returning here leaves the transaction uncommitted, and disposing the
                    // connection at the end of the using block rolls it back. The finally block
                    // still stops the timer.
                    if (dtImport.Rows.Count == 0)
                    {
                        return false;
                    }

                    if (strImportedTables.Contains("Period"))
                    {
                        boolPeriodExist = true;
                    }
                    if (strImportedTables.Contains("Balance"))
                    {
                        boolEnableBalanceCheck = true;
                    }
                    if (strImportedTables.Contains("Entity"))
                    {
                        boolEnableEntity = true;
                    }

                    // Row 0 is resolved before the loop, so the change checks inside the loop
                    // start from its Account and Entity and do not look it up again. Account is
                    // compared untrimmed here, while CheckAccountID trims it, so "1920" and "1920
                    // " cause two lookups with the same result.
                    string strAccount = dtImport.Rows[0]["Account"].ToString();

                    string strEntityNo = "";

                    if (boolEnableEntity)
                    {
                        strEntityNo = dtImport.Rows[0]["Entity"].ToString();
                    }

                    // Resolved IDs are kept as text because they are joined into the IN list of
                    // the exclusion script. -1 is never added.
                    List<string> accountIDs = new List<string>();

                    decimal decTransBalance = 0;

                    int intAccountID = CheckAccountID(intEntityID, strAccount, boolImportMultipleEntities, dtEntityInfo, strEntityNo);

                    if (intAccountID != -1)
                    {
                        accountIDs.Add(intAccountID.ToString());
                    }

                    // The copy table holds the fixed columns plus only those optional ones
                    // dtImport has. Each is mapped to a destination column of the same name in
                    // dbo.Transactions. BatchSize 10000 sends the rows in chunks of that size, all
                    // inside sqltran.
                    DataTable dtToBulkCoyp = SetupBulkCopyTable(dtImport);

                    SqlBulkCopy sqlbulkcopy = new SqlBulkCopy(conAcceptConnection, SqlBulkCopyOptions.KeepIdentity | SqlBulkCopyOptions.CheckConstraints, sqltran)
                    {
                        DestinationTableName = "dbo.Transactions",
                        BatchSize = 10000
                    };
                    for (int d = 0; d < dtToBulkCoyp.Columns.Count; d++)
                        sqlbulkcopy.ColumnMappings.Add(dtToBulkCoyp.Columns[d].ColumnName, dtToBulkCoyp.Columns[d].ColumnName);

                    for (i = 0; i < dtImport.Rows.Count; i++)
                    {
                        #region check account to dtImport and get AccountID
                        // A new Account text triggers a lookup. Entity is refreshed at the same
                        // time so the block below sees no entity change for this row.
                        if (strAccount != dtImport.Rows[i]["Account"].ToString())
                        {
                            strAccount = dtImport.Rows[i]["Account"].ToString();

                            if (boolEnableEntity)
                            {
                                strEntityNo = dtImport.Rows[i]["Entity"].ToString();
                            }
                            intAccountID = CheckAccountID(intEntityID, strAccount, boolImportMultipleEntities, dtEntityInfo, strEntityNo);
                            if (intAccountID != -1)
                            {
                                if (!accountIDs.Contains(intAccountID.ToString()))
                                {
                                    accountIDs.Add(intAccountID.ToString());
                                }
                            }
                        }

                        // This lookup runs only when Entity changes while the Account text stays
                        // the same. The block above has already copied Entity whenever the account
                        // changed.
                        if (boolEnableEntity)
                        {
                            if (strEntityNo != dtImport.Rows[i]["Entity"].ToString())
                            {
                                strAccount = dtImport.Rows[i]["Account"].ToString();

                                strEntityNo = dtImport.Rows[i]["Entity"].ToString();

                                intAccountID = CheckAccountID(intEntityID, strAccount, boolImportMultipleEntities, dtEntityInfo, strEntityNo);
                                if (intAccountID != -1)
                                {
                                    if (!accountIDs.Contains(intAccountID.ToString()))
                                    {
                                        accountIDs.Add(intAccountID.ToString());
                                    }
                                }
                            }
                        }
                        #endregion

                        // Rows whose account resolved to -1 are skipped entirely. They are not
                        // counted, not inserted and not given a balance entry, and CheckAccountID
                        // has recorded their key in strNotImportedAccounts.
                        if (intAccountID != -1)
                        {
                            intImported = intImported + 1;
                            if (AppSetting.resourceManager != null)
                            {
                                ImportMessage = AppSetting.resourceManager.GetString("CImport_ProcessingRow") + " " + intImported.ToString();
                            }
                            Application.DoEvents();
                            // Cancel is checked once per resolved row. It rolls back everything
                            // written in this transaction so far, which is nothing before
                            // WriteToServer, and returns false.
                            if (FUpdateSelections.boolCancelImport == true)
                            {
                                sqltran.Rollback();
                                return false;
                            }

                            bool boolZeroValue = false;

                            boolTransFound = true;
                            DataRow dr = dtToBulkCoyp.NewRow();
                            dr["UpdateID"] = intUpdateID;
                            dr["AccountID"] = intAccountID;

                            // Date1 is required and converted for every row. Date2 is converted
                            // only when the column exists, and a blank value then throws.
                            dr["Date1"] = Convert.ToDateTime(dtImport.Rows[i]["Date1"]);
                            if (dtImport.Columns.Contains("Date2"))
                            {
                                dr["Date2"] = Convert.ToDateTime(dtImport.Rows[i]["Date2"]);
                            }

                            // Without a Period column, the period is the Date1 year followed by
                            // the month padded to two digits, so month 3 gives a number ending in
                            // 03. A Period column must hold text that parses as an int.
                            if (boolPeriodExist)
                            {
                                dr["Period"] = Convert.ToInt32(dtImport.Rows[i]["Period"].ToString());
                            }
                            else
                            {
                                dr["Period"] = Convert.ToInt32(Convert.ToDateTime(dtImport.Rows[i]["Date1"]).Year.ToString() + Convert.ToDateTime(dtImport.Rows[i]["Date1"]).Month.ToString().PadLeft(2, '0'));
                            }

                            if (dtImport.Columns.Contains("RefType"))
                            {
                                dr["RefType"] = dtImport.Rows[i]["RefType"].ToString();
                            }
                            if (dtImport.Columns.Contains("Ref"))
                            {
                                dr["Ref"] = dtImport.Rows[i]["Ref"].ToString();
                            }

                            #region amount

                            // Amount is parsed with the current culture. SAmount is the same text
                            // with every minus sign removed, so -125.50 gives Amount -125.50 and
                            // SAmount 125.50.
                            string strAmount = dtImport.Rows[i]["Amount"].ToString().Trim();

                            dr["Amount"] = Convert.ToDecimal(strAmount);
                            dr["SAmount"] = Convert.ToDecimal(strAmount.Replace("-", ""));

                            if (Convert.ToDecimal(strAmount) == 0)
                            {
                                boolZeroValue = true;
                            }

                            // Amount2 follows the same rule as Amount, producing SAmount2 from the
                            // text with its minus signs removed.
                            if (dtImport.Columns.Contains("Amount2"))
                            {
                                string strAmount2 = dtImport.Rows[i]["Amount2"].ToString().Trim();

                                dr["Amount2"] = Convert.ToDecimal(strAmount2);
                                dr["SAmount2"] = Convert.ToDecimal(strAmount2.Replace("-", ""));
                            }
                            #endregion

                            if (dtImport.Columns.Contains("Text"))
                            {
                                dr["Text"] = dtImport.Rows[i]["Text"].ToString();
                            }

                            if (dtImport.Columns.Contains("Extra1"))
                            {
                                dr["Extra1"] = dtImport.Rows[i]["Extra1"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra2"))
                            {
                                dr["Extra2"] = dtImport.Rows[i]["Extra2"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra3"))
                            {
                                dr["Extra3"] = dtImport.Rows[i]["Extra3"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra4"))
                            {
                                dr["Extra4"] = dtImport.Rows[i]["Extra4"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra5"))
                            {
                                dr["Extra5"] = dtImport.Rows[i]["Extra5"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra6"))
                            {
                                dr["Extra6"] = dtImport.Rows[i]["Extra6"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra7"))
                            {
                                dr["Extra7"] = dtImport.Rows[i]["Extra7"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra8"))
                            {
                                dr["Extra8"] = dtImport.Rows[i]["Extra8"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra9"))
                            {
                                dr["Extra9"] = dtImport.Rows[i]["Extra9"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra10"))
                            {
                                dr["Extra10"] = dtImport.Rows[i]["Extra10"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra11"))
                            {
                                dr["Extra11"] = dtImport.Rows[i]["Extra11"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra12"))
                            {
                                dr["Extra12"] = dtImport.Rows[i]["Extra12"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra13"))
                            {
                                dr["Extra13"] = dtImport.Rows[i]["Extra13"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra14"))
                            {
                                dr["Extra14"] = dtImport.Rows[i]["Extra14"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra15"))
                            {
                                dr["Extra15"] = dtImport.Rows[i]["Extra15"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra16"))
                            {
                                dr["Extra16"] = dtImport.Rows[i]["Extra16"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra17"))
                            {
                                dr["Extra17"] = dtImport.Rows[i]["Extra17"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra18"))
                            {
                                dr["Extra18"] = dtImport.Rows[i]["Extra18"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra19"))
                            {
                                dr["Extra19"] = dtImport.Rows[i]["Extra19"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra20"))
                            {
                                dr["Extra20"] = dtImport.Rows[i]["Extra20"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra21"))
                            {
                                dr["Extra21"] = dtImport.Rows[i]["Extra21"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra22"))
                            {
                                dr["Extra22"] = dtImport.Rows[i]["Extra22"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra23"))
                            {
                                dr["Extra23"] = dtImport.Rows[i]["Extra23"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra24"))
                            {
                                dr["Extra24"] = dtImport.Rows[i]["Extra24"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra25"))
                            {
                                dr["Extra25"] = dtImport.Rows[i]["Extra25"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra26"))
                            {
                                dr["Extra26"] = dtImport.Rows[i]["Extra26"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra27"))
                            {
                                dr["Extra27"] = dtImport.Rows[i]["Extra27"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra28"))
                            {
                                dr["Extra28"] = dtImport.Rows[i]["Extra28"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra29"))
                            {
                                dr["Extra29"] = dtImport.Rows[i]["Extra29"].ToString();
                            }
                            if (dtImport.Columns.Contains("Extra30"))
                            {
                                dr["Extra30"] = dtImport.Rows[i]["Extra30"].ToString();
                            }

                            // Zero-amount rows are built and counted but not added to the copy
                            // table. They still take part in the balance tracking below.
                            if (boolZeroValue == false)
                            {
                                dtToBulkCoyp.Rows.Add(dr);
                            }

                            #region balance update

                            // A balance is stored only at the last row of each run of equal
                            // Account, and of equal Entity when that column exists, by comparing
                            // the row with the next one. For example, rows A(100), A(150), B(20)
                            // store A 150 and B 20. A blank Balance on that last row stores
                            // nothing for the run. Without a Balance column, each account is
                            // stored with 0 and EnableBalanceCheck false.
                            if (boolEnableBalanceCheck)
                            {
                                if (dtImport.Rows[i]["Balance"].ToString().Trim() != "")
                                {
                                    decTransBalance = Convert.ToDecimal(dtImport.Rows[i]["Balance"].ToString().Trim());
                                    if (i != dtImport.Rows.Count - 1)
                                    {
                                        if (boolEnableEntity)
                                        {
                                            if (dtImport.Rows[i]["Entity"].ToString() != dtImport.Rows[i + 1]["Entity"].ToString())
                                            {
                                                UpdateBalanceCheckTable(dtBalanceCheck, intAccountID, decTransBalance, boolEnableBalanceCheck);
                                            }
                                            else if (dtImport.Rows[i]["Account"].ToString() != dtImport.Rows[i + 1]["Account"].ToString())
                                            {
                                                UpdateBalanceCheckTable(dtBalanceCheck, intAccountID, decTransBalance, boolEnableBalanceCheck);
                                            }
                                        }
                                        else if (dtImport.Rows[i]["Account"].ToString() != dtImport.Rows[i + 1]["Account"].ToString())
                                        {
                                            UpdateBalanceCheckTable(dtBalanceCheck, intAccountID, decTransBalance, boolEnableBalanceCheck);
                                        }

                                    }
                                    else
                                    {
                                        UpdateBalanceCheckTable(dtBalanceCheck, intAccountID, decTransBalance, boolEnableBalanceCheck);
                                    }
                                }
                            }
                            else
                            {
                                if (i != dtImport.Rows.Count - 1)
                                {
                                    if (boolEnableEntity)
                                    {
                                        if (dtImport.Rows[i]["Entity"].ToString() != dtImport.Rows[i + 1]["Entity"].ToString())
                                        {
                                            UpdateBalanceCheckTable(dtBalanceCheck, intAccountID, 0, boolEnableBalanceCheck);
                                        }
                                        else if (dtImport.Rows[i]["Account"].ToString() != dtImport.Rows[i + 1]["Account"].ToString())
                                        {
                                            UpdateBalanceCheckTable(dtBalanceCheck, intAccountID, 0, boolEnableBalanceCheck);
                                        }

                                    }
                                    else if (dtImport.Rows[i]["Account"].ToString() != dtImport.Rows[i + 1]["Account"].ToString())
                                    {
                                        UpdateBalanceCheckTable(dtBalanceCheck, intAccountID, 0, boolEnableBalanceCheck);
                                    }
                                }
                                else
                                {
                                    UpdateBalanceCheckTable(dtBalanceCheck, intAccountID, 0, boolEnableBalanceCheck);
                                }
                            }
                            #endregion
                        }
                    }

                    // SqlRowsCopied fires on this thread every 10 rows during WriteToServer. The
                    // handler refreshes the progress text and pumps messages while the copy
                    // blocks.
                    sqlbulkcopy.SqlRowsCopied += new SqlRowsCopiedEventHandler(OnSqlRowsCopied);
                    sqlbulkcopy.NotifyAfter = 10;
                    sqlbulkcopy.WriteToServer(dtToBulkCoyp);

                    // Exclusion runs only when asked for and when at least one row resolved an
                    // account, so the IN list is never empty.
                    if (boolExcludeImported)
                    {
                        if (boolTransFound)
                        {
                            #region Exclude Imported Transactions

                            // The script gathers earlier rows for the imported accounts from
                            // Transactions and ReconTransHistory: other UpdateIDs, Date1 within
                            // the new update's Date1 range, and DevID NULL. New rows equal to any
                            // of them on AccountID, Date1, Ref, Period, RefType and Amount are
                            // selected with account details and then deleted, with a NULL Ref or
                            // RefType counted as '0'. Matching is by existence, so two identical
                            // new rows are both removed when one earlier copy exists.
                            string comString =
                                "if object_id('tempdb..#TransactionsTemp') is not null drop table #TransactionsTemp\r\n" +
                                "if object_id('tempdb..#DeletedTemp') is not null drop table #DeletedTemp\r\n\r\n" +

                                "if object_id('tempdb..#TransTemp') is not null drop table #TransTemp\r\n" +
                                "if object_id('tempdb..#HistoryTemp') is not null drop table #HistoryTemp\r\n\r\n" +
                                "  SELECT DISTINCT\r\n" +
                                "  ReconTransHistory.AccountID AS 'AccountID',\r\n" +
                                "  ReconTransHistory.Amount AS 'Amount',\r\n" +
                                "  ReconTransHistory.Date1 AS 'Date1',\r\n" +
                                "  ISNULL(ReconTransHistory.[Ref], '0') AS 'Ref',\r\n" +
                                "  ISNULL(ReconTransHistory.RefType, '0') AS 'RefType',\r\n" +
                                "  ReconTransHistory.UpdateID AS 'UpdateID',\r\n" +
                                "  ReconTransHistory.Period AS 'Period'\r\n" +
                                "INTO #HistoryTemp\r\n" +
                                "FROM dbo.ReconTransHistory\r\n" +
                                "WHERE\r\n" +
                                "  ReconTransHistory.UpdateID != @UpdateID \r\n" +
                                "  AND (ReconTransHistory.Date1 <= (SELECT top 1 MAX(Transactions.Date1) FROM dbo.Transactions WHERE \r\n" +
                                "  Transactions.UpdateID = @UpdateID)\r\n" +
                                "  AND ReconTransHistory.Date1 >= (SELECT top 1 MIN(Transactions.Date1) FROM dbo.Transactions WHERE \r\n" +
                                "  Transactions.UpdateID = @UpdateID))\r\n" +
                                "  AND\r\n" +
                                "  ReconTransHistory.AccountID IN (@ImportedAccountID)\r\n" +
                                "  AND\r\n" +
                                "  ReconTransHistory.DevID IS NULL;\r\n" +
                                "  \r\n" +
                                "  SELECT DISTINCT\r\n" +
                                "  Transactions.AccountID AS 'AccountID',\r\n" +
                                "  Transactions.Amount AS 'Amount',\r\n" +
                                "  Transactions.Date1 AS 'Date1',\r\n" +
                                "  ISNULL(Transactions.[Ref], '0') AS 'Ref',\r\n" +
                                "  ISNULL(Transactions.RefType, '0') AS 'RefType',\r\n" +
                                "  Transactions.UpdateID AS 'UpdateID',\r\n" +
                                "  Transactions.Period AS 'Period'\r\n" +
                                "INTO #TransTemp\r\n" +
                                "FROM dbo.Transactions \r\n" +
                                "WHERE\r\n" +
                                "  Transactions.UpdateID != @UpdateID\r\n" +
                                "  AND (Transactions.Date1 <= (SELECT top 1 MAX(Transactions.Date1) FROM dbo.Transactions WHERE \r\n" +
                                "  Transactions.UpdateID = @UpdateID)\r\n" +
                                "  AND Transactions.Date1 >= (SELECT top 1 MIN(Transactions.Date1) FROM dbo.Transactions WHERE \r\n" +
                                "  Transactions.UpdateID = @UpdateID))\r\n" +
                                "  AND\r\n" +
                                "  Transactions.AccountID IN (@ImportedAccountID)\r\n" +
                                "  AND\r\n" +
                                "  Transactions.DevID IS NULL;\r\n\r\n" +
                                "SELECT DISTINCT * INTO #TransactionsTemp\r\n" +
                                "FROM\r\n" +
                                "#TransTemp\r\n" +
                                "UNION ALL\r\n" +
                                "SELECT * FROM #HistoryTemp\r\n\r\n" +
                                "DROP TABLE #TransTemp;\r\n" +
                                "DROP TABLE #HistoryTemp;\r\n\r\n" +
                                "SELECT DISTINCT\r\n" +
                                "  Transactions.AccountID AS 'AccountID',\r\n" +
                                "  Transactions.Amount AS 'Amount',\r\n" +
                                "  Transactions.Date1 AS 'Date1',\r\n" +
                                "  ISNULL(Transactions.[Ref], '0') AS 'Ref',\r\n" +
                                "  ISNULL(Transactions.RefType, '0') AS 'RefType',\r\n" +
                                "  Transactions.UpdateID AS 'UpdateID',\r\n" +
                                "  Transactions.Period AS 'Period',\r\n" +
                                "  Transactions.TransID AS 'TransID'\r\n" +
                                " INTO #DeletedTemp\r\n" +
                                " FROM dbo.Transactions RIGHT OUTER JOIN #TransactionsTemp ON Transactions.AccountID = #TransactionsTemp.AccountID\r\n" +
                                " AND\r\n" +
                                "  Transactions.Date1 = #TransactionsTemp.Date1 \r\n" +
                                "AND \r\n" +
                                "  ISNULL(Transactions.[Ref], '0') = #TransactionsTemp.[Ref]\r\n" +
                                " AND \r\n" +
                                "  Transactions.Period = #TransactionsTemp.Period\r\n" +
                                " AND \r\n" +
                                "  ISNULL(Transactions.RefType, '0') = #TransactionsTemp.RefType\r\n" +
                                " AND\r\n" +
                                " Transactions.UpdateID = @UpdateID\r\n" +
                                " AND\r\n" +
                                " Transactions.Amount = #TransactionsTemp.Amount;\r\n" +
                                " DROP TABLE #TransactionsTemp;\r\n" +
                                "\r\n" +
                                "SELECT \r\n" +
                                "  Accounts.Account AS 'Account',\r\n" +
                                "  Accounts.AccountType AS 'AccountType',\r\n" +
                                "  Transactions.AccountID AS 'AccountID',\r\n" +
                                "  Transactions.Amount AS 'Amount',\r\n" +
                                "  Transactions.Date1 AS 'Date1',\r\n" +
                                "  Transactions.Date2 AS 'Date2',\r\n" +
                                "  Transactions.Extra1 AS 'Extra1',\r\n" +
                                "  Transactions.Extra2 AS 'Extra2',\r\n" +
                                "  Transactions.Flag AS 'Flag',\r\n" +
                                "  Transactions.Notes AS 'Notes',\r\n" +
                                "  Transactions.Period AS 'Period',\r\n" +
                                "  Transactions.ReconID AS 'ReconID',\r\n" +
                                "  Transactions.[Ref] AS 'Ref',\r\n" +
                                "  Transactions.RefType AS 'RefType',\r\n" +
                                "  Transactions.SAmount AS 'SAmount',\r\n" +
                                "  Transactions.Text AS 'Text',\r\n" +
                                "  Transactions.TransID AS 'TransID',\r\n" +
                                "  Transactions.UpdateID AS 'UpdateID',\r\n" +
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
                                "  Transactions.SAmount2 AS 'SAmount2'\r\n" +
                                "FROM dbo.Transactions INNER JOIN\r\n" +
                                "  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN #DeletedTemp\r\n" +
                                " ON Transactions.TransID = #DeletedTemp.TransID\r\n" +
                                "\r\n" +
                                "\r\n" +
                                "DELETE dbo.Transactions \r\n" +
                                " FROM dbo.Transactions INNER JOIN #DeletedTemp\r\n" +
                                " ON Transactions.TransID = #DeletedTemp.TransID AND  Transactions.UpdateID = @UpdateID" +
                                "\r\n" +
                                "DROP TABLE #DeletedTemp";

                            // Substitution is textual, not parameterised. @UpdateID becomes the
                            // new ID and @ImportedAccountID the joined list, so accounts 12 and 40
                            // give IN (12,40). The #DeletedTemp and #TransactionsTemp names are
                            // extended with the current user ID.
                            string strCmdTemp = comString.Replace("#DeletedTemp", "#DeletedTemp" + AppSetting.intUserID.ToString())
                                .Replace("#TransactionsTemp", "#TransactionsTemp" + AppSetting.intUserID.ToString())
                                .Replace("#DeletedTemp", "#DeletedTemp" + AppSetting.intUserID.ToString())
                                .Replace("@UpdateID", intUpdateID.ToString())
                                .Replace("@ImportedAccountID", string.Join(",", accountIDs));

                            SqlCommand sqlExecutecommand = new SqlCommand(strCmdTemp, conAcceptConnection, sqltran)
                            {
                                CommandTimeout = 3600
                            };

                            boolExcludingTransactions = true;
                            Application.DoEvents();
                            // Fill runs the script's statements inside sqltran and appends the
                            // rows of its result set to dtExcludedRows. That result set is the
                            // duplicates with their account details.
                            SqlDataAdapter dAdapter = new SqlDataAdapter(sqlExecutecommand);
                            dAdapter.Fill(dtExcludedRows);

                            // The asynchronous call is polled every 100 ms with DoEvents so the
                            // window stays responsive. EndExecuteNonQuery rethrows any server
                            // error into the catch below.
                            IAsyncResult result = sqlExecutecommand.BeginExecuteNonQuery();
                            while (!result.IsCompleted)
                            {
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(100);
                            }
                            sqlExecutecommand.EndExecuteNonQuery(result);
                            dAdapter.Dispose();

                            boolExcludingTransactions = false;
                            Application.DoEvents();

                            #endregion
                        }
                    }
                    // Commit makes the inserted rows and the removal of duplicates permanent
                    // together.
                    sqltran.Commit();
                    return boolTransFound;
                }
                catch (Exception er)
                {
                    ImportError = true;
                    try
                    {
                        // If rollback itself fails, that error is thrown instead and the original
                        // message is lost.
                        sqltran.Rollback();
                    }
                    catch (Exception er2)
                    {
                        throw new Exception("InsertToTransaction - Transaction RollBack Error: " + er2.Message);
                    }

                    // The reported row is the 1-based dtImport index. After the loop, i equals the
                    // row count, so a failure in the bulk copy or exclusion step on 50 rows
                    // reports Row 51.
                    throw new Exception("InsertToTransaction: Row " + (i + 1).ToString() + "\r\n" + er.Message);
                }
                finally
                {
                    // This runs on every exit, including the early returns and rethrows, so the
                    // timer never outlives the call.
                    aTimer.Stop();
                }
            }
        }

        static void OnSqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            // e.RowsCopied is the running total since WriteToServer began, so with NotifyAfter 10
            // the text advances 10, 20, 30 and so on.
            Application.DoEvents();
            if (AppSetting.resourceManager != null)
            {
                ImportMessage = AppSetting.resourceManager.GetString("CImport_ImportingRow") + " " + e.RowsCopied.ToString();
            }
        }

        /// <summary>
        /// Keeps one row per AccountID. A match on the last row is updated directly, otherwise
        /// every row is scanned, and a new row is appended only when none matches. On the first
        /// call, the row is added and then immediately overwritten with the same balance.
        /// EnableBalanceCheck keeps the value from the account's first insert.
        /// </summary>
        static void UpdateBalanceCheckTable(DataTable dtBalanceCheck, int intAccountID, decimal decBalance, bool boolEnableBalanceCheck)
        {
            if (dtBalanceCheck.Rows.Count == 0)
            {
                dtBalanceCheck.Rows.Add(new object[] { intAccountID, decBalance, boolEnableBalanceCheck });
            }
            if (Convert.ToInt32(dtBalanceCheck.Rows[dtBalanceCheck.Rows.Count - 1]["AccountID"]) == intAccountID)
            {
                dtBalanceCheck.Rows[dtBalanceCheck.Rows.Count - 1]["Balance"] = decBalance;
            }
            else
            {
                bool boolAccountIDFound = false;
                foreach (DataRow dr in dtBalanceCheck.Rows)
                {
                    if (Convert.ToInt32(dr["AccountID"]) == intAccountID)
                    {
                        dr["Balance"] = decBalance;
                        boolAccountIDFound = true;
                    }
                }
                if (boolAccountIDFound == false)
                {
                    dtBalanceCheck.Rows.Add(new object[] { intAccountID, decBalance, boolEnableBalanceCheck });
                }
            }
        }

        /// <summary>
        /// Resolves an account text to a single AccountID among the allowed entities, or -1. The
        /// entity list is intEntityID alone, or, in multiple-entity mode, the dtEntityInfo rows
        /// whose EntityNo equals the row's Entity exactly, or all of them when there is no Entity
        /// column. A connection is opened per call.
        /// </summary>
        static int CheckAccountID(int intEntityID, string strAccount, bool boolImportMultipleEntities, DataTable dtEntityInfo, string strEntityNo)
        {
            strAccount = strAccount.Trim();

            int intAccountID = -1;
            string strEntityIDs = "";

            if (boolImportMultipleEntities == true) //should be the very rare case Multiple entities
            {
                //Find the Entities
                int j = 0;
                int intCount = 0;
                for (; j < dtEntityInfo.Rows.Count; j++)
                {
                    if (boolEnableEntity)
                    {
                        if (strEntityNo == dtEntityInfo.Rows[j]["EntityNo"].ToString())
                        {
                            if (intCount == 0)
                            {
                                strEntityIDs = dtEntityInfo.Rows[j]["EntityID"].ToString();
                            }
                            else
                            {
                                strEntityIDs = strEntityIDs + "," + dtEntityInfo.Rows[j]["EntityID"].ToString();
                            }

                            intCount++;
                        }
                    }
                    else
                    {
                        if (j == 0)
                        {
                            strEntityIDs = dtEntityInfo.Rows[j]["EntityID"].ToString();
                        }
                        else
                        {
                            strEntityIDs = strEntityIDs + "," + dtEntityInfo.Rows[j]["EntityID"].ToString();
                        }
                    }
                }
            }
            else
            {
                strEntityIDs = intEntityID.ToString();
            }

            string strUpdateEntity = "";

            if (boolEnableEntity)
            {
                strUpdateEntity = "Entity: " + strEntityNo + " ";
            }

            // With no candidate entities, for example an Entity value absent from dtEntityInfo,
            // the key is recorded, such as "Entity: 02 1920, ", and -1 is returned without
            // querying.
            if (strEntityIDs == "")
            {
                if (strNotImportedAccounts.Contains(strUpdateEntity + strAccount + ", ") == false)
                {
                    strNotImportedAccounts = strNotImportedAccounts + strUpdateEntity + strAccount + ", ";
                }
                return -1;
            }

            try
            {
                SqlConnection conConnectConnection = new SqlConnection(AppSetting.strConnectionString);
                conConnectConnection.Open();
                SqlCommand cmdCheckCommand = conConnectConnection.CreateCommand();
                // Entity IDs are joined into the IN list from integer values read from tables. The
                // account text goes in as a parameter.
                cmdCheckCommand.CommandText = "SELECT \r\n  Accounts.AccountID AS 'AccountID'\r\nFROM dbo.Accounts INNER JOIN \r\n  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN \r\n  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID\r\nWHERE\r\n  Entities.EntityID IN (" + strEntityIDs + ") AND \r\n  Accounts.Account = @Account";
                cmdCheckCommand.Parameters.AddWithValue("@Account", strAccount);
                cmdCheckCommand.CommandType = CommandType.Text;
                SqlDataReader cmdReader = cmdCheckCommand.ExecuteReader();
                int intCountAccountIDs = 0;
                while (cmdReader.Read())
                {
                    intAccountID = Convert.ToInt32(cmdReader["AccountID"]);
                    intCountAccountIDs++;
                }
                // More than one match means the same account exists in several of the listed
                // entities. It is then treated as not found and recorded like a missing account.
                if (intCountAccountIDs > 1)
                {
                    intAccountID = -1; //two equal accounts, return -1
                }
                cmdReader.Close();
                conConnectConnection.Close();
            }
            catch (Exception er)
            {
                ImportError = true;
                throw new Exception("CheckAccountID: " + er.Message);
            }
            if (intAccountID == -1 && strNotImportedAccounts.Contains(strUpdateEntity + strAccount + ", ") == false)
            {
                strNotImportedAccounts = strNotImportedAccounts + strUpdateEntity + strAccount + ", ";
            }
            return intAccountID;
        }

        /// <summary>
        /// Returns the account's AccountType. An unknown ID leaves the table empty, and Rows[0]
        /// then throws outside the try, so that error is not prefixed. A NULL AccountType fails in
        /// Convert.ToInt32.
        /// </summary>
        public static int CheckAccountType(int intAccountID)
        {
            DataTable dtGetTempTable = new DataTable();
            try
            {
                SqlConnection conGetConn = new SqlConnection(AppSetting.strConnectionString);
                conGetConn.Open();
                SqlCommand cmdGetCommand = conGetConn.CreateCommand();
                cmdGetCommand.CommandText = "SELECT \r\n  Accounts.AccountType AS 'AccountType'\r\nFROM dbo.Accounts\r\nWHERE\r\n  Accounts.AccountID = " + intAccountID.ToString();
                cmdGetCommand.CommandType = CommandType.Text;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmdGetCommand);
                dataAdapter.Fill(dtGetTempTable);

                conGetConn.Close();
                dataAdapter.Dispose();
            }
            catch (Exception er)
            {
                ImportError = true;
                throw new Exception("CheckAccountType: " + er.Message);
            }
            return Convert.ToInt32(dtGetTempTable.Rows[0]["AccountType"]);
        }

        public static string[] GetPathsFromUpdateIDs(string strIDs)
        {
            DataTable dtGetTempTable = new DataTable();
            string[] strPathStrings;
            try
            {
                SqlConnection conGetConn = new SqlConnection(AppSetting.strConnectionString);
                conGetConn.Open();
                SqlCommand cmdGetCommand = conGetConn.CreateCommand();
                string[] strIDParts = strIDs.Split(',');
                string[] strParamNames = new string[strIDParts.Length];
                for (int p = 0; p < strIDParts.Length; p++)
                {
                    strParamNames[p] = "@UpdateID" + p.ToString();
                    cmdGetCommand.Parameters.AddWithValue(strParamNames[p], strIDParts[p].Trim());
                }
                cmdGetCommand.CommandText = "SELECT \r\n  UpdateTrans.PathInfo AS 'PathInfo'\r\nFROM dbo.UpdateTrans\r\nWHERE\r\n  UpdateTrans.UpdateID IN (" + string.Join(",", strParamNames) + ")";
                cmdGetCommand.CommandType = CommandType.Text;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmdGetCommand);
                dataAdapter.Fill(dtGetTempTable);

                conGetConn.Close();
                dataAdapter.Dispose();
                // The array is sized from the returned rows, so unknown IDs simply shorten it.
                strPathStrings = new string[dtGetTempTable.Rows.Count];
                int i = 0;
                foreach (DataRow dr in dtGetTempTable.Rows)
                {
                    strPathStrings[i] = dr["PathInfo"].ToString();
                    i++;
                }
            }
            catch (Exception er)
            {
                ImportError = true;
                throw new Exception("GetPathsFromUpdateIDs: " + er.Message);
            }
            return strPathStrings;
        }

        /// <summary>
        /// Builds the empty table SqlBulkCopy reads from. AccountID, UpdateID, Amount, SAmount,
        /// Date1 and Period are always present. Each optional column is added only when the source
        /// table has it, and Amount2 brings SAmount2 with it. Entity and Balance are never copied.
        /// InsertToTransaction maps each column to the destination column of the same name, so
        /// every name here must exist in dbo.Transactions.
        /// </summary>
        static DataTable SetupBulkCopyTable(DataTable dt)
        {
            DataTable dtCopyTable = new DataTable();
            dtCopyTable.Columns.Add("AccountID", typeof(int));
            dtCopyTable.Columns.Add("UpdateID", typeof(int));
            dtCopyTable.Columns.Add("Amount", typeof(decimal));
            dtCopyTable.Columns.Add("SAmount", typeof(decimal));
            dtCopyTable.Columns.Add("Date1", typeof(DateTime));
            dtCopyTable.Columns.Add("Period", typeof(Int32));
            if (dt.Columns.Contains("Date2"))
            {
                dtCopyTable.Columns.Add("Date2", typeof(DateTime));
            }
            if (dt.Columns.Contains("RefType"))
            {
                dtCopyTable.Columns.Add("RefType", typeof(string));
            }
            if (dt.Columns.Contains("Ref"))
            {
                dtCopyTable.Columns.Add("Ref", typeof(string));
            }
            if (dt.Columns.Contains("Amount2"))
            {
                dtCopyTable.Columns.Add("Amount2", typeof(decimal));
                dtCopyTable.Columns.Add("SAmount2", typeof(decimal));
            }
            if (dt.Columns.Contains("Text"))
            {
                dtCopyTable.Columns.Add("Text", typeof(string));
            }
            if (dt.Columns.Contains("Extra1"))
            {
                dtCopyTable.Columns.Add("Extra1", typeof(string));
            }
            if (dt.Columns.Contains("Extra2"))
            {
                dtCopyTable.Columns.Add("Extra2", typeof(string));
            }
            if (dt.Columns.Contains("Extra3"))
            {
                dtCopyTable.Columns.Add("Extra3", typeof(string));
            }
            if (dt.Columns.Contains("Extra4"))
            {
                dtCopyTable.Columns.Add("Extra4", typeof(string));
            }
            if (dt.Columns.Contains("Extra5"))
            {
                dtCopyTable.Columns.Add("Extra5", typeof(string));
            }
            if (dt.Columns.Contains("Extra6"))
            {
                dtCopyTable.Columns.Add("Extra6", typeof(string));
            }
            if (dt.Columns.Contains("Extra7"))
            {
                dtCopyTable.Columns.Add("Extra7", typeof(string));
            }
            if (dt.Columns.Contains("Extra8"))
            {
                dtCopyTable.Columns.Add("Extra8", typeof(string));
            }
            if (dt.Columns.Contains("Extra9"))
            {
                dtCopyTable.Columns.Add("Extra9", typeof(string));
            }
            if (dt.Columns.Contains("Extra10"))
            {
                dtCopyTable.Columns.Add("Extra10", typeof(string));
            }
            if (dt.Columns.Contains("Extra11"))
            {
                dtCopyTable.Columns.Add("Extra11", typeof(string));
            }
            if (dt.Columns.Contains("Extra12"))
            {
                dtCopyTable.Columns.Add("Extra12", typeof(string));
            }
            if (dt.Columns.Contains("Extra13"))
            {
                dtCopyTable.Columns.Add("Extra13", typeof(string));
            }
            if (dt.Columns.Contains("Extra14"))
            {
                dtCopyTable.Columns.Add("Extra14", typeof(string));
            }
            if (dt.Columns.Contains("Extra15"))
            {
                dtCopyTable.Columns.Add("Extra15", typeof(string));
            }
            if (dt.Columns.Contains("Extra16"))
            {
                dtCopyTable.Columns.Add("Extra16", typeof(string));
            }
            if (dt.Columns.Contains("Extra17"))
            {
                dtCopyTable.Columns.Add("Extra17", typeof(string));
            }
            if (dt.Columns.Contains("Extra18"))
            {
                dtCopyTable.Columns.Add("Extra18", typeof(string));
            }
            if (dt.Columns.Contains("Extra19"))
            {
                dtCopyTable.Columns.Add("Extra19", typeof(string));
            }
            if (dt.Columns.Contains("Extra20"))
            {
                dtCopyTable.Columns.Add("Extra20", typeof(string));
            }
            if (dt.Columns.Contains("Extra21"))
            {
                dtCopyTable.Columns.Add("Extra21", typeof(string));
            }
            if (dt.Columns.Contains("Extra22"))
            {
                dtCopyTable.Columns.Add("Extra22", typeof(string));
            }
            if (dt.Columns.Contains("Extra23"))
            {
                dtCopyTable.Columns.Add("Extra23", typeof(string));
            }
            if (dt.Columns.Contains("Extra24"))
            {
                dtCopyTable.Columns.Add("Extra24", typeof(string));
            }
            if (dt.Columns.Contains("Extra25"))
            {
                dtCopyTable.Columns.Add("Extra25", typeof(string));
            }
            if (dt.Columns.Contains("Extra26"))
            {
                dtCopyTable.Columns.Add("Extra26", typeof(string));
            }
            if (dt.Columns.Contains("Extra27"))
            {
                dtCopyTable.Columns.Add("Extra27", typeof(string));
            }
            if (dt.Columns.Contains("Extra28"))
            {
                dtCopyTable.Columns.Add("Extra28", typeof(string));
            }
            if (dt.Columns.Contains("Extra29"))
            {
                dtCopyTable.Columns.Add("Extra29", typeof(string));
            }
            if (dt.Columns.Contains("Extra30"))
            {
                dtCopyTable.Columns.Add("Extra30", typeof(string));
            }

            return dtCopyTable;
        }
    }
}
