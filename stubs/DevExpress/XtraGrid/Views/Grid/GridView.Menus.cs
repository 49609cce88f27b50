// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): the grid's menus and filter
// dialogs. A right click on a column header, group row or cell builds the menu (items captioned by GridLocalizer,
// Tag = GridStringId), raises PopupMenuShowing (handlers read MenuType, hide or restyle items) and shows the visible
// items as a ContextMenuStrip. ShowFilterPopup lists a column's values to filter on; ShowFilterEditor edits the view
// filter's criteria text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>A built-in item: captioned by GridLocalizer, Tag = its GridStringId (GridViewMenu.Hide).</summary>
        static DXMenuItem MenuItem(GridStringId id, Action action) =>
            new DXMenuItem(GridLocalizer.Active.GetLocalizedString(id), (s, e) => action()) { Tag = id };

        void ShowColumnMenu(GridColumn column, Point gridPoint)
        {
            if (!OptionsMenu.EnableColumnMenu) return;
            // The menu holds only the sort, group, filter, best-fit and footer items. DevExpress's
            // column menu also offers items such as Hide This Column, Column Chooser, Group By Box
            // and Filter Editor, so PopupMenuShowing handlers that look for those GridStringId
            // tags find nothing here.
            var menu = new GridViewMenu(this);
            bool sortable = OptionsCustomization.AllowSort && column.OptionsColumn.AllowSort != DefaultBoolean.False;
            if (sortable)
            {
                menu.Items.Add(MenuItem(GridStringId.FilterPopupSortAscending, () => SortBy(column, ColumnSortOrder.Ascending)));
                menu.Items.Add(MenuItem(GridStringId.FilterPopupSortDescending, () => SortBy(column, ColumnSortOrder.Descending)));
                if (SortInfo.OrderOf(column) != ColumnSortOrder.None)
                    menu.Items.Add(MenuItem(GridStringId.MenuColumnClearSorting, () => column.SortOrder = ColumnSortOrder.None));
            }
            if (OptionsCustomization.AllowGroup && column.OptionsColumn.AllowGroup != DefaultBoolean.False)
            {
                if (column.GroupIndex < 0) menu.Items.Add(MenuItem(GridStringId.MenuColumnGroup, column.Group));
                else menu.Items.Add(MenuItem(GridStringId.MenuColumnUnGroup, column.UnGroup));
            }
            if (OptionsCustomization.AllowFilter && column.OptionsFilter.AllowFilter)
            {
                menu.Items.Add(MenuItem(GridStringId.FilterPopupExcel, () => ShowFilterPopup(column)));
                if (column.FilterInfo.FilterString.Length > 0)
                    menu.Items.Add(MenuItem(GridStringId.MenuColumnClearFilter, () => column.FilterInfo = new ColumnFilterInfo()));
            }
            if (OptionsMenu.ShowColumnBestFitItem) menu.Items.Add(MenuItem(GridStringId.MenuColumnBestFit, column.BestFit));
            if (OptionsMenu.ShowFooterItem)
            {
                // In this stub both footer-summary items run an empty action, so clicking them
                // changes nothing, unlike DevExpress, where these items act on the footer.
                menu.Items.Add(MenuItem(GridStringId.MenuColumnShowTotalSummary, () => { }));
                menu.Items.Add(MenuItem(GridStringId.MenuColumnEditTotalSummary, () => { }));
            }
            ShowMenu(GridMenuType.Column, menu, new GridHitInfo(Invalid, column, GridHitTest.Column), gridPoint);
        }

        void ShowGroupMenu(int rowHandle, Point gridPoint)
        {
            if (!OptionsMenu.EnableGroupRowMenu) return;
            var menu = new GridViewMenu(this);
            menu.Items.Add(MenuItem(GridStringId.MenuGroupExpand, ExpandAllGroups));
            menu.Items.Add(MenuItem(GridStringId.MenuGroupCollapse, CollapseAllGroups));
            ShowMenu(GridMenuType.Group, menu, new GridHitInfo(rowHandle, IsGroupRow(rowHandle) ? GroupAt(rowHandle).Column : null, GridHitTest.GroupRow), gridPoint);
        }

        void ShowRowMenu(int rowHandle, GridColumn column, Point gridPoint) =>
            ShowMenu(GridMenuType.Row, new GridViewMenu(this), new GridHitInfo(rowHandle, column, GridHitTest.RowCell), gridPoint);

        void SortBy(GridColumn column, ColumnSortOrder order)
        {
            BeginDataUpdate();
            try
            {
                for (int i = SortInfo.Count - 1; i >= 0; i--) if (SortInfo[i].Column != column && !groupOrder.Contains(SortInfo[i].Column)) SortInfo.RemoveAt(i);
                SortInfo.Set(column, order);
            }
            finally { EndDataUpdate(); }
        }

        /// <summary>Raises PopupMenuShowing and shows the menu's visible items (with the handlers' own items and their
        /// Click handlers); nothing is shown when no item is left.</summary>
        void ShowMenu(GridMenuType type, GridViewMenu menu, GridHitInfo hit, Point gridPoint)
        {
            var e = new PopupMenuShowingEventArgs(type, menu, hit) { Point = gridPoint };
            PopupMenuShowing?.Invoke(this, e);
            if (!e.Allow || GridControl == null) return;
            var strip = menu.CreateContextMenu();
            if (strip.Items.Count == 0) { strip.Dispose(); return; }
            strip.Closed += (s, a) => GridControl?.BeginInvoke(new Action(strip.Dispose));
            strip.Show(GridControl, e.Point);
        }

        // ---------------------------------------------------------------- filter popup and editor

        /// <summary>Opens a drop-down listing the column's values; the ticked ones become the column filter
        /// ("[Field] = v" or "[Field] In (v1, v2)"), all or none ticked clears it.</summary>
        public void ShowFilterPopup(GridColumn column)
        {
            if (column == null || GridControl == null || Data == null) return;
            EnsureRows();
            var values = new List<object>();
            var seen = new HashSet<string>();
            bool blanks = false;
            for (int i = 0; i < Data.Count; i++)
            {
                object v = GetListSourceValue(i, column, column.FieldName);
                if (v == null || v is DBNull || (v is string s && s.Length == 0)) { blanks = true; continue; }
                if (seen.Add(KeyText(v))) values.Add(v);
            }
            values.Sort(CompareValues);
            var list = new CheckedListBox { CheckOnClick = true, BorderStyle = System.Windows.Forms.BorderStyle.None, IntegralHeight = false, Size = new Size(240, 220) };
            var current = column.FilterInfo.FilterString;
            if (blanks) list.Items.Add(new FilterValue(null, "(Blanks)"));
            foreach (var v in values) list.Items.Add(new FilterValue(v, DisplayTextOf(column, v)));
            // Items already shown by the filter start ticked.
            var shownKeys = new HashSet<string>();
            if (current.Length > 0) for (int h = 0; h < dataRows.Count; h++) shownKeys.Add(KeyText(GetRowCellValue(h, column) is DBNull ? null : GetRowCellValue(h, column)));
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, current.Length == 0 || shownKeys.Contains(KeyText(((FilterValue)list.Items[i]).Value)));

            var ok = new Button { Text = "OK", Width = 70 };
            var clear = new Button { Text = "Clear", Width = 70 };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(clear);
            var panel = new Panel { Size = new Size(244, 256) };
            list.Dock = DockStyle.Fill;
            panel.Controls.Add(list);
            panel.Controls.Add(buttons);
            var host = new ToolStripControlHost(panel) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = panel.Size };
            var drop = new ToolStripDropDown { Padding = Padding.Empty };
            drop.Items.Add(host);
            ok.Click += (s, a) =>
            {
                var ticked = list.CheckedItems.Cast<FilterValue>().ToList();
                drop.Close();
                column.FilterInfo = ticked.Count == 0 || ticked.Count == list.Items.Count ? new ColumnFilterInfo() : new ColumnFilterInfo(FilterFor(column, ticked));
            };
            clear.Click += (s, a) => { drop.Close(); column.FilterInfo = new ColumnFilterInfo(); };
            drop.Closed += (s, a) => GridControl?.BeginInvoke(new Action(drop.Dispose));
            var dc = TableColumnOf(column);
            Point p = dc != null && Table.ColumnHeadersVisible
                ? new Point(Table.GetCellDisplayRectangle(dc.Index, -1, false).Left + Table.Left, Table.Top + Table.ColumnHeadersHeight)
                : GridControl.PointToClient(Cursor.Position);
            drop.Show(GridControl, p);
        }

        sealed class FilterValue
        {
            public FilterValue(object value, string text) { Value = value; Text = text; }
            public object Value { get; }
            public string Text { get; }
            public override string ToString() => Text;
        }

        static string FilterFor(GridColumn column, List<FilterValue> values)
        {
            string field = "[" + column.FieldName.Replace("]", "]]") + "]";
            if (values.Count == 1) return values[0].Value == null ? field + " Is Null" : field + " = " + CriteriaLiteral(values[0].Value);
            return field + " In (" + string.Join(", ", values.Select(v => v.Value == null ? "Null" : CriteriaLiteral(v.Value))) + ")";
        }

        /// <summary>A value written as a criteria literal ('text', 12.5, #2024-03-01#, True).</summary>
        internal static string CriteriaLiteral(object value)
        {
            switch (value)
            {
                case null: return "Null";
                case DBNull _: return "Null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "True" : "False";
                case DateTime d: return "#" + (d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString("yyyy-MM-dd HH:mm:ss.fffff", CultureInfo.InvariantCulture)) + "#";
                case IFormattable f when IsNumber(value): return f.ToString(null, CultureInfo.InvariantCulture);
                // Any other type, Guid among them, is written as quoted text here, while the
                // DevExpress criteria language writes a Guid literal in braces.
                default: return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
            }
        }

        /// <summary>Opens a dialog editing the view filter's criteria text (ActiveFilterString).</summary>
        public void ShowFilterEditor(GridColumn defaultColumn)
        {
            if (GridControl == null) return;
            // This stub edits the criteria as raw text in a TextBox, unlike DevExpress, whose
            // Filter Editor builds the criteria as a tree of conditions.
            using (var form = new Form { Text = "Filter Editor", Size = new Size(520, 260), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                var box = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Text = ActiveFilterString };
                if (defaultColumn != null && box.Text.Length == 0) box.Text = "[" + defaultColumn.FieldName + "] = ";
                var fields = new Label { Dock = DockStyle.Top, Height = 36, Text = "Columns: " + string.Join(", ", Columns.Where(c => c.OptionsFilter.AllowFilter).Select(c => "[" + c.FieldName + "]")) };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 34 };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                form.Controls.Add(box);
                form.Controls.Add(fields);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(GridControl.FindForm()) == DialogResult.OK && box.Text != ActiveFilterString) ActiveFilterString = box.Text.Trim();
            }
        }

        /// <summary>Shows the column-chooser (the hidden columns that may be shown) as a menu.</summary>
        public void ShowCustomization()
        {
            if (GridControl == null) return;
            // This stub lists the hidden columns in a ContextMenuStrip, where a click makes a
            // column visible. DevExpress instead opens the Customization Form, a floating window
            // from which columns are dragged onto the header panel.
            var strip = new ContextMenuStrip();
            foreach (var c in Columns.Where(c => !c.Visible && c.OptionsColumn.ShowInCustomizationForm))
            {
                var col = c;
                strip.Items.Add(col.Caption, null, (s, a) => col.Visible = true);
            }
            if (strip.Items.Count == 0) { strip.Dispose(); return; }
            strip.Closed += (s, a) => GridControl?.BeginInvoke(new Action(strip.Dispose));
            strip.Show(GridControl, GridControl.PointToClient(Cursor.Position));
        }
    }
}
