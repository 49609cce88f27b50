/*
 * Passes import-update operations to the storage layer: accepting a list of update IDs together
 * with an account balance update, deleting update IDs for an account, and two operations that take
 * no parameters. Each failure is caught and shown in an error box rather than thrown.
 */
using EvvaFen.Storage.Import;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.Import
{
    class CUpdateHandler
    {
        public static void AcceptAllUpdateIDAndUpdateAccountBalance(List<string> updateIDs, short updateType)
        {
            // An empty list returns at once without creating a store.
            if (updateIDs.Count > 0)
            {
                try
                {
                    CUpdateStore store = new CUpdateStore();
                    store.AcceptAllUpdateIDAndUpdateAccountBalance(updateIDs, updateType);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error AcceptAllUpdateIDAndUpdateAccountBalance", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Here the IDs arrive as one string, not a list, and are passed on unchanged.
        /// </summary>
        public static void DeleteUpdateIDAccountID(string updateIDs, int accountID)
        {
            try
            {
                CUpdateStore store = new CUpdateStore();
                store.DeleteUpdateIDAccountID(updateIDs, accountID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error DeleteUpdateIDAccountID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void UpdateDV()
        {
            try
            {
                CUpdateStore store = new CUpdateStore();
                store.UpdateDV();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error UpdateDV", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void DeleteUpdateIDUpdateTypeMinusUserID()
        {
            try
            {
                CUpdateStore store = new CUpdateStore();
                store.DeleteUpdateIDUpdateTypeMinusUserID();
            }
            catch (Exception ex)
            {
                // Only this method also sets CImport.ImportError, so the failure stays visible
                // through that flag after the message box closes.
                CImport.ImportError = true;
                MessageBox.Show(ex.Message, "Error DeleteUpdateIDUpdateTypeMinusUserID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
