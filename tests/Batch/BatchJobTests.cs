/*
 * Runs EvvaFen.exe's batch switches end to end and checks everything the run leaves behind. Each
 * test gets a fresh database and SMTP receiver. Seed creates a recon group, a bank and a ledger
 * account, ledger rows, a one-to-one rule and an import interface that watches a temp inbox.
 * RunJob then starts the executable under mono with a switch, and the assertions read back the
 * transactions, files, log rows, audit entries and mails. Seed must run before RunJob, because the
 * fields it sets are what the assertions compare with. Dispose tears down the receiver, the
 * database and the folder, in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using EvvaFen;
using EvvaFen.BusinessLogic.ManageReconRules;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using Tests.Rules;
using Xunit;

namespace Tests.Batch
{
    /// <summary>
    /// The batch switches as a scheduler runs them: EvvaFen.exe under Mono as a child process, on a
    /// database of its own named in the registry, with the mail settings pointing at a receiver here.
    /// </summary>
    public class BatchJobTests : IDisposable
    {
        /// <summary>
        /// The sample files and the import script are read from Import/Samples next to the test
        /// assembly. Seed copies files from here into the inbox, and the first test compares the
        /// archived file with its original here.
        /// </summary>
        private static readonly string Samples = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import", "Samples");

        /// <summary>
        /// The database the job runs against. RunJob passes its connection string to EvvaFen.exe
        /// through the registry, and all seeding and reading goes through this same instance.
        /// </summary>
        private readonly BatchDatabase db = new BatchDatabase();
        /// <summary>
        /// Started at construction, so its port is known before the constructor writes it into
        /// MailSettings.
        /// </summary>
        private readonly SmtpReceiver smtp = new SmtpReceiver();
        /// <summary>
        /// Holds the inbox and archive folders, and Dispose deletes it recursively together with
        /// whatever the job left there.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), TestSession.Unique("batch").Replace(' ', '-'));
        private string Inbox => Path.Combine(folder, "in");
        private string Archive => Path.Combine(folder, "archive");
        /// <summary>
        /// Keys of the seeded rows, set by Seed and compared with what the job writes. They stay 0
        /// if Seed was not called.
        /// </summary>
        private int reconGroupID, bankID, ledgerID, importInterfaceID, ruleID;
        /// <summary>
        /// TransIDs of the three ledger rows. The first two have bank counterparts in the sample
        /// file; the third has none and is expected to stay open.
        /// </summary>
        private long ledgerPayment, ledgerSupplier, ledgerOther;

        public BatchJobTests()
        {
            // Both folders must exist before Seed writes their paths into the interface's Paths
            // table and copies files into the inbox.
            Directory.CreateDirectory(Inbox);
            Directory.CreateDirectory(Archive);
            db.Scalar(
                "UPDATE dbo.GeneralSettings SET PBEnable = 1, PBMailSendCompletedMessage = 1, PBMailSendError = 1, PBMailNotificationRecipient = @To, MailSettings = @Mail",
                "@To", "ops@test.example",
                "@Mail", "<MailSettings><ActivateEmail>true</ActivateEmail><SMTPServerName>127.0.0.1</SMTPServerName><SMTPPort>" + smtp.Port + "</SMTPPort>" +
                         "<SMTPSSL>false</SMTPSSL><SMTPUserName></SMTPUserName><SMTPPassword></SMTPPassword><EmailAdress>evvafen@test.example</EmailAdress></MailSettings>");
        }

        public void Dispose()
        {
            // The receiver is stopped first, then the database is disposed, then the temp folder
            // is removed.
            smtp.Dispose();
            db.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A background recon group with a bank account the import interface fills from the inbox
        /// and a ledger account holding the counterparts of the sample file's first two rows (and
        /// one of its own), and a rule matching one to one on Ref.
        /// </summary>
        private void Seed(params string[] files)
        {
            // The entity carries the recon group and is named again in the Paths row below, so the
            // same ID must go into both.
            int entityID = db.Insert("INSERT INTO dbo.Entities (EntityName, EntityNo) OUTPUT inserted.EntityID VALUES ('Batch entity', '')");
            // The last value flags the group for background reconciliation, which the /A and /R
            // tests depend on.
            reconGroupID = db.Insert("INSERT INTO dbo.ReconGroups (EntityID, ReconGroupName, ColumnsSettingsID, ReconcileInBackground) OUTPUT inserted.ReconGroupID VALUES (@E, 'Batch group', 1, 1)", "@E", entityID);
            // Account '1930' is the bank account the import fills (the import's audit entry is
            // checked for that number). It gets AccountType 2, while the ledger account gets 1.
            bankID = db.Insert("INSERT INTO dbo.Accounts (ReconGroupID, Account, AccountType) OUTPUT inserted.AccountID VALUES (@G, '1930', 2)", "@G", reconGroupID);
            ledgerID = db.Insert("INSERT INTO dbo.Accounts (ReconGroupID, Account, AccountType) OUTPUT inserted.AccountID VALUES (@G, 'Ledger', 1)", "@G", reconGroupID);
            // One UpdateTrans row with UpdateType 1 carries all three ledger rows. That is the
            // same UpdateType the first test expects on an accepted import.
            int updateID = db.Insert("INSERT INTO dbo.UpdateTrans (PathInfo, UserID, UpdateType) OUTPUT inserted.UpdateID VALUES ('ledger', 1, 1)");
            // Local helper that inserts one ledger row in period 202401 and returns its TransID
            // through OUTPUT inserted. SAmount is the absolute amount, so -1250.00 stores 1250.00.
            long Ledger(DateTime date, decimal amount, string reference) => Convert.ToInt64(db.Scalar(
                "INSERT INTO dbo.Transactions (AccountID, UpdateID, Date1, Period, Amount, SAmount, [Text], [Ref]) OUTPUT inserted.TransID VALUES (@A, @U, @D, 202401, @M, @S, 'ledger', @R)",
                "@A", ledgerID, "@U", updateID, "@D", date, "@M", amount, "@S", Math.Abs(amount), "@R", reference));
            // Each amount is the negative of a bank row the sample yields (1250.00 and -310.50 in
            // the first test), and each Ref matches it, so the rule can pair them. Ref 9999 has no
            // bank row.
            ledgerPayment = Ledger(new DateTime(2024, 1, 5), -1250.00m, "1001");
            ledgerSupplier = Ledger(new DateTime(2024, 1, 8), 310.50m, "5520");
            ledgerOther = Ledger(new DateTime(2024, 1, 20), 42.00m, "9999");

            // The rule is stored as XML in ReconSettings, with ReconOrder 1 and IsSuggestionRule
            // 0. The log later names it as "<ruleID> - Batch rule".
            CReconRule.NewDataSet rule = RuleData.OneToOneOnRef("Batch rule");
            ruleID = db.Insert(
                "INSERT INTO dbo.ReconRules (ReconGroupID, ReconName, ReconOrder, ReconSettings, IsSuggestionRule, UpdatedByUserID, UpdateDate) OUTPUT inserted.ReconRuleID VALUES (@G, @Name, 1, @Settings, 0, 1, @Today)",
                "@G", reconGroupID, "@Name", rule.ReconGeneral.Name, "@Settings", CReconRuleHandler.ConvertReconRuleToXML(rule), "@Today", DateTime.Today);

            // The interface's Paths column holds a serialized DataTable, and WriteSchema keeps the
            // column types with the data. Its single row gives the entity, inbox, archive and
            // *.csv filter, with background processing on.
            DataTable paths = new DataTable("Paths");
            paths.Columns.Add("EntityID", typeof(int));
            paths.Columns.Add("EntityName");
            paths.Columns.Add("Path");
            paths.Columns.Add("PathArchive");
            paths.Columns.Add("FileFilter");
            paths.Columns.Add("EnableBackgroundProcess", typeof(bool));
            paths.Rows.Add(entityID, "Batch entity", Inbox, Archive, "*.csv", true);
            StringWriter xml = new StringWriter();
            paths.WriteXml(xml, XmlWriteMode.WriteSchema);
            // The ImportName 'Batch bank' is what the log row and the log message are later
            // expected to name.
            importInterfaceID = db.Insert(
                "INSERT INTO dbo.ImportInterfaces (ImportName, [Type], Script, Paths) OUTPUT inserted.ImportInterfaceID VALUES ('Batch bank', 'Delimited', @Script, @Paths)",
                "@Script", File.ReadAllText(Path.Combine(Samples, "bank-statement.script")), "@Paths", xml.ToString());

            // Files are copied only after the interface exists. Called with no arguments, Seed
            // leaves the inbox empty.
            foreach (string file in files)
            {
                File.Copy(Path.Combine(Samples, file), Path.Combine(Inbox, file));
            }
        }

        /// <summary>
        /// Runs EvvaFen.exe with the switch as a scheduler would, its connection in the registry as
        /// FEditDBConnection stores one (the key is put back as it was afterwards), and expects exit code 0.
        /// </summary>
        private void RunJob(string job)
        {
            // Parses the database's connection string so its parts can be written to separate
            // registry values.
            SqlConnectionStringBuilder connection = new SqlConnectionStringBuilder(db.ConnectionString);
            Dictionary<string, object> saved = null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Program.strRegkey))
            {
                // Every existing value under the key is kept so the finally block can put it back.
                // When saved stays null the key did not exist, and it is only deleted afterwards.
                if (key != null) saved = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
            }

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Program.strRegkey))
            {
                // The connection is written as SQL authentication (ConnUseWA False), with the
                // server, database, user and password taken from the parsed string.
                key.SetValue("UseRegisterConn", "True");
                key.SetValue("ConnServer", connection.DataSource);
                key.SetValue("ConnDatabase", connection.InitialCatalog);
                key.SetValue("ConnUseWA", "False");
                key.SetValue("ConnUserName", connection.UserID);
                key.SetValue("ConnPassword", connection.Password);
            }

            try
            {
                // The executable path is quoted so a base directory containing spaces still
                // reaches mono as one argument. The switch follows it unquoted.
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EvvaFen.exe") + "\" " + job)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                // MONO_IOMAP=all has Mono resolve file paths without regard to case or slash
                // direction.
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process process = Process.Start(start))
                {
                    // Both streams are drained asynchronously before waiting. A child that fills
                    // an unread pipe would block and never exit.
                    var output = process.StandardOutput.ReadToEndAsync();
                    var errors = process.StandardError.ReadToEndAsync();
                    // The two-minute limit turns a hung run into a failure that carries the
                    // captured output, rather than a stalled test run.
                    if (!process.WaitForExit(120000))
                    {
                        process.Kill();
                        // Waiting again after Kill lets the process end fully before the output
                        // tasks' Result is read.
                        process.WaitForExit();
                        Assert.Fail("EvvaFen.exe " + job + " did not end within 2 minutes (a message box waiting?)\n" + output.Result + errors.Result);
                    }

                    // After the timed wait succeeds, the parameterless WaitForExit also waits for
                    // the redirected streams to reach their end, so the output shown on failure is
                    // complete.
                    process.WaitForExit();
                    Assert.True(process.ExitCode == 0, "EvvaFen.exe " + job + " ended with " + process.ExitCode + ":\n" + output.Result + errors.Result);
                }
            }
            finally
            {
                // With false as its second argument, DeleteSubKeyTree does not throw if the key is
                // gone. The saved values, if there were any, are then written into a freshly
                // created key.
                Registry.CurrentUser.DeleteSubKeyTree(Program.strRegkey, false);
                if (saved != null)
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Program.strRegkey))
                    {
                        foreach (var value in saved) key.SetValue(value.Key, value.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the rows of the newest batch in log order, relying on the job just run having the
        /// highest BatchID in dbo.DBLog.
        /// </summary>
        private DataTable BatchLog() => db.Table(
            "SELECT TypeID, [Type], Message, ImportedTrans, OpenTrans, ReconciledTrans, ReconName, PathInfo, ImportName, BatchID FROM dbo.DBLog WHERE BatchID = (SELECT MAX(BatchID) FROM dbo.DBLog) ORDER BY LogID");

        /// <summary>
        /// DBNull.Value means the transaction is still open. Two transactions with equal ReconIDs
        /// were reconciled together.
        /// </summary>
        private object ReconID(long transID) => db.Scalar("SELECT ReconID FROM dbo.Transactions WHERE TransID = @ID", "@ID", transID);

        /// <summary>
        /// Finds an imported bank row by Ref. The ISNULL lets "" select the row without a
        /// reference, and Convert.ToInt64 fails if no row matches.
        /// </summary>
        private long BankTrans(string reference) => Convert.ToInt64(db.Scalar("SELECT TransID FROM dbo.Transactions WHERE AccountID = @A AND ISNULL([Ref], '') = @R", "@A", bankID, "@R", reference));

        private List<SmtpReceiver.Mail> Mails(int count)
        {
            // Polls up to 50 times at 100 ms, about 5 seconds in all, until count mails have
            // arrived. It returns whatever copy it has even if fewer arrived, so callers check the
            // count themselves. Mails(0) returns at once.
            for (int i = 0; i < 50 && smtp.Mails.Count < count; i++) Thread.Sleep(100);
            return smtp.Mails;
        }

        /// <summary>
        /// Reads one column from row 1 to LastRowNum, skipping header row 0, so a header plus two
        /// rows gives two strings. Every cell in that column must exist and hold a string.
        /// </summary>
        private static List<string> Column(ISheet sheet, int column) =>
            Enumerable.Range(1, sheet.LastRowNum).Select(r => sheet.GetRow(r).GetCell(column).StringCellValue).ToList();

        [Fact]
        public void AllJobImportsTheBackgroundFileReconcilesTheMatchingRowsLogsAndMails()
        {
            Seed("bank-statement.csv");

            // /A imports the inbox file and then reconciles, all in one batch.
            RunJob("/A");

            // imported into the bank account and accepted, the file moved to the archive folder
            DataTable bank = db.Table("SELECT Amount, [Ref], UpdateID FROM dbo.Transactions WHERE AccountID = @A ORDER BY Date1", "@A", bankID);
            // Rows are in date order. The first two are the ledger amounts with the sign reversed,
            // and -89.90 has no ledger counterpart. Their sum, 1250.00 - 310.50 - 89.90 = 849.60,
            // is the balance checked below.
            Assert.Equal(new[] { 1250.00m, -310.50m, -89.90m }, bank.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Amount"])));
            // The first row's UpdateID leads to the import's update record, which is expected to
            // have UpdateType 1 and the seeded interface.
            DataRow update = db.Table("SELECT UpdateType, ImportInterfaceID FROM dbo.UpdateTrans WHERE UpdateID = @U", "@U", bank.Rows[0]["UpdateID"]).Rows[0];
            Assert.Equal(1, Convert.ToInt32(update["UpdateType"]));
            Assert.Equal(importInterfaceID, Convert.ToInt32(update["ImportInterfaceID"]));
            Assert.Equal(849.60m, Convert.ToDecimal(db.Scalar("SELECT Balance FROM dbo.Accounts WHERE AccountID = @A", "@A", bankID)));
            Assert.Empty(Directory.GetFiles(Inbox));
            string archived = Assert.Single(Directory.GetFiles(Archive));
            // The archived name starts with the original name and an underscore, and the file
            // keeps the original text unchanged.
            Assert.StartsWith("bank-statement_", Path.GetFileName(archived));
            Assert.Equal(File.ReadAllText(Path.Combine(Samples, "bank-statement.csv")), File.ReadAllText(archived));

            // the rule paired each imported row with its ledger counterpart and left the rest open
            Assert.NotEqual(DBNull.Value, ReconID(ledgerPayment));
            // Each matched pair shares one ReconID, and the two pairs differ. So the rule
            // reconciled one to one rather than putting all four rows together.
            Assert.Equal(ReconID(ledgerPayment), ReconID(BankTrans("1001")));
            Assert.NotEqual(DBNull.Value, ReconID(ledgerSupplier));
            Assert.Equal(ReconID(ledgerSupplier), ReconID(BankTrans("5520")));
            Assert.NotEqual(ReconID(ledgerPayment), ReconID(ledgerSupplier));
            // The bank row without a Ref and the ledger row with Ref 9999 both stay open.
            Assert.Equal(DBNull.Value, ReconID(BankTrans("")));
            Assert.Equal(DBNull.Value, ReconID(ledgerOther));
            // The ReconTrans record ties the reconciliation to the seeded rule.
            Assert.Equal(ruleID, Convert.ToInt32(db.Scalar("SELECT ReconRuleID FROM dbo.ReconTrans WHERE ReconID = @R", "@R", ReconID(ledgerPayment))));

            // the job's log: the file's import and the rule's run
            DataTable log = BatchLog();
            // The import entry is TypeID 1 and the reconciliation entry is TypeID 2, in that
            // order.
            Assert.Equal(new[] { 1, 2 }, log.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["TypeID"])));
            Assert.Equal(3, Convert.ToInt32(log.Rows[0]["ImportedTrans"]));
            Assert.Equal("Batch bank", log.Rows[0]["ImportName"]);
            Assert.StartsWith("Updated Batch bank, " + Path.Combine(Inbox, "bank-statement.csv") + ", imported 3", log.Rows[0]["Message"].ToString());
            // Counted when the rule ran: 3 bank and 3 ledger rows were open, and 4 of them were
            // reconciled as two pairs.
            Assert.Equal(6, Convert.ToInt32(log.Rows[1]["OpenTrans"]));
            Assert.Equal(4, Convert.ToInt32(log.Rows[1]["ReconciledTrans"]));
            Assert.Equal(ruleID + " - Batch rule", log.Rows[1]["ReconName"]);
            // No row of this batch has a negative TypeID, which is how the failed import shows up
            // in the error test.
            Assert.All(log.Rows.Cast<DataRow>(), r => Assert.True(Convert.ToInt32(r["TypeID"]) >= 0));

            // the audit entries of the import and of the background reconciliation
            DataTable audit = db.Table("SELECT EntryType, JsonData FROM dbo.AuditLog ORDER BY EventID");
            Assert.Equal(new[] { "BP_Import_Elravik", "RunDataReconciliation" }, audit.Rows.Cast<DataRow>().Select(r => r["EntryType"].ToString()));
            // The audit JSON is checked by substring only: the import names account 1930 and the
            // reconciliation reports 4.
            Assert.Contains("\"Account\":\"1930\"", audit.Rows[0]["JsonData"].ToString());
            Assert.Contains("\"NumberOfReconciled\":4", audit.Rows[1]["JsonData"].ToString());

            // the completion mail with the log workbook, and no error mail
            SmtpReceiver.Mail mail = Assert.Single(Mails(1));
            // Recipients keep the angle brackets from the RCPT command.
            Assert.Equal(new[] { "<ops@test.example>" }, mail.Recipients);
            Assert.Equal("EvvaFen Background Job Report ID: " + log.Rows[0]["BatchID"], mail.Subject);
            ISheet sheet = mail.Workbook().GetSheetAt(0);
            // Column 3 of the log workbook holds the entry type, one row per log row. Column 4
            // holds the imported count on the import row, and column 7 the reconciled count on the
            // reconciliation row.
            Assert.Equal(new[] { "Updated(BJ)", "AutoReconciled(BJ)" }, Column(sheet, 3));
            Assert.Equal(3, sheet.GetRow(1).GetCell(4).NumericCellValue);
            Assert.Equal(4, sheet.GetRow(2).GetCell(7).NumericCellValue);
        }

        [Fact]
        public void ImportJobOnlyImportsAndReconcileJobThenReconciles()
        {
            Seed("bank-statement.csv");

            // /U only imports and archives: the ledger row stays open and the batch holds only the
            // import entry.
            RunJob("/U");

            Assert.Equal(3, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM dbo.Transactions WHERE AccountID = @A", "@A", bankID)));
            Assert.Empty(Directory.GetFiles(Inbox));
            Assert.Single(Directory.GetFiles(Archive));
            Assert.Equal(DBNull.Value, ReconID(ledgerPayment));
            Assert.Equal(new[] { 1 }, BatchLog().Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["TypeID"])));

            // /R reconciles what is already imported, in a batch of its own with a single entry.
            RunJob("/R");

            Assert.NotEqual(DBNull.Value, ReconID(ledgerPayment));
            Assert.Equal(ReconID(ledgerPayment), ReconID(BankTrans("1001")));
            Assert.Equal(ReconID(ledgerSupplier), ReconID(BankTrans("5520")));
            DataRow reconciled = Assert.Single(BatchLog().Rows.Cast<DataRow>());
            Assert.Equal(2, Convert.ToInt32(reconciled["TypeID"]));
            Assert.Equal(4, Convert.ToInt32(reconciled["ReconciledTrans"]));
            // The audit log spans both runs, one import entry followed by one reconciliation
            // entry.
            Assert.Equal(new[] { "BP_Import_Elravik", "RunDataReconciliation" }, db.Table("SELECT EntryType FROM dbo.AuditLog ORDER BY EventID").Rows.Cast<DataRow>().Select(r => r["EntryType"].ToString()));

            // each job mails its own log
            List<SmtpReceiver.Mail> mails = Mails(2);
            // The mail from /U is expected first and the mail from /R second.
            Assert.Equal(new[] { "Updated(BJ)" }, Column(mails[0].Workbook().GetSheetAt(0), 3));
            Assert.Equal(new[] { "AutoReconciled(BJ)" }, Column(mails[1].Workbook().GetSheetAt(0), 3));
        }

        [Fact]
        public void WithTheBackgroundJobDisabledTheJobLogsThatAndImportsNothing()
        {
            Seed("bank-statement.csv");
            // Switched off after Seed, so the interface and the file are already in place. The
            // finally block switches it back on even when RunJob fails.
            db.Scalar("UPDATE dbo.GeneralSettings SET PBEnable = 0");
            try
            {
                RunJob("/A");
            }
            finally
            {
                db.Scalar("UPDATE dbo.GeneralSettings SET PBEnable = 1");
            }

            DataRow logged = Assert.Single(BatchLog().Rows.Cast<DataRow>());
            // TypeID 4 is the single entry the disabled job writes. Since Mails(0) returns at
            // once, the empty check does not wait for a late mail.
            Assert.Equal(4, Convert.ToInt32(logged["TypeID"]));
            Assert.Equal("Background job is not enabled.", logged["Message"]);
            Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM dbo.Transactions WHERE AccountID = @A", "@A", bankID)));
            Assert.Equal(DBNull.Value, ReconID(ledgerPayment));
            Assert.Single(Directory.GetFiles(Inbox));
            Assert.Empty(Directory.GetFiles(Archive));
            Assert.Empty(Mails(0));
        }

        [Fact]
        public void ErrorMailCarriesOnlyTheErrorRows()
        {
            // A sample whose dates do not fit the script's format.
            Seed("bank-statement-wrong-date.csv");

            RunJob("/A");

            // the file that does not fit its script is left where it was, and nothing of it lands
            Assert.Single(Directory.GetFiles(Inbox));
            Assert.Empty(Directory.GetFiles(Archive));
            Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM dbo.Transactions WHERE AccountID = @A", "@A", bankID)));
            DataTable log = BatchLog();
            // The failed import is logged with TypeID -1, and the reconciliation step (TypeID 2)
            // still runs after it.
            Assert.Equal(new[] { -1, 2 }, log.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["TypeID"])));
            Assert.Contains("FormatDate", log.Rows[0]["Message"].ToString());

            List<SmtpReceiver.Mail> mails = Mails(2);
            Assert.Equal(2, mails.Count);
            // The first mail is the completion mail and lists both rows, error row included. The
            // second is the error mail.
            Assert.Equal(new[] { "Error Update(BJ)", "AutoReconciled(BJ)" }, Column(mails[0].Workbook().GetSheetAt(0), 3));
            // The error subject is written "ReportID:" without the space used in the completion
            // subject.
            Assert.Equal("Error EvvaFen Background Job ReportID: " + log.Rows[0]["BatchID"], mails[1].Subject);
            ISheet errors = mails[1].Workbook().GetSheetAt(0);
            Assert.Equal(new[] { "Error Update(BJ)" }, Column(errors, 3));
            // (the workbook's XML keeps the message's line breaks as \n)
            Assert.Equal(log.Rows[0]["Message"].ToString().Replace("\r\n", "\n"), errors.GetRow(1).GetCell(10).StringCellValue);
        }
    }
}
