/*
 * Drives the tab's toolbar on groups seeded with two bank and two ledger rows. It checks the
 * counter-entry suggestion, the search dialog, and the split into ledger and bank views under a
 * filtered column profile. It also pops the tab out and back in and closes a tab from its header's
 * menu. Modal dialogs are answered by DialogWatcher timers while the click that opened them is
 * still running. Because of this, their results are ready when Click returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using EvvaFen;
using Xunit;

namespace Tests.OpenTrans
{
    /// <summary>
    /// The tab's toolbar: the suggestion of a counter-entry, the search of the group's
    /// transactions, the split view of ledger and bank, and popping the tab out of the main window
    /// and back in (and closing it).
    /// </summary>
    public class ToolbarTests
    {
        /// <summary>
        /// Invoice (bank, 100) has two ledger counter-entries of -100, one dated yesterday and one
        /// thirty days back, so only their dates tell them apart; Deposit (bank, 250) matches
        /// nothing.
        /// </summary>
        private static void Seed(out int entity, out int group)
        {
            TestSession.SignIn();
            entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            group = TestSession.NewReconGroup(entity, "Bank 1930");
            int bank = TestSession.NewAccount(group, "1930", 2);
            int ledger = TestSession.NewAccount(group, "L1930", 1);
            int update = TestSession.NewUpdate();
            TestSession.NewTransaction(bank, update, DateTime.Today, 100m, "Invoice");
            TestSession.NewTransaction(ledger, update, DateTime.Today.AddDays(-1), -100m, "Payment");
            TestSession.NewTransaction(ledger, update, DateTime.Today.AddDays(-30), -100m, "Old payment");
            TestSession.NewTransaction(bank, update, DateTime.Today, 250m, "Deposit");
        }

        /// <summary>
        /// RSelect is the check column that Check toggles and the suggestion sets.
        /// </summary>
        private static bool Checked(OpenTransTab tab, string text) => Convert.ToBoolean(tab.View.GetRowCellValue(tab.RowOf(text), "RSelect"));

        [Fact]
        public void TheSuggestionChecksTheCounterEntryNearestInDate()
        {
            Seed(out int entity, out int group);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                // Click asserts that the item is enabled, so a row must be checked before the
                // suggestion can be used.
                Assert.False(tab.Item("tsbtnSuggestion").Enabled);
                tab.Check("Invoice");

                tab.Click("tsbtnSuggestion");

                // Payment, one day from Invoice, wins over Old payment, thirty days away; Deposit,
                // on Invoice's own bank side, stays unchecked.
                Assert.True(Checked(tab, "Payment"));
                Assert.False(Checked(tab, "Old payment"));
                Assert.False(Checked(tab, "Deposit"));
                // A checked bank row and a checked ledger row enable reconciling.
                Assert.True(tab.Item("tsbtnReconcile").Enabled);
            }
        }

        [Fact]
        public void TheSearchFindsTheGroupsTransactionsByTheirText()
        {
            Seed(out int entity, out int group);
            // The unique text goes on three rows: one open and one reconciled in this group, and
            // one in another group that the search must not return.
            string text = TestSession.Unique("Acme");
            int otherGroup = TestSession.NewReconGroup(entity, "Other");
            int otherAccount = TestSession.NewAccount(otherGroup, "1940", 2);
            // Seed does not hand out its IDs, so its bank account is found by group and account
            // number.
            int bank = Convert.ToInt32(TestSession.Scalar("SELECT AccountID FROM dbo.Accounts WHERE ReconGroupID = @G AND Account = '1930'", "@G", group));
            int update = TestSession.NewUpdate();
            TestSession.NewTransaction(bank, update, DateTime.Today, 12m, "Paid " + text);
            long reconciled = TestSession.NewTransaction(bank, update, DateTime.Today, 13m, text + " refund");
            // The transaction counts as reconciled once its ReconID points at a new ReconTrans
            // row.
            object reconID = TestSession.Scalar("INSERT INTO dbo.ReconTrans (UserID, ReconRuleID) OUTPUT inserted.ReconID VALUES (1, -1)");
            TestSession.Scalar("UPDATE dbo.Transactions SET ReconID = @R WHERE TransID = @ID", "@R", reconID, "@ID", reconciled);
            TestSession.NewTransaction(otherAccount, update, DateTime.Today, 14m, "Other " + text);

            List<string> found = new List<string>();
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            using (new DialogWatcher<FSearchTrans>(dialog =>
            {
                dialog.Controls.Find("textBoxSearch", true).Single().Text = text;
                ((Button)dialog.Controls.Find("buttonSearch", true).Single()).PerformClick();
                DataGridView result = (DataGridView)dialog.Controls.Find("dataGridViewResult", true).Single();
                found.AddRange(result.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(((DataRowView)r.DataBoundItem)["Text"])));
                ((Button)dialog.Controls.Find("buttonClose", true).Single()).PerformClick();
            }))
            {
                // The search dialog opens modally; within its modal loop the watcher types the
                // text, runs the search, copies each result's Text into found and closes it.
                tab.Click("tsbSearch");
            }

            // Sorting by length fixes an order the dialog does not promise: "Paid " adds five
            // characters, " refund" seven.
            Assert.Equal(new[] { "Paid " + text, text + " refund" }, found.OrderBy(t => t.Length));
        }

        [Fact]
        public void TheSplitViewShowsTheLedgerAndTheBankApart()
        {
            Seed(out int entity, out int group);
            // The group's own copy of the column settings, whose Text filter is daily.
            int profile = Convert.ToInt32(TestSession.Scalar("SELECT MAX(ColumnsSettingsID) + 1 FROM dbo.ColumnsSettings"));
            // Copies profile 1 row by row; the CASE has no ELSE, so only the Text column gets the
            // built filter and every other column a NULL FilterSettings.
            TestSession.Scalar(
                "INSERT INTO dbo.ColumnsSettings (ColumnsSettingsID, ColumnsSettingsName, ColumnName, GridColumnName, ShowColumn, IsEditable, IsFiltered, FilterSettings, [Order]) " +
                "SELECT @P, @Name, ColumnName, GridColumnName, ShowColumn, IsEditable, IsFiltered, CASE WHEN ColumnName = 'Text' THEN @Daily END, [Order] FROM dbo.ColumnsSettings WHERE ColumnsSettingsID = 1",
                "@P", profile, "@Name", TestSession.Unique("Daily"), "@Daily", FColumnFilter.BuildFilterSettings(true, false, false, 1, false, 1, false));
            // The group now loads its columns from the new profile when the tab opens.
            TestSession.Scalar("UPDATE dbo.ReconGroups SET ColumnsSettingsID = @P WHERE ReconGroupID = @G", "@P", profile, "@G", group);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                GridSplitContainer split = tab.Control<GridSplitContainer>("gridSplitContainer1");
                tab.Click("tsbtnSplit");

                Assert.True(split.IsSplitViewVisible);
                Assert.True(tab.Item("tsbtnLinkViews").Available);
                GridView bank = (GridView)split.SplitChildView;
                // The main view keeps the ledger rows and the split's child view the bank rows,
                // each in the order shown.
                Assert.Equal(new[] { "Payment", "Old payment" }, tab.ShownTexts());
                Assert.Equal(new[] { "Invoice", "Deposit" }, tab.ShownTexts(bank));

                // A check in either view counts for the reconciliation.
                tab.Check("Payment");
                // Row 0 of the bank view is Invoice by the order just asserted; its check is set
                // directly rather than through an editor.
                bank.SetRowCellValue(0, "RSelect", true);
                Application.DoEvents();
                // A ledger check in one view and a bank check in the other together enable
                // reconciling.
                Assert.True(tab.Item("tsbtnReconcile").Enabled);

                // A daily filter from the bank view pins the date of the bank row clicked.
                tab.ClickCell("Deposit", "Text", MouseButtons.Right, bank);
                // The cell menu is a component of the form, so it is reached through MenuItem; its
                // filter item works on the right-clicked Deposit cell.
                tab.MenuItem("filterToolStripMenuItem").PerformClick();
                Application.DoEvents();
                Assert.Equal(new[] { "Deposit" }, tab.ShownTexts(bank));
                // The same right-click and filter steps run again; nothing is asserted until the
                // split closes.
                tab.ClickCell("Deposit", "Text", MouseButtons.Right, bank);
                tab.MenuItem("filterToolStripMenuItem").PerformClick();
                Application.DoEvents();

                tab.Click("tsbtnSplit");
                // With the split closed, the one view shows all four seeded rows again.
                Assert.False(split.IsSplitViewVisible);
                Assert.Equal(4, tab.View.DataRowCount);
            }
        }

        [Fact]
        public void TheTabPopsOutIntoItsOwnWindowAndBackIn()
        {
            Seed(out int entity, out int group);
            // A second group with one bank account and no transactions, opened later as a second
            // tab.
            int other = TestSession.NewReconGroup(entity, "Bank 1920");
            TestSession.NewAccount(other, "1920", 2);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                TabControl tabs = tab.Main.Controls.Find("tabControlTrans", true).OfType<TabControl>().Single();
                // The tab's form sits inside the selected tab page.
                Assert.Same(tabs.SelectedTab, tab.Tab.Parent);

                tab.Click("tsbtnPopOut");
                // Popping out makes the form a visible top-level window and takes its page away,
                // leaving no pages; the grid keeps its four rows.
                Assert.True(tab.Tab.TopLevel);
                Assert.True(tab.Tab.Visible);
                Assert.Empty(tabs.TabPages);
                Assert.Equal(4, tab.View.DataRowCount);

                tab.Click("tsbtnPopOut");
                // Popping back in puts the form in a page again, selected and titled with the
                // group's name.
                Assert.False(tab.Tab.TopLevel);
                Assert.Same(tabs.SelectedTab, tab.Tab.Parent);
                Assert.Equal("Bank 1930", tabs.SelectedTab.Text);

                // Closing the tab from the menu of its header (a right-click there) closes that tab, not the one in front.
                tab.Main.OpenReconGroup(entity, other);
                // The second group loads behind the update dialog, which must close before the
                // menu is used.
                tab.WaitIdle();
                List<Exception> thrown = new List<Exception>();
                // Exceptions in UI event handlers go to Application.ThreadException rather than
                // failing the test, so they are collected and asserted empty.
                System.Threading.ThreadExceptionEventHandler onException = (s, e) => thrown.Add(e.Exception);
                Application.ThreadException += onException;
                try
                {
                    // Focus stays in the first group's grid while the header of page 0 is
                    // right-clicked.
                    tab.Tab.Controls.Find("dataGrid", true).Single().Focus();
                    ContextMenuStrip tabMenu = (ContextMenuStrip)typeof(FMain).GetField("contextMenuTab", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tab.Main);
                    System.Drawing.Rectangle header = tabs.GetTabRect(0);
                    // OnMouseUp is called on the tab control directly, at a point five pixels
                    // inside the first header, as the release of a right-click there.
                    typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(tabs, new object[] { new MouseEventArgs(MouseButtons.Right, 1, header.X + 5, header.Y + 5, 0) });
                    Assert.True(tabMenu.Visible);
                    tabMenu.Items["closeTabToolStripMenuItem"].PerformClick();
                    Application.DoEvents();
                }
                finally
                {
                    // Unhooked in finally so the handler does not outlive this test.
                    Application.ThreadException -= onException;
                }

                Assert.Empty(thrown);
                // Only the 1920 page is left, and the first group's form is disposed or hidden.
                Assert.Equal("Bank 1920", tabs.TabPages.Cast<TabPage>().Single().Text);
                Assert.True(tab.Tab.IsDisposed || !tab.Tab.Visible);
            }
        }
    }
}
