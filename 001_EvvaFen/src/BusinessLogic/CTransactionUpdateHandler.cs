/*
 * Reads transaction update records from CTransactionUpdateStore, splits their stored PathInfo into
 * file name and folder, and undoes an update or its reconciliation. Each undo method calls the
 * store first and then writes an audit entry through MiteVio.AuditLog, so the entry is written
 * only if the store call returned without throwing. Both undo methods catch and drop every
 * exception, so callers get no sign of whether the undo or the log entry happened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MiteVio;
using EvvaFen.Storage;
using EvvaFen.BusinessLogic.AuditLogHelper;

namespace EvvaFen.BusinessLogic
{
    /// <summary>
    /// One transaction update row; the handler overwrites FileName and FilePath from PathInfo after
    /// the store returns it.
    /// </summary>
    internal class CTransactionUpdate
    {
        public int UpdateID { get; set; }
        public string PathInfo { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public DateTime UpdateDate { get; set; }
        public DateTime? FileDate { get; set; }
        public long? FileSize { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public int? ImportInterfaceID { get; set; }
        public int TransCount { get; set; }
        public bool IsReconciled { get; set; }
        public string ImportName { get; set; }
    }

    internal class CTransactionUpdateDetail
    {
        public int UpdateID { get; set; }
        public int EntityID { get; set; }
        public string EntityName { get; set; }
        public int ReconGroupID { get; set; }
        public string ReconGroupName { get; set; }
        public string Account { get; set; }
        public int AccountID { get; set; }
        public int AccountType { get; set; }
        public decimal Sum { get; set; }
        public decimal Balance { get; set; }
    }

    internal class CTransactionUpdateHandler
    {
        private static CTransactionUpdateHandler _instance = new CTransactionUpdateHandler();
        private CTransactionUpdateStore store;

        public static CTransactionUpdateHandler Instance
        {
            get
            {
                return _instance;
            }
        }

        private CTransactionUpdateHandler()
        {
            // Uses the shared CTransactionUpdateStore.Instance rather than creating a store of its
            // own.
            store = CTransactionUpdateStore.Instance;
        }

        public List<CTransactionUpdate> GetTransactionUpdates(int? userID, int? maxCount)
        {
            List<CTransactionUpdate> transactionUpdatesList = store.GetTransactionUpdates(userID, maxCount);

            foreach (CTransactionUpdate transactionUpdate in transactionUpdatesList)
            {
                // PathInfo is padded with 23 spaces before 23 characters are taken, so short or
                // null values do not throw in Substring. A value starting with "Import From
                // ReconGroup:" is kept whole as FileName, and FilePath is left as the store set
                // it. Anything else is split as a path, e.g. C:\imports\jan.csv gives FileName
                // jan.csv and FilePath C:\imports.
                if ((transactionUpdate.PathInfo + "                       ").Substring(0, 23) == "Import From ReconGroup:")
                {
                    transactionUpdate.FileName = transactionUpdate.PathInfo;
                } else
                {
                    transactionUpdate.FileName = Path.GetFileName(transactionUpdate.PathInfo);
                    transactionUpdate.FilePath = Path.GetDirectoryName(transactionUpdate.PathInfo);
                }                
            }
            return transactionUpdatesList;
        }

        public CTransactionUpdate GetTransactionUpdateFromSingleUpdateID(int updateID)
        {
            CTransactionUpdate transactionUpdate = new CTransactionUpdate();
            transactionUpdate = store.GetTransactionUpdateFromSingleUpdateID(updateID);
            // The store returns null for an update that is gone (or has no transactions).
            if (transactionUpdate == null)
            {
                return null;
            }
            // Unlike GetTransactionUpdates, this always splits PathInfo as a file path, with no
            // check for the recon-group prefix.
            transactionUpdate.FileName = Path.GetFileName(transactionUpdate.PathInfo);
            transactionUpdate.FilePath = Path.GetDirectoryName(transactionUpdate.PathInfo);
            return transactionUpdate;
        }
        
        /// <summary>
        /// A null list is passed to the store unchanged, and the store decides what it returns for
        /// null.
        /// </summary>
        public List<CTransactionUpdateDetail> GetUpdateDetails(List<int> updateIDs = null)
        {
            return store.GetUpdateDetails(updateIDs);
        }

        public void UndoReconciledUpdate(int updateID)
        {
            try
            {
                store.UndoReconciledUpdate(updateID);
                string optype = CAuditLogHelper.OperationTypes.ReconciliationUndoFromUndoUpdate;
                MiteVio.AuditLog.CreateLogEntry(MiteVio.AuditLog.EntryTypesPk.UndoUpdateReconciled, new { OperationType = optype, UpdateID = updateID });
            }
            catch
            {
            }
        }

        public void UndoUpdateID(int updateID)
        {
            try
            {
                CTransactionUpdate transactionUpdatesList = GetTransactionUpdateFromSingleUpdateID(updateID);
                List<int> updateIDs = new List<int>() { updateID };
                List<CTransactionUpdateDetail> transactionUpdateDetails = GetUpdateDetails(updateIDs);
                
                // The update and its details are read before the undo, so the audit entry records
                // them as they were before store.UndoUpdateID ran. If either read throws, the undo
                // is not attempted.
                store.UndoUpdateID(updateID);

                string optype = CAuditLogHelper.OperationTypes.UndoUpdate;
                MiteVio.AuditLog.CreateLogEntry(MiteVio.AuditLog.EntryTypesPk.UndoUpdate, new { OperationType = optype, TransactionUpdate = transactionUpdatesList, TransactionUpdateDetail = transactionUpdateDetails});
            }
            catch
            {
            }
        }
    }
}
