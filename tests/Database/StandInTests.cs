/*
 * Calls the program's own store classes against the test database the way the program does. Each
 * test first sets AppSetting.strConnectionString or calls TestSession.SignIn. The tests cover
 * reading users and the login date, a key returned by INSERT with OUTPUT inserted, a rollback
 * after a failed balance update, moving reconciled rows to history, and the error raised by a
 * query against a database without the program's tables.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using EvvaFen;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.Storage.Import;
using EvvaFen.Storage.Login;
using Xunit;

namespace Tests.Database
{
    /// <summary>
    /// The project's own stores against the SQL Server stand-in, as the program calls them: the
    /// login store, a key read back through OUTPUT inserted, a transaction rolled back, the bulk
    /// copy into the history table, and a failing statement.
    /// </summary>
    public class StandInTests
    {
        [Fact]
        public void LoginStoreReadsTheSeededUserAndItsLoginDate()
        {
            AppSetting.strConnectionString = TestSession.ConnectionString;
            CLoginStore store = new CLoginStore();

            // sysadmin comes with the seeded data. Its stored password decrypts with the program's
            // key to the user name itself, and WinAut is off.
            CLogin.ActiveUser sysadmin = store.GetActiveUsers().Single(u => u.UserName == "sysadmin");
            Assert.Equal("sysadmin", CEncrypt.Decrypt(sysadmin.Password, AppSetting.strPassWordKey));
            Assert.False(sysadmin.WinAut);

            // The stored login date is expected to be exactly AppSetting.dateLogIn when read back.
            store.InsertUserLoginDate(sysadmin.UserID);
            Assert.Equal(AppSetting.dateLogIn, store.GetUserLogDate(sysadmin.UserID));
            Assert.Equal(AppSetting.DBVersion, store.GetDBVersion());
        }

        [Fact]
        public void LogEntryKeyComesBackThroughOutputInserted()
        {
            TestSession.SignIn();
            string message = TestSession.Unique("log");

            // The returned LogID is the key from OUTPUT inserted. For these arguments the row's
            // [Type] is expected to read "Updated".
            long logID = CAppFunctions.InsertDBLog(true, AppSetting.intUserID, message, 1, 11);

            Assert.Equal(message, TestSession.Scalar("SELECT Message FROM dbo.DBLog WHERE LogID = @LogID", "@LogID", logID));
            Assert.Equal("Updated", TestSession.Scalar("SELECT [Type] FROM dbo.DBLog WHERE LogID = @LogID", "@LogID", logID));
        }

        [Fact]
        public void FailedAcceptRollsBackTheBalanceAlreadyUpdated()
        {
            TestSession.SignIn();
            int group = TestSession.NewReconGroup(TestSession.NewEntity(TestSession.Unique("Entity")), "Rollback");
            int account = TestSession.NewAccount(group, "1930", 2);
            // The balance starts at 5e15 and each of the two updates adds a 3e15 row, so the
            // running balance would go to 8e15 and then to 1.1e16.
            TestSession.Scalar("UPDATE dbo.Accounts SET Balance = 5000000000000000 WHERE AccountID = @AccountID", "@AccountID", account);
            List<string> updates = new List<string>();
            foreach (int i in new[] { 1, 2 })
            {
                // Both updates start with UpdateType -1, and the last assertion expects both to
                // keep it, so neither acceptance survives the rollback.
                int update = Convert.ToInt32(TestSession.Scalar("INSERT INTO dbo.UpdateTrans (PathInfo, UserID, UpdateType) OUTPUT inserted.UpdateID VALUES ('test', 1, -1)"));
                TestSession.NewTransaction(account, update, DateTime.Today, 3000000000000000m, "big");
                updates.Add(update.ToString());
            }

            // The first sum fits the balance, the second overflows it, whichever comes first.
            Exception failure = Assert.ThrowsAny<Exception>(() => new CUpdateStore().AcceptAllUpdateIDAndUpdateAccountBalance(updates, 1));

            Assert.Contains("Transaction RollBack Performed", failure.Message);
            // The balance is back at its starting value, so the change from the update that
            // succeeded was undone as well.
            Assert.Equal(5000000000000000m, Convert.ToDecimal(TestSession.Scalar("SELECT Balance FROM dbo.Accounts WHERE AccountID = @AccountID", "@AccountID", account)));
            Assert.Equal(2, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.UpdateTrans WHERE UpdateType = -1 AND UpdateID IN (" + string.Join(",", updates) + ")")));
        }

        [Fact]
        public void MovingToHistoryCopiesTheReconciledTransactionsAndRemovesThem()
        {
            TestSession.SignIn();
            int group = TestSession.NewReconGroup(TestSession.NewEntity(TestSession.Unique("Entity")), "History");
            int account = TestSession.NewAccount(group, "1930", 2);
            int update = TestSession.NewUpdate();
            // Two rows dated ten days back are reconciled together with ReconDate five days back,
            // and one row dated today stays open. MoveToHistoryTrans gets today as its date.
            long reconciled1 = TestSession.NewTransaction(account, update, DateTime.Today.AddDays(-10), 50m, "pair");
            long reconciled2 = TestSession.NewTransaction(account, update, DateTime.Today.AddDays(-10), -50m, "pair");
            long open = TestSession.NewTransaction(account, update, DateTime.Today, 7m, "open");
            long reconID = Convert.ToInt64(TestSession.Scalar("INSERT INTO dbo.ReconTrans (UserID) OUTPUT inserted.ReconID VALUES (1)"));
            TestSession.Scalar("UPDATE dbo.Transactions SET ReconID = @ReconID, ReconDate = @Date, ReconUserID = 1, ReconRuleID = -1 WHERE TransID IN (@T1, @T2)",
                "@ReconID", reconID, "@Date", DateTime.Today.AddDays(-5), "@T1", reconciled1, "@T2", reconciled2);

            using (new MessageBoxWatcher())
            {
                CAppFunctions.MoveToHistoryTrans(group, DateTime.Today);
            }

            // Both reconciled rows now sit in history under their ReconID and account, and only
            // the open row is left in Transactions.
            Assert.Equal(2, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.ReconTransHistory WHERE ReconID = @ReconID AND AccountID = @AccountID", "@ReconID", reconID, "@AccountID", account)));
            Assert.Equal(new[] { open }, TestSession.Table("SELECT TransID FROM dbo.Transactions WHERE AccountID = @AccountID", "@AccountID", account).Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt64(r[0])));
        }

        [Fact]
        public void AFailingStatementReachesTheCallerWithThePostgreSqlMessage()
        {
            // Pointing the catalog at master, where the program's tables do not exist, makes the
            // query fail.
            AppSetting.strConnectionString = new SqlConnectionStringBuilder(TestSession.ConnectionString) { InitialCatalog = "master" }.ConnectionString;

            Exception failure = Assert.ThrowsAny<Exception>(() => new CLoginStore().GetDBVersion());

            // The caught message starts with the store method's name and keeps the server's "does
            // not exist" text.
            Assert.StartsWith("GetDBVersion: ", failure.Message);
            Assert.Contains("does not exist", failure.Message);
        }
    }
}
