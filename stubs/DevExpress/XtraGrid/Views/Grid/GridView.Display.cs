// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): the display side. The
// view drives its GridControl's DataGridView (GridTable) in virtual mode: one DataGridView column per visible
// GridColumn (Tag = the GridColumn; a check-box selector column first in CheckBoxRowSelect mode), one row per row shown
// (group rows painted across the row). Values come from the view; focus, selection, mouse and keys are the view's,
// raised as its own events with DevExpress arguments (DXMouseEventArgs in GridControl coordinates). Cell appearance
// (view and column appearances, selection, format rules, RowStyle/RowCellStyle) is applied to the cell style.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        const string SelectorColumnName = "DX$CheckBoxSelector";
        const int GroupIndent = 16;

        GridTable attached;
        (bool, bool, bool, bool, int) builtShape;
        bool syncing;
        bool columnsDirty = true;
        Keys navigationModifiers;
        bool keyboardNavigation;
        int mouseDownHandle = Invalid;
        GridColumn mouseDownColumn;
        readonly Dictionary<(Font, float, FontStyle), Font> fonts = new Dictionary<(Font, float, FontStyle), Font>();

        GridTable Table => GridControl != null && GridControl.MainView == this ? GridControl.Table : null;

        internal override void OnGridControlChanged()
        {
            if (attached != null) Detach(attached);
            attached = GridControl?.Table;
            if (attached != null) Attach(attached);
            columnsDirty = true;
            SyncDisplay();
        }

        void Attach(DataGridView t)
        {
            t.CellValueNeeded += Table_CellValueNeeded;
            t.CellFormatting += Table_CellFormatting;
            t.CellPainting += Table_CellPainting;
            t.RowPostPaint += Table_RowPostPaint;
            t.CurrentCellChanged += Table_CurrentCellChanged;
            t.ColumnWidthChanged += Table_ColumnWidthChanged;
            t.ColumnDisplayIndexChanged += Table_ColumnDisplayIndexChanged;
            t.ColumnHeaderMouseClick += Table_ColumnHeaderMouseClick;
            t.HandleCreated += Table_HandleCreated;
        }

        void Detach(DataGridView t)
        {
            t.CellValueNeeded -= Table_CellValueNeeded;
            t.CellFormatting -= Table_CellFormatting;
            t.CellPainting -= Table_CellPainting;
            t.RowPostPaint -= Table_RowPostPaint;
            t.CurrentCellChanged -= Table_CurrentCellChanged;
            t.ColumnWidthChanged -= Table_ColumnWidthChanged;
            t.ColumnDisplayIndexChanged -= Table_ColumnDisplayIndexChanged;
            t.ColumnHeaderMouseClick -= Table_ColumnHeaderMouseClick;
            t.HandleCreated -= Table_HandleCreated;
        }

        void Table_HandleCreated(object sender, EventArgs e) => SyncDisplay();

        /// <summary>Computes the rows now and shows them.</summary>
        internal void ForceInitialize() { EnsureRows(); SyncDisplay(); }

        // ================================================================ table structure

        /// <summary>Brings the DataGridView up to date: columns (when changed), options, row count, focus.</summary>
        void SyncDisplay()
        {
            var t = Table;
            if (t == null || updateLock > 0 || initDepth > 0 || syncing || !OnUiThread || t.IsDisposed) return;
            EnsureRows();
            syncing = true;
            try
            {
                var shape = (CheckBoxColumnShown, OptionsView.ColumnAutoWidth, OptionsView.ShowGroupedColumns, OptionsView.RowAutoHeight, groupOrder.Count);
                if (!shape.Equals(builtShape)) columnsDirty = true;
                if (columnsDirty) { BuildTableColumns(t); builtShape = shape; }
                ApplyViewOptions(t);
                int rows = t.ColumnCount == 0 ? 0 : shown.Count;
                if (t.RowCount != rows)
                {
                    // Mono's DataGridView removes rows one by one (slow on large grids); clearing is quick.
                    if (rows < t.RowCount) { t.CurrentCell = null; t.Rows.Clear(); }
                    if (rows > 0) t.RowCount = rows;
                }
                t.Invalidate();
            }
            catch (InvalidOperationException) { }
            finally { syncing = false; }
            ShowFocusedRow();
            ShowFindPanel();
        }

        void BuildTableColumns(DataGridView t)
        {
            columnsDirty = false;
            t.CurrentCell = null;
            t.Rows.Clear();
            t.Columns.Clear();
            if (CheckBoxColumnShown)
            {
                t.Columns.Add(new DataGridViewCheckBoxColumn
                {
                    Name = SelectorColumnName, HeaderText = "", Width = 24, Resizable = DataGridViewTriState.False,
                    SortMode = DataGridViewColumnSortMode.NotSortable, AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                });
            }
            bool fill = OptionsView.ColumnAutoWidth;
            foreach (var c in visibleOrder)
            {
                if (!OptionsView.ShowGroupedColumns && groupOrder.Contains(c)) continue;   // shown in the group rows
                DataGridViewColumn dc = IsCheckColumn(c) ? new DataGridViewCheckBoxColumn { ThreeState = false } : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                dc.Name = string.IsNullOrEmpty(c.Name) ? c.FieldName : c.Name;
                dc.HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : "";
                dc.MinimumWidth = Math.Max(2, Math.Min(c.MinWidth, c.Width));
                dc.Width = Math.Max(c.Width, dc.MinimumWidth);
                if (fill && !c.OptionsColumn.FixedWidth) { dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; dc.FillWeight = Math.Max(1, c.Width); }
                else dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dc.Resizable = c.OptionsColumn.AllowSize && !c.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
                dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                dc.ReadOnly = true;
                dc.Tag = c;
                if (IsNumericType(c.ColumnType) && c.ColumnEdit == null) dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                if (c.AppearanceCell.TextOptions.WordWrap == WordWrap.Wrap && OptionsView.RowAutoHeight) dc.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                t.Columns.Add(dc);
            }
            ShowSortGlyphs(t);
        }

        void ApplyViewOptions(DataGridView t)
        {
            t.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            t.RowHeadersVisible = OptionsView.ShowIndicator;
            if (IndicatorWidth > 4) t.RowHeadersWidth = IndicatorWidth;
            bool vert = OptionsView.ShowVerticalLines != DefaultBoolean.False && OptionsView.ShowVertLines;
            bool horz = OptionsView.ShowHorizontalLines != DefaultBoolean.False;
            t.CellBorderStyle = vert && horz ? DataGridViewCellBorderStyle.Single : vert ? DataGridViewCellBorderStyle.SingleVertical
                : horz ? DataGridViewCellBorderStyle.SingleHorizontal : DataGridViewCellBorderStyle.None;
            t.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            // OptionsView.RowAutoHeight leaves every row at a fixed height in this stub, because
            // both branches give None; in DevExpress that option makes each row grow to fit its
            // cell contents.
            t.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.None : DataGridViewAutoSizeRowsMode.None;
            ShowSortGlyphs(t);
        }

        void ShowSortGlyphs(DataGridView t)
        {
            foreach (DataGridViewColumn dc in t.Columns)
            {
                if (!(dc.Tag is GridColumn c)) continue;
                var o = SortInfo.OrderOf(c);
                var glyph = o == DevExpress.Data.ColumnSortOrder.Ascending ? SortOrder.Ascending : o == DevExpress.Data.ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                if (dc.HeaderCell.SortGlyphDirection != glyph) dc.HeaderCell.SortGlyphDirection = glyph;
            }
        }

        static bool IsNumericType(Type t) => t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)
            || t == typeof(decimal) || t == typeof(double) || t == typeof(float);

        bool IsCheckColumn(GridColumn c)
        {
            var item = c.RealColumnEdit;
            return item is RepositoryItemCheckEdit;
        }

        void ShowColumnWidth(GridColumn column)
        {
            var t = Table;
            if (t == null || syncing || !OnUiThread) return;
            var dc = TableColumnOf(column);
            if (dc == null || dc.Width == column.Width) return;
            syncing = true;
            try
            {
                if (dc.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill) dc.FillWeight = Math.Max(1, column.Width);
                else dc.Width = Math.Max(column.Width, dc.MinimumWidth);
            }
            finally { syncing = false; }
        }

        DataGridViewColumn TableColumnOf(GridColumn column)
        {
            var t = Table;
            if (t == null || column == null) return null;
            foreach (DataGridViewColumn dc in t.Columns) if (dc.Tag == column) return dc;
            return null;
        }

        GridColumn ColumnAt(int tableColumnIndex)
        {
            var t = Table;
            return t != null && tableColumnIndex >= 0 && tableColumnIndex < t.ColumnCount ? t.Columns[tableColumnIndex].Tag as GridColumn : null;
        }

        bool IsSelectorColumn(int tableColumnIndex)
        {
            var t = Table;
            return t != null && tableColumnIndex >= 0 && tableColumnIndex < t.ColumnCount && t.Columns[tableColumnIndex].Name == SelectorColumnName;
        }

        int HandleAtRow(int tableRow) => tableRow >= 0 && tableRow < shown.Count ? shown[tableRow] : Invalid;

        bool repaintPosted;

        /// <summary>A row's values changed: one repaint is posted for any number of changes (InvalidateRow is slow
        /// under Mono).</summary>
        void InvalidateDataRowDisplay(int rowHandle)
        {
            var grid = GridControl;
            if (repaintPosted || Table == null || grid == null || !grid.IsHandleCreated || grid.IsDisposed) return;
            repaintPosted = true;
            try { grid.BeginInvoke(new Action(() => { repaintPosted = false; if (Table != null && !Table.IsDisposed) Table.Invalidate(); })); }
            catch (InvalidOperationException) { repaintPosted = false; }
        }

        void InvalidateDisplay()
        {
            var t = Table;
            if (t != null && OnUiThread && updateLock == 0) t.Invalidate();
        }

        void ShowFocusedRow()
        {
            var t = Table;
            if (t == null || syncing || updateLock > 0 || initDepth > 0 || !OnUiThread || t.IsDisposed) return;
            EnsureRows();
            int vi = GetVisibleIndex(focusedHandle);
            syncing = true;
            try
            {
                if (vi < 0 || vi >= t.RowCount || t.ColumnCount == 0) { if (t.CurrentCell != null) t.CurrentCell = null; }
                else
                {
                    var dc = TableColumnOf(FocusedColumn);
                    int ci = dc?.Index ?? (t.CurrentCell?.ColumnIndex ?? (CheckBoxColumnShown && t.ColumnCount > 1 ? 1 : 0));
                    if (ci >= t.ColumnCount) ci = 0;
                    var cell = t.Rows[vi].Cells[ci];
                    if (t.CurrentCell != cell) t.CurrentCell = cell;
                }
            }
            catch (InvalidOperationException) { }
            catch (ArgumentException) { }
            finally { syncing = false; }
            t.Invalidate();
        }

        void ShowFindPanel()
        {
            var grid = GridControl;
            if (grid == null || grid.MainView != this) return;
            // In this stub the find panel is shown only while OptionsFind.AlwaysVisible is set,
            // and TableKeyDown has no Ctrl+F case. In DevExpress, Ctrl+F also opens the panel when
            // the find panel is allowed.
            bool show = OptionsFind.AlwaysVisible;
            if (!show && grid.FindPanelCreated == false) return;
            var panel = grid.FindPanel;
            if (panel.Visible != show) panel.Visible = show;
            panel.FindText = findFilterText;
        }

        void ShowFindText() { if (GridControl != null && GridControl.MainView == this && GridControl.FindPanelCreated) GridControl.FindPanel.FindText = findFilterText; }

        // ================================================================ values shown

        /// <summary>The editor settings of a cell: CustomRowCellEdit's choice, else the column's (real) ColumnEdit.</summary>
        RepositoryItem EditItemFor(int rowHandle, GridColumn column)
        {
            var item = column.RealColumnEdit;
            if (CustomRowCellEdit != null && IsDataRow(rowHandle))
            {
                var e = new CustomRowCellEditEventArgs(rowHandle, column, item);
                CustomRowCellEdit(this, e);
                if (e.RepositoryItem != null) item = e.RepositoryItem;
            }
            return item;
        }

        string DisplayTextOf(GridColumn column, object value) => DisplayTextOf(column, value, Invalid);

        /// <summary>The text shown in a cell: image-combo descriptions, DisplayFormat (or the editor's), or the value.</summary>
        internal string DisplayTextOf(GridColumn column, object value, int rowHandle)
        {
            var item = rowHandle == Invalid ? column.RealColumnEdit : EditItemFor(rowHandle, column);
            if (item is RepositoryItemImageComboBox combo)
            {
                var found = FindComboItem(combo, value);
                if (found != null) return found.Description ?? "";
            }
            if (item is RepositoryItemButtonEdit be && be.TextEditStyle == TextEditStyles.HideTextEditor) return "";
            if (value == null || value is DBNull) return "";
            string format = column.DisplayFormat.FormatString;
            if (format.Length == 0) format = item?.DisplayFormat.FormatString ?? "";
            if (format.Length == 0 && value is DateTime) format = "d";
            return FormatValue(value, format);
        }

        internal static string FormatValue(object value, string format)
        {
            if (value == null || value is DBNull) return "";
            if (format.Length == 0) return Convert.ToString(value, CultureInfo.CurrentCulture);
            try
            {
                if (format.Contains("{")) return string.Format(CultureInfo.CurrentCulture, format, value);
                return value is IFormattable f ? f.ToString(format, CultureInfo.CurrentCulture) : Convert.ToString(value, CultureInfo.CurrentCulture);
            }
            catch (FormatException) { return Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        /// <summary>The image-combo item whose Value equals the cell value (numbers compared by value, DBNull as null).</summary>
        internal static ImageComboBoxItem FindComboItem(RepositoryItemImageComboBox combo, object value)
        {
            bool isNull = value == null || value is DBNull;
            foreach (var o in combo.Items)
            {
                if (!(o is ImageComboBoxItem i)) continue;
                bool itemNull = i.Value == null || i.Value is DBNull;
                if (isNull || itemNull) { if (isNull && itemNull) return i; continue; }
                if (Equals(i.Value, value)) return i;
                if (IsNumber(i.Value) && IsNumber(value) && CompareValues(i.Value, value) == 0) return i;
            }
            return null;
        }

        void Table_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            var t = Table;
            if (t == null) return;
            EnsureRows();
            int h = HandleAtRow(e.RowIndex);
            if (h == Invalid || IsGroupRow(h)) { e.Value = t.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn ? (object)false : ""; return; }
            if (IsSelectorColumn(e.ColumnIndex)) { e.Value = IsRowSelected(h); return; }
            if (!(t.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
            if (t.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                object v = GetRowCellValue(h, c);
                e.Value = v is bool b ? b : v != null && !(v is DBNull) && IsNumber(v) && Convert.ToDecimal(v) != 0;
            }
            else e.Value = DisplayTextOf(c, GetRowCellValue(h, c), h);
        }

        // ================================================================ appearance

        void Table_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var t = Table;
            if (t == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            int h = HandleAtRow(e.RowIndex);
            if (!IsDataRow(h)) return;
            var column = ColumnAt(e.ColumnIndex);
            var a = new AppearanceObject { BackColor = t.DefaultCellStyle.BackColor, ForeColor = GridControl.Enabled ? t.DefaultCellStyle.ForeColor : SystemColors.GrayText, Font = e.CellStyle.Font ?? t.Font };
            Merge(a, Appearance.Row);
            if (OptionsView.EnableAppearanceEvenRow && e.RowIndex % 2 == 0) Merge(a, Appearance.EvenRow);
            if (OptionsView.EnableAppearanceOddRow && e.RowIndex % 2 == 1) Merge(a, Appearance.OddRow);
            if (column != null) Merge(a, column.AppearanceCell);

            bool selected = column == null ? IsRowSelected(h) : IsCellSelected(h, column);
            bool focusedRow = h == focusedHandle;
            if (selected && (OptionsSelection.MultiSelect || focusedRow))
            {
                a.BackColor = Appearance.SelectedRow.BackColor.IsEmpty ? SystemColors.Highlight : Appearance.SelectedRow.BackColor;
                a.ForeColor = Appearance.SelectedRow.ForeColor.IsEmpty ? SystemColors.HighlightText : Appearance.SelectedRow.ForeColor;
            }
            else if (focusedRow && OptionsSelection.EnableAppearanceFocusedRow)
            {
                if (!Appearance.FocusedRow.BackColor.IsEmpty) a.BackColor = Appearance.FocusedRow.BackColor;
                else a.BackColor = Blend(a.BackColor, SystemColors.Highlight, 0.25);
                if (!Appearance.FocusedRow.ForeColor.IsEmpty) a.ForeColor = Appearance.FocusedRow.ForeColor;
            }
            if (focusedRow && column != null && column == FocusedColumn && OptionsSelection.EnableAppearanceFocusedCell)
            {
                if (!Appearance.FocusedCell.BackColor.IsEmpty) a.BackColor = Appearance.FocusedCell.BackColor;
                if (!Appearance.FocusedCell.ForeColor.IsEmpty) a.ForeColor = Appearance.FocusedCell.ForeColor;
            }
            if (column != null) ApplyFormatRules(a, h, column);
            RowStyle?.Invoke(this, new RowStyleEventArgs(h, a));
            if (column != null) RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(h, column, a));

            e.CellStyle.BackColor = a.BackColor.IsEmpty ? t.DefaultCellStyle.BackColor : a.BackColor;
            e.CellStyle.ForeColor = a.ForeColor.IsEmpty ? t.DefaultCellStyle.ForeColor : a.ForeColor;
            e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
            e.CellStyle.Font = FontOf(a);
            var align = column?.AppearanceCell.TextOptions.HAlignment ?? HorzAlignment.Default;
            if (align == HorzAlignment.Near) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            else if (align == HorzAlignment.Center) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            else if (align == HorzAlignment.Far) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        static void Merge(AppearanceObject into, AppearanceObject from)
        {
            if (from == null) return;
            if (!from.BackColor.IsEmpty) into.BackColor = from.BackColor;
            if (!from.ForeColor.IsEmpty) into.ForeColor = from.ForeColor;
            if (from.Options.UseFont || !ReferenceEquals(from.Font, Control.DefaultFont)) into.Font = from.Font;
            into.FontSizeDelta += from.FontSizeDelta;
            into.FontStyleDelta |= from.FontStyleDelta;
        }

        static Color Blend(Color a, Color b, double amount) =>
            Color.FromArgb((int)(a.R + (b.R - a.R) * amount), (int)(a.G + (b.G - a.G) * amount), (int)(a.B + (b.B - a.B) * amount));

        Font FontOf(AppearanceObject a)
        {
            var f = a.Font;
            if (a.FontSizeDelta == 0 && a.FontStyleDelta == FontStyle.Regular) return f;
            float size = Math.Max(1f, f.Size + a.FontSizeDelta);
            var style = f.Style | a.FontStyleDelta;
            var key = (f, size, style);
            if (!fonts.TryGetValue(key, out var font))
            {
                if (fonts.Count > 200) fonts.Clear();
                fonts[key] = font = new Font(f.FontFamily, size, style, f.Unit);
            }
            return font;
        }

        /// <summary>Applies the enabled format rules that hold for the cell (value rules on their column, expression rules
        /// evaluated on the row by the criteria evaluator).</summary>
        void ApplyFormatRules(AppearanceObject a, int h, GridColumn column)
        {
            foreach (var rule in FormatRules)
            {
                // Only rules whose Rule derives from FormatConditionRuleAppearanceBase are
                // considered, and RuleHolds accepts only expression and value rules among them. In
                // DevExpress the other appearance rule kinds (top/bottom, above/below average,
                // unique/duplicate and the like) are evaluated as well.
                if (!rule.Enabled || !(rule.Rule is FormatConditionRuleAppearanceBase ab)) continue;
                var target = rule.ColumnApplyTo ?? rule.Column;
                if (!rule.ApplyToRow && target != column) continue;
                if (!RuleHolds(rule, h)) continue;
                var ra = ab.Appearance;
                if (!ra.BackColor.IsEmpty) a.BackColor = ra.BackColor;
                if (!ra.ForeColor.IsEmpty) a.ForeColor = ra.ForeColor;
                a.FontStyleDelta |= ra.FontStyleDelta;
                a.FontSizeDelta += ra.FontSizeDelta;
            }
        }

        bool RuleHolds(GridFormatRule rule, int h)
        {
            if (rule.Rule is FormatConditionRuleExpression ex)
            {
                var c = ParseExpression(ex.Expression);
                if (c == null) return false;
                int li = ListIndex(h);
                return Fits(c, name => FieldValue(li, name));
            }
            if (rule.Rule is FormatConditionRuleValue rv)
            {
                if (rule.Column == null) return false;
                object v = GetRowCellValue(h, rule.Column);
                if (v == null || v is DBNull) return false;
                int cmp;
                try { cmp = CompareValues(v, rv.Value1 is string s && IsNumber(v) ? (object)decimal.Parse(s, CultureInfo.InvariantCulture) : rv.Value1); }
                catch (FormatException) { return false; }
                switch (rv.Condition)
                {
                    case FormatCondition.Equal: return cmp == 0;
                    case FormatCondition.NotEqual: return cmp != 0;
                    case FormatCondition.Less: return cmp < 0;
                    case FormatCondition.LessOrEqual: return cmp <= 0;
                    case FormatCondition.Greater: return cmp > 0;
                    case FormatCondition.GreaterOrEqual: return cmp >= 0;
                    // Any condition not listed above never holds in this stub. DevExpress also
                    // evaluates the range conditions Between and NotBetween against Value1 and
                    // Value2.
                    default: return false;
                }
            }
            return false;
        }

        // ================================================================ painting

        void Table_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            var t = Table;
            if (t == null) return;
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                if (IsGroupRow(HandleAtRow(e.RowIndex))) e.Handled = true;  // painted across the row in RowPostPaint
                else if (e.FormattedValue is string text && text.IndexOf('&') >= 0 && t[e.ColumnIndex, e.RowIndex] is DataGridViewTextBoxCell)
                {
                    // Cell text as it is: Mono's drawing would take '&' as a mnemonic marker.
                    e.Paint(e.CellBounds, e.PaintParts & ~DataGridViewPaintParts.ContentForeground);
                    string align = e.CellStyle.Alignment.ToString();
                    TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                        | (align.EndsWith("Right") ? TextFormatFlags.Right : align.EndsWith("Center") ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                    bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
                    TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font ?? t.Font, Rectangle.Inflate(e.CellBounds, -2, 0),
                        selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, flags);
                    e.Handled = true;
                }
                return;
            }
            if (e.RowIndex == -1 && e.ColumnIndex >= 0 && CustomDrawColumnHeader != null && t.Columns[e.ColumnIndex].Tag is GridColumn c)
            {
                var a = new AppearanceObject { BackColor = e.CellStyle.BackColor, ForeColor = e.CellStyle.ForeColor, Font = e.CellStyle.Font ?? t.Font };
                Merge(a, Appearance.HeaderPanel);
                Merge(a, c.AppearanceHeader);
                var args = new ColumnHeaderCustomDrawEventArgs(new GraphicsCache(e.Graphics), c, e.CellBounds, a);
                args.Info.CaptionRect = Rectangle.Inflate(e.CellBounds, -3, -2);
                args.Info.Caption = c.OptionsColumn.ShowCaption ? c.Caption : "";
                CustomDrawColumnHeader(this, args);
                if (args.Handled) e.Handled = true;
                return;
            }
            if (e.ColumnIndex == -1 && CustomDrawRowIndicator != null)
            {
                var args = new RowIndicatorCustomDrawEventArgs(new GraphicsCache(e.Graphics), e.RowIndex < 0 ? Invalid : HandleAtRow(e.RowIndex),
                    e.CellBounds, e.RowIndex < 0 ? IndicatorKind.Header : IndicatorKind.Row);
                CustomDrawRowIndicator(this, args);
                if (args.Handled) e.Handled = true;
            }
        }

        void Table_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            var t = Table;
            int h = HandleAtRow(e.RowIndex);
            if (t == null || !IsGroupRow(h)) return;
            var g = GroupAt(h);
            var bounds = e.RowBounds;
            if (t.RowHeadersVisible) { bounds.X += t.RowHeadersWidth; bounds.Width -= t.RowHeadersWidth; }
            var a = new AppearanceObject { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText, Font = t.Font };
            Merge(a, Appearance.GroupRow);
            if (h == focusedHandle || (OptionsSelection.MultiSelect && !FieldSelection && IsRowSelected(h)))
            {
                a.BackColor = SystemColors.Highlight;
                a.ForeColor = SystemColors.HighlightText;
            }
            var info = new GridGroupRowInfo(g.Column, GroupValueText(g)) { GroupText = GroupText(g), Bounds = bounds };
            var args = new RowObjectCustomDrawEventArgs(new GraphicsCache(e.Graphics), h, a, info, bounds);
            CustomDrawGroupRow?.Invoke(this, args);
            if (args.Handled) return;
            using (var back = new SolidBrush(a.BackColor)) e.Graphics.FillRectangle(back, bounds);
            int x = bounds.X + 4 + g.Level * GroupIndent;
            if (CheckBoxColumnShown && OptionsSelection.ShowCheckBoxSelectorInGroupRow == DefaultBoolean.True)
            {
                var state = IsRowSelected(h) ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
                CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(bounds.X + 5, bounds.Y + (bounds.Height - 13) / 2), state);
                x = Math.Max(x, bounds.X + 24 + g.Level * GroupIndent);
            }
            if (OptionsView.ShowGroupExpandCollapseButtons)
            {
                var box = new Rectangle(x, bounds.Y + (bounds.Height - 9) / 2, 9, 9);
                using (var pen = new Pen(a.ForeColor)) 
                {
                    e.Graphics.DrawRectangle(pen, box);
                    e.Graphics.DrawLine(pen, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                    if (!IsExpanded(g)) e.Graphics.DrawLine(pen, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
                }
                x += 14;
            }
            var textRect = new Rectangle(x, bounds.Y, Math.Max(0, bounds.Right - x), bounds.Height);
            TextRenderer.DrawText(e.Graphics, info.GroupText ?? "", FontOf(a), textRect, a.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            using (var pen = new Pen(SystemColors.ControlDark)) e.Graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
        }

        // ================================================================ focus and selection from the table

        void Table_CurrentCellChanged(object sender, EventArgs e)
        {
            var t = Table;
            if (syncing || t?.CurrentCell == null) return;
            int h = HandleAtRow(t.CurrentCell.RowIndex);
            var column = ColumnAt(t.CurrentCell.ColumnIndex);
            if (IsEditing && (h != focusedHandle || (column != null && column != focusedColumn))) CloseEditor();
            if (column != null) focusedColumn = column;
            if (h != focusedHandle) SetFocus(h, focusedHandle, false);
            if (keyboardNavigation && OptionsSelection.MultiSelect && !FieldSelection)
            {
                keyboardNavigation = false;
                if ((navigationModifiers & Keys.Shift) != 0) SelectFromAnchor(h, FocusedColumn, true);
                else if ((navigationModifiers & Keys.Control) == 0) SelectOnly(h, FocusedColumn);
            }
            t.Invalidate();
        }

        void SelectOnly(int h, GridColumn column)
        {
            selectedKeys.Clear(); selectedGroups.Clear(); selectedCells.Clear();
            selectionAnchorKey = IsGroupRow(h) ? (object)GroupAt(h).Key : KeyOfHandle(h);
            anchorColumn = column;
            if (CellSelection && column != null && IsDataRow(h)) SelectCell(h, column);
            else SetRowSelected(h, true);
        }
        GridColumn anchorColumn;

        void SelectFromAnchor(int h, GridColumn column, bool clear)
        {
            int anchor = selectionAnchorKey is string gk ? HandleOfGroupKey(gk) : HandleOfKey(selectionAnchorKey);
            if (anchor == Invalid) { SelectOnly(h, column); return; }
            if (clear) { selectedKeys.Clear(); selectedGroups.Clear(); selectedCells.Clear(); }
            if (CellSelection && column != null) SelectCells(anchor, anchorColumn ?? column, h, column);
            else SelectRange(anchor, h);
        }

        void ToggleSelected(int h, GridColumn column)
        {
            if (CellSelection && column != null && IsDataRow(h))
            {
                if (IsCellSelected(h, column)) UnselectCell(h, column); else SelectCell(h, column);
            }
            else SetRowSelected(h, !IsRowSelected(h));
            selectionAnchorKey = IsGroupRow(h) ? (object)GroupAt(h).Key : KeyOfHandle(h);
            anchorColumn = column;
        }

        void Table_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (syncing || !(e.Column.Tag is GridColumn c)) return;
            if (e.Column.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill) return;
            c.LoadWidth(e.Column.Width);
            PartnerColumnsChanged();
        }

        void Table_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            var t = Table;
            if (syncing || t == null) return;
            var order = t.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => c.Tag as GridColumn).Where(c => c != null).ToList();
            if (order.Count != visibleOrder.Count) return;
            visibleOrder.Clear();
            visibleOrder.AddRange(order);
            PartnerColumnsChanged();
        }

        void Table_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var t = Table;
            if (t == null || !(t.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
            if (e.Button == MouseButtons.Right)
            {
                var p = t.GetCellDisplayRectangle(e.ColumnIndex, -1, false).Location;
                ShowColumnMenu(c, new Point(p.X + e.X, p.Y + e.Y));
                return;
            }
            if (e.Button != MouseButtons.Left || !OptionsCustomization.AllowSort || c.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            if (IsEditing) CloseEditor();
            var mods = Control.ModifierKeys;
            var current = SortInfo.OrderOf(c);
            var next = (mods & Keys.Control) != 0 ? DevExpress.Data.ColumnSortOrder.None
                : current == DevExpress.Data.ColumnSortOrder.Ascending ? DevExpress.Data.ColumnSortOrder.Descending : DevExpress.Data.ColumnSortOrder.Ascending;
            BeginDataUpdate();
            try
            {
                if ((mods & Keys.Shift) == 0)
                    for (int i = SortInfo.Count - 1; i >= 0; i--) if (SortInfo[i].Column != c && !groupOrder.Contains(SortInfo[i].Column)) SortInfo.RemoveAt(i);
                SortInfo.Set(c, next);
            }
            finally { EndDataUpdate(); }
        }

        // ================================================================ mouse and keys (called by GridTable)

        Point ToGrid(Point tablePoint)
        {
            var t = Table;
            return t == null ? tablePoint : new Point(tablePoint.X + t.Left, tablePoint.Y + t.Top);
        }

        DXMouseEventArgs GridMouseArgs(MouseEventArgs e)
        {
            var p = ToGrid(e.Location);
            return new DXMouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        /// <summary>Mouse pressed on the table; true when the view handled it (the DataGridView does not).</summary>
        internal bool TableMouseDown(MouseEventArgs e)
        {
            var t = Table;
            var args = GridMouseArgs(e);
            mouseDownHandle = Invalid;
            mouseDownColumn = null;
            MouseDown?.Invoke(this, args);
            if (args.Handled || t == null) return args.Handled;
            var hit = t.HitTest(e.X, e.Y);
            if (hit.Type != DataGridViewHitTestType.Cell || hit.RowIndex < 0) { if (IsEditing) CloseEditor(); return false; }
            EnsureRows();
            int h = HandleAtRow(hit.RowIndex);
            var column = ColumnAt(hit.ColumnIndex);
            mouseDownHandle = h;
            mouseDownColumn = column;
            if (IsEditing) CloseEditor();
            if (t.CanFocus && !t.Focused) t.Focus();
            if (IsGroupRow(h))
            {
                var g = GroupAt(h);
                var rowRect = t.GetRowDisplayRectangle(hit.RowIndex, false);
                int left = rowRect.X + (t.RowHeadersVisible ? t.RowHeadersWidth : 0);
                bool selectorBox = CheckBoxColumnShown && OptionsSelection.ShowCheckBoxSelectorInGroupRow == DefaultBoolean.True && e.X < left + 22;
                if (selectorBox && e.Button == MouseButtons.Left) { SetRowSelected(h, !IsRowSelected(h)); return true; }
                int glyph = left + 4 + g.Level * GroupIndent + (CheckBoxColumnShown && OptionsSelection.ShowCheckBoxSelectorInGroupRow == DefaultBoolean.True ? 20 : 0);
                if (e.Button == MouseButtons.Left && OptionsView.ShowGroupExpandCollapseButtons && e.X >= glyph - 2 && e.X <= glyph + 12)
                    SetRowExpanded(h, !IsExpanded(g));
                SetFocus(h, focusedHandle, false);
                if (e.Button == MouseButtons.Left) ApplyClickSelection(h, null);
                if (e.Button == MouseButtons.Right) ShowGroupMenu(h, ToGrid(e.Location));
                return true;
            }
            if (IsSelectorColumn(hit.ColumnIndex))
            {
                if (e.Button == MouseButtons.Left) { SetRowSelected(h, !IsRowSelected(h)); SetFocus(h, focusedHandle, false); }
                return true;
            }
            if (column != null) focusedColumn = column;
            SetFocus(h, focusedHandle, false);
            if (e.Button == MouseButtons.Left) ApplyClickSelection(h, column);
            else if (e.Button == MouseButtons.Right) ShowRowMenu(h, column, ToGrid(e.Location));
            InvalidateDisplay();
            return true;
        }

        void ApplyClickSelection(int h, GridColumn column)
        {
            if (!OptionsSelection.MultiSelect || FieldSelection) return;
            var mods = Control.ModifierKeys;
            if ((mods & Keys.Control) != 0) ToggleSelected(h, column);
            else if ((mods & Keys.Shift) != 0) SelectFromAnchor(h, column, true);
            else SelectOnly(h, column);
        }

        internal bool TableMouseUp(MouseEventArgs e)
        {
            var t = Table;
            var args = GridMouseArgs(e);
            MouseUp?.Invoke(this, args);
            if (args.Handled || t == null) { mouseDownHandle = Invalid; return args.Handled; }
            var hit = t.HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && mouseDownHandle != Invalid && IsDataRow(mouseDownHandle))
            {
                int h = HandleAtRow(hit.RowIndex);
                var column = ColumnAt(hit.ColumnIndex);
                if (h == mouseDownHandle && column == mouseDownColumn && column != null)
                {
                    Click?.Invoke(this, args);
                    RowCellClick?.Invoke(this, new RowCellClickEventArgs(args, h, column));
                    // A click that leaves a SingleClick link editor open on this cell opens the link at once.
                    if (e.Button == MouseButtons.Left && activeEditor is GridHyperLinkEditor link && link.Properties.SingleClick && editColumn == column && FocusedRowHandle == h)
                        link.Properties.RaiseOpenLink(link, new OpenLinkEventArgs(link.EditValue));
                }
            }
            mouseDownHandle = Invalid;
            return false;
        }

        internal void TableMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, GridMouseArgs(e));

        internal void TableDoubleClick(MouseEventArgs e)
        {
            var args = GridMouseArgs(e);
            DoubleClick?.Invoke(this, args);
            if (args.Handled) return;
            var hit = CalcHitInfo(args.Location);
            if (hit.InGroupRow) SetRowExpanded(hit.RowHandle, !GetRowExpanded(hit.RowHandle));
        }

        /// <summary>A key pressed in the table: ProcessGridKey, then KeyDown, then the view's own keys; true when handled.</summary>
        internal bool TableKeyDown(KeyEventArgs e)
        {
            if (GridControl != null && GridControl.RaiseProcessGridKey(e)) return true;
            KeyDown?.Invoke(this, e);
            if (e.Handled) return true;
            EnsureRows();
            int h = focusedHandle;
            switch (e.KeyCode)
            {
                case Keys.F2:
                    ShowEditor();
                    return true;
                case Keys.Enter:
                    if (IsEditing) { CloseEditor(); return true; }
                    if (IsGroupRow(h)) { SetRowExpanded(h, !GetRowExpanded(h)); return true; }
                    if (CanEdit(h, FocusedColumn)) { ShowEditor(); return true; }
                    break;
                case Keys.Escape:
                    if (IsEditing) { HideEditor(); return true; }
                    break;
                case Keys.Add:
                case Keys.Right:
                    if (IsGroupRow(h) && !e.Control) { SetRowExpanded(h, true); return true; }
                    break;
                case Keys.Subtract:
                case Keys.Left:
                    if (IsGroupRow(h) && !e.Control) { SetRowExpanded(h, false); return true; }
                    break;
                case Keys.Space:
                    if (FieldSelection || IsGroupRow(h) && OptionsSelection.MultiSelect) { SetRowSelected(h, !IsRowSelected(h)); return true; }
                    break;
                case Keys.A:
                    if (e.Control && !e.Alt) { SelectAll(); return true; }
                    break;
                case Keys.C:
                    if (e.Control && !e.Alt) { CopyToClipboard(); return true; }
                    break;
            }
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown
                || e.KeyCode == Keys.Home || e.KeyCode == Keys.End || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Tab)
            {
                if (IsEditing) CloseEditor();
                keyboardNavigation = true;
                navigationModifiers = e.Modifiers;
            }
            return false;
        }

        internal void TableKeyUp(KeyEventArgs e)
        {
            keyboardNavigation = false;
            KeyUp?.Invoke(this, e);
        }

        internal void TableKeyPress(KeyPressEventArgs e)
        {
            KeyPress?.Invoke(this, e);
            if (e.Handled || IsEditing || char.IsControl(e.KeyChar)) return;
            if (!CanEdit(focusedHandle, FocusedColumn)) return;
            ShowEditor();
            if (activeEditor is TextEdit te && !te.ReadOnly) { te.Text = e.KeyChar.ToString(); te.SelectionStart = te.Text.Length; }
            else if (activeEditor is CheckEdit ce && e.KeyChar == ' ') ce.Toggle();
            e.Handled = true;
        }

        // ================================================================ hit test and scrolling

        /// <summary>What is under <paramref name="point"/> (GridControl client coordinates).</summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            var t = Table;
            if (t == null) return new GridHitInfo(Invalid, null, GridHitTest.None);
            var hit = t.HitTest(point.X - t.Left, point.Y - t.Top);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                return new GridHitInfo(Invalid, ColumnAt(hit.ColumnIndex), GridHitTest.Column);
            if (hit.RowIndex < 0) return new GridHitInfo(Invalid, null, GridHitTest.None);
            EnsureRows();
            int h = HandleAtRow(hit.RowIndex);
            if (IsGroupRow(h)) return new GridHitInfo(h, GroupAt(h).Column, GridHitTest.GroupRow);
            if (hit.Type == DataGridViewHitTestType.RowHeader) return new GridHitInfo(h, null, GridHitTest.RowIndicator);
            if (hit.Type != DataGridViewHitTestType.Cell) return new GridHitInfo(Invalid, null, GridHitTest.None);
            var column = ColumnAt(hit.ColumnIndex);
            return new GridHitInfo(h, column, column != null ? GridHitTest.RowCell : GridHitTest.Row);
        }

        /// <summary>Visible index of the first row shown.</summary>
        public int TopRowIndex
        {
            get
            {
                var t = Table;
                try { return t == null || t.RowCount == 0 ? 0 : Math.Max(0, t.FirstDisplayedScrollingRowIndex); }
                catch (InvalidOperationException) { return 0; }
            }
            set
            {
                var t = Table;
                if (t == null) return;
                SyncDisplay();
                if (t.RowCount == 0) return;
                try { t.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(value, t.RowCount - 1)); }
                catch (InvalidOperationException) { }
                catch (ArgumentOutOfRangeException) { }
            }
        }

        /// <summary>
        /// The invalidate argument is ignored in this stub. In DevExpress it chooses whether the
        /// view is repainted after the row is scrolled into view.
        /// </summary>
        public void MakeRowVisible(int rowHandle, bool invalidate = false)
        {
            var t = Table;
            int vi = GetVisibleIndex(rowHandle);
            if (t == null || vi < 0 || vi >= t.RowCount) return;
            try
            {
                int first = t.FirstDisplayedScrollingRowIndex, count = t.DisplayedRowCount(false);
                if (vi < first) t.FirstDisplayedScrollingRowIndex = vi;
                else if (count > 0 && vi >= first + count) t.FirstDisplayedScrollingRowIndex = Math.Max(0, vi - count + 1);
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>Widens every visible column to its header and cell texts.</summary>
        public void BestFitColumns()
        {
            BeginUpdate();
            try { foreach (var c in visibleOrder.ToList()) BestFitColumn(c); }
            finally { EndUpdate(); }
        }

        internal void BestFitColumn(GridColumn column)
        {
            var t = Table;
            Font font = t?.Font ?? Control.DefaultFont;
            int width = TextRenderer.MeasureText(column.Caption ?? "", font).Width + 24;
            EnsureRows();
            // Only the first 500 data rows are measured, by data-row handle, so a wider text
            // further down is not taken into account. In DevExpress, best fit reads all rows
            // unless OptionsView.BestFitMaxRowCount sets a limit.
            int rows = Math.Min(dataRows.Count, 500);
            for (int h = 0; h < rows; h++)
            {
                string s = DisplayTextOf(column, GetRowCellValue(h, column), h);
                if (s.Length > 0) width = Math.Max(width, TextRenderer.MeasureText(s, font).Width + 12);
            }
            if (IsCheckColumn(column)) width = Math.Max(width, 30);
            if (column.MaxWidth > 0) width = Math.Min(width, column.MaxWidth);
            width = Math.Max(width, column.MinWidth);
            column.Width = width;
        }
    }
}
