using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.OpenTrans
{
    /// <summary>
    /// What a user does on the cells of the tab: flags set from the cell menu and the rows
    /// filtered by a flag, and a cell edited in place, each written to the database.
    /// </summary>
    public class CellTests
    {
        private static void Seed(out int entity, out int group, out long invoice, out long payment)
        {
            TestSession.SignIn();
            entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            group = TestSession.NewReconGroup(entity, "Bank 1930");
            int bank = TestSession.NewAccount(group, "1930", 2);
            int update = TestSession.NewUpdate();
            invoice = TestSession.NewTransaction(bank, update, DateTime.Today, 100m, "Invoice");
            payment = TestSession.NewTransaction(bank, update, DateTime.Today, -40m, "Payment");
            TestSession.NewTransaction(bank, update, DateTime.Today, 250m, "Deposit");
        }

        [Fact]
        public void AFlagSetFromTheCellMenuIsStoredAndTheRowsAreFilteredByIt()
        {
            Seed(out int entity, out int group, out long invoice, out long payment);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                tab.ClickCell("Invoice", "Text", MouseButtons.Right);
                tab.MenuItem("greenFlagMenuItem").PerformClick();
                Application.DoEvents();

                Assert.Equal(1, Convert.ToInt32(TestSession.Scalar("SELECT Flag FROM dbo.Transactions WHERE TransID = @ID", "@ID", invoice)));
                Assert.Equal(DBNull.Value, TestSession.Scalar("SELECT Flag FROM dbo.Transactions WHERE TransID = @ID", "@ID", payment));
                Assert.Equal(EvvaFen.AppSetting.resourceManager.GetString("FMain_Flag_Green"), tab.View.GetRowCellDisplayText(tab.RowOf("Invoice"), tab.View.Columns.ColumnByFieldName("Flag")));

                // Filtering on the flag cell shows the rows with that flag; a second time removes it.
                tab.ClickCell("Invoice", "Flag", MouseButtons.Right);
                tab.MenuItem("filterToolStripMenuItem").PerformClick();
                Application.DoEvents();
                Assert.Equal(new[] { "Invoice" }, tab.ShownTexts());

                tab.ClickCell("Invoice", "Flag", MouseButtons.Right);
                tab.MenuItem("filterToolStripMenuItem").PerformClick();
                Application.DoEvents();
                Assert.Equal(3, tab.ShownTexts().Count);

                // Removing the flag stores no flag (NULL) again.
                tab.ClickCell("Invoice", "Text", MouseButtons.Right);
                tab.MenuItem("filledFlagMenuItem").PerformClick();
                Application.DoEvents();
                Assert.Equal(DBNull.Value, TestSession.Scalar("SELECT Flag FROM dbo.Transactions WHERE TransID = @ID", "@ID", invoice));
            }
        }

        [Fact]
        public void ACellEditedInPlaceIsWrittenToTheDatabase()
        {
            Seed(out int entity, out int group, out long invoice, out long payment);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                tab.Edit("Payment", "Notes", "Paid by card");

                Assert.Equal("Paid by card", TestSession.Scalar("SELECT Notes FROM dbo.Transactions WHERE TransID = @ID", "@ID", payment));
                Assert.Equal(DBNull.Value, TestSession.Scalar("SELECT Notes FROM dbo.Transactions WHERE TransID = @ID", "@ID", invoice));
                Assert.Equal("Paid by card", tab.View.GetRowCellValue(tab.RowOf("Payment"), "Notes"));
            }

            // A new tab reads the stored note.
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                Assert.Equal("Paid by card", tab.View.GetRowCellValue(tab.RowOf("Payment"), "Notes"));

                // Filtering on a cell whose text holds an apostrophe shows that row.
                tab.Edit("Invoice", "Notes", "Sent to O'Brien");
                tab.ClickCell("Invoice", "Notes", MouseButtons.Right);
                tab.MenuItem("filterToolStripMenuItem").PerformClick();
                Application.DoEvents();
                Assert.Equal(new[] { "Invoice" }, tab.ShownTexts());
            }
        }
    }
}
