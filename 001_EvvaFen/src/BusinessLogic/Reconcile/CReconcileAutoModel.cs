/*
 * Holds the in-progress flag, updated-transaction count and cancel flag that StartReconcileAuto
 * passes to the database update.
 */
namespace EvvaFen.BusinessLogic.Reconcile
{
    class CReconcileAutoModel
    {
        public class UpdateReconciledInDBInfo
        {
            public bool UpdateInProgress { get; set; }
            public int UpdatedTransactions { get; set; }
            public bool CancelUpdate { get; set; }
        }
    }
}
