/*
 * Reads and writes a recon group's export-to-account setting through the storage layer and lists
 * accounts by entity. Each call catches its own exception and shows it in an error box. The
 * readers then return the object they created before the call, so a failure comes back as a
 * default value rather than an exception.
 */
using EvvaFen.Storage.ExportToAccount;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static EvvaFen.BusinessLogic.ExportToAccount.CExportToAccount;

namespace EvvaFen.BusinessLogic.ExportToAccount
{
    class CExportToAccountHandler
    {
        public static CExportToAccountSettings GetExportToAccountSettings(int reconGroupID)
        {
            // This default is returned on failure: every ID 0 and ExportAccount null.
            CExportToAccountSettings exportToAccountSettings = new CExportToAccountSettings();

            try
            {
                CExportToAccountStore store = new CExportToAccountStore();
                exportToAccountSettings = store.GetExportToAccountSettings(reconGroupID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetExportToAccountSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return exportToAccountSettings;
        }

        public static List<CExportToAccountList> GetExportToAccountList(int entityID)
        {
            // Stays empty when the store call throws.
            List<CExportToAccountList> ExportToAccountList = new List<CExportToAccountList>();

            try
            {
                CExportToAccountStore store = new CExportToAccountStore();
                ExportToAccountList = store.GetExportToAccountList(entityID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetExportToAccountList", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return ExportToAccountList;
        }

        /// <summary>
        /// The nullable exportToAccountID is passed to the store unchanged. A failure is shown to
        /// the user, but the caller gets no signal of it.
        /// </summary>
        public static void UpdateExportToAccountSetting(int? exportToAccountID, int reconGroupID)
        {
            try
            {
                CExportToAccountStore store = new CExportToAccountStore();
                store.UpdateExportToAccountSetting(exportToAccountID, reconGroupID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error UpdateExportToAccountSetting", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
