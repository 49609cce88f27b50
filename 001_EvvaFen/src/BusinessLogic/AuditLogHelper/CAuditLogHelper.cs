/*
 * Wraps calls to the storage layer's audit-log store and holds the fixed description strings and
 * plain data classes defined alongside them. The two static methods, ClearOldAuditLogs and
 * GetImportInfo, each build a fresh CAuditLogHelperStore, hand the work to it, and catch any
 * exception by showing its message in an error box instead of rethrowing. The nested classes form
 * three trees: AutoReconInfo holds ReconGroups, which hold ReconRules; UpdateInfo holds
 * UpdateAccountInfo, which holds ImportInfo; and ManuelRegisteredUpdateInfo holds
 * ManuelRegisteredUpdateAccountInfo. No state is kept between calls.
 */
using Microsoft.Office.Interop.Excel;
using EvvaFen.BusinessLogic.AuditLogHelper;
using EvvaFen.BusinessLogic.ManageUsers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.AuditLogHelper
{
    class CAuditLogHelper
    {
        #region audit
        /// <summary>
        /// Which entries count as old is decided inside the store. On failure the user sees a box
        /// titled "Error ClearOldAuditLogs" and the method still returns normally, so a caller
        /// cannot tell success from failure.
        /// </summary>
        public static void ClearOldAuditLogs()
        {
            try
            {
                // A new store object is created on every call; this class caches nothing.
                Storage.AuditLogHelper.CAuditLogHelperStore sPStore = new Storage.AuditLogHelper.CAuditLogHelperStore();
                sPStore.ClearOldAuditLogs();
            }
            catch (Exception e)
            {
                // Only the exception's message is shown. The exception is not rethrown, so
                // execution continues after the box is closed.
                MessageBox.Show(e.Message, "Error ClearOldAuditLogs", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

  

        /// <summary>
        /// Pairs a reconciliation group's current name with a new name, and carries the same
        /// old/new pairing for each account through the Accounts list. No list is created here, so
        /// Accounts is null until a caller assigns one.
        /// </summary>
        public class ReconGroupUpdate
        {
            public int ReconGroupID { get; set; }
            public string ReconGroupName { get; set; }
            public string NewReconGroupName { get; set; }
           public List<Accounts> Accounts { get; set; }
        }

        /// <summary>
        /// Holds one account's ID with both its current text (Account) and its replacement
        /// (NewAccount).
        /// </summary>
        public class Accounts
        {
            public int AccountID { get; set; }
            public string Account { get; set; }
            public string NewAccount { get; set; }
        }


        /// <summary>
        /// All members are static, non-readonly strings, so any code can reassign them at runtime.
        /// The public constructor allows instances, but no instance state exists.
        /// </summary>
        public class OperationTypes
        {

            public OperationTypes() { }

            #region Manage entities, reconciliation groups and accounts
            public static string ManageEntitiesReconGroupsAccount_ReconGroupResetBalance = "Manage Entities, Reconciliation Groups And Accounts - Reset Reconciliation Group Balance";
            public static string ManageEntitiesReconGroupsAccount_AddReconciliationGroup = "Manage Entities, Reconciliation Groups And Accounts - New Reconciliation Group Created";
            public static string ManageEntitiesReconGroupsAccount_DeleteReconciliationGroup = "Manage Entities, Reconciliation Groups And Accounts - Delete Reconciliation Group";
            public static string ManageEntitiesReconGroupsAccount_RenameReconciliationGroup = "Manage Entities, Reconciliation Groups And Accounts - Rename Reconciliation Group";
            public static string ManageEntitiesReconGroupsAccount_AddAccount = "Manage Entities, Reconciliation Groups And Accounts - New Account Created";
            public static string ManageEntitiesReconGroupsAccount_UpdateAccount = "Manage Entities, Reconciliation Groups And Accounts - Rename Account";
            public static string ManageEntitiesReconGroupsAccount_DeleteAccount = "Manage Entities, Reconciliation Groups And Accounts - Delete Account";  
            #endregion

            #region Setting
            public static string Settings_Updated = "Settings - Application Settings Updated";  
            #endregion

            #region Login
            public static string Login_WrongUserNameOrPassword = "Login - Wrong User Name or Password";
            public static string Login_WindowsAuthentication = "Login - User Logged In By Windows Authentication";
            public static string Login_UserNameAndpassword = "Login - User Logged In By User Name And Password";
            public static string Login_LogoutWindowsAuthentication = "Login - User Logout In By Windows Authentication";
            public static string Login_LogoutUserNameAndpassword = "Login - User Logout In By User Name And Password";
            #endregion

            #region Manage imports
            public static string ManageImports_ImportScriptUpdated = "Manage Import - Import Script Updated";
            public static string ManageImports_AddImport = "Manage Import - Import Added";
            public static string ManageImports_DeleteImport = "Manage Import - Import Deleted";
            #endregion

            #region Entities
            /// <summary>
            /// These three carry the same ManageEntitiesReconGroupsAccount_ name prefix as the
            /// group and account entries above, but their text begins with an entity label instead.
            /// </summary>
            public static string ManageEntitiesReconGroupsAccount_AddEntity = "Entitie - Add Entity";
            public static string ManageEntitiesReconGroupsAccount_DeleteEntity = "Entities - Delete Entity";
            public static string ManageEntitiesReconGroupsAccount_UpdateEntity = "Entities - Update Entity";


            #endregion

            #region User
            public static string UserSettings_UserCreated = "Manage Users - User Created";
            public static string UserSettings_UserUpdated = "Manage Users - User Updated";

            #endregion

            #region rec rules
            public static string ReconRules_Created = "Reconciliation Rule Created";
            public static string ReconRules_Updated = "Reconciliation Rule Updated";
            public static string ReconRules_Deleted = "Reconciliation Rule Deleted";
            #endregion

            #region std rec rules
            public static string StandardReconRules_Created = "Standard Reconciliation Rule Created";
            public static string StandardReconRules_Updated = "Standard Reconciliation Rule Updated";
            public static string StandardReconRules_Deleted = "Standard Reconciliation Rule Deleted";
            public static string StandardReconRules_DeletedReconGroup = "Standard Reconciliation Rule Deleted For Reconciliation Group";
            #endregion
            #region anon
            public static string Anonymization_Performed = "Anonymization Performed";
            #endregion

            #region rec
            public static string ReconciliationManually = "Manually Reconciliation";
            public static string ReconciliationUndo = "Undo Reconciliation";
            public static string AutoReconciliation = "Auto Reconciliation";
            /// <summary>
            /// The Background variants differ from their plain counterparts only by the trailing
            /// "In Background" text.
            /// </summary>
            public static string AutoReconciliationBackground = "Auto Reconciliation In Background";
            #endregion

            #region upd
            public static string UpdateBalance = "Update Balance";
            /// <summary>
            /// The BP-prefixed entry is the background counterpart of UpdateBalance, as its text
            /// shows.
            /// </summary>
            public static string BPUpdateBalance = "Update Balance In Background"; 
            #endregion

            #region manual
            public static string ManualRegistration = "Manual Registration";
            #endregion

            #region upd
            /// <summary>
            /// This sits in a second "upd" region, separate from the balance-update entries.
            /// </summary>
            public static string UndoUpdate = "Undo Update";
            #endregion

            #region rec with undo upd
            /// <summary>
            /// The text marks an undone reconciliation that came from undoing an update, as
            /// distinct from the plain ReconciliationUndo.
            /// </summary>
            public static string ReconciliationUndoFromUndoUpdate = "Undo Reconciliation From Undo Update";
            #endregion

            #region transaction
            public static string TransactionChanged = "Transaction Changed";
            #endregion

            #region rights group
            public static string RightsGroup_Created = "Rights Group Created";
            public static string RightsGroup_Updated = "Rights Group Updated";
            public static string RightsGroup_Deleted = "Rights Group Deleted";
            #endregion

            #region profile
            public static string Profile_Created = "Profile Group Created";
            public static string Profile_Updated = "Profile Group Updated";
            public static string Profile_Deleted = "Profile Group Deleted";
            public static string ProfileMembers_Changed = "Profile Members Changed";
            #endregion
        }


        /// <summary>
        /// Top of a three-level tree: entity, then its groups, then each group's rules. No list is
        /// initialized, so each stays null until assigned.
        /// </summary>
        public class AutoReconInfo
        {
            public int EntityID { get; set; }
            public string EntityName { get; set; }
            public List<ReconGroups> ReconciliationGroups { get; set; }

        }
        public class ReconGroups
        {
            public int ReconGroupID { get; set; }
            public string ReconGroupName { get; set; }
            public List<ReconRules> ReconciliationRules { get; set; }
        }
        /// <summary>
        /// Both rule IDs are nullable, so either can be absent; nothing here requires exactly one
        /// to be set. NumberOfReconciled defaults to 0.
        /// </summary>
        public class ReconRules
        {
            public int? ReconRuleID { get; set; }
            public int? SReconRuleID { get; set; }
            public string RuleName { get; set; }
            public int NumberOfReconciled { get; set; }
            
        }



        /// <summary>
        /// Top of a tree: entity, then per-account update figures, then the imports behind each
        /// account.
        /// </summary>
        public class UpdateInfo
        {
            public int EntityID { get; set; }
            public string EntityName { get; set; }
            public List<UpdateAccountInfo> UpdateAccountInfo { get; set; }
        }

        /// <summary>
        /// Nothing in this class computes or checks the relation among the balances, Sum and Rows.
        /// For example, before 100, after 150 and Sum 50 would be consistent, but any values are
        /// accepted.
        /// </summary>
        public class UpdateAccountInfo
        {
            public int ReconGroupID { get; set; }
            public string ReconGroupName { get; set; }
            public int AccountID { get; set; }
            public string Account { get; set; }
            public decimal BalanceBeforeUpdate { get; set; }
            public decimal BalanceAfterUpdate { get; set; }
            public decimal Sum { get; set; }
            public int Rows { get; set; }
            public List<ImportInfo> ImportInfo { get; set; }
        }

        /// <summary>
        /// Describes one import: its update ID, name, type, exclusion flag, file path, date, size
        /// and script text.
        /// </summary>
        public class ImportInfo
        {
            public int UpdateID { get; set; }
            public string ImportName { get; set; }
            public string Type { get; set; }
            public bool ExcludeImported { get; set; }
            public string Path { get; set; }
            public DateTime FileDate { get; set; }
            public long FileSize { get; set; }
            public string Script { get; set; }

        }


        /// <summary>
        /// UpdateID here is a string, while ImportInfo.UpdateID is an int, so converting between
        /// them needs parsing.
        /// </summary>
        public class ManuelRegisteredUpdateInfo
        {
            public int EntityID { get; set; }
            public string EntityName { get; set; }
            public int ReconGroupID { get; set; }
            public string ReconGroupName { get; set; }
            public string UpdateID { get; set; }
            public List<ManuelRegisteredUpdateAccountInfo> ManuelRegistered { get; set; }

        }


        /// <summary>
        /// Carries the same per-account figures as UpdateAccountInfo, but without group or import
        /// data, because the group is held once on the parent.
        /// </summary>
        public class ManuelRegisteredUpdateAccountInfo
        {
            public int AccountID { get; set; }
            public string Account { get; set; }
            public decimal BalanceBeforeUpdate { get; set; }
            public decimal BalanceAfterUpdate { get; set; }
            public decimal Sum { get; set; }
            public int Rows { get; set; }
        }




        /// <summary>
        /// updateIDs is passed through as one string, and its format is left to the store. On an
        /// exception the caller gets the initial empty list, not null. If the store itself returns
        /// null, null is returned.
        /// </summary>
        public static List<ImportInfo> GetImportInfo(string updateIDs)
        {
            // Starting with an empty list is what makes the failure path return an empty result.
            List<ImportInfo> sP = new List<ImportInfo>();
            try
            {
                Storage.AuditLogHelper.CAuditLogHelperStore sPStore = new Storage.AuditLogHelper.CAuditLogHelperStore();
                sP = sPStore.GetImportInfo(updateIDs);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error GetImportInfo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return sP;
        }

        #endregion
    }
}
