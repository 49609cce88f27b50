/*
 * Static pass-throughs from the UI to CReconcileUtilityStore. They cover marking recon groups as
 * under reconciliation, checking and clearing those marks, undoing reconciliations and loading
 * recon rule names. Each method creates a new store per call, so this class keeps no state. Three
 * operations come in two error styles: the plain version shows an error box and returns a
 * fallback, and the _WithoutMessageBox version throws a new Exception whose message names the
 * operation, leaving the caller to handle it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.Reconcile
{
    class CReconcileUtilityHandler
    {
        /// <summary>
        /// Any failure comes back as a new Exception holding only the original message. No error
        /// box is shown, so the caller must report it.
        /// </summary>
        public static bool CheckIfReconciledIsNotZeroAndUndoReconciliation(DateTime dateFirstReconDate, int userID)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                return loReconcileUtility.CheckIfReconciledIsNotZeroAndUndoReconciliation(dateFirstReconDate, userID);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the store's string unchanged; on an exception it shows an error box and returns
        /// an empty string.
        /// </summary>
        public static string CheckReconActiveOnReconGroup(int reconGroupID)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                return loReconcileUtility.CheckReconActiveOnReconGroup(reconGroupID);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error CheckReconActiveOnReconGroup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return "";
        }
        /// <summary>
        /// Same query, but a failure is rethrown with the operation name in front of the message,
        /// e.g. "Error CheckReconActiveOnReconGroup: " followed by the original text.
        /// </summary>
        public static string CheckReconActiveOnReconGroup_WithoutMessageBox(int reconGroupID)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                return loReconcileUtility.CheckReconActiveOnReconGroup(reconGroupID);

            }
            catch (Exception ex)
            {
                throw new Exception("Error CheckReconActiveOnReconGroup: " + ex.Message);
            }
        }

        /// <summary>
        /// The activate flag goes to the store unchanged and selects between setting and clearing
        /// the active state for this user and group. Errors are shown in an error box and
        /// swallowed, so the caller carries on as if the call succeeded.
        /// </summary>
        public static void SetReconciliationActiveOnReconGroupsOrDeactivate(int userID, int reconGroupID, bool activate)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                loReconcileUtility.SetReconciliationActiveOnReconGroupsOrDeactivate(userID, reconGroupID, activate);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error SetReconciliationActiveOnReconGroupsOrDeactivate", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Throwing counterpart of the method above, for callers that handle errors themselves.
        /// </summary>
        public static void SetReconciliationActiveOnReconGroupsOrDeactivate_WithoutMessageBox(int userID, int reconGroupID, bool activate)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                loReconcileUtility.SetReconciliationActiveOnReconGroupsOrDeactivate(userID, reconGroupID, activate);
            }
            catch (Exception ex)
            {
                throw new Exception("Error SetReconciliationActiveOnReconGroupsOrDeactivate: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks the store to remove the active reconciliation entries for userID; errors are shown,
        /// not thrown.
        /// </summary>
        public static void RemoveReconciliationActiveOnReconGroups(int userID)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                loReconcileUtility.RemoveReconciliationActiveOnReconGroups(userID);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error RemoveReconciliationActiveOnReconGroups", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        /// <summary>
        /// Throwing counterpart of the method above; the message is prefixed with the operation
        /// name.
        /// </summary>
        public static void RemoveReconciliationActiveOnReconGroups_WithoutMessageBox(int userID)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                loReconcileUtility.RemoveReconciliationActiveOnReconGroups(userID);
            }
            catch (Exception ex)
            {
                throw new Exception("Error RemoveReconciliationActiveOnReconGroups: " + ex.Message);
            }

        }

        /// <summary>
        /// On an exception it shows an error box and returns false, the same value as a negative
        /// answer.
        /// </summary>
        public static bool CheckAutoReconActiveOnReconGroupByUpdateIDs(List<int> updateIDs)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                return loReconcileUtility.CheckAutoReconActiveOnReconGroupByUpdateIDs(updateIDs);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error CheckReconActiveOnReconGroupByUppdateIDs", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// Sends the whole updateIDs list to the store in one call; errors are shown and swallowed.
        /// </summary>
        public static void SetAutoReconActiveOnReconGroupByUpdateIDs(int userID, List<int> updateIDs)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                loReconcileUtility.SetAutoReconActiveOnReconGroupByUpdateIDs(userID, updateIDs);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error SetAutoReconActiveOnReconGroupByUpdateIDs", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Passes lastReconciliation to the store unchanged; errors are shown, not thrown.
        /// </summary>
        public static void StoreLastReconGroup(int reconGroupID, short lastReconciliation)
        {
            try
            {
                Storage.Reconcile.CReconcileUtilityStore loReconcileUtility = new Storage.Reconcile.CReconcileUtilityStore();
                loReconcileUtility.StoreLastReconGroup(reconGroupID, lastReconciliation);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error StoreLastReconGroup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// On failure it returns a new empty table named ReconRulesName that has no columns and no
        /// rows.
        /// </summary>
        public static DataTable LoadReconRulesName(List<string> entities)
        {
            DataTable dtReconRulesName = new DataTable("ReconRulesName");
            try
            {
                return new Storage.Reconcile.CReconcileUtilityStore().LoadReconRulesName(entities);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error LoadReconRulesName", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return dtReconRulesName;

        }
        /// <summary>
        /// Checks every group in the tree-view table with a single store call; an exception gives
        /// an error box and an empty string.
        /// </summary>
        public static string CheckReconActiveOnReconGroups(DataTable dtTreeView)
        {
            try
            {
                return new Storage.Reconcile.CReconcileUtilityStore().CheckReconActiveOnReconGroups(dtTreeView);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error CheckReconActiveOnReconGroups", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return "";
        }
        /// <summary>
        /// Overload that works on the tree-view table. Its bool is named deactivate, while the
        /// single-group overload names it activate, and each is passed to the store unchanged.
        /// </summary>
        public static void SetReconciliationActiveOnReconGroupsOrDeactivate(DataTable dtTreeView, bool deactivate)
        {
            try
            {
                new Storage.Reconcile.CReconcileUtilityStore().SetReconciliationActiveOnReconGroupsOrDeactivate(dtTreeView, deactivate);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error SetReconciliationActiveOnReconGroupsOrDeactivate", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
