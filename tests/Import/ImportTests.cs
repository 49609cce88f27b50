/*
 * Runs imports end to end as the import dialog does. Each test signs in, creates an entity with
 * one recon group and named accounts, and stores an ImportInterfaces row whose paths point at
 * Samples. It then calls CImportHandler.ImportFiles, which returns a per-account summary and
 * records the pending update in CImport.ImportedUpdateIDs. AcceptImport is then given that summary
 * and commits the accounts still marked for import. Results are read back from dbo.Transactions,
 * dbo.UpdateTrans and dbo.Accounts through TestSession. The last test lists an accepted update and
 * then undoes its reconciliations and the update itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using EvvaFen;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.Import;
using Xunit;

namespace Tests.Import
{
    /// <summary>
    /// Imports as the import dialog runs them (CImportHandler over CImport.ImportDB and the
    /// Elravik.Import engine), one per type family, on the files and scripts in Samples/, into a
    /// new recon group; then the undo of an imported update.
    /// </summary>
    public class ImportTests
    {
        /// <summary>
        /// Resolved beside the test assembly, so the sample files must sit in the build output
        /// under Import/Samples.
        /// </summary>
        private static readonly string Samples = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import", "Samples");

        private static string Sample(string name) => Path.Combine(Samples, name);

        /// <summary>A new entity with one recon group holding the given accounts (bank accounts).</summary>
        private static (int entityID, Dictionary<string, int> accounts) NewGroup(params string[] accounts)
        {
            int entityID = TestSession.NewEntity(TestSession.Unique("Import entity"));
            int reconGroupID = TestSession.NewReconGroup(entityID, TestSession.Unique("Import group"));
            // Every account goes into the same recon group with type 2. The dictionary maps each
            // account number to its new AccountID and throws on a repeated number.
            return (entityID, accounts.ToDictionary(a => a, a => TestSession.NewAccount(reconGroupID, a, 2)));
        }

        /// <summary>An import interface row as the program reads it, with one path for the entity.</summary>
        private static int NewImportInterface(string type, string script, int entityID)
        {
            // The Paths value is a DataTable serialized as XML. Its one row names the entity, its
            // import and archive folders (both Samples here), a file filter and the background
            // flag.
            DataTable paths = new DataTable("Paths");
            paths.Columns.Add("EntityID", typeof(int));
            paths.Columns.Add("EntityName");
            paths.Columns.Add("Path");
            paths.Columns.Add("PathArchive");
            paths.Columns.Add("FileFilter");
            paths.Columns.Add("EnableBackgroundProcess", typeof(bool));
            paths.Rows.Add(entityID, "Import entity", Samples, Samples, "*.*", false);
            StringWriter xml = new StringWriter();
            // WriteSchema stores the column types with the data, so EntityID reads back as int and
            // the flag as bool.
            paths.WriteXml(xml, XmlWriteMode.WriteSchema);
            return Convert.ToInt32(TestSession.Scalar(
                "INSERT INTO dbo.ImportInterfaces (ImportName, [Type], Script, Paths) OUTPUT inserted.ImportInterfaceID VALUES (@Name, @Type, @Script, @Paths)",
                "@Name", TestSession.Unique("Import " + type), "@Type", type, "@Script", script, "@Paths", xml.ToString()));
        }

        /// <summary>Runs the import as the dialog's Import button does and returns its account summary.</summary>
        private static DataTable RunImport(int importInterfaceID, int entityID, params string[] files)
        {
            // A static flag shared with the dialog. It is reset before every run so no earlier
            // value carries into this one.
            FUpdateSelections.boolCancelImport = false;
            // The database-source tests pass no files, so the list is empty and the script's own
            // query supplies the rows.
            return CImportHandler.ImportFiles(CImportHandler.GetImportInterfaces(), importInterfaceID, files.ToList(), entityID, false, DateTime.Today, DateTime.Today);
        }

        /// <summary>
        /// Ordered by Date1 so columns can be compared with arrays in statement order.
        /// </summary>
        private static DataTable Transactions(int accountID) =>
            TestSession.Table("SELECT Date1, Period, Amount, SAmount, [Text], [Ref], Extra1, UpdateID FROM dbo.Transactions WHERE AccountID = @AccountID ORDER BY Date1", "@AccountID", accountID);

        private static decimal Balance(int accountID) => Convert.ToDecimal(TestSession.Scalar("SELECT Balance FROM dbo.Accounts WHERE AccountID = @AccountID", "@AccountID", accountID));

        /// <summary>The accepted update: UpdateType 1, its path, its interface and DV = its row count.</summary>
        private static void AssertAcceptedUpdate(int updateID, string path, int importInterfaceID, int rows)
        {
            // Rows[0] throws IndexOutOfRangeException if the update does not exist, failing before
            // any field is checked.
            DataRow update = TestSession.Table("SELECT PathInfo, UpdateType, ImportInterfaceID, DV, UserID FROM dbo.UpdateTrans WHERE UpdateID = @UpdateID", "@UpdateID", updateID).Rows[0];
            Assert.Equal(1, Convert.ToInt32(update["UpdateType"]));
            Assert.Equal(path, update["PathInfo"].ToString());
            Assert.Equal(importInterfaceID, Convert.ToInt32(update["ImportInterfaceID"]));
            Assert.Equal(rows, Convert.ToInt32(update["DV"]));
            // The update must carry the user signed in by TestSession.SignIn.
            Assert.Equal(AppSetting.intUserID, Convert.ToInt32(update["UserID"]));
        }

        [Fact]
        public void DelimitedFileLandsInTheReconGroupAndIsAccepted()
        {
            TestSession.SignIn();
            var group = NewGroup("1930");
            int importInterfaceID = NewImportInterface("Delimited", File.ReadAllText(Sample("bank-statement.script")), group.entityID);

            DataTable accounts = RunImport(importInterfaceID, group.entityID, Sample("bank-statement.csv"));

            DataRow account = Assert.Single(accounts.Rows.Cast<DataRow>());
            Assert.Equal("1930", account["Account"]);
            Assert.Equal(3, Convert.ToInt32(account["Rows"]));
            // The net of the three rows: 1250.00 - 310.50 - 89.90 = 849.60.
            Assert.Equal(849.60m, Convert.ToDecimal(account["Sum"]));
            Assert.True(Convert.ToBoolean(account["Import"]));
            // Pending until accepted: the open transactions (UpdateType >= 0) do not show it yet.
            Assert.True(Convert.ToInt32(TestSession.Scalar("SELECT UpdateType FROM dbo.UpdateTrans WHERE UpdateID = @UpdateID", "@UpdateID", CImport.ImportedUpdateIDs.Single())) < 0);

            // Read before AcceptImport; the accepted transactions must carry this same UpdateID.
            int updateID = CImport.ImportedUpdateIDs.Single();
            CImportHandler.AcceptImport(accounts);

            DataTable rows = Transactions(group.accounts["1930"]);
            Assert.Equal(new[] { new DateTime(2024, 1, 5), new DateTime(2024, 1, 8), new DateTime(2024, 1, 15) }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["Date1"])));
            Assert.Equal(new[] { 1250.00m, -310.50m, -89.90m }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Amount"])));
            Assert.Equal(new[] { 1250.00m, 310.50m, 89.90m }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SAmount"])));
            Assert.Equal(new[] { "Customer payment 1001", "Supplier Nordvik AB", "Bank fee January" }, rows.Rows.Cast<DataRow>().Select(r => r["Text"].ToString()));
            // The third row has no reference and reads back as an empty string.
            Assert.Equal(new[] { "1001", "5520", "" }, rows.Rows.Cast<DataRow>().Select(r => r["Ref"].ToString()));
            // Period is the year times 100 plus the month, so January dates give 202401.
            Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.Equal(202401, Convert.ToInt32(r["Period"])));
            Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.Equal(updateID, Convert.ToInt32(r["UpdateID"])));
            AssertAcceptedUpdate(updateID, Sample("bank-statement.csv"), importInterfaceID, 3);
            // The new account started empty, so its balance equals the summary's Sum.
            Assert.Equal(849.60m, Balance(group.accounts["1930"]));
        }

        [Fact]
        public void CompareWrittenWithSpacesAroundItsAmpersandFillsItsColumn()
        {
            TestSession.SignIn();
            var group = NewGroup("1930");
            // Appends one script line for column 6 that fills Extra1 through Compare, written with
            // spaces around the ampersand. Every row must get the literal 'own ref'.
            string script = File.ReadAllText(Sample("bank-statement.script")) + "\r\n[6][Extra1][Compare(NOT EQUAL, Ref & Account, 'own ref')]\r\n";
            int importInterfaceID = NewImportInterface("Delimited", script, group.entityID);

            // The summary is accepted unchanged, so every account stays marked for import.
            CImportHandler.AcceptImport(RunImport(importInterfaceID, group.entityID, Sample("bank-statement.csv")));

            Assert.All(Transactions(group.accounts["1930"]).Rows.Cast<DataRow>(), r => Assert.Equal("own ref", r["Extra1"].ToString()));
        }

        [Fact]
        public void XmlFileLandsPerAccountOfItsStatementsAndAnAccountLeftOutGetsNothing()
        {
            TestSession.SignIn();
            var group = NewGroup("1930", "1931");
            int importInterfaceID = NewImportInterface("XML2", File.ReadAllText(Sample("bank-statement-xml.script")), group.entityID);

            DataTable accounts = RunImport(importInterfaceID, group.entityID, Sample("bank-statement.xml"));
            int updateID = CImport.ImportedUpdateIDs.Single();
            Assert.Equal(new[] { "1930", "1931" }, accounts.Rows.Cast<DataRow>().Select(r => r["Account"].ToString()));
            // The second account's rows net to -15.00 in the summary, even though that account is
            // left out below.
            Assert.Equal(-15.00m, Convert.ToDecimal(accounts.Rows[1]["Sum"]));
            // The user unticks the second account before updating the balances.
            accounts.Rows[1]["Import"] = false;
            CImportHandler.AcceptImport(accounts);

            DataTable first = Transactions(group.accounts["1930"]);
            Assert.Equal(new[] { 2500.00m, -740.25m }, first.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Amount"])));
            Assert.Equal(new[] { new DateTime(2024, 3, 4), new DateTime(2024, 3, 11) }, first.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["Date1"])));
            Assert.Equal(new[] { "1003", "5521" }, first.Rows.Cast<DataRow>().Select(r => r["Ref"].ToString()));
            Assert.Equal(new[] { "Customer payment 1003", "Supplier Lindqvist" }, first.Rows.Cast<DataRow>().Select(r => r["Text"].ToString()));
            // DV is 2, counting only the rows that landed, not those of the unticked account.
            AssertAcceptedUpdate(updateID, Sample("bank-statement.xml"), importInterfaceID, 2);
            // 2500.00 - 740.25 = 1759.75. The unticked account keeps no rows and a zero balance.
            Assert.Equal(1759.75m, Balance(group.accounts["1930"]));
            Assert.Equal(0, Transactions(group.accounts["1931"]).Rows.Count);
            Assert.Equal(0m, Balance(group.accounts["1931"]));
        }

        /// <summary>Excel reads through the DataSet replacement untyped, ExcelEDR typed per column.</summary>
        [Theory]
        [InlineData("Excel")]
        [InlineData("ExcelEDR")]
        public void ExcelFileLandsWithItsDateAndNumberCells(string type)
        {
            TestSession.SignIn();
            var group = NewGroup("2930", "2931");
            // Both types share one script; only its Type line is rewritten.
            int importInterfaceID = NewImportInterface(type, File.ReadAllText(Sample("ledger-excel.script")).Replace("Type: Excel", "Type: " + type), group.entityID);

            DataTable accounts = RunImport(importInterfaceID, group.entityID, Sample("ledger.xlsx"));
            int updateID = CImport.ImportedUpdateIDs.Single();
            CImportHandler.AcceptImport(accounts);

            DataTable first = Transactions(group.accounts["2930"]);
            Assert.Equal(new[] { new DateTime(2024, 4, 2), new DateTime(2024, 4, 9) }, first.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["Date1"])));
            Assert.Equal(new[] { 1250.00m, -310.50m }, first.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Amount"])));
            Assert.Equal(new[] { "V-101", "V-102" }, first.Rows.Cast<DataRow>().Select(r => r["Extra1"].ToString()));
            DataRow second = Assert.Single(Transactions(group.accounts["2931"]).Rows.Cast<DataRow>());
            Assert.Equal(-89.90m, Convert.ToDecimal(second["Amount"]));
            // An April date gives period 202404.
            Assert.Equal(202404, Convert.ToInt32(second["Period"]));
            // DV is 3, summed over both accounts: two rows in one and one in the other.
            AssertAcceptedUpdate(updateID, Sample("ledger.xlsx"), importInterfaceID, 3);
        }

        [Fact]
        public void DatabaseSourceIsReadThroughItsConnectionString()
        {
            TestSession.SignIn();
            var group = NewGroup("3930");
            // The table name ends in the first 8 hex characters of a new GUID, so separate runs do
            // not collide.
            string source = "dbo.LedgerSource" + Guid.NewGuid().ToString("N").Substring(0, 8);
            TestSession.Scalar("CREATE TABLE " + source + " (AccountNo nvarchar(20), BookDate datetime, Amount decimal(18,2), Description nvarchar(100))");
            try
            {
                TestSession.Scalar("INSERT INTO " + source + " VALUES (@A, @D, @M, @T)", "@A", "3930", "@D", new DateTime(2024, 5, 6), "@M", 99.95m, "@T", "Interest May");
                TestSession.Scalar("INSERT INTO " + source + " VALUES (@A, @D, @M, @T)", "@A", "3930", "@D", new DateTime(2024, 5, 20), "@M", -45.10m, "@T", "Card purchase");
                // The script carries the test database's connection string and a SELECT that
                // aliases the source columns to Account, Date1, Amount and Text.
                string script = "Name: Ledger from SQL\r\nImportVersion: 1.0\r\nType: MSSQL\r\nConnectionString: " + TestSession.ConnectionString + "\r\n" +
                    "#ScriptStart\r\nSELECT AccountNo AS Account, BookDate AS Date1, Amount, Description AS Text FROM " + source + " ORDER BY BookDate\r\n#ScriptEnd\r\n";
                int importInterfaceID = NewImportInterface("MSSQL", script, group.entityID);

                DataTable accounts = RunImport(importInterfaceID, group.entityID);
                int updateID = CImport.ImportedUpdateIDs.Single();
                CImportHandler.AcceptImport(accounts);

                DataTable rows = Transactions(group.accounts["3930"]);
                Assert.Equal(new[] { 99.95m, -45.10m }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Amount"])));
                Assert.Equal(new[] { "Interest May", "Card purchase" }, rows.Rows.Cast<DataRow>().Select(r => r["Text"].ToString()));
                // A database source records its type as the path, with no file date.
                AssertAcceptedUpdate(updateID, "MSSQL", importInterfaceID, 2);
                // 99.95 - 45.10 = 54.85.
                Assert.Equal(54.85m, Balance(group.accounts["3930"]));
            }
            finally
            {
                // In finally, so the table is dropped even when an assertion fails.
                TestSession.Scalar("DROP TABLE " + source);
            }
        }

        [Fact]
        public void FileThatDoesNotFitItsScriptIsRefusedWithTheEngineMessageAndNothingLands()
        {
            TestSession.SignIn();
            var group = NewGroup("1930");
            int importInterfaceID = NewImportInterface("Delimited", File.ReadAllText(Sample("bank-statement.script")), group.entityID);

            // ThrowsAny accepts any exception type; only the message text is checked.
            Exception refused = Assert.ThrowsAny<Exception>(() => RunImport(importInterfaceID, group.entityID, Sample("bank-statement-wrong-date.csv")));

            Assert.Contains("Method type: FormatDate", refused.Message);
            Assert.Contains("Row: 2", refused.Message);
            Assert.Contains("Column: Date1", refused.Message);
            Assert.Contains("Content: '05.02.2024'", refused.Message);
            // A refusal writes nothing: no transactions and no UpdateTrans row for this interface.
            Assert.Equal(0, Transactions(group.accounts["1930"]).Rows.Count);
            Assert.Equal(0, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.UpdateTrans WHERE ImportInterfaceID = @ID", "@ID", importInterfaceID)));

            // A web-API type has no engine, and Mono has no OLE DB: both are refused by name.
            foreach (string type in new[] { "VHFAPI", "OLEDB" })
            {
                // Each type gets a minimal script. The refusal must name the type and leave no
                // UpdateTrans row behind.
                int sourceInterfaceID = NewImportInterface(type, "Name: Source\r\nImportVersion: 1.0\r\nType: " + type + "\r\nConnectionString: Provider=SQLOLEDB;Data Source=x\r\n#ScriptStart\r\nSELECT 1\r\n#ScriptEnd\r\n", group.entityID);
                refused = Assert.ThrowsAny<Exception>(() => RunImport(sourceInterfaceID, group.entityID));
                Assert.Contains("Import type " + type + " is not supported", refused.Message);
                Assert.Equal(0, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.UpdateTrans WHERE ImportInterfaceID = @ID", "@ID", sourceInterfaceID)));
            }
        }

        [Fact]
        public void ImportedUpdateIsListedAndUndoneWithItsReconciliations()
        {
            TestSession.SignIn();
            var group = NewGroup("1930");
            int accountID = group.accounts["1930"];
            int importInterfaceID = NewImportInterface("Delimited", File.ReadAllText(Sample("bank-statement.script")), group.entityID);
            CImportHandler.AcceptImport(RunImport(importInterfaceID, group.entityID, Sample("bank-statement.csv")));
            // The interface is new, so MAX picks the update just accepted.
            int updateID = Convert.ToInt32(TestSession.Scalar("SELECT MAX(UpdateID) FROM dbo.UpdateTrans WHERE ImportInterfaceID = @ID", "@ID", importInterfaceID));

            // Passes the signed-in user and a limit of 50. Single fails if the update is not among
            // those returned.
            CTransactionUpdate listed = CTransactionUpdateHandler.Instance.GetTransactionUpdates(AppSetting.intUserID, 50).Single(u => u.UpdateID == updateID);
            Assert.Equal(3, listed.TransCount);
            Assert.Equal("bank-statement.csv", listed.FileName);
            Assert.False(listed.IsReconciled);
            CTransactionUpdateDetail detail = Assert.Single(CTransactionUpdateHandler.Instance.GetUpdateDetails(new List<int> { updateID }));
            Assert.Equal(849.60m, detail.Sum);
            // The account held nothing before this update, so Sum and Balance agree at 849.60.
            Assert.Equal(849.60m, detail.Balance);

            // Two of its rows reconciled against each other.
            long reconID = Convert.ToInt64(TestSession.Scalar("INSERT INTO dbo.ReconTrans (UserID) OUTPUT inserted.ReconID VALUES (@UserID)", "@UserID", AppSetting.intUserID));
            // Only the two negative rows (-310.50 and -89.90) get the new ReconID, which leaves
            // the 1250.00 row open.
            TestSession.Scalar("UPDATE dbo.Transactions SET ReconID = @ReconID, ReconDate = GETDATE(), ReconUserID = @UserID WHERE UpdateID = @UpdateID AND Amount < 0", "@ReconID", reconID, "@UserID", AppSetting.intUserID, "@UpdateID", updateID);
            Assert.True(CTransactionUpdateHandler.Instance.GetTransactionUpdateFromSingleUpdateID(updateID).IsReconciled);

            // The ReconTrans row goes and ReconID and ReconDate are cleared, yet all three
            // transactions remain.
            CTransactionUpdateHandler.Instance.UndoReconciledUpdate(updateID);
            Assert.Equal(0, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.ReconTrans WHERE ReconID = @ReconID", "@ReconID", reconID)));
            Assert.Equal(0, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.Transactions WHERE UpdateID = @UpdateID AND (ReconID IS NOT NULL OR ReconDate IS NOT NULL)", "@UpdateID", updateID)));
            Assert.Equal(3, Transactions(accountID).Rows.Count);

            // Then the transactions and the UpdateTrans row are deleted, and the balance returns
            // to 0.
            CTransactionUpdateHandler.Instance.UndoUpdateID(updateID);
            Assert.Equal(0, Transactions(accountID).Rows.Count);
            Assert.Equal(0, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.UpdateTrans WHERE UpdateID = @UpdateID", "@UpdateID", updateID)));
            Assert.Null(CTransactionUpdateHandler.Instance.GetTransactionUpdateFromSingleUpdateID(updateID));
            Assert.Equal(0m, Balance(accountID));
            // Called with null in place of the user; the undone update must not appear.
            Assert.DoesNotContain(CTransactionUpdateHandler.Instance.GetTransactionUpdates(null, 50), u => u.UpdateID == updateID);
        }
    }
}
