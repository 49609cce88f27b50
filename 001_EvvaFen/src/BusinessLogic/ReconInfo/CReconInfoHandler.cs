/*
 * Fetches recon rule info from the storage layer, either by recon ID or by recon rule ID. Both
 * methods first create an empty ReconRuleInfo and then replace it with the store's result. On any
 * exception they show an error box and return the empty object instead of throwing.
 */
using System;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.ReconInfo
{
    class CReconInfoHandler
    {
        /// <summary>
        /// Takes a long recon ID, while the method below takes an int rule ID. After a failure
        /// every property of the result is null except TypeOfRule, which holds its default value
        /// ReconGroup (0).
        /// </summary>
        public static CReconInfo.ReconRuleInfo GetReconRuleInfoByReconID(long reconID)
        {
            CReconInfo.ReconRuleInfo loReconRuleInfo = new CReconInfo.ReconRuleInfo();

            try
            {
                Storage.ReconInfo.CReconInfoStore loReconInfoTransStore = new Storage.ReconInfo.CReconInfoStore();
                loReconRuleInfo = loReconInfoTransStore.GetReconRuleInfoByReconID(reconID);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error GetReconRuleInfoByReconID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return loReconRuleInfo;
        }
        /// <summary>
        /// Same pattern, keyed by rule ID; whatever the store returns is passed straight back.
        /// </summary>
        public static CReconInfo.ReconRuleInfo GetReconRuleInfoByReconRuleID(int reconRuleID)
        {
            CReconInfo.ReconRuleInfo loReconRuleInfo = new CReconInfo.ReconRuleInfo();

            try
            {
                Storage.ReconInfo.CReconInfoStore loReconInfoTransStore = new Storage.ReconInfo.CReconInfoStore();
                loReconRuleInfo = loReconInfoTransStore.GetReconRuleInfoByReconRuleID(reconRuleID);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error GetReconRuleInfoByReconRuleID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return loReconRuleInfo;
        }
    }
}
