/*
 * Saves grid layouts of a recon group's tab and checks that they are listed on the layout button,
 * restore their columns, are offered to other groups when global, and can be duplicated, renamed
 * and deleted. SaveLayout and the rename step fill an FSaveGridLayout dialog through a
 * DialogWatcher set up before the click that opens it. LayoutItem looks a layout up by its text in
 * the tssbLayout drop-down, and RightClick opens that layout's own menu. Results are checked both
 * in the grid and in the TransactionGridLayouts tables.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using EvvaFen.GUI;
using Xunit;

namespace Tests.OpenTrans
{
    /// <summary>
    /// Grid layouts from the tab's layout button: a saved layout is listed and brings its columns
    /// back after the standard layout was chosen; it can be duplicated, renamed and deleted from its
    /// menu.
    /// </summary>
    public class LayoutTests
    {
        private static void Seed(out int entity, out int group)
        {
            TestSession.SignIn();
            entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            group = TestSession.NewReconGroup(entity, "Bank 1930");
            int bank = TestSession.NewAccount(group, "1930", 2);
            int update = TestSession.NewUpdate();
            TestSession.NewTransaction(bank, update, DateTime.Today, 100m, "Invoice");
            // Payment is dated a day earlier than Invoice, so a sort on Date1 puts the two rows in
            // an order the tests can tell apart.
            TestSession.NewTransaction(bank, update, DateTime.Today.AddDays(-1), -40m, "Payment");
        }

        /// <summary>Saves the grid's layout under a new name through the save dialog.</summary>
        private static void SaveLayout(OpenTransTab tab, string name, bool global = false)
        {
            // Like Filter, the watcher must exist before the click that opens the modal dialog.
            using (new DialogWatcher<FSaveGridLayout>(dialog =>
            {
                // Only a global save ticks cbGlobal; otherwise the dialog's own default stays.
                if (global)
                {
                    ((CheckBox)dialog.Controls.Find("cbGlobal", true).Single()).Checked = true;
                }

                dialog.Controls.Find("cbbName", true).Single().Text = name;
                ((Button)dialog.Controls.Find("btnSave", true).Single()).PerformClick();
            }))
            {
                tab.Click("saveToolStripMenuItem");
            }
        }

        /// <summary>
        /// Returns null when no item has the name, so absence can be asserted; two items with the
        /// same name make it throw.
        /// </summary>
        private static ToolStripMenuItem LayoutItem(OpenTransTab tab, string name) =>
            ((ToolStripSplitButton)tab.Item("tssbLayout")).DropDownItems.OfType<ToolStripMenuItem>().SingleOrDefault(i => i.Text == name);

        /// <summary>A right click on a layout item opens its menu (duplicate, rename, delete).</summary>
        private static void RightClick(ToolStripItem item)
        {
            // PerformClick raises only a click, so the right button press is delivered by calling
            // the non-public OnMouseDown directly, at point (2, 2) of the item.
            typeof(ToolStripItem).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(item, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 2, 2, 0) });
        }

        [Fact]
        public void ASavedLayoutIsListedAndRestored()
        {
            Seed(out int entity, out int group);
            string name = TestSession.Unique("Layout");

            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                GridColumn text = tab.View.Columns.ColumnByFieldName("Text");
                GridColumn notes = tab.View.Columns.ColumnByFieldName("Notes");
                GridColumn date = tab.View.Columns.ColumnByFieldName("Date1");
                // Width 321, hidden Notes and a descending Date1 sort make the saved layout differ
                // from the standard one. With the Amount sort removed, Date1 alone orders the
                // rows: today's Invoice before yesterday's Payment.
                text.Width = 321;
                notes.Visible = false;
                date.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                tab.View.Columns.ColumnByFieldName("Amount").SortOrder = DevExpress.Data.ColumnSortOrder.None;
                Assert.Equal(new[] { "Invoice", "Payment" }, tab.ShownTexts());

                SaveLayout(tab, name);

                Assert.NotNull(LayoutItem(tab, name));
                // The button's text names the layout in use.
                Assert.Equal(name, tab.Item("tssbLayout").Text);

                // The standard layout gives width 253, a visible Notes column and Payment before
                // Invoice, all different from the saved values.
                tab.Click("standardToolStripMenuItem");
                Assert.Equal(253, text.Width);
                Assert.True(notes.Visible);
                Assert.Equal(new[] { "Payment", "Invoice" }, tab.ShownTexts());

                // Choosing the saved item brings back each changed value and makes it the current
                // layout again.
                LayoutItem(tab, name).PerformClick();
                Application.DoEvents();

                Assert.Equal(321, text.Width);
                Assert.False(notes.Visible);
                Assert.Equal(new[] { "Invoice", "Payment" }, tab.ShownTexts());
                Assert.Equal(name, tab.Item("tssbLayout").Text);
            }

            // The layout belongs to the group: a new tab lists it.
            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                Assert.NotNull(LayoutItem(tab, name));
                // Amount2 is empty on these rows: sorting on it sorts them as zero.
                tab.View.ClearSorting();
                tab.View.Columns.ColumnByFieldName("Amount2").SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                Assert.Equal(2, tab.ShownTexts().Count());
            }
        }

        [Fact]
        public void AGlobalLayoutIsOfferedToOtherGroupsAndCopiedIntoThem()
        {
            Seed(out int entity, out int group);
            // A second entity and group, so the global layout is looked for where it was not
            // saved.
            Seed(out int otherEntity, out int otherGroup);
            string name = TestSession.Unique("Global");

            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                tab.View.Columns.ColumnByFieldName("Text").Width = 345;
                SaveLayout(tab, name, global: true);
                Assert.NotNull(LayoutItem(tab, name));
            }

            using (OpenTransTab tab = OpenTransTab.Open(otherEntity, otherGroup))
            using (MessageBoxWatcher boxes = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                // A global layout is not in the other group's own list until it has been copied
                // there.
                Assert.Null(LayoutItem(tab, name));
                ToolStripMenuItem global = (ToolStripMenuItem)tab.Item("globalToolStripMenuItem");
                ToolStripItem offered = global.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == name);

                offered.PerformClick();
                Application.DoEvents();

                Assert.Single(boxes.Texts);
                Assert.Equal(345, tab.View.Columns.ColumnByFieldName("Text").Width);
                Assert.NotNull(LayoutItem(tab, name));
                // The copy is a TransactionGridLayouts row of the other group, joined to the
                // standard layout by SGridLayoutID and SName.
                Assert.Equal(1, Convert.ToInt32(TestSession.Scalar(
                    "SELECT COUNT(*) FROM dbo.TransactionGridLayouts l JOIN dbo.TransactionGridLayoutsStandard s ON s.SGridLayoutID = l.SGridLayoutID WHERE l.ReconGroupID = @G AND s.SName = @N",
                    "@G", otherGroup, "@N", name)));
            }
        }

        [Fact]
        public void ALayoutIsDuplicatedRenamedAndDeletedFromItsMenu()
        {
            Seed(out int entity, out int group);
            string name = TestSession.Unique("Layout");
            string renamed = TestSession.Unique("Renamed");

            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            using (MessageBoxWatcher boxes = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                SaveLayout(tab, name);

                RightClick(LayoutItem(tab, name));
                tab.MenuItem("duplicateToolStripMenuItem").PerformClick();
                // Duplicating adds a second stored layout named "Copy of " plus the original name.
                Assert.NotNull(LayoutItem(tab, "Copy of " + name));
                Assert.Equal(2, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.TransactionGridLayouts WHERE ReconGroupID = @G", "@G", group)));
                RightClick(LayoutItem(tab, "Copy of " + name));
                // Deleting the copy leaves one row for the group, so the single-value Name query
                // after the rename reads the renamed layout.
                tab.MenuItem("deleteToolStripMenuItem").PerformClick();

                // The rename reuses FSaveGridLayout, this time through its tbNewName box.
                using (new DialogWatcher<FSaveGridLayout>(dialog =>
                {
                    dialog.Controls.Find("tbNewName", true).Single().Text = renamed;
                    ((Button)dialog.Controls.Find("btnSave", true).Single()).PerformClick();
                }))
                {
                    RightClick(LayoutItem(tab, name));
                    tab.MenuItem("renameToolStripMenuItem").PerformClick();
                }

                Assert.Null(LayoutItem(tab, name));
                Assert.NotNull(LayoutItem(tab, renamed));
                Assert.Equal(renamed, TestSession.Scalar("SELECT Name FROM dbo.TransactionGridLayouts WHERE ReconGroupID = @G", "@G", group));

                RightClick(LayoutItem(tab, renamed));
                tab.MenuItem("deleteToolStripMenuItem").PerformClick();

                Assert.Null(LayoutItem(tab, renamed));
                // After the delete, no layout is stored for the group.
                Assert.Equal(0, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.TransactionGridLayouts WHERE ReconGroupID = @G", "@G", group)));
            }
        }
    }
}
