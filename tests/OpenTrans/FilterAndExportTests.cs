/*
 * Builds a recon group with three transactions and drives the tab's Filter button, its inversion
 * and clearing, and its export, checking the rows the grid shows and the rows of the written
 * workbook. Filter sets up a DialogWatcher before pressing the button, because the filter editor
 * is modal and only the watcher's timer, ticking inside its modal loop, can fill and accept it.
 * The export test points the shared static AppSetting.strApplicationFolder at a fresh temporary
 * folder and puts the old value back in a finally block, so other tests keep the folder they
 * expect.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvvaFen;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests.OpenTrans
{
    /// <summary>
    /// The filter button (the filter editor), the inverted filter and clearing it, and the export
    /// of the grid as it is shown.
    /// </summary>
    public class FilterAndExportTests
    {
        /// <summary>
        /// Each call signs in and creates a new entity under a unique name, so a test sees only its
        /// own rows: amounts 100 and 250 are positive and -40 is the only negative one.
        /// </summary>
        private static void Seed(out int entity, out int group)
        {
            TestSession.SignIn();
            entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            group = TestSession.NewReconGroup(entity, "Bank 1930");
            int bank = TestSession.NewAccount(group, "1930", 2);
            int update = TestSession.NewUpdate();
            TestSession.NewTransaction(bank, update, DateTime.Today, 100m, "Invoice");
            TestSession.NewTransaction(bank, update, DateTime.Today, -40m, "Payment");
            TestSession.NewTransaction(bank, update, DateTime.Today, 250m, "Deposit");
        }

        /// <summary>Types a filter into the filter editor the Filter button opens.</summary>
        private static void Filter(OpenTransTab tab, string criteria)
        {
            // The watcher has to exist before the click, since PerformButtonClick returns only
            // after the modal editor closes; disposing it then stops its timer.
            using (new DialogWatcher<Form>(dialog =>
            {
                // The watcher hands over every visible Form it has not seen yet, so anything other
                // than the filter editor is skipped here and never offered again.
                if (dialog.Text != "Filter Editor")
                {
                    return;
                }

                // Single throws when the editor holds no text box or more than one.
                dialog.Controls.OfType<TextBox>().Single().Text = criteria;
                ((Button)dialog.AcceptButton).PerformClick();
            }))
            {
                ((ToolStripSplitButton)tab.Item("tsbtnFilter")).PerformButtonClick();
            }

            // Lets the grid apply the new filter before the caller reads the shown rows.
            Application.DoEvents();
        }

        [Fact]
        public void TheFilterItsInversionAndClearingChooseTheRowsShown()
        {
            Seed(out int entity, out int group);
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                // Only the rows with 100 and 250 pass, so Invoice and Deposit remain.
                Filter(tab, "[Amount] > 0");
                Assert.Equal(new[] { "Invoice", "Deposit" }, tab.ShownTexts());

                ((ToolStripMenuItem)tab.Item("invertFilterToolStripMenuItem")).PerformClick();
                // One inversion leaves only the -40 row; a second brings back the two positive
                // rows.
                Application.DoEvents();
                Assert.Equal(new[] { "Payment" }, tab.ShownTexts());

                ((ToolStripMenuItem)tab.Item("invertFilterToolStripMenuItem")).PerformClick();
                Application.DoEvents();
                Assert.Equal(new[] { "Invoice", "Deposit" }, tab.ShownTexts());

                ((ToolStripMenuItem)tab.Item("invertFilterToolStripMenuItem")).PerformClick();
                // The filter is inverted a third time before clearing, and the clear still shows
                // all three rows.
                Application.DoEvents();
                tab.Click("clearFilterToolStripMenuItem");
                Assert.Equal(new[] { "Payment", "Invoice", "Deposit" }, tab.ShownTexts());
            }
        }

        [Fact]
        public void TheExportWritesAWorkbookWithTheShownRows()
        {
            Seed(out int entity, out int group);
            // A unique folder for each run, so the single-file search below can only find this
            // test's export.
            string folder = Path.Combine(Path.GetTempPath(), TestSession.Unique("export").Replace(' ', '_')) + Path.DirectorySeparatorChar;
            string applicationFolder = AppSetting.strApplicationFolder;
            // The export writes under this static folder; the original value is kept so the
            // finally block can restore it even when an assertion fails.
            AppSetting.strApplicationFolder = folder;
            try
            {
                using (OpenTransTab tab = OpenTransTab.Open(entity, group))
                using (MessageBoxWatcher boxes = new MessageBoxWatcher())
                {
                    // The same filter as above, so the workbook should hold just the Invoice and
                    // Deposit rows.
                    Filter(tab, "[Amount] > 0");

                    // The default export is the grid's .xlsx into the application's Temp folder,
                    // which the program then opens (here there is nothing to open it with).
                    using (new DialogWatcher<FExport>(dialog => ((Button)dialog.Controls.Find("btnExport", true).Single()).PerformClick()))
                    {
                        // The click opens FExport, and the watcher presses its btnExport.
                        tab.Click("tsbtnExport");
                    }

                    // Searches all subfolders because the export lands in a Temp folder below the
                    // application folder; Single fails on zero or several matches.
                    string file = Directory.GetFiles(folder, "*Export_0.xlsx", SearchOption.AllDirectories).Single();
                    using (FileStream stream = File.OpenRead(file))
                    {
                        ISheet sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                        IRow header = sheet.GetRow(0);
                        // Columns are found by their header text, not their position. LastCellNum
                        // is one past the last cell index, so the range covers every header cell,
                        // and ?. skips empty ones.
                        int textColumn = Enumerable.Range(0, header.LastCellNum).Single(i => header.GetCell(i)?.StringCellValue == "Text");
                        int amountColumn = Enumerable.Range(0, header.LastCellNum).Single(i => header.GetCell(i)?.StringCellValue == "Amount");

                        // LastRowNum is the zero-based index of the last row: 2 means the header
                        // plus two data rows.
                        Assert.Equal(2, sheet.LastRowNum);
                        Assert.Equal(new[] { "Invoice", "Deposit" }, new[] { 1, 2 }.Select(r => sheet.GetRow(r).GetCell(textColumn).StringCellValue));
                        // NumericCellValue is a double, so the amounts are compared as 100.0 and
                        // 250.0.
                        Assert.Equal(new[] { 100.0, 250.0 }, new[] { 1, 2 }.Select(r => sheet.GetRow(r).GetCell(amountColumn).NumericCellValue));
                    }

                    // The grid is as it was before the export.
                    Assert.Equal(new[] { "Invoice", "Deposit" }, tab.ShownTexts());
                }
            }
            finally
            {
                // Restored here so a failed export cannot leave the temporary folder in place for
                // later tests.
                AppSetting.strApplicationFolder = applicationFolder;
            }
        }
    }
}
