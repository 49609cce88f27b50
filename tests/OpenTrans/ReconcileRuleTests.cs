/*
 * Tests the rules for reconciling by hand on the open transactions tab. The data is a seeded group
 * with a bank invoice of 250, a ledger payment of -249.70 (together 0.30 off zero) and a ledger
 * part payment of -249. Each test calls Seed first, which signs in, builds a fresh entity and
 * group, and fills the shared invoice and payment IDs that the assertions read back through
 * ReconID. Watchers answer the settings dialog and the message boxes, and each watcher is created
 * before the click that opens its window.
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
    /// The rules reconciling by hand rests on: checked transactions must net to zero within the
    /// group's deviation limit (set in the reconciliation settings), and a deviation within the
    /// limit is booked after the user says yes to it.
    /// </summary>
    public class ReconcileRuleTests
    {
        /// <summary>
        /// Each Seed call overwrites these, so they hold the IDs from the latest seed, which is the
        /// one made by the running test.
        /// </summary>
        private static long invoice, payment;

        /// <summary>
        /// Invoice plus Payment nets to 0.30 and Invoice plus Part payment nets to 1.00, one inside
        /// and one outside a 0.5 limit.
        /// </summary>
        private static void Seed(out int entity, out int group, out int bank, out int ledger)
        {
            TestSession.SignIn();
            entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            group = TestSession.NewReconGroup(entity, "Bank 1930");
            bank = TestSession.NewAccount(group, "1930", 2);
            ledger = TestSession.NewAccount(group, "L1930", 1);
            int update = TestSession.NewUpdate();
            invoice = TestSession.NewTransaction(bank, update, DateTime.Today.AddDays(-3), 250m, "Invoice");
            payment = TestSession.NewTransaction(ledger, update, DateTime.Today.AddDays(-2), -249.70m, "Payment");
            TestSession.NewTransaction(ledger, update, DateTime.Today, -249m, "Part payment");
        }

        /// <summary>Sets the group's deviation limit through Options, Settings.</summary>
        private static void SetDeviationLimit(OpenTransTab tab, decimal limit)
        {
            // The watcher fills in the dialog and clicks OK once the dialog opens. The menu click
            // inside the using block is what opens it, so the watcher has to exist first.
            using (new DialogWatcher<FReconcileSettings>(dialog =>
            {
                ((NumericUpDown)dialog.Controls.Find("numericDeviationLimit", true).Single()).Value = limit;
                ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
            }))
            {
                tab.Click("settingsToolStripMenuItem");
            }
        }

        /// <summary>
        /// Returns DBNull for a transaction that belongs to no reconciliation.
        /// </summary>
        private static object ReconID(long transID) => TestSession.Scalar("SELECT ReconID FROM dbo.Transactions WHERE TransID = @ID", "@ID", transID);

        [Fact]
        public void AnUnbalancedSelectionIsRefused()
        {
            // Seed sets no deviation limit, so the 0.30 left by Invoice and Payment keeps the
            // button disabled.
            Seed(out int entity, out int group, out _, out _);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                tab.Check("Invoice");
                Assert.False(tab.Item("tsbtnReconcile").Enabled);

                tab.Check("Payment");
                Assert.False(tab.Item("tsbtnReconcile").Enabled);

            }
        }

        [Fact]
        public void ADeviationWithinTheLimitIsBookedOnceTheUserAgrees()
        {
            Seed(out int entity, out int group, out int bank, out int ledger);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            using (MessageBoxWatcher boxes = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                // The limit is set through the dialog, and the next line confirms that the dialog
                // stored it on the group row.
                SetDeviationLimit(tab, 0.5m);
                Assert.Equal(0.5m, Convert.ToDecimal(TestSession.Scalar("SELECT DeviationLimit FROM dbo.ReconGroups WHERE ReconGroupID = @G", "@G", group)));

                tab.Check("Invoice");
                tab.Check("Part payment");
                // 250 - 249 leaves 1.00, above the 0.5 limit.
                Assert.False(tab.Item("tsbtnReconcile").Enabled);
                // Checking the row a second time unticks it, so only Invoice is checked when
                // Payment is added.
                tab.Check("Part payment");
                tab.Check("Payment");
                // 250 - 249.70 leaves 0.30, within 0.5.
                Assert.True(tab.Item("tsbtnReconcile").Enabled);

                tab.Click("tsbtnReconcile");
                tab.WaitIdle();

                // Exactly one message box, the deviation question, was shown and answered Yes.
                Assert.Single(boxes.Texts);
                object reconID = ReconID(invoice);
                Assert.NotEqual(DBNull.Value, reconID);
                Assert.Equal(reconID, ReconID(payment));
                // The deviation is booked twice on the template row's account: the half that
                // balances the reconciliation, and its counterpart left open.
                DataTable deviation = TestSession.Table(
                    "SELECT t.Amount, t.ReconID, t.AccountID FROM dbo.Transactions t JOIN dbo.Accounts a ON a.AccountID = t.AccountID WHERE a.ReconGroupID = @G AND t.DevID IS NOT NULL ORDER BY t.Amount",
                    "@G", group);
                // Sorted by amount, the first row is the -0.30 that brings 250 - 249.70 to zero,
                // and the second is its +0.30 counterpart.
                Assert.Equal(new[] { -0.30m, 0.30m }, deviation.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Amount"])));
                Assert.Equal(reconID, deviation.Rows[0]["ReconID"]);
                Assert.Equal(DBNull.Value, deviation.Rows[1]["ReconID"]);
                Assert.Equal(ledger, Convert.ToInt32(deviation.Rows[0]["AccountID"]));

                // The tab shows what is left open: the deviation's open half and the part payment.
                Assert.Equal(new[] { "Payment", "Part payment" }, tab.ShownTexts());
                // The open +0.30 half is the tab's first row, shown with the text Payment.
                Assert.Equal(0.30m, Convert.ToDecimal(tab.View.GetRowCellValue(0, "Amount")));
            }
        }

        [Fact]
        public void NoToTheDeviationQuestionReconcilesNothing()
        {
            Seed(out int entity, out int group, out _, out _);
            // A limit of 1 written straight to the group row puts the 0.30 deviation within it, so
            // the question is asked.
            TestSession.Scalar("UPDATE dbo.ReconGroups SET DeviationLimit = 1 WHERE ReconGroupID = @G", "@G", group);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            using (MessageBoxWatcher boxes = new MessageBoxWatcher(text => DialogResult.No))
            {
                tab.Check("Invoice");
                tab.Check("Payment");
                tab.Click("tsbtnReconcile");
                tab.WaitIdle();

                Assert.Single(boxes.Texts);
                Assert.Equal(DBNull.Value, ReconID(invoice));
                Assert.Equal(DBNull.Value, ReconID(payment));
                // All three seeded transactions stay on the tab, and no deviation row is added.
                Assert.Equal(3, tab.View.DataRowCount);
            }
        }
    }
}
