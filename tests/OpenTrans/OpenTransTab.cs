using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using EvvaFen;
using EvvaFen.GUI;
using Xunit;

namespace Tests.OpenTrans
{
    /// <summary>
    /// A recon group's tab as the main window opens it (FMain.OpenReconGroup), with the ways a
    /// user reaches its controls: toolbar and menu items by name, the grid's rows by their text,
    /// and the check box of a row clicked through its in-place editor.
    /// </summary>
    internal sealed class OpenTransTab : IDisposable
    {
        private OpenTransTab(FMain main, FOpenTrans tab)
        {
            Main = main;
            Tab = tab;
        }

        public FMain Main { get; }

        public FOpenTrans Tab { get; }

        public GridControl Grid => Tab.Controls.Find("dataGrid", true).OfType<GridControl>().Single();

        public GridView View => (GridView)Grid.MainView;

        /// <summary>The table the grid shows (the open or the reconciled transactions).</summary>
        public DataTable Table => (DataTable)Grid.DataSource;

        public static OpenTransTab Open(int entityID, int reconGroupID)
        {
            // Other test runs sign the same user in meanwhile; the program's check of the login
            // date would then stop the tab's work behind a message box (on the load's worker
            // thread, where no watcher answers it).
            AppSetting.DisableCheckUserLogInDate = true;
            FMain main = new FMain();
            main.Show();
            FOpenTrans tab = main.OpenReconGroup(entityID, reconGroupID);
            OpenTransTab openTab = new OpenTransTab(main, tab);
            openTab.WaitIdle();
            return openTab;
        }

        /// <summary>Runs the message loop until <paramref name="done"/> holds.</summary>
        public static void Pump(Func<bool> done, int timeoutMs = 30000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    throw new TimeoutException("the screen did not get there in time");
                }

                Application.DoEvents();
                Thread.Sleep(10);
            }

            Application.DoEvents();
        }

        /// <summary>Waits until the tab's loading or reconciling dialog has closed.</summary>
        public void WaitIdle()
        {
            Pump(() => !Application.OpenForms.OfType<FUpdateDialog>().Any());
        }

        /// <summary>A toolbar button or menu item of the tab, by name.</summary>
        public ToolStripItem Item(string name)
        {
            IEnumerable<ToolStripItem> items = Tab.Controls.Find("toolStrip5", true).Concat(Tab.Controls.Find("toolStrip3", true))
                .OfType<ToolStrip>().SelectMany(strip => All(strip.Items));
            return items.Single(item => item.Name == name);
        }

        private static IEnumerable<ToolStripItem> All(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem dropDown)
                {
                    foreach (ToolStripItem child in All(dropDown.DropDownItems))
                    {
                        yield return child;
                    }
                }
            }
        }

        public void Click(string itemName)
        {
            ToolStripItem item = Item(itemName);
            Assert.True(item.Enabled, itemName + " is not enabled");
            item.PerformClick();
            Application.DoEvents();
        }

        public T Control<T>(string name) where T : Control => Tab.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>An item of one of the tab's context menus (cell menu, layout menu), which are
        /// components of the form rather than child controls.</summary>
        public ToolStripItem MenuItem(string name) =>
            (ToolStripItem)typeof(FOpenTrans).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Tab);

        /// <summary>The grid row showing the transaction with this text (-1 when none is shown), in
        /// the split's other view when it is given.</summary>
        public int RowOf(string text, GridView view = null)
        {
            view = view ?? View;
            for (int handle = 0; handle < view.DataRowCount; handle++)
            {
                if (Convert.ToString(view.GetRowCellValue(handle, "Text")) == text)
                {
                    return handle;
                }
            }

            return -1;
        }

        /// <summary>The texts of the rows the grid shows, in its order (in the split's other view
        /// when it is given).</summary>
        public List<string> ShownTexts(GridView view = null)
        {
            view = view ?? View;
            return Enumerable.Range(0, view.DataRowCount).Select(handle => Convert.ToString(view.GetRowCellValue(handle, "Text"))).ToList();
        }

        /// <summary>Presses and releases a mouse button on a cell of the row, as a user does (in
        /// the split's other view when it is given).</summary>
        public void ClickCell(string text, string fieldName, MouseButtons button, GridView view = null)
        {
            view = view ?? View;
            int handle = RowOf(text, view);
            Assert.True(handle >= 0, "no row " + text);
            DataGridView table = view.GridControl.Controls.OfType<DataGridView>().Single();
            DataGridViewColumn column = table.Columns.Cast<DataGridViewColumn>()
                .Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == fieldName);
            System.Drawing.Rectangle cell = table.GetCellDisplayRectangle(column.Index, view.GetVisibleIndex(handle), true);
            Assert.False(cell.IsEmpty, fieldName + " of " + text + " is not shown");
            MouseEventArgs args = new MouseEventArgs(button, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            foreach (string method in new[] { "OnMouseDown", "OnMouseUp" })
            {
                typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(table, new object[] { args });
            }

            Application.DoEvents();
        }

        /// <summary>Types a value into a cell through its in-place editor and leaves the cell.</summary>
        public void Edit(string text, string fieldName, string value)
        {
            int handle = RowOf(text);
            Assert.True(handle >= 0, "no row " + text);
            View.FocusedRowHandle = handle;
            View.FocusedColumn = View.Columns.ColumnByFieldName(fieldName);
            View.ShowEditor();
            Assert.NotNull(View.ActiveEditor);
            View.ActiveEditor.EditValue = value;
            View.CloseEditor();
            Application.DoEvents();
        }

        /// <summary>Clicks the check box of the row as a user does: its in-place editor toggles.</summary>
        public void Check(string text)
        {
            int handle = RowOf(text);
            Assert.True(handle >= 0, "no row " + text);
            View.FocusedRowHandle = handle;
            View.FocusedColumn = View.Columns.ColumnByFieldName("RSelect");
            View.ShowEditor();
            CheckEdit editor = Assert.IsType<CheckEdit>(View.ActiveEditor);
            editor.Toggle();
            View.CloseEditor();
            Application.DoEvents();
        }

        public void Dispose()
        {
            Main.Close();
            Main.Dispose();
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Acts on the dialogs of one type that a screen opens while a test drives it (a timer on the
    /// same thread sees them while their modal loop runs), and keeps each dialog's texts.
    /// </summary>
    internal sealed class DialogWatcher<T> : IDisposable where T : Form
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
        private readonly HashSet<T> seen = new HashSet<T>();

        public DialogWatcher(Action<T> act)
        {
            timer.Tick += (s, e) =>
            {
                foreach (T dialog in Application.OpenForms.OfType<T>().Where(f => f.Visible && !seen.Contains(f)).ToList())
                {
                    seen.Add(dialog);
                    act(dialog);
                }
            };
            timer.Start();
        }

        public int Count => seen.Count;

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
