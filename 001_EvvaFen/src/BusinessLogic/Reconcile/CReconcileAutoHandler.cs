/*
 * Runs an automatic reconciliation for one recon group. It loads the open transactions, converts
 * the rule settings into an Elravik rule, runs the Elravik engine on the table in a worker task,
 * and writes the result back through the store. Each long step runs under Task.Run while the UI
 * thread polls every 100 ms and pumps messages. StartReconcileAutoTest stops after the engine step
 * and returns the table without saving it.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.Reconcile
{
    class CReconcileAutoHandler
    {

        public static void StartReconcileAuto(int reconGroupID, int reconRuleID, Elravik.ReconInfo reconcileInfo, CReconcileAutoModel.UpdateReconciledInDBInfo updateReconciledInDBInfo)
        {
            DataTable dtOpenTrans = Storage.Reconcile.CReconcileAutoStore.LoadOpenTrans(reconGroupID);

            Elravik.Reconcile reconcile = new Elravik.Reconcile();
            Elravik.ReconRule rule = Elravik.ReconcileUtil.ConvertRuleDataSetToReconRule(GetReconRuleSettings(reconRuleID));

            // The group's default deviation account ID is loaded and set on the rule as a string
            // before the engine runs.
            rule.DeviationTransPreferredDefaultAccountID = new Storage.Reconcile.CReconcileAutoStore().LoadDefaultDiviationAccountID(reconGroupID).ToString();

            Task<DataTable> taskReconcile = Task.Run(() => dtOpenTrans = reconcile.Exceute(dtOpenTrans, rule, reconcileInfo));
            // Busy-waits on the UI thread. Application.DoEvents keeps windows painting and
            // answering input while the task runs, so other UI event handlers can run inside this
            // loop.
            while (!taskReconcile.IsCompleted)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }

            // Rethrows any exception from the engine task, so a failed run stops before the
            // database update starts.
            taskReconcile.GetAwaiter().GetResult();

            // dtOpenTrans now holds the table the engine returned, because the first task's lambda
            // reassigned it. That table goes to the store together with the rule and
            // updateReconciledInDBInfo.
            Task taskUpdateReconcileInDB = Task.Run(() => new Storage.Reconcile.CReconcileAutoStore().UpdateReconcileInDB(reconGroupID, reconRuleID, dtOpenTrans, rule, updateReconciledInDBInfo));
            while (!taskUpdateReconcileInDB.IsCompleted)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            taskUpdateReconcileInDB.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Uses the caller's rule object as given, but sets its
        /// DeviationTransPreferredDefaultAccountID first, so the caller's instance is changed.
        /// </summary>
        public static DataTable StartReconcileAutoTest(int reconGroupID, Elravik.ReconRule rule, Elravik.ReconInfo reconcileInfo)
        {
            DataTable dtOpenTrans = Storage.Reconcile.CReconcileAutoStore.LoadOpenTrans(reconGroupID);

            Elravik.Reconcile reconcile = new Elravik.Reconcile();
            rule.DeviationTransPreferredDefaultAccountID = new Storage.Reconcile.CReconcileAutoStore().LoadDefaultDiviationAccountID(reconGroupID).ToString();

            Task<DataTable> taskReconcile = Task.Run(() => dtOpenTrans = reconcile.Exceute(dtOpenTrans, rule, reconcileInfo));
            while (!taskReconcile.IsCompleted)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            taskReconcile.GetAwaiter().GetResult();

            return dtOpenTrans;
        }
        /// <summary>
        /// On an exception it shows an error box and returns an empty DataSet, which
        /// StartReconcileAuto then passes to ConvertRuleDataSetToReconRule.
        /// </summary>
        public static DataSet GetReconRuleSettings(int reconRuleID)
        {
            DataSet Dt = new DataSet();
            try
            {
                return new Storage.Reconcile.CReconcileAutoStore().GetReconRuleSettings(reconRuleID);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error GetReconRuleSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return Dt;
        }
    }
}
