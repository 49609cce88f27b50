/*
 * Drives the column-settings editor the way a user would, then checks what the reconcile grid
 * reads back. EditColumnSettings opens FReconGroups on one recon group and presses its Column
 * settings button. A MessageBoxWatcher catches the FColumnsSettings form that opens, and the
 * test's edit callback works on it. Type fills one editor cell and commits it by moving the
 * current cell away. Each test then reads the saved profile through CReconcileGrid and opens the
 * group's OpenTrans tab to see captions, hidden columns and a Ref filter take effect. The second
 * test edits a profile saved by an earlier EditColumnSettings call, so those two calls must run in
 * that order.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EvvaFen;
using Xunit;

namespace Tests.Users
{
    /// <summary>
    /// Column-settings profiles made and edited through FReconGroups and FColumnsSettings (with
    /// FColumnFilter for a column's filter), read back as FOpenTrans reads them (CReconcileGrid).
    /// </summary>
    public class ColumnSettingsTests
    {
        /// <summary>Opens FReconGroups on the recon group, presses Column settings and lets edit work in FColumnsSettings.</summary>
        private static MessageBoxWatcher EditColumnSettings(int reconGroupID, Action<FColumnsSettings> edit)
        {
            // The callback returns Yes for any message text; forms the watcher reports arrive in
            // OnForm below.
            MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes);
            // The flag lets edit run once, even if the watcher reports FColumnsSettings more than
            // once. After the screen closes it also proves the form was reached at all.
            bool edited = false;
            dialogs.OnForm = form =>
            {
                if (form is FColumnsSettings columnsSettings && !edited)
                {
                    edited = true;
                    edit(columnsSettings);
                }
            };
            using (FReconGroups reconGroups = new FReconGroups())
            {
                reconGroups.Show();
                DataGridView grid = Screen.Get<DataGridView>(reconGroups, "dataGridView1");
                // Opened the first time, the grid hides the IDs and shows the captions.
                Assert.False(grid.Columns["ReconGroupID"].Visible);
                Assert.Equal(AppSetting.resourceManager.GetString("FReconGroups_DGV1_EntityName"), grid.Columns["EntityName"].HeaderText);
                // Finds the one grid row bound to the requested ReconGroupID; Single throws if the
                // group is missing or listed twice. Making a cell of that row current selects the
                // group before the button is pressed.
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToInt32(((DataRowView)r.DataBoundItem)["ReconGroupID"]) == reconGroupID);
                grid.CurrentCell = row.Cells["EntityName"];
                // The edit callback is expected to run from this press, when the watcher reports
                // the FColumnsSettings form; the callback's own presses save and close that form.
                Screen.Press(reconGroups, "buttonColumnsSettings");

                // The Close button lies on the form, and closes it.
                Button close = Screen.Get<Button>(reconGroups, "buttonClose");
                // Maps the button's rectangle to screen coordinates and back into the form's
                // client coordinates, so the check fails if the button is laid out outside the
                // visible client area.
                Assert.True(reconGroups.ClientRectangle.Contains(reconGroups.RectangleToClient(close.RectangleToScreen(close.ClientRectangle))));
                Screen.Press(reconGroups, "buttonClose");
                Assert.False(reconGroups.Visible);
            }

            // Disposed before returning: callers only read the texts it recorded, which they
            // expect to be empty.
            dialogs.Dispose();
            Assert.True(edited, "FColumnsSettings opened");
            return dialogs;
        }

        /// <summary>
        /// The editor's backing DataTable, fetched by field name; the second test uses its row
        /// order as the grid's row order.
        /// </summary>
        private static DataTable Columns(FColumnsSettings form) => Screen.Get<DataTable>(form, "dtColumnsSettings");

        /// <summary>Types a value into a cell of the editor grid (the row of the named column) and leaves the cell, as a user does.</summary>
        private static void Type(FColumnsSettings form, string columnName, string cellName, object value)
        {
            DataGridView grid = Screen.Get<DataGridView>(form, "dataGridView1");
            // Rows are matched on the ColumnName cell, so columnName is the stored field name,
            // such as Extra1, not its caption.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells["ColumnName"].Value, columnName));
            grid.CurrentCell = row.Cells[cellName];
            // Entering edit mode creates the editing control that the branches below test for.
            grid.BeginEdit(true);
            // Text cells expose a TextBox and take the value as a string. Any other value, such as
            // true or false for ShowColumn or IsFiltered, must take the else branch, because the
            // cast to string would throw on it.
            if (grid.EditingControl is TextBox box)
            {
                box.Text = (string)value;
            }
            else
            {
                ((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = value;
                // Non-text cells take the value through IDataGridViewEditingCell and must be
                // flagged dirty, or the grid has no change to commit when the cell is left.
                grid.NotifyCurrentCellDirty(true);
            }

            // Moving to the row's ColumnName cell ends the edit and commits the value, as leaving
            // the cell does for a user; DoEvents then lets the queued messages run.
            grid.CurrentCell = row.Cells["ColumnName"];
            Application.DoEvents();
        }

        [Fact]
        public void A_new_profile_saved_and_closed_becomes_the_groups_columns()
        {
            TestSession.SignIn();
            // Entity, recon group and account are made under names from TestSession.Unique, so
            // this test works on a group of its own.
            int entityID = TestSession.NewEntity(TestSession.Unique("Columns"));
            int reconGroupID = TestSession.NewReconGroup(entityID, "Cards");
            TestSession.NewAccount(reconGroupID, "1930", 2);
            string profile = TestSession.Unique("Profile");

            MessageBoxWatcher dialogs = EditColumnSettings(reconGroupID, form =>
            {
                // In order: toolStripButton1, then the profile name in toolStripTextBox1, then
                // four cell edits, then button1. The read-back below expects all of it stored.
                Screen.Press(form, "toolStripButton1");
                Screen.Get<ToolStripTextBox>(form, "toolStripTextBox1").Text = profile;
                Type(form, "Text", "GridColumnName", "Description");
                Type(form, "Extra1", "GridColumnName", "Customer");
                Type(form, "Extra1", "ShowColumn", true);
                // Period is unticked here and is expected to be hidden in the tab later.
                Type(form, "Period", "ShowColumn", false);
                Screen.Press(form, "button1");
            });

            // Read back through the same call the reconcile grid uses; every row should carry the
            // new profile's name.
            CColumnSettings[] columns = CReconcileGrid.GetColumnSettings(reconGroupID);
            Assert.All(columns, c => Assert.Equal(profile, c.Name));
            Assert.Equal("Description", columns.Single(c => c.ColumnName == "Text").GridColumnName);
            Assert.True(columns.Single(c => c.ColumnName == "Extra1").ShowColumn);
            Assert.False(columns.Single(c => c.ColumnName == "Period").ShowColumn);
            Assert.Equal("Customer", columns.Single(c => c.ColumnName == "Extra1").GridColumnName);
            // Amount was not edited, so its caption is still its field name.
            Assert.Equal("Amount", columns.Single(c => c.ColumnName == "Amount").GridColumnName);
            // Orders must run 1, 2, 3 up to the column count, with no gaps and in that sequence;
            // for example, five columns must read 1 to 5.
            Assert.Equal(Enumerable.Range(1, columns.Length), columns.Select(c => c.Order));
            // A group made afterwards in another entity still shows the default Text caption, so
            // the profile stays with the group it was saved for.
            Assert.Equal("Text", CReconcileGrid.GetColumnSettings(TestSession.NewReconGroup(TestSession.NewEntity(TestSession.Unique("Untouched")), "Cards")).Single(c => c.ColumnName == "Text").GridColumnName);
            // No message text was recorded while the editor was open.
            Assert.Empty(dialogs.Texts);

            // The group's tab shows the typed caption and hides the unticked column.
            using (OpenTrans.OpenTransTab tab = OpenTrans.OpenTransTab.Open(entityID, reconGroupID))
            {
                Assert.Equal("Description", tab.View.Columns.ColumnByFieldName("Text").Caption);
                Assert.False(tab.View.Columns.ColumnByFieldName("Period").Visible);
            }
        }

        [Fact]
        public void An_edited_profile_keeps_its_group_and_its_column_filter_is_read_back()
        {
            TestSession.SignIn();
            int entityID = TestSession.NewEntity(TestSession.Unique("Columns"));
            int reconGroupID = TestSession.NewReconGroup(entityID, "Cards");
            string profile = TestSession.Unique("Profile");
            // The first edit only creates and saves a named profile; its ID is taken from the
            // first read-back row and compared after the second edit.
            EditColumnSettings(reconGroupID, form =>
            {
                Screen.Press(form, "toolStripButton1");
                Screen.Get<ToolStripTextBox>(form, "toolStripTextBox1").Text = profile;
                Screen.Press(form, "button1");
            });
            int profileID = CReconcileGrid.GetColumnSettings(reconGroupID)[0].ID;

            MessageBoxWatcher dialogs = EditColumnSettings(reconGroupID, form =>
            {
                // Reopened, the editor shows the saved profile's name.
                Assert.Equal(profile, Screen.Get<ToolStripTextBox>(form, "toolStripTextBox1").Text);
                Type(form, "Ref", "GridColumnName", "Invoice");
                // Ticking IsFiltered should give the row's FSettings link a shown text, which is
                // checked next.
                Type(form, "Ref", "IsFiltered", true);
                DataGridView grid = Screen.Get<DataGridView>(form, "dataGridView1");
                // The Ref row's index in dtColumnsSettings is used as its grid row index. That
                // holds only while the grid shows the table's rows in the same order.
                int refRow = Columns(form).Rows.IndexOf(Columns(form).Select("ColumnName = 'Ref'")[0]);
                Assert.NotEqual("", grid.Rows[refRow].Cells["FSettings"].FormattedValue);

                // The filter settings link of the Ref row opens FColumnFilter.
                FColumnsSettings.strFilterSettings = null;
                // A second watcher catches FColumnFilter. It ticks Daily and UseFilterPos, chooses
                // the end position, sets it to 4 and presses OK; the read-back below checks each
                // of these.
                MessageBoxWatcher filterDialog = new MessageBoxWatcher(text => DialogResult.Yes) { OnForm = filter =>
                {
                    if (filter is FColumnFilter)
                    {
                        Screen.Get<CheckBox>(filter, "checkBoxDaily").Checked = true;
                        Screen.Get<CheckBox>(filter, "checkBoxUseFilterPos").Checked = true;
                        Screen.Get<RadioButton>(filter, "radioButtonEndPos").Checked = true;
                        Screen.Get<NumericUpDown>(filter, "numericEndPos").Value = 4;
                        Screen.Press(filter, "buttonOK");
                    }
                } };
                grid.CurrentCell = grid.Rows[refRow].Cells["FSettings"];
                // Invokes the grid's CellContentClick handler by reflection, with the FSettings
                // column and the Ref row, as a click on the link would.
                Screen.Call(form, "dataGridView1_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["FSettings"].Index, refRow));
                filterDialog.Dispose();
                Screen.Press(form, "button1");
            });

            CColumnSettings[] columns = CReconcileGrid.GetColumnSettings(reconGroupID);
            // Every column row still carries the first profile's ID, so the second edit updated
            // that profile and made no new one.
            Assert.All(columns, c => Assert.Equal(profileID, c.ID));
            Assert.Equal("Invoice", columns.Single(c => c.ColumnName == "Ref").GridColumnName);
            Assert.True(columns.Single(c => c.ColumnName == "Ref").IsFiltered);
            DataTable filter = new CReconcileGrid().GetFilterSettings(reconGroupID, "Ref");
            Assert.True((bool)filter.Rows[0]["Daily"]);
            Assert.True((bool)filter.Rows[0]["UseFilterPos"]);
            // UseStartPos stays false because the end-position radio button was chosen instead.
            Assert.False((bool)filter.Rows[0]["UseStartPos"]);
            Assert.True((bool)filter.Rows[0]["UseEndPos"]);
            Assert.Equal(4, Convert.ToInt32(filter.Rows[0]["EndPos"]));
            // A column without a filter yields null, not an empty table.
            Assert.Null(new CReconcileGrid().GetFilterSettings(reconGroupID, "Text"));
            Assert.Empty(dialogs.Texts);

            // In the group's tab a single click on a Ref link filters on its last four characters; a second one removes the filter.
            int account = TestSession.NewAccount(reconGroupID, "1930", 2);
            int update = TestSession.NewUpdate();
            // Each pair is a transaction's text and the Ref then written onto it. INV-1001 and
            // ABC-1001 share the last four characters 1001; INV-2002 does not.
            foreach (string[] row in new[] { new[] { "Invoice", "INV-1001" }, new[] { "Refund", "ABC-1001" }, new[] { "Other", "INV-2002" } })
            {
                // Inserts the transaction and uses its returned ID to set Ref directly in
                // dbo.Transactions.
                TestSession.Scalar("UPDATE dbo.Transactions SET [Ref] = @Ref WHERE TransID = @ID", "@Ref", row[1], "@ID", TestSession.NewTransaction(account, update, new DateTime(2024, 3, 1), 10m, row[0]));
            }

            using (OpenTrans.OpenTransTab tab = OpenTrans.OpenTransTab.Open(entityID, reconGroupID))
            {
                // One click opens the link (SingleClick); the new filter closes the link's editor.
                void ClickLink(string text)
                {
                    // Clicks the Ref cell of the row with this text and waits for the tab to
                    // settle; the view must no longer be editing afterwards.
                    tab.ClickCell(text, "Ref", MouseButtons.Left);
                    tab.WaitIdle();
                    Assert.False(tab.View.IsEditing);
                }

                ClickLink("Invoice");
                // Filtering on Invoice's last four characters, 1001, keeps Invoice and Refund and
                // drops Other (2002). The texts are sorted because display order is not checked.
                Assert.Equal(new[] { "Invoice", "Refund" }, tab.ShownTexts().OrderBy(t => t));
                ClickLink("Invoice");
                // A second click on the same link removes the filter, and all three rows show
                // again.
                Assert.Equal(3, tab.ShownTexts().Count);
            }
        }
    }
}
