namespace MiteVio
{
    using Audit.Core;
    using Audit.SqlServer;
    using Audit.SqlServer.Providers;
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Collections.Generic;

    /// <summary>
    /// Static class for creating log entries of specified types.
    /// </summary>
    public static class AuditLog
    {
        /// <summary>
        /// Set only by Initialize. CreateLogEntry invokes both delegates, so calling it before
        /// Initialize throws a NullReferenceException.
        /// </summary>
        private static Func<string> UserNameFunc { get; set; }
        private static Func<string> UserProfileFunc { get; set; }

        /// <summary>
        /// Set up configuration for Audit.Net. 
        /// </summary>
        /// <param name="connectionString">The string indicating which database to connect to.</param>
        /// <param name="userIdFunc">The function that returns the userId of the user performing the action.</param>
        /// <param name="userNameFunc">The function that returns the user name of the user performing the action.</param>
        /// <param name="userProfileFunc">The function that returns the user profile of the user performing the action.</param>
        public static void Initialize(string connectionString, Func<AuditEvent, object> userIdFunc, Func<string> userNameFunc, Func<string> userProfileFunc)
        {
            // The configuration is global to Audit.NET, so calling Initialize again replaces the
            // provider and the user delegates for every later entry.
            Configuration.DataProvider = new SqlDataProvider()
            {
                ConnectionString = connectionString,
                Schema = Database.SchemaName,
                TableName = Database.TableName,
                IdColumnName = Database.IdColumnName,
                JsonColumnName = Database.JSonColumnName,
                // Matches the names for the columns in the database to indicate what information they contain.
                CustomColumns = new List<CustomColumn>
                {
                    new CustomColumn(Database.UserIdColumnName, userIdFunc),
                    new CustomColumn(Database.TimeStampColumnName, ev => ev.StartDate),
                    new CustomColumn(Database.EntryTypeColumnName, ev => ev.EventType)
                },
                // Indicates that the schema cannot be defined automatically because there is no database access. 
                SetDatabaseInitializerNull = true
            };

            // Stored for CompileExtraFields, which calls them each time an entry is created rather
            // than once here.
            UserNameFunc = userNameFunc;
            UserProfileFunc = userProfileFunc;
        }

        /// <summary>
        /// This method returns the local IP addresses of the machine the program is run on. 
        /// </summary>
        /// <returns>A string array containing the IPv4 addresses of the local host.</returns>
        private static string[] GetLocalIpAddress()
        {
            List<string> addresses = new List<string>();
            foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    addresses.Add(address.ToString());
                }
            }
            return addresses.ToArray();
        }

        /// <summary>
        /// Null results from the user delegates and a null logData become empty strings, so each
        /// entry's JSON always has IpAdress, UserData and LogData fields.
        /// </summary>
        private static object CompileExtraFields(object logData)
        {
            return new
            {
                IpAdress = GetLocalIpAddress(),
                UserData = new
                {
                    UserName = UserNameFunc() ?? "",
                    UserProfile = UserProfileFunc() ?? "",
                },
                LogData = logData ?? "",
            };
        }

        /// <summary>
        /// This method creates an anonymization log entry.
        /// </summary>
        /// <param name="entryType">The type of the entry.</param>
        /// <param name="logData">The information that will be stored in the database as a JSON string.</param>
        public static void CreateLogEntry(EntryTypesPk entryType, object logData)
        {
            // Goes through the enum name, so EntryTypesPk.LoginOk and EntryTypesPb.LoginOk are
            // stored as the same "LoginOk" text.
            CreateLogEntry(entryType.ToString(), logData);
        }

        /// <summary>
        /// This method creates an anonymization log entry.
        /// </summary>
        /// <param name="entryType">The type of the entry.</param>
        /// <param name="logData">The information that will be stored in the database as a JSON string.</param>
        public static void CreateLogEntry(EntryTypesPb entryType, object logData)
        {
            CreateLogEntry(entryType.ToString(), logData);
        }

        private static void CreateLogEntry(string entryType, object logData)
        {
            // The true argument creates and saves the event in one call, so the scope is not kept
            // or disposed here.
            AuditScope.Create(new AuditScopeOptions(entryType, null, CompileExtraFields(logData), null, null, true, null, 2));
        }
        
#pragma warning disable SA1600 // Elements should be documented
        /// <summary>
        /// Members are written to the table by name, not by value, so reordering them is harmless
        /// but renaming them is not.
        /// </summary>
        public enum EntryTypesPk
        {
            LoginFailed,
            LoginOk,
            LogOff,
            SettingsUpdated,
            ImportScriptCreated,
            ImportScriptUpdated,
            ImportScriptDeleted,
            UpdateBalancePerformed,
            UndoUpdate,
            EntityCreated,
            EntityUpdated,
            EntityDeleted,
            ReconciliationGroupCreated,
            ReconciliationGroupUpdated,
            ReconciliationGroupDeleted,
            AccountCreated,
            AccountUpdated,
            AccountDeleted,
            UserCreated,
            UserUpdated,
            ResetBalance,
            ManualRegistration,
            ManualReconciliation,
            AutomaticReconciliation,
            UndoReconciliation,
            ReconciliationRuleCreated,
            ReconciliationRuleUpdated,
            ReconciliationRuleDeleted,
            Anonymization,
            TransactionChanged,
            RightsGroupCreated,
            RightsGroupUpdated,
            RightsGroupDeleted,
            ProfileCreated,
            ProfileUpdated,
            ProfileDeleted,
            ProfileMembersChanged,
            Info,
            ConfigChanged,
            ConfigDeleted,
            BP_Import_Elravik,
            General_Operation_Performed,
            Reconciliation,
            ReconciliationUndo,
            ReconciliationByHand,
            RunDataReconciliation,
            UndoUpdateReconciled,
            User_Updated,
            User_Created,
            RightsGroup_Created,
            RightsGroup_Updated,
            RightsGroup_Deleted,
            EntityUserRights_MockProfile,
            EntityUserRights_UpdateMockProfile,
            EntityUserRights_changeMembershipInMockProfile,
            EntityUserRights_DeleteMockProfile
        }
        
        /// <summary>
        /// Enumeration containing different types of logs.
        /// </summary>
        public enum EntryTypesPb
        {
            LoginFailed,
            LoginOk,
            LogOff,
            SettingsUpdated,
            ImportScriptCreated,
            ImportScriptUpdated,
            ImportScriptDeleted,
            UpdateBalancePerformed,
            EntityCreated,
            EntityUpdated,
            EntityDeleted,
            ReconciliationGroupCreated,
            ReconciliationGroupUpdated,
            ReconciliationGroupDeleted,
            AccountCreated,
            AccountUpdated,
            AccountDeleted,
            UserCreated,
            UserUpdated,
            AbsenceAdminActivated,
            AbsenceAdminDeactivated,
            AbsenceUserActivated,
            AbsenceUserDeactivated,
            FiscalYearCreated,
            FiscalYearDeleted,
            PeriodCreated,
            PeriodDeleted,
            PeriodClosed,
            PeriodReopen,
            UserGroupCreated,
            UserGroupUpdated,
            UserGroupDeleted,
            DocumentGroupCreated,
            DocumentGroupUpdated,
            DocumentGroupDeleted,
        }
#pragma warning restore SA1600 // Elements should be documented
    }
}
