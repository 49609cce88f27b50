using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using EvvaFen;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.BusinessLogic.Settings;
using EvvaFen.BusinessLogic.UserCredentials;
using Xunit;

// The program keeps its session in static members (AppSetting, CUser, AuditLog), so tests run one at a time,
// and all on one thread: Mono's Windows Forms delivers a background worker's completion only to the thread
// that made the first window, as the program has its one UI thread.
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace Tests
{
    /// <summary>
    /// The EvvaFen database behind the SQL Server stand-in (scripts/db-start.sh), and the state a
    /// successful login leaves (the tests begin behind the login and its licence check).
    /// </summary>
    internal static class TestSession
    {
        public static string ConnectionString =>
            Environment.GetEnvironmentVariable("EVVAFEN_TEST_CONNECTION")
            ?? "Data Source=127.0.0.1,1433;Initial Catalog=EvvaFen2;User Id=sa;Password=sa";

        /// <summary>Signs the seeded sysadmin in as the login window does after its checks.</summary>
        public static void SignIn(string userName = "sysadmin")
        {
            AppSetting.strConnectionString = ConnectionString;
            CSettingsHandler.ReadSettings();
            CLogin.ActiveUser user = CLoginHandler.GetActiveUsers().Single(u => u.UserName == userName);
            CLoginHandler.InsertUserLoginDate(user.UserID);
            AppSetting.intUserID = user.UserID;
            AppSetting.userCredentials = CUserCredentialsHandler.GetUserCredentials(user.UserID);
            MiteVio.AuditLog.Initialize(
                AppSetting.strConnectionString,
                ev => AppSetting.userCredentials.UserInfo.UserID,
                () => AppSetting.userCredentials.UserInfo.UserName,
                () => AppSetting.userCredentials.UserInfo.UserProfileName);
            CUser.LoadUserHistory(user.UserID);
        }

        /// <summary>A name no earlier test run has used.</summary>
        public static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        public static object Scalar(string sql, params object[] nameValuePairs)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                for (int i = 0; i < nameValuePairs.Length; i += 2)
                {
                    command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1] ?? DBNull.Value);
                }

                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public static DataTable Table(string sql, params object[] nameValuePairs)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                for (int i = 0; i < nameValuePairs.Length; i += 2)
                {
                    command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1] ?? DBNull.Value);
                }

                DataTable table = new DataTable();
                new SqlDataAdapter(command).Fill(table);
                return table;
            }
        }

        public static int NewEntity(string name) =>
            Convert.ToInt32(Scalar("INSERT INTO dbo.Entities (EntityName, EntityNo) OUTPUT inserted.EntityID VALUES (@Name, @No)", "@Name", name, "@No", ""));

        public static int NewReconGroup(int entityID, string name) =>
            Convert.ToInt32(Scalar("INSERT INTO dbo.ReconGroups (EntityID, ReconGroupName, ColumnsSettingsID) OUTPUT inserted.ReconGroupID VALUES (@EntityID, @Name, 1)", "@EntityID", entityID, "@Name", name));

        /// <param name="accountType">2 for a bank account, 1 for a ledger account.</param>
        public static int NewAccount(int reconGroupID, string account, int accountType) =>
            Convert.ToInt32(Scalar("INSERT INTO dbo.Accounts (ReconGroupID, Account, AccountType) OUTPUT inserted.AccountID VALUES (@ReconGroupID, @Account, @Type)", "@ReconGroupID", reconGroupID, "@Account", account, "@Type", accountType));

        /// <summary>An accepted import (UpdateType 1) to hang transactions on.</summary>
        public static int NewUpdate() =>
            Convert.ToInt32(Scalar("INSERT INTO dbo.UpdateTrans (PathInfo, UserID, UpdateType) OUTPUT inserted.UpdateID VALUES ('test', @UserID, 1)", "@UserID", 1));

        public static long NewTransaction(int accountID, int updateID, DateTime date, decimal amount, string text) =>
            Convert.ToInt64(Scalar(
                "INSERT INTO dbo.Transactions (AccountID, UpdateID, Date1, Period, Amount, SAmount, [Text]) OUTPUT inserted.TransID VALUES (@AccountID, @UpdateID, @Date1, @Period, @Amount, @SAmount, @Text)",
                "@AccountID", accountID, "@UpdateID", updateID, "@Date1", date, "@Period", date.Year * 100 + date.Month, "@Amount", amount, "@SAmount", Math.Abs(amount), "@Text", text));
    }
}
