using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using EvvaFen.Storage.Import;
using static EvvaFen.BusinessLogic.AuditLogHelper.CAuditLogHelper;

namespace EvvaFen.BusinessLogic.Import
{
    /// <summary>
    /// An import as the import dialog runs it: the chosen files (or database source) of one
    /// interface through CImport.ImportDB into pending updates, the accounts they landed on, and
    /// then accepting those updates (balances and UpdateType 1, as the batch does) or dropping them.
    /// </summary>
    internal class CImportHandler
    {
        /// <summary>
        /// Types that read no file; CImport takes their script from FUpdateSelections.strScript and
        /// records the type name as the update's path.
        /// </summary>
        public static bool IsSourceWithoutFile(string type)
        {
            return type == "MSSQL" || type == "ODBC" || type == "OLEDB" || type == "NPG" || type == "VHFAPI" || type == "LTTransactions";
        }

        public static DataTable GetImportInterfaces()
        {
            return new CImportStore().GetImportInterfaces();
        }

        public static DataTable GetEntities()
        {
            return new CImportStore().GetEntities();
        }

        /// <summary>
        /// The interface's per-entity paths (Paths XML: EntityID, EntityName, Path, PathArchive,
        /// FileFilter, EnableBackgroundProcess); no rows when it has none.
        /// </summary>
        public static DataTable GetPaths(DataRow importInterface)
        {
            DataTable dtPaths = new DataTable();
            string strXml = importInterface["Paths"].ToString();
            if (strXml.Trim() != "")
            {
                dtPaths.ReadXml(new StringReader(strXml));
            }
            foreach (string column in new[] { "EntityID", "EntityName", "Path", "FileFilter" })
            {
                if (!dtPaths.Columns.Contains(column))
                {
                    dtPaths.Columns.Add(column);
                }
            }
            return dtPaths;
        }

        /// <summary>
        /// Imports the files (none for a database source) with the interface's settings. The user's
        /// earlier pending updates are dropped first, and everything this run created is dropped
        /// again when it fails or is cancelled. Returns the accounts the new rows landed on
        /// (GetImportedAccounts).
        /// </summary>
        public static DataTable ImportFiles(DataTable dtImportInterfaces, int importInterfaceID, List<string> files, int entityID, bool filterDate, DateTime dateFrom, DateTime dateTo)
        {
            DataRow importInterface = dtImportInterfaces.Select("ImportInterfaceID = " + importInterfaceID)[0];
            string type = importInterface["Type"].ToString();
            bool boolExcludeImported = Convert.ToBoolean(importInterface["ExcludeTransactions"]);
            bool boolActivateTranslation = Convert.ToBoolean(importInterface["ActivateTranslation"]);
            bool boolImportMultipleEntities = Convert.ToBoolean(importInterface["ImportMultipleEntities"]);
            DataTable dtTranslationSettings = new DataTable();
            if (boolActivateTranslation)
            {
                dtTranslationSettings.ReadXml(new StringReader(importInterface["TranslationSettings"].ToString()));
            }

            // CImport's state is static and shared with the batch, so it is reset as CBPImport
            // resets it.
            CImport.boolFirstUpdatedIDCreated = false;
            CImport.intImported = 0;
            CImport.strNotImportedAccounts = "";
            CImport.intExcludedTransactions = 0;
            CImport.ImportedUpdateIDs = new List<int>();
            CImport.ImportErrorMessage = "";
            CImport.ImportError = false;
            CImport.SetupInfoDataTables();
            CUpdateHandler.DeleteUpdateIDUpdateTypeMinusUserID();

            try
            {
                DataTable dtEntities = GetEntities();
                if (IsSourceWithoutFile(type))
                {
                    FUpdateSelections.strScript = importInterface["Script"].ToString();
                    files = new List<string> { type };
                }
                foreach (string file in files)
                {
                    CImport.ImportDB(dtImportInterfaces, importInterfaceID, file, boolImportMultipleEntities ? -1 : entityID, boolExcludeImported, filterDate, dateFrom, dateTo, boolActivateTranslation, dtTranslationSettings, boolImportMultipleEntities, dtEntities);
                }
                if (boolExcludeImported)
                {
                    CImport.UpdateExludedTransactions();
                }
            }
            catch
            {
                CancelImport();
                throw;
            }
            finally
            {
                CImport.ImportError = false;
            }

            if (FUpdateSelections.boolCancelImport)
            {
                CancelImport();
                return GetImportedAccounts(new List<int>());
            }
            return GetImportedAccounts(CImport.ImportedUpdateIDs);
        }

        /// <summary>
        /// One row per account the updates put rows on, with Rows, Sum, Balance (before), Excluded
        /// (rows left out as already imported), FileBalance (the closing balance the file gave,
        /// when it has a Balance column), BalanceAfter and Import, which is false when the file's
        /// balance differs from BalanceAfter, as the batch's balance check decides.
        /// </summary>
        public static DataTable GetImportedAccounts(List<int> updateIDs)
        {
            DataTable dtAccounts = updateIDs.Count == 0 ? new CImportStore().GetImportedAccounts(new List<int> { -1 }) : new CImportStore().GetImportedAccounts(updateIDs);
            dtAccounts.Columns.Add("Excluded", typeof(int));
            dtAccounts.Columns.Add("FileBalance", typeof(decimal));
            dtAccounts.Columns.Add("BalanceAfter", typeof(decimal));
            dtAccounts.Columns.Add("Import", typeof(bool));
            foreach (DataRow account in dtAccounts.Rows)
            {
                int accountID = Convert.ToInt32(account["AccountID"]);
                decimal balanceAfter = Convert.ToDecimal(account["Balance"]) + Convert.ToDecimal(account["Sum"]);
                account["BalanceAfter"] = balanceAfter;
                account["Excluded"] = CImport.dtExcludedTransactions == null ? 0 : CImport.dtExcludedTransactions.Rows.Cast<DataRow>()
                    .Where(r => Convert.ToInt32(r["AccountID"]) == accountID).Sum(r => Convert.ToInt32(r["ExcludedRows"]));
                account["Import"] = true;
                if (CImport.dtBalanceCheck == null)
                {
                    continue;
                }
                foreach (DataRow balance in CImport.dtBalanceCheck.Rows)
                {
                    if (Convert.ToInt32(balance["AccountID"]) == accountID && Convert.ToBoolean(balance["EnableBalanceCheck"]))
                    {
                        account["FileBalance"] = balance["Balance"];
                        account["Import"] = Convert.ToDecimal(balance["Balance"]) == balanceAfter;
                    }
                }
            }
            dtAccounts.AcceptChanges();
            return dtAccounts;
        }

        /// <summary>
        /// Accepts the run's updates for the accounts whose Import is set: the others lose their
        /// new rows, the rest are added to the account balances and become UpdateType 1, and the
        /// balance update is written to the audit log. Updates left without rows are removed.
        /// </summary>
        public static void AcceptImport(DataTable dtAccounts)
        {
            List<string> updateIDs = CImport.ImportedUpdateIDs.Select(id => id.ToString()).ToList();
            if (updateIDs.Count == 0)
            {
                return;
            }
            List<UpdateInfo> updateInfo = new List<UpdateInfo>();
            foreach (DataRow account in dtAccounts.Rows)
            {
                if (!Convert.ToBoolean(account["Import"]))
                {
                    CUpdateHandler.DeleteUpdateIDAccountID(string.Join(",", updateIDs), Convert.ToInt32(account["AccountID"]));
                    continue;
                }
                UpdateInfo entity = updateInfo.FirstOrDefault(u => u.EntityID == Convert.ToInt32(account["EntityID"]));
                if (entity == null)
                {
                    entity = new UpdateInfo { EntityID = Convert.ToInt32(account["EntityID"]), EntityName = account["EntityName"].ToString(), UpdateAccountInfo = new List<UpdateAccountInfo>() };
                    updateInfo.Add(entity);
                }
                entity.UpdateAccountInfo.Add(new UpdateAccountInfo
                {
                    ReconGroupID = Convert.ToInt32(account["ReconGroupID"]),
                    ReconGroupName = account["ReconGroupName"].ToString(),
                    AccountID = Convert.ToInt32(account["AccountID"]),
                    Account = account["Account"].ToString(),
                    BalanceBeforeUpdate = Convert.ToDecimal(account["Balance"]),
                    BalanceAfterUpdate = Convert.ToDecimal(account["BalanceAfter"]),
                    Sum = Convert.ToDecimal(account["Sum"]),
                    Rows = Convert.ToInt32(account["Rows"]),
                    ImportInfo = GetImportInfo(string.Join(",", updateIDs))
                });
            }
            if (updateInfo.Count > 0)
            {
                CUpdateHandler.AcceptAllUpdateIDAndUpdateAccountBalance(updateIDs, 1);
                CUpdateHandler.UpdateDV();
                MiteVio.AuditLog.CreateLogEntry(MiteVio.AuditLog.EntryTypesPk.UpdateBalancePerformed, new { OperationType = OperationTypes.UpdateBalance, EntityInfo = updateInfo });
            }
            CancelImport();
        }

        /// <summary>
        /// Drops the user's pending updates; their rows go with them.
        /// </summary>
        public static void CancelImport()
        {
            CUpdateHandler.DeleteUpdateIDUpdateTypeMinusUserID();
            CImport.ImportedUpdateIDs = new List<int>();
        }
    }
}
