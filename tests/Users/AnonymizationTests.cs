/*
 * Drives FAnonymization as a user would: it searches, answers Yes, and waits for the screen to
 * close itself. NewTransaction inserts rows with a fixed date, period and amount, and with an
 * optional ReconID, so a test can build reconciled and open rows side by side. Row reads back the
 * fields the anonymization may change. Anonymize checks that an empty search shows nothing, then
 * searches, anonymizes and pumps messages until the form is disposed. It returns the watcher so
 * that the tests can check the messages that were shown.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.GUI;
using Xunit;

namespace Tests.Users
{
    /// <summary>
    /// FAnonymization as a user runs it: search for a text, answer yes, anonymize what was found.
    /// </summary>
    public class AnonymizationTests
    {
        /// <summary>
        /// reconID is an object so that DBNull.Value can be passed for an open transaction and a
        /// number for a reconciled one.
        /// </summary>
        private static long NewTransaction(int accountID, int updateID, string text, string reference, string extra1, object reconID)
        {
            return Convert.ToInt64(TestSession.Scalar(
                "INSERT INTO dbo.Transactions (AccountID, UpdateID, Date1, Period, Amount, SAmount, [Text], [Ref], Extra1, ReconID) OUTPUT inserted.TransID " +
                "VALUES (@AccountID, @UpdateID, @Date1, 202401, 100, 100, @Text, @Ref, @Extra1, @ReconID)",
                "@AccountID", accountID, "@UpdateID", updateID, "@Date1", new DateTime(2024, 1, 5), "@Text", text, "@Ref", reference, "@Extra1", extra1, "@ReconID", reconID));
        }

        /// <summary>
        /// Rows[0] throws if the transaction is gone, so a deleted row fails loudly instead of
        /// reading as unchanged.
        /// </summary>
        private static DataRow Row(long transID) => TestSession.Table("SELECT [Text], [Ref], Extra1, Notes FROM dbo.Transactions WHERE TransID = @ID", "@ID", transID).Rows[0];

        /// <summary>Runs the screen: search, then anonymize; returns the messages it showed.</summary>
        private static MessageBoxWatcher Anonymize(string searchText, bool includeOpenTransactions)
        {
            // Yes answers both the question before the anonymization and any other Yes/No box.
            MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes);
            // The progress dialog closes when the search ends; one still open after 20 s means the
            // search never ended, and is closed so the test fails instead of hanging.
            Stopwatch progress = Stopwatch.StartNew();
            // The watcher calls this only from the second tick on which a visible modal form is
            // seen, since seen.Add returns false once the form is already in the set.
            dialogs.OnForm = dialog =>
            {
                if (dialog is FUpdateDialog && progress.Elapsed > TimeSpan.FromSeconds(20))
                {
                    dialogs.Texts.Add("search did not end");
                    dialog.Close();
                }
            };
            // The using disposes only the timer; the watcher's Texts list stays readable after it
            // is returned.
            using (dialogs)
            {
                // The form is not disposed here because it closes itself when the work is done,
                // and the wait loop below relies on that.
                FAnonymization form = new FAnonymization();
                form.Show();
                Application.DoEvents();
                // Enter in the empty box searches nothing: the Search button is disabled then.
                ToolStripTextBox box = Screen.Get<ToolStripTextBox>(form, "searchCriteriaTextBox");
                // OnKeyDown is protected, so it is invoked through reflection on the inner TextBox
                // to simulate pressing Enter.
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(box.TextBox, new object[] { new KeyEventArgs(Keys.Return) });
                Application.DoEvents();
                // The empty search must show no message box at all.
                Assert.Empty(dialogs.Texts);
                box.Text = searchText;
                Screen.Get<ToolStripButton>(form, "includeOpenTransactionsButton").Checked = includeOpenTransactions;
                Screen.Press(form, "searchButton");
                Assert.DoesNotContain("search did not end", dialogs.Texts);
                Screen.Press(form, "anonymizeButton");
                Stopwatch watch = Stopwatch.StartNew();
                // The loop pumps messages every 20 ms for up to 30 seconds, so the background work
                // can finish and close the form.
                while (!form.IsDisposed && watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }

                Assert.True(form.IsDisposed, "the screen closes when the anonymization is done");
            }

            return dialogs;
        }

        [Fact]
        public void Anonymizing_replaces_the_fields_holding_the_text_in_the_reconciled_transactions_only()
        {
            TestSession.SignIn();
            // Removing the space gives a single word unique to this run, so no other rows in the
            // database match the search.
            string person = TestSession.Unique("Svensson").Replace(" ", "");
            int accountID = TestSession.NewAccount(TestSession.NewReconGroup(TestSession.NewEntity(TestSession.Unique("Anon")), "Cards"), "1930", 2);
            int updateID = TestSession.NewUpdate();
            // An empty ReconTrans row supplies a ReconID that marks transactions as reconciled.
            long reconID = Convert.ToInt64(TestSession.Scalar("INSERT INTO dbo.ReconTrans (UserID) OUTPUT inserted.ReconID VALUES (1)"));
            // Extra1 holds the text in upper case, so it must be found without regard to case, and
            // replaced like Text.
            long reconciled = NewTransaction(accountID, updateID, "Salary " + person, "R1", "Anna " + person.ToUpper(), reconID);
            // This row is open and the search below excludes open transactions, so it must stay as
            // it is.
            long open = NewTransaction(accountID, updateID, "Open " + person, "R2", "", DBNull.Value);
            // Reconciled but without the text, so nothing in this row may change.
            long unrelated = NewTransaction(accountID, updateID, "Rent", "R3", "", reconID);

            MessageBoxWatcher dialogs = Anonymize(person, false);

            DataRow changed = Row(reconciled);
            Assert.StartsWith("Anonymized ", changed["Text"].ToString());
            // Text and Extra1 get the same replacement value.
            Assert.Equal(changed["Text"], changed["Extra1"]);
            // Ref did not contain the text and is left alone.
            Assert.Equal("R1", changed["Ref"]);
            Assert.Equal("Open " + person, Row(open)["Text"]);
            Assert.Equal("Rent", Row(unrelated)["Text"]);
            Assert.Contains(dialogs.Texts, m => m.StartsWith("1 transactions matching"));
            // The last word of the new text serves as a marker, and exactly one operation entry in
            // the audit log must contain it.
            Assert.Equal(1L, Convert.ToInt64(TestSession.Scalar("SELECT COUNT(*) FROM dbo.AuditLog WHERE EntryType = 'General_Operation_Performed' AND JsonData LIKE @Marker", "@Marker", "%" + changed["Text"].ToString().Split(' ').Last() + "%")));
        }

        [Fact]
        public void Open_transactions_are_anonymized_when_included()
        {
            TestSession.SignIn();
            string person = TestSession.Unique("Berg").Replace(" ", "");
            int accountID = TestSession.NewAccount(TestSession.NewReconGroup(TestSession.NewEntity(TestSession.Unique("Anon")), "Cards"), "1930", 2);
            long open = NewTransaction(accountID, TestSession.NewUpdate(), "Open " + person, "R2", "", DBNull.Value);

            // With open transactions included, the open row is found and anonymized.
            Anonymize(person, true);

            Assert.StartsWith("Anonymized ", Row(open)["Text"].ToString());
        }
    }
}
