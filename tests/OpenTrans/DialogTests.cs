/*
 * Two xUnit tests drive the open-transactions tab through the dialogs that write transactions,
 * then read the results back from the database through TestSession queries. Each test seeds its
 * own entity, recon group, accounts and transactions under a fresh update, opens the tab, checks
 * rows and clicks the item that opens a dialog. A DialogWatcher callback answers the dialog, and
 * it is created around that click so it is in place when the dialog appears. MessageBoxWatcher
 * collects any message boxes so the tests can require none. WaitIdle runs before the assertions,
 * so they see the finished work.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EvvaFen;
using Xunit;

namespace Tests.OpenTrans
{
    /// <summary>
    /// The dialogs the tab opens that write transactions: the manual registration of a deviation
    /// and the export of the checked transactions to the group's export account.
    /// </summary>
    public class DialogTests
    {
        [Fact]
        public void AManualRegistrationAddsItsTransactionToTheGroup()
        {
            TestSession.SignIn();
            int entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            int group = TestSession.NewReconGroup(entity, "Bank 1930");
            int bank = TestSession.NewAccount(group, "1930", 2);
            int update = TestSession.NewUpdate();
            // Only Invoice is checked later; Deposit stays unchecked, so the offered deviation
            // comes from the invoice's 100 alone and is booked as -100.
            TestSession.NewTransaction(bank, update, DateTime.Today, 100m, "Invoice");
            TestSession.NewTransaction(bank, update, DateTime.Today, 250m, "Deposit");

            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            using (MessageBoxWatcher boxes = new MessageBoxWatcher())
            {
                tab.Check("Invoice");

                // The registration offers the checked rows' deviation as its first row; OK books it.
                using (new DialogWatcher<FManualRegistration>(dialog => ((Button)dialog.Controls.Find("button1", true).Single()).PerformClick()))
                {
                    // This click opens FManualRegistration while the watcher is active; per the
                    // test's comment, button1 is OK and books the offered first row.
                    tab.Click("manualRegistrationToolStripMenuItem");
                }

                tab.WaitIdle();
                Assert.Empty(boxes.Texts);
                // The booked row is found as the bank account's transaction under an update other
                // than the seeded one; PathInfo shows which update the registration filed it
                // under.
                DataTable added = TestSession.Table(
                    "SELECT t.Amount, t.[Ref], t.Date1, u.PathInfo FROM dbo.Transactions t JOIN dbo.UpdateTrans u ON u.UpdateID = t.UpdateID WHERE t.AccountID = @A AND t.UpdateID <> @U",
                    "@A", bank, "@U", update);
                Assert.Equal(1, added.Rows.Count);
                Assert.Equal(-100m, Convert.ToDecimal(added.Rows[0]["Amount"]));
                Assert.Equal("Manually registered deviation", added.Rows[0]["Ref"]);
                Assert.Equal(DateTime.Today, Convert.ToDateTime(added.Rows[0]["Date1"]));
                Assert.Equal("Manual Registration", added.Rows[0]["PathInfo"]);
                // The test expects the account's stored Balance to be exactly the -100 booking;
                // the failed save further on must leave it there.
                Assert.Equal(-100m, Convert.ToDecimal(TestSession.Scalar("SELECT Balance FROM dbo.Accounts WHERE AccountID = @A", "@A", bank)));

                // The tab shows it beside the row that is still checked, ready to be reconciled.
                Assert.Equal(3, tab.View.DataRowCount);
                // RSelect is the checkbox column that tab.Check sets; the invoice must still be
                // checked after the registration so it can be reconciled with the new row.
                Assert.True(Convert.ToBoolean(tab.View.GetRowCellValue(tab.RowOf("Invoice"), "RSelect")));
                // The new row is looked up in the tab's table by its Ref, so its position in the
                // view does not matter.
                Assert.Equal(-100m, Convert.ToDecimal(tab.Table.Rows.Cast<DataRow>().Single(r => r["Ref"] as string == "Manually registered deviation")["Amount"]));

                // A second row whose period is not a number cannot be saved: neither row is
                // booked, and the dialog stays open with them.
                bool stayedOpen = false;
                // The second dialog fills index 1, the row after the offered deviation at index 0.
                using (new DialogWatcher<FManualRegistration>(dialog =>
                {
                    DataTable rows = (DataTable)((DataGridView)dialog.Controls.Find("dataGridView2", true).Single()).DataSource;
                    rows.Rows[1]["AccountNo"] = "1930";
                    rows.Rows[1]["Date1"] = DateTime.Today;
                    rows.Rows[1]["Amount"] = 5m;
                    // "March" is the non-numeric period that makes the save fail for the whole
                    // dialog.
                    rows.Rows[1]["Period"] = "March";
                    ((Button)dialog.Controls.Find("button1", true).Single()).PerformClick();
                    // Read right after OK, Visible tells whether the dialog closed; button2 then
                    // closes it, so the click on the menu item can return.
                    stayedOpen = dialog.Visible;
                    ((Button)dialog.Controls.Find("button2", true).Single()).PerformClick();
                }))
                {
                    tab.Click("manualRegistrationToolStripMenuItem");
                }

                tab.WaitIdle();
                Assert.True(stayedOpen);
                // There is still only one added transaction, so neither the 5 on row 1 nor a
                // second copy of the deviation was stored.
                Assert.Equal(1, TestSession.Table("SELECT TransID FROM dbo.Transactions WHERE AccountID = @A AND UpdateID <> @U", "@A", bank, "@U", update).Rows.Count);
                Assert.Equal(-100m, Convert.ToDecimal(TestSession.Scalar("SELECT Balance FROM dbo.Accounts WHERE AccountID = @A", "@A", bank)));
            }
        }

        [Fact]
        public void TheCheckedTransactionsAreExportedToTheGroupsExportAccount()
        {
            TestSession.SignIn();
            int entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            int group = TestSession.NewReconGroup(entity, "Bank 1930");
            int bank = TestSession.NewAccount(group, "1930", 2);
            // The receiving account lives in its own group and becomes the tab group's
            // ExportToAccountID on the next line.
            int target = TestSession.NewAccount(TestSession.NewReconGroup(entity, "Receiving"), "2890", 1);
            TestSession.Scalar("UPDATE dbo.ReconGroups SET ExportToAccountID = @A WHERE ReconGroupID = @G", "@A", target, "@G", group);
            int update = TestSession.NewUpdate();
            TestSession.NewTransaction(bank, update, DateTime.Today, 100m, "Invoice");
            TestSession.NewTransaction(bank, update, DateTime.Today, 250m, "Deposit");
            TestSession.NewTransaction(bank, update, DateTime.Today, -40m, "Fee");

            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            using (MessageBoxWatcher boxes = new MessageBoxWatcher())
            {
                // The export button must be available once the group has an export account.
                Assert.True(tab.Item("tsbtnExportToAccount").Available);
                tab.Check("Invoice");
                tab.Check("Fee");

                // Only the checked rows, with their sign reversed.
                using (new DialogWatcher<FExportTransToAccount>(dialog =>
                {
                    ((RadioButton)dialog.Controls.Find("radioButton2", true).Single()).Checked = true;
                    ((CheckBox)dialog.Controls.Find("checkBox1", true).Single()).Checked = true;
                    ((Button)dialog.Controls.Find("button1", true).Single()).PerformClick();
                }))
                {
                    // The dialog is answered with radioButton2 and checkBox1 ticked; the
                    // assertions below show that this exports only the checked rows, with reversed
                    // signs.
                    tab.Click("tsbtnExportToAccount");
                }

                tab.WaitIdle();
                Assert.Empty(boxes.Texts);
                // Ordering by Amount puts -100 (Invoice) before 40 (Fee), matching the two
                // expected arrays.
                DataTable exported = TestSession.Table("SELECT [Text], Amount, ReconID FROM dbo.Transactions WHERE AccountID = @A ORDER BY Amount", "@A", target);
                Assert.Equal(new[] { "Invoice", "Fee" }, exported.Rows.Cast<DataRow>().Select(r => (string)r["Text"]));
                Assert.Equal(new[] { -100m, 40m }, exported.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Amount"])));
                // The expected balance is -100 + 40 = -60, the reversed amounts of Invoice (100)
                // and Fee (-40).
                Assert.Equal(-60m, Convert.ToDecimal(TestSession.Scalar("SELECT Balance FROM dbo.Accounts WHERE AccountID = @A", "@A", target)));
                // The group's own transactions stay open.
                Assert.Equal(3, tab.View.DataRowCount);

                // A note too long to store stays in the grid; exporting it with the reset ticked
                // fails on that row and leaves the receiving account as it was.
                tab.Edit("Deposit", "Notes", new string('n', 4001));
                // This dialog is answered with only checkBox2 ticked. Per the test's comment, that
                // is the reset, and the export must fail on the over-long note.
                using (new DialogWatcher<FExportTransToAccount>(dialog =>
                {
                    ((CheckBox)dialog.Controls.Find("checkBox2", true).Single()).Checked = true;
                    ((Button)dialog.Controls.Find("button1", true).Single()).PerformClick();
                }))
                {
                    tab.Click("tsbtnExportToAccount");
                }

                tab.WaitIdle();
                // The receiving account still has two rows and a -60 balance, so the failed export
                // wrote nothing to it.
                Assert.Equal(2, TestSession.Table("SELECT TransID FROM dbo.Transactions WHERE AccountID = @A", "@A", target).Rows.Count);
                Assert.Equal(-60m, Convert.ToDecimal(TestSession.Scalar("SELECT Balance FROM dbo.Accounts WHERE AccountID = @A", "@A", target)));
            }
        }
    }
}
