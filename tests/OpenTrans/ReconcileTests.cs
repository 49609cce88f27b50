/*
 * Runs one manual reconciliation through the open transactions tab and back again. An invoice of
 * 100 and a payment of -100 on the group's two accounts net to zero and are reconciled, while an
 * unrelated 40 stays open. After each step the test queries the database for ReconIDs and
 * ReconTrans rows. The reconciled view checkbox switches the tab between open and reconciled
 * transactions. Every message box is answered Yes, so an empty list of seen texts shows that none
 * appeared.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.OpenTrans
{
    /// <summary>
    /// Reconciling by hand from the tab: checked transactions that net to zero get one ReconID in
    /// the database (the reconciled view is empty before), and undoing the reconciliation from the reconciled view clears it.
    /// </summary>
    public class ReconcileTests
    {
        [Fact]
        public void ReconcilingTwoCheckedTransactionsGivesThemOneReconIDAndUndoClearsIt()
        {
            TestSession.SignIn();
            int entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            int group = TestSession.NewReconGroup(entity, "Bank 1930");
            int bank = TestSession.NewAccount(group, "1930", 2);
            int ledger = TestSession.NewAccount(group, "L1930", 1);
            int update = TestSession.NewUpdate();
            long invoice = TestSession.NewTransaction(bank, update, DateTime.Today, 100m, "Invoice");
            long payment = TestSession.NewTransaction(ledger, update, DateTime.Today, -100m, "Payment");
            long other = TestSession.NewTransaction(bank, update, DateTime.Today, 40m, "Other");

            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            using (MessageBoxWatcher boxes = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                // All three start open. The asserted order is the tab's own listing order, while
                // the later checks on the reconciled view sort the texts instead.
                Assert.Equal(new[] { "Other", "Invoice", "Payment" }, tab.ShownTexts());
                // Nothing reconciled yet: the reconciled view is empty, with no error.
                tab.Control<CheckBox>("chkbShowReconciled").Checked = true;
                tab.WaitIdle();
                Assert.Empty(tab.ShownTexts());
                Assert.Empty(boxes.Texts);
                tab.Control<CheckBox>("chkbShowReconciled").Checked = false;
                tab.WaitIdle();
                // Nothing is checked, so the button stays disabled.
                Assert.False(tab.Item("tsbtnReconcile").Enabled);

                tab.Check("Invoice");
                tab.Check("Payment");
                tab.Click("tsbtnReconcile");
                tab.WaitIdle();

                object reconID = TestSession.Scalar("SELECT ReconID FROM dbo.Transactions WHERE TransID = @ID", "@ID", invoice);
                Assert.NotEqual(DBNull.Value, reconID);
                Assert.Equal(reconID, TestSession.Scalar("SELECT ReconID FROM dbo.Transactions WHERE TransID = @ID", "@ID", payment));
                // Other was never checked and keeps a null ReconID.
                Assert.Equal(DBNull.Value, TestSession.Scalar("SELECT ReconID FROM dbo.Transactions WHERE TransID = @ID", "@ID", other));
                Assert.Equal(new[] { "Other" }, tab.ShownTexts());

                tab.Control<CheckBox>("chkbShowReconciled").Checked = true;
                tab.WaitIdle();
                Assert.Equal(new[] { "Invoice", "Payment" }, tab.ShownTexts().OrderBy(t => t));

                // Only Invoice is checked, yet Payment is cleared as well, because undo removes
                // the whole reconciliation.
                tab.Check("Invoice");
                tab.Click("tsbtnUndoReconcile");
                tab.WaitIdle();

                Assert.Equal(DBNull.Value, TestSession.Scalar("SELECT ReconID FROM dbo.Transactions WHERE TransID = @ID", "@ID", invoice));
                Assert.Equal(DBNull.Value, TestSession.Scalar("SELECT ReconID FROM dbo.Transactions WHERE TransID = @ID", "@ID", payment));
                // Undo also deletes the reconciliation's ReconTrans rows, not only the ReconID on
                // each transaction.
                Assert.Equal(0, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.ReconTrans WHERE ReconID = @ID", "@ID", reconID)));
                // Still in the reconciled view, which is now empty again.
                Assert.Empty(tab.ShownTexts());

                tab.Control<CheckBox>("chkbShowReconciled").Checked = false;
                tab.WaitIdle();
                Assert.Equal(new[] { "Invoice", "Other", "Payment" }, tab.ShownTexts().OrderBy(t => t));

                // The toolbar is laid out again: no shown item lies over another.
                ToolStripItem[] shown = tab.Item("tsbtnSplit").Owner.Items.Cast<ToolStripItem>().Where(i => i.Available && i.Placement == ToolStripItemPlacement.Main).ToArray();
                Assert.DoesNotContain(shown, a => shown.Any(b => a != b && a.Bounds.IntersectsWith(b.Bounds)));
            }
        }
    }
}
