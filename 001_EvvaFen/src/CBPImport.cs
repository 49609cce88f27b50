/*
 * Runs the configured file imports as a background batch. It loads import interface rows from the
 * database and keeps only those with background processing enabled and existing folders. For each
 * one it imports every file that matches the filter through CImport, then rebuilds per-account
 * totals and drops accounts whose computed balance disagrees with the file's balance. It accepts
 * the remaining update IDs, writes an audit entry and moves the processed files to the archive
 * folder. State is shared through static fields here and in CImport, so
 * LoadImportsAndCheckPathSettings must fill dtImportInterfaces before RunImports and Import read
 * it, and boolSilent decides between database logging and message boxes throughout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic.AuditLogHelper;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using static EvvaFen.BusinessLogic.AuditLogHelper.CAuditLogHelper;
using EvvaFen.BusinessLogic.Import;

namespace EvvaFen
{
    class CBPImport
    {
        /// <summary>
        /// Import by background process/thread
        /// </summary>
        private static DataTable dtImportInterfaces = new DataTable();
        /// <summary>
        /// When true, errors are written to the database log instead of shown in message boxes, and
        /// path-check messages use fixed English text instead of resource strings.
        /// </summary>
        public static bool boolSilent = false;
        /// <summary>
        /// Reset by both LoadImportsAndCheckPathSettings and RunImports. Only its emptiness decides
        /// which summary text those methods show.
        /// </summary>
        private static StringBuilder sbCheckErrorMessage;
        /// <summary>
        /// Set by GetUpdateInfo: true unless at least one grouped row had a non-null Sum2. It stays
        /// true when the query returns no rows.
        /// </summary>
        public static bool boolAllAmount2IsNull;
        /// <summary>
        /// Per-account update totals built by GetUpdateInfo and read by Import right after that
        /// call. Only the last row of each account's run survives.
        /// </summary>
        private static DataTable dtUpdateInfo;
        /// <summary>
        /// Entry point for one background run. Leftover update IDs are removed first. If loading or
        /// the path check fails, the failure is logged and reported, and RunImports does not run.
        /// </summary>
        public static void ExecuteImports()
        {
            // Both flags are set before anything can fail, so a caller can read boolBatchError
            // afterwards to see whether any step of this run reported an error.
            AppSetting.boolBatchError = false;
            AppSetting.DisableCheckUserLogInDate = true;
            try
            {
                // Clears leftover temporary update IDs before loading, so a run that stopped
                // earlier does not leave IDs that the accept step later picks up.
                CUpdateHandler.DeleteUpdateIDUpdateTypeMinusUserID();
                try
                {
                    // A failure here, such as one missing folder on any enabled interface, aborts
                    // the whole run: nothing is imported for any interface.
                    LoadImportsAndCheckPathSettings();
                }
                catch (Exception ex)
                {
                    CAppFunctions.InsertDBLog(true, 1, ex.Message, 0, -1);
                    AppSetting.boolBatchError = true;
                    if (!boolSilent)
                    {
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }
                RunImports();
            }
            catch (Exception Ex)
            {
                // The cleanup is repeated on the failure path so that temporary update IDs from a
                // half-finished import are not left behind.
                CUpdateHandler.DeleteUpdateIDUpdateTypeMinusUserID();
                if (boolSilent)
                {
                    CAppFunctions.InsertDBLog(true, 1, Ex.Message, 0, -1);
                    AppSetting.boolBatchError = true;
                }
                else
                {
                    MessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Drives Import once per import target, and each call runs inside its own try block. An
        /// exception from one interface or entity is logged or shown, and the loop goes on with the
        /// next.
        /// </summary>
        private static void RunImports()
        {
            sbCheckErrorMessage = new StringBuilder();
            for (int i = 0; i < dtImportInterfaces.Rows.Count; i++)
            {
                // Read per interface row. True means one shared folder holds files for many
                // entities, and the entity is resolved later per account.
                bool boolImportMultipleEntities = Convert.ToBoolean(dtImportInterfaces.Rows[i]["ImportMultipleEntities"]);
                string strPath = "";
                string strPathArchive = "";
                string strFileFilter = "";
                int intSelectedEntityID = -1;//in use when import are not import multiple entities
                // Paths holds XML with one row per entity, with columns such as Path, PathArchive,
                // FileFilter, EntityID and EnableBackgroundProcess. It is parsed here for the
                // per-entity branch.
                string strXml = dtImportInterfaces.Rows[i]["Paths"].ToString();
                DataTable dtPaths = new DataTable();
                System.IO.StringReader xmlSR = new System.IO.StringReader(strXml);
                dtPaths.ReadXml(xmlSR);
                if (boolImportMultipleEntities)//In this case the filters are made without the users paths
                {
                    strPath = dtImportInterfaces.Rows[i]["ImportMultipleEntitiesPath"].ToString();
                    strPathArchive = dtImportInterfaces.Rows[i]["ImportMultipleEntitiesPathArchive"].ToString();
                    strFileFilter = dtImportInterfaces.Rows[i]["ImportMultipleEntitiesFileFilter"].ToString();
                    try
                    {
                        // intSelectedEntityID is still -1 here, so ImportDB gets no fixed entity
                        // and works with the entity table that Import passes in.
                        Import(i, strPath, strPathArchive, strFileFilter, intSelectedEntityID);
                    }
                    catch (Exception Ex)
                    {
                        CUpdateHandler.DeleteUpdateIDUpdateTypeMinusUserID();
                        if (boolSilent)
                        {
                            CAppFunctions.InsertDBLog(true, 1, Ex.Message, 0, -1);
                            AppSetting.boolBatchError = true;
                        }
                        else
                        {
                            MessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else//In this case it is filtered on users paths with EnableBackgroundProcess
                {
                    for (int j = 0; j < dtPaths.Rows.Count; j++)
                    {
                        // A row with a null flag is skipped. Each enabled row gets its own Import
                        // call with its own folder, filter and EntityID, so one interface can run
                        // several times.
                        if (dtPaths.Rows[j]["EnableBackgroundProcess"] != DBNull.Value && Convert.ToBoolean(dtPaths.Rows[j]["EnableBackgroundProcess"]) == true && !boolImportMultipleEntities)
                        {
                            strPath = dtPaths.Rows[j]["Path"].ToString();
                            strPathArchive = dtPaths.Rows[j]["PathArchive"].ToString();
                            strFileFilter = dtPaths.Rows[j]["FileFilter"].ToString();
                            intSelectedEntityID = Convert.ToInt32(dtPaths.Rows[j]["EntityID"]);
                            try
                            {
                                Import(i, strPath, strPathArchive, strFileFilter, intSelectedEntityID);
                            }
                            catch (Exception Ex)
                            {
                                CUpdateHandler.DeleteUpdateIDUpdateTypeMinusUserID();
                                if (boolSilent)
                                {
                                    CAppFunctions.InsertDBLog(true, 1, Ex.Message, 0, -1);
                                    AppSetting.boolBatchError = true;
                                }
                                else
                                {
                                    MessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                    }
                }
            }
            string strInfoMessage = "";
            // Trim means whitespace alone in the builder still counts as no errors.
            if (sbCheckErrorMessage.ToString().Trim() != "")
            {
                strInfoMessage = "Import Error:\r\n";
            }
            else
            {
                strInfoMessage = "Congratulations! Everything looks good.";
            }
            if (!boolSilent)
            {
                MessageBox.Show(strInfoMessage + sbCheckErrorMessage.ToString(), "Import Test", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Imports every file in strPath that matches strFileFilter for the interface at
        /// intImportIndex. Files that fail are logged and not archived. The resulting update IDs
        /// are then grouped per account, checked against the file balances and either accepted or
        /// deleted. Finally the surviving files are moved to strPathArchive with a time stamp
        /// added. Any exception thrown here is caught per call by RunImports.
        /// </summary>
        private static void Import(int intImportIndex, string strPath, string strPathArchive, string strFileFilter, int intSelectedEntity)
        {
            DataTable dtEntities = new DataTable();
            dtEntities.Columns.Add("EntityID", Type.GetType("System.Int32"));
            dtEntities.Columns.Add("EntityName", Type.GetType("System.String"));
            dtEntities.Columns.Add("EntityNo", Type.GetType("System.String"));
            dtEntities.Clear();
            try
            {
                // Loads every entity, not just the selected one, and passes the table to
                // CImport.ImportDB. A read failure is rethrown with an "Import: Read entities"
                // prefix.
                SqlConnection cn = new SqlConnection(AppSetting.strConnectionString); cn.Open();
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = 
@"SELECT 
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  Entities.EntityNo AS 'EntityNo'
FROM Entities";
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtEntities);
                cn.Close();
                da.Dispose();
            }
            catch (Exception Ex)
            {
                throw new Exception("Import: Read entities: " + Ex.Message);
            }

            //Create a DataTable for information about the accounts that were updated
            DataTable dtImportedInfo = new DataTable();
            dtImportedInfo.Columns.Add("EntityID", Type.GetType("System.Int32"));
            dtImportedInfo.Columns.Add("Entity", Type.GetType("System.String"));
            dtImportedInfo.Columns.Add("UpdateID", Type.GetType("System.Int32"));
            dtImportedInfo.Columns.Add("AccountID", Type.GetType("System.Int32"));
            dtImportedInfo.Columns.Add("ReconGroupID", Type.GetType("System.String"));
            dtImportedInfo.Columns.Add("ReconGroup", Type.GetType("System.String"));
            dtImportedInfo.Columns.Add("Account", Type.GetType("System.String"));
            dtImportedInfo.Columns.Add("Sum", Type.GetType("System.Decimal"));
            dtImportedInfo.Columns.Add("Sum2", Type.GetType("System.Decimal"));
            dtImportedInfo.Columns.Add("Balance", Type.GetType("System.Decimal"));
            dtImportedInfo.Columns.Add("Rows", Type.GetType("System.Int32"));
            dtImportedInfo.Columns.Add("Import", Type.GetType("System.Boolean"));
            dtImportedInfo.Columns.Add("Details", Type.GetType("System.String"));
            dtImportedInfo.Columns.Add("AllUpdateID");
            dtImportedInfo.Columns.Add("BalanceError", Type.GetType("System.Boolean"));
            // The default matters: CheckBalance sets BalanceError only on mismatching rows, and
            // the balance-error loop reads it as a boolean on every row.
            dtImportedInfo.Columns["BalanceError"].DefaultValue = false;
            // Reset before any file is read. If no file creates an update ID, the flag stays false
            // and the method returns before the balance and archive steps.
            CImport.boolFirstUpdatedIDCreated = false;

            //Variables
            int intImportInterfaceID = Convert.ToInt32(dtImportInterfaces.Rows[intImportIndex]["ImportInterfaceID"]);
            bool boolActivateTranslation = Convert.ToBoolean(dtImportInterfaces.Rows[intImportIndex]["ActivateTranslation"]);
            bool boolImportMultipleEntities = Convert.ToBoolean(dtImportInterfaces.Rows[intImportIndex]["ImportMultipleEntities"]);
            bool boolExcludeTransactions = Convert.ToBoolean(dtImportInterfaces.Rows[intImportIndex]["ExcludeTransactions"]);
            string strImportName = dtImportInterfaces.Rows[intImportIndex]["ImportName"].ToString().Trim();
            // CImport keeps its counters and error state in static members, so they are reset here
            // for each call. Otherwise results from the previous interface or entity would carry
            // over.
            CImport.intImported = 0;
            CImport.strNotImportedAccounts = "";
            CImport.intExcludedTransactions = 0;
            CImport.ImportedUpdateIDs = new List<int>();
            CImport.ImportErrorMessage = "";
            CImport.ImportError = false;

            try
            {
                CUpdateHandler.DeleteUpdateIDUpdateTypeMinusUserID();
            }
            catch (Exception Ex)
            {
                throw new Exception("Import: Remove old unused Update IDs: " + Ex.Message);
            }

            // Prepares CImport's helper tables, including the dtExcludedRows and dtBalanceCheck
            // tables used further down.
            CImport.SetupInfoDataTables();
            dtImportedInfo.Clear();
            DataTable dtTranslationSettings = new DataTable();
            if (boolActivateTranslation)
            {
                // Translation settings are parsed only when translation is enabled. Otherwise an
                // empty table is passed to ImportDB.
                System.IO.StringReader xmlSR = new System.IO.StringReader(dtImportInterfaces.Rows[intImportIndex]["TranslationSettings"].ToString());
                dtTranslationSettings.ReadXml(xmlSR);
            }
            string[] strFiles;
            try
            {
                // Any error from Directory.GetFiles, for example a missing folder or an invalid
                // filter, is replaced by a message that names the import and the path.
                strFiles = Directory.GetFiles(strPath, strFileFilter);
            }
            catch
            {
                throw new Exception(strImportName + ", Import: Error reading file: " + strPath);
            }
            // With no matching files the method ends before logging, balance checks or archiving.
            if (strFiles.Count() == 0)
            {
                return;
            }
            int intImportedTransRows = 0;
            for (int i = 0; i < strFiles.Count(); i++)
            {
                string strInfoText = "Updating " + strImportName + ", " + strFiles[i];
                // The per-file counters are cleared so each log entry reports only that file's
                // imported and excluded rows.
                CImport.intImported = 0;
                CImport.intExcludedTransactions = 0;
                CImport.dtExcludedRows.Clear();

                Stopwatch sw = new Stopwatch();
                sw.Start();
                // A log entry is written before the import starts. The returned ID lets
                // UpdateDBLog or UpdateDBLogExtended replace its text with the result afterwards.
                long lgLogID = CAppFunctions.InsertDBLogExtended(true, 1, strInfoText, 1, 1, -1, strFiles[i], -1, -1, -1, -1, -1, -1, -1, strImportName, "");
                try
                {
                    try
                    {
                        // Errors from ImportDB are caught just below and recorded in CImport's
                        // error fields instead of being thrown, so one bad file does not stop the
                        // loop over the remaining files.
                        CImport.ImportDB(dtImportInterfaces, intImportInterfaceID, strFiles[i], intSelectedEntity, boolExcludeTransactions, false, DateTime.Now, DateTime.Now, boolActivateTranslation, dtTranslationSettings, boolImportMultipleEntities, dtEntities);
                    }
                    catch (Exception Ex2)
                    {
                        CImport.ImportError = true;
                        CImport.ImportErrorMessage = CImport.ImportErrorMessage + Ex2.Message + "\r\n";
                    }
                    sw.Stop();
                    TimeSpan ts = new TimeSpan();
                    ts = ts + sw.Elapsed;
                    // Formats the elapsed time as HH:MM:SS. For example, 75 seconds becomes
                    // "00:01:15". Whole days are not included.
                    string strTimeSpan = ts.Hours.ToString().PadLeft(2, '0') + ":" + ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
                    if (CImport.ImportError)
                    {
                        strInfoText = "Import Error: " + strImportName + ", " + strFiles[i] + "\r\nMessage:\r\n" + CImport.ImportErrorMessage;
                        CAppFunctions.UpdateDBLog(true, lgLogID, strInfoText, 0, -1);
                        AppSetting.boolBatchError = true;
                        // Blanking the entry keeps the failed file out of the archive move at the
                        // end. Its update ID is deleted and the error state is cleared so the next
                        // file starts clean.
                        strFiles[i] = "";
                        CImport.DeleteUpdateID(CImport.intUpdateID);
                        CImport.ImportError = false;
                        CImport.ImportErrorMessage = "";
                    }
                    else if (boolExcludeTransactions)
                    {
                        // Only interfaces set to exclude transactions call
                        // UpdateExludedTransactions, and their log text adds the excluded count.
                        CImport.UpdateExludedTransactions();
                        strInfoText = "Updated " + strImportName + ", " + strFiles[i] + ", imported " + CImport.intImported.ToString() + ", excluded " + CImport.intExcludedTransactions.ToString() + ", time " + strTimeSpan;
                        CAppFunctions.UpdateDBLogExtended(true, lgLogID, strInfoText, 0, 1, CImport.intImported, CImport.intExcludedTransactions, -1, -1, ts.Hours, ts.Minutes, ts.Seconds, -1);
                    }
                    else
                    {
                        strInfoText = "Updated " + strImportName + ", " + strFiles[i] + ", imported " + CImport.intImported.ToString() + ", time " + strTimeSpan;
                        CAppFunctions.UpdateDBLogExtended(true, lgLogID, strInfoText, 0, 1, CImport.intImported, CImport.intExcludedTransactions, -1, -1, ts.Hours, ts.Minutes, ts.Seconds, -1);
                    }
                    intImportedTransRows = intImportedTransRows + CImport.intImported;
                }
                catch (Exception Ex)
                {
                    // This catches failures outside ImportDB, such as logging errors. It rethrows
                    // with the file name, which ends this call, and the remaining files are
                    // neither imported nor archived.
                    throw new Exception("Import file: " + strFiles[i] + ", " + Ex.Message);
                }
            }
            // No file produced an update ID, so there is nothing to check, accept or archive, and
            // files are left in place.
            if (CImport.boolFirstUpdatedIDCreated == false)
            {
                return;
            }
            // Fills dtUpdateInfo with one row per account holding its summed amounts, row count,
            // projected balance and comma-separated update IDs.
            GetUpdateInfo();
            for (int i = 0; i < dtUpdateInfo.Rows.Count; i++)
            {
                bool boolCheckEntityPath = true;
                if (boolImportMultipleEntities)
                {
                    // In multi-entity mode an account is marked for import only if its entity has
                    // an enabled row in the Paths XML. GetEntityID looks up the account's entity,
                    // and accounts of other entities get Import false and are removed later.
                    boolCheckEntityPath = CheckEntityIsEnable(dtImportInterfaces.Rows[intImportIndex]["Paths"].ToString(), GetEntityID(Convert.ToInt32(dtUpdateInfo.Rows[i]["AccountID"])));
                }
                dtImportedInfo.Rows.Add
                    (
                        Convert.ToInt32(dtUpdateInfo.Rows[i]["EntityID"]),
                        dtUpdateInfo.Rows[i]["EntityName"].ToString(),
                        Convert.ToInt32(dtUpdateInfo.Rows[i]["UpdateID"]),
                        Convert.ToInt32(dtUpdateInfo.Rows[i]["AccountID"]),
                        Convert.ToInt32(dtUpdateInfo.Rows[i]["ReconGroupID"]),
                        dtUpdateInfo.Rows[i]["ReconGroup"].ToString(),
                        dtUpdateInfo.Rows[i]["Account"].ToString(),
                        dtUpdateInfo.Rows[i]["Sum"],
                        dtUpdateInfo.Rows[i]["Sum2"],
                        dtUpdateInfo.Rows[i]["Balance"],
                        dtUpdateInfo.Rows[i]["Rows"],
                        boolCheckEntityPath,
                        "",
                        dtUpdateInfo.Rows[i]["AllUpdateID"]
                    );
            }
            // AcceptChanges turns the newly added rows into unchanged rows. Delete then only marks
            // a row as Deleted instead of removing it, which keeps the foreach below valid while
            // rows are deleted.
            dtImportedInfo.AcceptChanges();
            //check balance
            string strBalanceError = CheckBalance(dtImportedInfo);
            if (strBalanceError != "")
            {
                string strNotImportedFiles = "Not Imported files:\r\n";
                // For each account with a balance error, every update ID it contains is deleted
                // and the account's files are kept out of the archive.
                foreach (DataRow theRow in dtImportedInfo.Rows)//accounts
                {
                    if (Convert.ToBoolean(theRow["BalanceError"]) == true)//if balance error
                    {
                        // The file paths are fetched before the update IDs are deleted, presumably
                        // because the lookup goes through those IDs.
                        string[] strActualFile = CImport.GetPathsFromUpdateIDs(theRow["AllUpdateID"].ToString());
                        foreach (string strUpd in theRow["AllUpdateID"].ToString().Split(','))//delete updateIDs
                        {
                            CImport.DeleteUpdateID(Convert.ToInt32(strUpd));
                            // Another account can share an update ID (one file touching several
                            // accounts). That account is switched to Import false too, so its
                            // deleted ID is not accepted.
                            foreach (DataRow theRowb in dtImportedInfo.Rows)
                            {
                                // Rows deleted earlier in this loop throw if their fields are
                                // read, so they are skipped.
                                if (theRowb.RowState == DataRowState.Deleted)
                                {
                                    continue;
                                }
                                foreach (string strb in theRowb["AllUpdateID"].ToString().Split(','))
                                {
                                    if (strb == strUpd)
                                    {
                                        theRowb["Import"] = false;
                                    }
                                }
                            }
                        }
                        foreach (string strAct in strActualFile)
                        {
                            strNotImportedFiles = strNotImportedFiles + strAct + ", ";
                            int i = 0;
                            foreach (string strFile in strFiles)//delete the imported files from the path
                            {
                                // The match is exact string equality, so a path from
                                // GetPathsFromUpdateIDs must be written exactly as
                                // Directory.GetFiles returned it for the file to stay out of the
                                // archive.
                                if (strAct == strFile)
                                {
                                    strFiles[i] = "";
                                }
                                i++;
                            }
                        }
                        theRow.Delete();
                    }
                }
                // Removes the deleted error rows, so the loops below see only accounts without a
                // balance error.
                dtImportedInfo.AcceptChanges();
                // Trim then TrimEnd strip the trailing separator. For example, "a.csv, b.csv, "
                // becomes "a.csv, b.csv".
                CAppFunctions.InsertDBLog(true, 1, strImportName + " - Balance Error:\r\n" + strBalanceError + strNotImportedFiles.Trim().TrimEnd(','), 0, -1);
                AppSetting.boolBatchError = true;
            }
            int entityID = -1;
            List<UpdateInfo> updateInfo = new List<UpdateInfo>();
            List<string> allUpdateIds = new List<string>();
            // Splits the accounts into two groups. Rows with Import false have their update IDs
            // removed for that account. The rest provide the distinct update IDs to accept and the
            // data for the audit log.
            for (int i = 0; i < dtImportedInfo.Rows.Count; i++)
            {
                if (Convert.ToBoolean(dtImportedInfo.Rows[i]["Import"]) == false)
                {
                    try
                    {
                        if (CImport.ImportError == false)
                        {
                            // Rows reach this point because of a balance conflict through a shared
                            // ID or because their entity is not enabled. Any exception is turned
                            // into a thrown error that ends the import.
                            CUpdateHandler.DeleteUpdateIDAccountID(dtImportedInfo.Rows[i]["AllUpdateID"].ToString(), Convert.ToInt32(dtImportedInfo.Rows[i]["AccountID"]));
                        }
                    }
                    catch (Exception Ex)
                    {
                        CImport.ImportError = true;
                        throw new Exception("Import: DeleteUpdateIDAccountID: " + Ex.Message);
                    }
                    continue;
                }
                foreach (string strUpdateID in dtImportedInfo.Rows[i]["AllUpdateID"].ToString().Split(','))
                {
                    // The same update ID can appear on several accounts, so IDs are de-duplicated
                    // before they are accepted.
                    if (!allUpdateIds.Contains(strUpdateID)) allUpdateIds.Add(strUpdateID);
                }
                // A new entity group starts whenever EntityID differs from the previous imported
                // row. Rows come ordered by AccountID, so an entity whose accounts are not next to
                // each other gets more than one entry.
                if (entityID != Convert.ToInt32(dtImportedInfo.Rows[i]["EntityID"]))
                {
                    updateInfo.Add(new UpdateInfo
                    {
                        EntityID = Convert.ToInt32(dtImportedInfo.Rows[i]["EntityID"]),
                        EntityName = dtImportedInfo.Rows[i]["Entity"].ToString(),
                        UpdateAccountInfo = new List<UpdateAccountInfo>()
                    });
                    entityID = Convert.ToInt32(dtImportedInfo.Rows[i]["EntityID"]);
                }

                updateInfo[updateInfo.Count - 1].UpdateAccountInfo.Add(new UpdateAccountInfo
                {
                    ReconGroupID = Convert.ToInt32(dtImportedInfo.Rows[i]["ReconGroupID"]),
                    ReconGroupName = dtImportedInfo.Rows[i]["ReconGroup"].ToString(),
                    AccountID = Convert.ToInt32(dtImportedInfo.Rows[i]["AccountID"]),
                    Account = dtImportedInfo.Rows[i]["Account"].ToString(),
                    BalanceBeforeUpdate = Convert.ToDecimal(dtImportedInfo.Rows[i]["Balance"]) - Convert.ToDecimal(dtImportedInfo.Rows[i]["Sum"]),
                    BalanceAfterUpdate = Convert.ToDecimal(dtImportedInfo.Rows[i]["Balance"]),
                    Sum = Convert.ToDecimal(dtImportedInfo.Rows[i]["Sum"]),
                    Rows = Convert.ToInt32(dtImportedInfo.Rows[i]["Rows"]),
                    ImportInfo = GetImportInfo(dtImportedInfo.Rows[i]["AllUpdateID"].ToString())
                });
            }
            if (allUpdateIds.Count > 0)
            {
                try
                {
                    if (CImport.ImportError == false)
                    {
                        // Accepts every collected update ID in one call and updates the account
                        // balances. UpdateDV runs only after that succeeds.
                        CUpdateHandler.AcceptAllUpdateIDAndUpdateAccountBalance(allUpdateIds, 1);
                        CUpdateHandler.UpdateDV();
                    }                   
                }
                catch (Exception Ex)
                {
                    CImport.ImportError = true;
                    throw new Exception("Import: Accept All Update IDs: " + Ex.Message);
                }
            }
            //Audit log
            try
            {
                CUpdateHandler.DeleteUpdateIDUpdateTypeMinusUserID();
            }
            catch (Exception Ex)
            {
                CImport.ImportError = true;
                throw new Exception("Import: Delete unused Update IDs: " + Ex.Message);
            }
            // The audit entry is written even when updateInfo is empty, for example when every
            // account failed the balance check.
            MiteVio.AuditLog.CreateLogEntry(MiteVio.AuditLog.EntryTypesPk.BP_Import_Elravik, new { OperationType = OperationTypes.BPUpdateBalance, EntityInfo = updateInfo });
            // Files blanked earlier, whether failed imports or balance errors, stay where they
            // are. A failed move throws and leaves the remaining files unmoved.
            for (int i = 0; i < strFiles.Count(); i++)//move files to archive folder
            {
                try
                {
                    if (strFiles[i] != "")
                    {
                        string strActualFile = strFiles[i];
                        string strExtension = Path.GetExtension(strActualFile);
                        // The sortable "s" pattern with its colons removed gives a time stamp that
                        // is valid in file names, so "data.csv" becomes "data_<stamp>.csv" and
                        // repeated names do not collide.
                        string strDateTime = DateTime.Now.ToString("s").Replace(":", "");
                        // Path.Combine, not "\\": under Mono without MONO_IOMAP a backslash is part of
                        // the file name, and the file would land beside the archive folder.
                        string strActualFileArchive = Path.Combine(strPathArchive, Path.GetFileNameWithoutExtension(strActualFile) + "_" + strDateTime + strExtension);
                        File.Move(strActualFile, strActualFileArchive);
                    }
                }
                catch (Exception Ex)
                {
                    throw new Exception("Import: Move file to archive folder, file: " + strFiles[i] + ", " + Ex.Message);
                }
            }
        }
        /// <summary>
        /// Compares each balance in CImport.dtBalanceCheck (taken from the imported files) with the
        /// account's computed balance in dtImportedInfo. It flags mismatching rows and returns one
        /// message line per mismatch, or "" when all match.
        /// </summary>
        private static string CheckBalance(DataTable dtImportedInfo)
        {
            //compare the Balance from DB with the one in the file
            string strErrorMessage = "";
            bool boolBalanceError = false;
            for (int i = 0; i < CImport.dtBalanceCheck.Rows.Count; i++)
            {
                decimal decBalance = Convert.ToDecimal(CImport.dtBalanceCheck.Rows[i]["Balance"]);
                int intAccountID = Convert.ToInt32(CImport.dtBalanceCheck.Rows[i]["AccountID"]);
                bool boolEnableBalanceCheck = Convert.ToBoolean(CImport.dtBalanceCheck.Rows[i]["EnableBalanceCheck"]);
                for (int j = 0; j < dtImportedInfo.Rows.Count; j++)
                {
                    // When the check is off, the outer test passes only for other accounts, and
                    // the inner test then needs the same account, so nothing is flagged. In effect
                    // only accounts with EnableBalanceCheck are compared.
                    if (boolEnableBalanceCheck || intAccountID != Convert.ToInt32(dtImportedInfo.Rows[j]["AccountID"]))
                    {
                        // For example, a file balance of 110 against a computed balance of 108
                        // flags the row, sets Import to false and adds "Entity Account: 110.00".
                        // N2 formats using the current culture.
                        if (intAccountID == Convert.ToInt32(dtImportedInfo.Rows[j]["AccountID"]) && decBalance != Convert.ToDecimal(dtImportedInfo.Rows[j]["Balance"]))
                        {
                            dtImportedInfo.Rows[j]["BalanceError"] = true;
                            if (!boolBalanceError)
                            {
                                boolBalanceError = true;
                            }
                            strErrorMessage = strErrorMessage + dtImportedInfo.Rows[j]["Entity"].ToString() + " " + dtImportedInfo.Rows[j]["Account"].ToString() + ": " + decBalance.ToString("N2") + "\r\n";
                            dtImportedInfo.Rows[j]["Import"] = false;
                        }
                    }
                }
            }
            return strErrorMessage;
        }
        /// <summary>
        /// Parses the Paths XML and returns true if some row has EnableBackgroundProcess true and
        /// the given entity ID. Otherwise it returns false, including when the ID is -1 and no XML
        /// row has that value.
        /// </summary>
        private static bool CheckEntityIsEnable(string strXML, int intEntityID)
        {
            DataTable dt = new DataTable();
            System.IO.StringReader xmlSR = new System.IO.StringReader(strXML);
            dt.ReadXml(xmlSR);

            foreach (DataRow row in dt.Rows)
            {
                if (row["EnableBackgroundProcess"] != DBNull.Value && Convert.ToBoolean(row["EnableBackgroundProcess"]) == true && Convert.ToInt32(row["EntityID"]) == intEntityID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Finds an account's entity through its recon group. It returns -1 when the joins give no
        /// row and rethrows errors with a "GetEntityID" prefix.
        /// </summary>
        private static int GetEntityID(int AccountID)
        {
            try
            {
                DataTable dtEntityIDs = new DataTable();
                SqlConnection cn = new SqlConnection(AppSetting.strConnectionString); cn.Open();
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText =
@"SELECT 
  Entities.EntityID AS 'EntityID'
FROM dbo.Accounts INNER JOIN 
  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN 
  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID
WHERE
  Accounts.AccountID = @AccountID";
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@AccountID", AccountID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtEntityIDs);
                cn.Close();
                da.Dispose();
                if (dtEntityIDs.Rows.Count == 0)
                {
                    return -1;
                }
                else
                {
                    return Convert.ToInt32(dtEntityIDs.Rows[0]["EntityID"]);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetEntityID: " + Ex.Message);
            }
        }
        /// <summary>
        /// Fills the shared dtImportInterfaces with the non-database import interfaces, sorted by
        /// ImportName, and drops those without background processing. It then checks the folders of
        /// the rest and throws on the first missing one, which stops ExecuteImports before any
        /// import runs.
        /// </summary>
        public static void LoadImportsAndCheckPathSettings()
        {

            //Create a dataTable for errors
            sbCheckErrorMessage = new StringBuilder();
            try
            {
                dtImportInterfaces = new DataTable();
                SqlConnection cn = new SqlConnection(AppSetting.strConnectionString); cn.Open();
                SqlCommand cmd = cn.CreateCommand(); cmd.CommandTimeout = 3600;
                cmd.CommandText =
@"SELECT 
  ImportInterfaces.ImportInterfaceID AS 'ImportInterfaceID',
  ImportInterfaces.ImportName AS 'ImportName',
  ImportInterfaces.Type AS 'Type',
  ImportInterfaces.Script AS 'Script',
  ImportInterfaces.DLL AS 'DLL',
  ImportInterfaces.Paths AS 'Paths',
  ImportInterfaces.ActivateParameters AS 'ActivateParameters',
  ImportInterfaces.ParametersSettings AS 'ParametersSettings',
  ImportInterfaces.ActivateTranslation AS 'ActivateTranslation',
  ImportInterfaces.TranslationSettings AS 'TranslationSettings',
  ImportInterfaces.ImportMultipleEntities AS 'ImportMultipleEntities',
  ImportInterfaces.ImportMultipleEntitiesFileFilter AS 'ImportMultipleEntitiesFileFilter',
  ImportInterfaces.ImportMultipleEntitiesPath AS 'ImportMultipleEntitiesPath',
  ImportInterfaces.ImportMultipleEntitiesPathArchive AS 'ImportMultipleEntitiesPathArchive',
  ImportInterfaces.ModifiedDate AS 'ModifiedDate',
  ImportInterfaces.ExcludeTransactions AS 'ExcludeTransactions'
FROM dbo.ImportInterfaces
WHERE [Type] != 'MSSQL' AND [Type] != 'ODBC' AND [Type] != 'OLEDB'
ORDER BY ImportInterfaces.ImportName ASC
";
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtImportInterfaces);
                cn.Close();
                da.Dispose();
                DeleteImportsWhereBackgroundProcessIsNotEnable(dtImportInterfaces);
                // The loop runs from the last row down, so deleting row i never moves a row that
                // has not been visited yet.
                for (int i = dtImportInterfaces.Rows.Count - 1; i >= 0; i--)
                {
                    string strImportName = dtImportInterfaces.Rows[i]["ImportName"].ToString().Trim();
                    string strExisting1 = dtImportInterfaces.Rows[i]["ImportMultipleEntitiesPath"].ToString().Trim();
                    string strExisting2 = dtImportInterfaces.Rows[i]["ImportMultipleEntitiesPathArchive"].ToString().Trim();
                    bool boolImportMultipleEntities = Convert.ToBoolean(dtImportInterfaces.Rows[i]["ImportMultipleEntities"]);
                    // A false result, such as no EnableBackgroundProcess column or no enabled row,
                    // deletes the interface. In per-entity mode that method also throws when an
                    // entity folder is missing.
                    if (IsBackgroundProcessEnableAndPathCheck(dtImportInterfaces.Rows[i]["Paths"].ToString(), boolImportMultipleEntities, strImportName))
                    {
                        //check paths if boolImportMultipleEntities is true
                        if (boolImportMultipleEntities)
                        {
                            // In multi-entity mode both the shared import folder and the shared
                            // archive folder must exist. Otherwise the whole load throws.
                            if (!Directory.Exists(strExisting1))
                            {
                                if (boolSilent)
                                {
                                    throw new Exception(strImportName + " - Path is missing or incorrect:\r\n'" + strExisting1 + "'");
                                }
                                throw new Exception(strImportName + " - " + AppSetting.resourceManager.GetString("CBPImport_PathIsMissingOrIncorrect") + ":\r\n'" + strExisting1 + "'");
                            }
                            if (!Directory.Exists(strExisting2))
                            {
                                if (boolSilent)
                                {
                                    throw new Exception(strImportName + " - Path is missing or incorrect:\r\n'" + strExisting2 + "'");
                                }
                                throw new Exception(strImportName + " - " + AppSetting.resourceManager.GetString("CBPImport_ArchiveFolderIsMissingOrIncorrect") + ":\r\n'" + strExisting2 + "'");
                            }
                        }
                    }
                    else
                    {
                        dtImportInterfaces.Rows[i].Delete();
                    }
                }
                // Removes the deleted rows so RunImports can index dtImportInterfaces by position.
                dtImportInterfaces.AcceptChanges();
                string strInfoMessage = "";
                if (sbCheckErrorMessage.ToString().Trim() != "")
                {
                    if (boolSilent)
                    {
                        strInfoMessage = "Correct the following:\r\n";
                    }
                    else
                    {
                        strInfoMessage = AppSetting.resourceManager.GetString("CBPImport_CorrectTheFollowing") + ":\r\n";
                    }
                }
                else
                {
                    if (boolSilent)
                    {
                        strInfoMessage = "Everything looks good!";
                    }
                    else
                    {
                        strInfoMessage = AppSetting.resourceManager.GetString("CBPImport_EverythingLooksGood") + "!";
                    }
                }
                if (!boolSilent)
                {
                    MessageBox.Show(strInfoMessage + sbCheckErrorMessage.ToString(), AppSetting.resourceManager.GetString("CBPImport_PathSettingsTest"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("LoadImportsAndCheckPathSettings: " + ex.Message);
            }
        }
        /// <summary>
        /// Deletes every interface whose Paths is null or blank, whose XML has no
        /// EnableBackgroundProcess column or which has no row with that flag set. Rows with at
        /// least one enabled path stay.
        /// </summary>
        private static void DeleteImportsWhereBackgroundProcessIsNotEnable(DataTable dtImportInterfaces)
        {
            for (int i = dtImportInterfaces.Rows.Count - 1; i >= 0; i--)
            {
                if (dtImportInterfaces.Rows[i]["Paths"] != DBNull.Value && dtImportInterfaces.Rows[i]["Paths"].ToString().Trim() != "")
                {
                    bool boolToDelete = true;
                    DataTable dt = new DataTable();
                    System.IO.StringReader xmlSR = new System.IO.StringReader(dtImportInterfaces.Rows[i]["Paths"].ToString());
                    dt.ReadXml(xmlSR);
                    if (dt.Columns.Contains("EnableBackgroundProcess"))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            if (row["EnableBackgroundProcess"] != DBNull.Value && Convert.ToBoolean(row["EnableBackgroundProcess"]) == true)
                            {
                                boolToDelete = false;
                            }
                        }
                    }
                    if (boolToDelete)
                    {
                        dtImportInterfaces.Rows[i].Delete();
                    }
                }
                else
                {
                    dtImportInterfaces.Rows[i].Delete();
                }
            }
            dtImportInterfaces.AcceptChanges();
        }
        /// <summary>
        /// Parses the Paths XML and returns true at the first row with background processing
        /// enabled, or false if there is none. In per-entity mode only that row's Path and
        /// PathArchive are checked, and a missing folder throws instead of returning.
        /// </summary>
        private static bool IsBackgroundProcessEnableAndPathCheck(string strXML, bool boolImportMultipleEntities, string strImportName)
        {
            DataTable dt = new DataTable();
            System.IO.StringReader xmlSR = new System.IO.StringReader(strXML);
            dt.ReadXml(xmlSR);
            if (!dt.Columns.Contains("EnableBackgroundProcess"))
            {
                return false;
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["EnableBackgroundProcess"] != DBNull.Value && Convert.ToBoolean(dt.Rows[i]["EnableBackgroundProcess"]) == true)
                {
                    if (!boolImportMultipleEntities)
                    {
                        string strPath = dt.Rows[i]["Path"].ToString();
                        string strPathArchive = dt.Rows[i]["PathArchive"].ToString();
                        string strEntityName = dt.Rows[i]["EntityName"].ToString();

                        if (!Directory.Exists(strPath))
                        {
                            if (boolSilent)
                            {
                                throw new Exception(strImportName + ", Entity: " + strEntityName + " - Path is missing or incorrect");
                            }
                            throw new Exception(strImportName + ", " + AppSetting.resourceManager.GetString("CBPImport_Entity") + ": " + strEntityName + " - " + AppSetting.resourceManager.GetString("CBPImport_PathIsMissingOrIncorrect"));
                        }
                        if (!Directory.Exists(strPathArchive))
                        {
                            if (boolSilent)
                            {
                                throw new Exception(strImportName + ", Entity: " + strEntityName + " - Archive folder is missing or incorrect");
                            }
                            throw new Exception(strImportName + ", " + AppSetting.resourceManager.GetString("CBPImport_Entity") + ": " + strEntityName + " - " + AppSetting.resourceManager.GetString("CBPImport_ArchiveFolderIsMissingOrIncorrect"));
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Groups the transactions created by this import's update IDs per account. The list of IDs
        /// is written into the IN clause as a comma-joined string, so IDs 10 and 11 give
        /// "IN(10,11)". The query returns one row per update ID and account, ordered by AccountID,
        /// and the loop below folds each account's rows into one.
        /// </summary>
        private static void GetUpdateInfo()
        {
            boolAllAmount2IsNull = true;
            try
            {
                dtUpdateInfo = new DataTable();
                SqlConnection cn = new SqlConnection(AppSetting.strConnectionString); cn.Open();
                SqlCommand cmd = cn.CreateCommand(); cmd.CommandTimeout = 3600;

                cmd.CommandText =
@"SELECT 
  Transactions.UpdateID AS 'UpdateID',
  Accounts.AccountID AS 'AccountID',
  ReconGroups.ReconGroupName AS 'ReconGroup',
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  Accounts.Account AS 'Account',
  SUM(Transactions.Amount) AS 'Sum',
  SUM(Transactions.Amount2) AS 'Sum2',
  Accounts.Balance AS 'Balance',
  COUNT(Transactions.AccountID) AS 'Rows'
FROM dbo.Accounts INNER JOIN 
  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN 
  dbo.Entities ON Entities.EntityID = ReconGroups.EntityID INNER JOIN
  dbo.Transactions ON Accounts.AccountID = Transactions.AccountID INNER JOIN 
  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID
WHERE
  UpdateTrans.UpdateID IN(@UpdateIDs)
GROUP BY Transactions.UpdateID,
 Accounts.AccountID,
 ReconGroups.ReconGroupName,
 Accounts.Account,
 Accounts.Balance,
 ReconGroups.ReconGroupID,
 Entities.EntityID,
 Entities.EntityName
ORDER BY Accounts.AccountID ASC".Replace("@UpdateIDs", string.Join(",",CImport.ImportedUpdateIDs));
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtUpdateInfo);
                cn.Close();
                da.Dispose();
                if (dtUpdateInfo.Rows.Count == 0)
                {
                    return;
                }
                dtUpdateInfo.Columns.Add("AllUpdateID");
                int i = 0;
                int intCheckAccountID = Convert.ToInt32(dtUpdateInfo.Rows[0]["AccountID"]);
                decimal decSum = 0;
                decimal decSum2 = 0;
                int intRows = 0;
                List<string> strUpdaceIDs = new List<string>();
                // Adds up each account's consecutive rows. When the AccountID changes, the totals
                // go onto the previous row, the last row of the finished account, and the counters
                // restart.
                for (; i < dtUpdateInfo.Rows.Count; i++)
                {
                    if (intCheckAccountID != Convert.ToInt32(dtUpdateInfo.Rows[i]["AccountID"]))
                    {
                        intCheckAccountID = Convert.ToInt32(dtUpdateInfo.Rows[i]["AccountID"]);
                        dtUpdateInfo.Rows[i - 1]["AllUpdateID"] = string.Join(",", strUpdaceIDs);
                        dtUpdateInfo.Rows[i - 1]["Sum"] = decSum;
                        dtUpdateInfo.Rows[i - 1]["Sum2"] = decSum2;
                        // The stored balance plus this import's total gives the expected new
                        // balance. For example, balance 100 with rows of 5 and 3 gives Sum 8,
                        // Balance 108 and AllUpdateID "10,11".
                        dtUpdateInfo.Rows[i - 1]["Balance"] = Convert.ToDecimal(dtUpdateInfo.Rows[i - 1]["Balance"]) + decSum;
                        dtUpdateInfo.Rows[i - 1]["Rows"] = intRows;
                        strUpdaceIDs = new List<string>();
                        decSum = 0;
                        decSum2 = 0;
                        intRows = 0;
                    }
                    strUpdaceIDs.Add(dtUpdateInfo.Rows[i]["UpdateID"].ToString());
                    decSum = decSum + Convert.ToDecimal(dtUpdateInfo.Rows[i]["Sum"]);
                    // A null Sum2 adds nothing, so an account whose Sum2 values are all null still
                    // ends with Sum2 0.
                    if (dtUpdateInfo.Rows[i]["Sum2"] != DBNull.Value)
                    {
                        decSum2 = decSum2 + Convert.ToDecimal(dtUpdateInfo.Rows[i]["Sum2"]);
                        boolAllAmount2IsNull = false;
                    }
                    intRows = intRows + Convert.ToInt32(dtUpdateInfo.Rows[i]["Rows"]);
                }
                // The last account has no following row to trigger the write inside the loop, so
                // its totals are stored here, using i - 1 as the final row.
                dtUpdateInfo.Rows[i - 1]["AllUpdateID"] = string.Join(",", strUpdaceIDs);
                dtUpdateInfo.Rows[i - 1]["Sum"] = decSum;
                dtUpdateInfo.Rows[i - 1]["Sum2"] = decSum2;
                dtUpdateInfo.Rows[i - 1]["Balance"] = Convert.ToDecimal(dtUpdateInfo.Rows[i - 1]["Balance"]) + decSum;
                dtUpdateInfo.Rows[i - 1]["Rows"] = intRows;
                // Only the last row of each account got an AllUpdateID. All other rows are
                // removed, leaving one row per account.
                for (i = dtUpdateInfo.Rows.Count - 1; i >= 0; i--)
                {
                    if (dtUpdateInfo.Rows[i]["AllUpdateID"].ToString() == "")
                    {
                        dtUpdateInfo.Rows[i].Delete();
                    }
                }
                dtUpdateInfo.AcceptChanges();
            }
            catch (Exception Ex)
            {
                throw new Exception("GetUpdateInfo: " + Ex.Message);
            }
        }
    }
}
