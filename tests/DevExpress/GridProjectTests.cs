/*
 * Drives the program's recon-group tree control and users grid in real WinForms windows against
 * the test database. Private fields are read by reflection, and key presses are simulated. Each
 * test signs in through TestSession and first creates uniquely named rows, so it can pick out its
 * own data among whatever the database already holds. Window code runs inside OnUiThread, which
 * collects the texts of any message boxes shown so they can be counted afterwards. The export test
 * points AppSetting.strApplicationFolder at a throwaway temp folder and restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using EvvaFen;
using EvvaFen.GUI.ManageUsers;
using EvvaFen.GUI.ReconGroupSelector;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests.DevExpressGrid
{
    /// <summary>
    /// The grid and tree replacements (stubs/DevExpress) under the program's own controls, on the EvvaFen database
    /// behind the SQL Server stand-in: the recon-group tree of FManageUsers/FTestRule and the users grid.
    /// </summary>
    public class GridProjectTests
    {
        /// <summary>
        /// Reads a private instance field by name. For an unknown name GetField returns null and
        /// the GetValue call then throws NullReferenceException, so a renamed field shows up as
        /// that exception rather than as an assertion failure.
        /// </summary>
        private static object Field(object owner, string name) =>
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>A key the user presses in a control (WinForms routes it to OnKeyDown).</summary>
        private static void Press(Control control, Keys key) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });

        /// <summary>Runs window code, answering (and keeping the texts of) the message boxes it shows.</summary>
        private static List<string> OnUiThread(Action action)
        {
            // Stays null only if the watcher's constructor throws.
            List<string> texts = null;
            using (MessageBoxWatcher boxes = new MessageBoxWatcher())
            {
                // The finally copies the texts even when the action fails an assertion. The
                // exception still propagates, so the return below is reached only on success.
                try { action(); }
                finally { texts = boxes.Texts; }
            }
            return texts;
        }

        [Fact]
        public void ReconGroupTreeList_ShowsTheEntitiesAndReconGroups_AndCheckingAnEntityChecksItsGroupsInTheTable()
        {
            // One new entity with two recon groups, so the tree must show exactly two child nodes
            // under that root.
            TestSession.SignIn();
            string entityName = TestSession.Unique("Tree entity");
            int entityID = TestSession.NewEntity(entityName);
            int bankID = TestSession.NewReconGroup(entityID, "Bank");
            int ledgerID = TestSession.NewReconGroup(entityID, "Ledger");

            List<string> messages = OnUiThread(() =>
            {
                using (Form form = new Form { Width = 400, Height = 600 })
                {
                    ReconGroupTreeList control = new ReconGroupTreeList(2) { Dock = DockStyle.Fill };
                    form.Controls.Add(control);
                    // The form is shown before the refresh, and DoEvents pumps pending messages,
                    // so the tree is laid out and bound before its nodes are read.
                    form.Show();
                    control.RefreshTreeView(false, false, false, false, false);
                    Application.DoEvents();

                    TreeList tree = control.GetReconGroupTree();
                    DataTable table = control.GetReconGroupTreeDataTable();
                    // Maps a node to its DataRow through the DataRowView the tree returns for the
                    // node's Id.
                    DataRow Row(TreeListNode n) => ((DataRowView)tree.GetRow(n.Id)).Row;

                    // Every entity of the table is a root node, its recon groups its children.
                    Assert.Equal(table.Rows.Cast<DataRow>().Where(r => r["ReconGroupID"] == DBNull.Value).Select(r => Convert.ToInt32(r["EntityID"])).OrderBy(x => x),
                        tree.Nodes.Select(n => Convert.ToInt32(Row(n)["EntityID"])).OrderBy(x => x));
                    TreeListNode entity = tree.Nodes.Single(n => Convert.ToInt32(Row(n)["EntityID"]) == entityID);
                    Assert.Equal(entityName, Row(entity)["Title"]);
                    // The sorted child IDs are compared with bankID then ledgerID, so this holds
                    // while the second recon group gets the larger ID.
                    Assert.Equal(new[] { bankID, ledgerID }, entity.Nodes.Select(n => Convert.ToInt32(Row(n)["ReconGroupID"])).OrderBy(x => x));
                    // KeyField joins the entity ID and the recon-group ID with a colon. For
                    // example, entity 7 with group 12 gives "7:12".
                    Assert.All(entity.Nodes, n => Assert.Equal(entityID + ":" + Row(n)["ReconGroupID"], Row(n)["KeyField"]));
                    Assert.All(entity.Nodes, n => Assert.True(n.Visible));
                    Assert.False(control.IsTreeListChecked());

                    // The user focuses the entity and presses Space on its check box.
                    tree.FocusedNode = entity;
                    // The key goes to the tree's first child control rather than to the tree
                    // itself. Space toggles the focused node's check box, and the asserts that
                    // follow show the state reaching both group rows and the selections.
                    Press(tree.Controls[0], Keys.Space);

                    Assert.Equal(CheckState.Checked, entity.CheckState);
                    DataRow[] groupRows = table.Select("EntityID = " + entityID + " AND ReconGroupID IS NOT NULL");
                    Assert.Equal(2, groupRows.Length);
                    Assert.All(groupRows, r => Assert.True((bool)r["IsChecked"]));
                    Assert.True((bool)Row(entity)["IsChecked"]);
                    Assert.Equal(new[] { bankID, ledgerID }, control.GetReconGroupSelections().Where(s => s.EntityID == entityID).Select(s => s.ReconGroupID).OrderBy(x => x));

                    // Unchecking one group leaves the entity checked; unchecking the other unchecks it.
                    tree.FocusedNode = entity.Nodes[0];
                    // With one of the two groups still checked the entity stays checked. Once both
                    // are off, every row of the entity, its own row included, has IsChecked false.
                    Press(tree.Controls[0], Keys.Space);
                    Assert.True(entity.Checked);
                    tree.FocusedNode = entity.Nodes[1];
                    Press(tree.Controls[0], Keys.Space);
                    Assert.False(entity.Checked);
                    Assert.All(table.Select("EntityID = " + entityID), r => Assert.False((bool)r["IsChecked"]));

                    // Read-only: BeforeCheckNode refuses the change.
                    control.ReadOnly(true);
                    tree.FocusedNode = entity;
                    // The same Space that checked the entity before now leaves it unchecked.
                    Press(tree.Controls[0], Keys.Space);
                    Assert.False(entity.Checked);
                }
            });
            // Any message box shown by the window code fails the test here, after the form has
            // been disposed.
            Assert.Empty(messages);
        }

        [Fact]
        public void UsersGrid_ExportWritesAnXlsxWhoseRowsAreTheUsersShown()
        {
            TestSession.SignIn();
            string active = TestSession.Unique("grid active");
            string inactive = TestSession.Unique("grid inactive");
            // Two users that differ only in Activated, so a filter on Activated can be seen in
            // whether the inactive one is listed.
            foreach (var (name, activated) in new[] { (active, true), (inactive, false) })
            {
                TestSession.Scalar("INSERT INTO dbo.Users (UserProfileID, UserName, Password, FirstName, LastName, EmailAdress, Activated, WinAut, IsLogged, Rights, LanguageID) " +
                    "VALUES (2, @Name, @Password, 'Grid', 'Test', 'grid@test', @Activated, 0, 0, NULL, 1)", "@Password", "WF7zVVEvwQAjNoexk2Rqzr==", "@Name", name, "@Activated", activated);
            }
            string folder = Path.Combine(Path.GetTempPath(), "evvafen-usersgrid-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Temp"));
            string applicationFolder = AppSetting.strApplicationFolder;
            // Global state read by the export. The original value is restored in finally even if
            // the test fails.
            AppSetting.strApplicationFolder = folder + Path.DirectorySeparatorChar;
            try
            {
                List<string> messages = OnUiThread(() =>
                {
                    using (FManageUsers form = new FManageUsers())
                    {
                        form.Show();
                        Application.DoEvents();
                        // The grid and its view are private fields of the form and the user
                        // control; renaming either breaks this test through Field.
                        UsersGrid usersGrid = (UsersGrid)Field(form, "_usersGrid");
                        GridView view = (GridView)Field(usersGrid, "view");
                        // DataRowCount counts the rows the view shows after filtering, so shown
                        // lists the visible user names in display order.
                        List<string> shown = Enumerable.Range(0, view.DataRowCount).Select(h => (string)view.GetRowCellValue(h, "UserName")).ToList();
                        Assert.True(shown.Contains(active) && shown.Contains("sysadmin"), "users shown: " + shown.Count + " of " + ((System.Collections.IList)((global::DevExpress.XtraGrid.GridControl)Field(usersGrid, "grid")).DataSource)?.Count
                            + ", filter '" + view.ActiveFilterString + "', all entities " + AppSetting.userCredentials.PermissionToAllEntities);
                        // The inactive user is checked for absence only when the view filters on
                        // Activated.
                        if (view.ActiveFilterString == "Activated = True")
                        {
                            Assert.DoesNotContain(inactive, shown);
                        }

                        // The toolbar's export (it then asks the system to open the file; Mono refuses that with a
                        // message box, which is closed here).
                        ToolStripButton export = (ToolStripButton)Field(usersGrid, "toolStripButtonExportToExcel");
                        // PerformClick raises Click synchronously, so the file exists once it
                        // returns.
                        export.PerformClick();

                        // Single fails if no file or more than one file matches, which is why the
                        // folder is new on each run.
                        string file = Directory.GetFiles(folder, "*Export_*.xlsx", SearchOption.AllDirectories).Single();
                        using (FileStream stream = File.OpenRead(file))
                        {
                            var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                            // Row 0 holds the captions. LastCellNum is one past the last cell
                            // index, so Range(0, LastCellNum) covers every caption cell.
                            var captions = Enumerable.Range(0, sheet.GetRow(0).LastCellNum).Select(i => sheet.GetRow(0).GetCell(i).StringCellValue).ToList();
                            Assert.Equal(view.VisibleColumns.Select(c => c.Caption), captions);
                            int nameColumn = view.VisibleColumns.IndexOf(view.Columns["UserName"]);
                            // LastRowNum is the zero-based index of the last row. With three users
                            // shown, Range(1, 3) reads sheet rows 1 to 3 and compares them in
                            // order with the grid.
                            Assert.Equal(shown, Enumerable.Range(1, sheet.LastRowNum).Select(r => sheet.GetRow(r).GetCell(nameColumn).StringCellValue));
                            int activatedColumn = view.VisibleColumns.IndexOf(view.Columns["Activated"]);
                            // IndexOf gives -1 when Activated is not a visible column, and the
                            // check is then skipped.
                            if (activatedColumn >= 0)
                            {
                                // Activated is an image combo: the export holds its descriptions, as shown.
                                Assert.Equal(view.GetRowCellDisplayText(0, view.Columns["Activated"]), sheet.GetRow(1).GetCell(activatedColumn).StringCellValue);
                            }
                        }
                    }
                });
                // At most the one box of the failed "open the exported file".
                Assert.True(messages.Count <= 1, string.Join(" / ", messages));
            }
            finally
            {
                // Restored before the delete. Delete with true also removes the exported file and
                // the Temp subfolder.
                AppSetting.strApplicationFolder = applicationFolder;
                Directory.Delete(folder, true);
            }
        }
    }
}
