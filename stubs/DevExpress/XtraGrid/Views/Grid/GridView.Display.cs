// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): the display side. The view
// drives its GridControl's DataGridView in virtual mode: one DataGridView column per visible GridColumn (Tag = the
// GridColumn), one row per row handle; values come from GetRowCellValue; mouse, key, click, focus and style events of
// the DataGridView are raised as the view's events.
// PHASE 2: group rows, in-place editors from repository items (ActiveEditor), header/indicator custom draw, menus.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        DataGridView attached;
        bool syncing;
        Point lastMouse;

        DataGridView Table => GridControl?.MainView == this ? GridControl.Table : null;

        internal override void OnGridControlChanged()
        {
            if (attached != null) Detach(attached);
            attached = GridControl?.Table;
            if (attached != null) Attach(attached);
        }

        void Attach(DataGridView t)
        {
            t.CellValueNeeded += Table_CellValueNeeded;
            t.CellValuePushed += Table_CellValuePushed;
            t.CellFormatting += Table_CellFormatting;
            t.CellMouseClick += Table_CellMouseClick;
            t.CurrentCellChanged += Table_CurrentCellChanged;
            t.SelectionChanged += Table_SelectionChanged;
            t.MouseDown += Table_MouseDown;
            t.MouseUp += Table_MouseUp;
            t.MouseMove += Table_MouseMove;
            t.DoubleClick += Table_DoubleClick;
            t.KeyDown += Table_KeyDown;
            t.KeyUp += Table_KeyUp;
        }

        void Detach(DataGridView t)
        {
            t.CellValueNeeded -= Table_CellValueNeeded;
            t.CellValuePushed -= Table_CellValuePushed;
            t.CellFormatting -= Table_CellFormatting;
            t.CellMouseClick -= Table_CellMouseClick;
            t.CurrentCellChanged -= Table_CurrentCellChanged;
            t.SelectionChanged -= Table_SelectionChanged;
            t.MouseDown -= Table_MouseDown;
            t.MouseUp -= Table_MouseUp;
            t.MouseMove -= Table_MouseMove;
            t.DoubleClick -= Table_DoubleClick;
            t.KeyDown -= Table_KeyDown;
            t.KeyUp -= Table_KeyUp;
        }

        /// <summary>Rebuilds the DataGridView columns from the visible GridColumns, then the rows.</summary>
        void SyncColumns()
        {
            var t = Table;
            if (t == null || updateLock > 0) return;
            syncing = true;
            try
            {
                t.RowCount = 0;
                t.Columns.Clear();
                foreach (var c in VisibleColumns)
                {
                    DataGridViewColumn dc = c.ColumnType == typeof(bool) && !(c.ColumnEdit is RepositoryItemImageComboBox)
                        ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    dc.Name = string.IsNullOrEmpty(c.Name) ? c.FieldName : c.Name;
                    dc.HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : "";
                    dc.Width = Math.Max(c.Width, 5);
                    dc.ReadOnly = c.ReadOnly;
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    dc.Tag = c;
                    t.Columns.Add(dc);
                }
                t.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                t.RowHeadersVisible = OptionsView.ShowIndicator;
                t.MultiSelect = OptionsSelection.MultiSelect;
                t.SelectionMode = CellSelection ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
                t.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
                t.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            }
            finally { syncing = false; }
            SyncRows();
        }

        /// <summary>Shows the current row handles.</summary>
        void SyncRows()
        {
            var t = Table;
            if (t == null || updateLock > 0) return;
            syncing = true;
            try
            {
                if (t.RowCount != rows.Count) t.RowCount = rows.Count;
                t.Invalidate();
            }
            finally { syncing = false; }
            ShowFocusedRow();
            ShowSelection();
        }

        void InvalidateRow(int rowHandle)
        {
            var t = Table;
            if (t != null && rowHandle >= 0 && rowHandle < t.RowCount) t.InvalidateRow(rowHandle);
        }

        void ShowFocusedRow()
        {
            var t = Table;
            if (t == null || syncing || t.ColumnCount == 0) return;
            syncing = true;
            try
            {
                if (!IsValidRowHandle(focusedRowHandle) || focusedRowHandle >= t.RowCount) { t.CurrentCell = null; return; }
                int col = focusedColumn != null ? t.Columns.Cast<DataGridViewColumn>().ToList().FindIndex(c => c.Tag == focusedColumn) : -1;
                t.CurrentCell = t.Rows[focusedRowHandle].Cells[col >= 0 ? col : Math.Max(0, t.CurrentCell?.ColumnIndex ?? 0)];
            }
            catch (InvalidOperationException) { }
            finally { syncing = false; }
        }

        void ShowSelection()
        {
            var t = Table;
            if (t == null || syncing) return;
            syncing = true;
            try
            {
                t.ClearSelection();
                if (CellSelection)
                {
                    foreach (var p in selectedCells)
                        if (p.Key < t.RowCount)
                            foreach (DataGridViewColumn dc in t.Columns)
                                if (p.Value.Contains((GridColumn)dc.Tag)) t.Rows[p.Key].Cells[dc.Index].Selected = true;
                }
                else foreach (int h in selectedRows) if (h < t.RowCount) t.Rows[h].Selected = true;
            }
            finally { syncing = false; }
        }

        /// <summary>The text shown in a cell: image-combo descriptions, DisplayFormat, or the value.</summary>
        internal string GetDisplayText(int rowHandle, GridColumn column)
        {
            object value = GetRowCellValue(rowHandle, column);
            if (column.ColumnEdit is RepositoryItemImageComboBox combo)
                return combo.Items.GetItem(value)?.Description ?? "";
            if (value == null || value is DBNull) return "";
            var format = column.DisplayFormat.FormatString.Length > 0 ? column.DisplayFormat : column.ColumnEdit?.DisplayFormat;
            return format != null && format.FormatString.Length > 0 ? format.Format(value) : Convert.ToString(value);
        }

        void Table_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (!(Table?.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
            e.Value = Table.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn ? GetRowCellValue(e.RowIndex, c) is bool b && b : (object)GetDisplayText(e.RowIndex, c);
        }

        void Table_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (Table?.Columns[e.ColumnIndex].Tag is GridColumn c) SetRowCellValue(e.RowIndex, c, e.Value);
        }

        void Table_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (RowCellStyle == null || e.RowIndex < 0 || !(Table?.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
            var appearance = new AppearanceObject { BackColor = e.CellStyle.BackColor, ForeColor = e.CellStyle.ForeColor, Font = e.CellStyle.Font };
            RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, c, appearance));
            e.CellStyle.BackColor = appearance.BackColor;
            e.CellStyle.ForeColor = appearance.ForeColor;
            e.CellStyle.Font = appearance.Font;
        }

        void Table_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var args = new MouseEventArgs(e.Button, e.Clicks, lastMouse.X, lastMouse.Y, e.Delta);
            RowCellClick?.Invoke(this, new RowCellClickEventArgs(args, e.RowIndex, Table?.Columns[e.ColumnIndex].Tag as GridColumn));
        }

        void Table_CurrentCellChanged(object sender, EventArgs e)
        {
            if (syncing || Table?.CurrentCell == null) return;
            focusedColumn = Table.Columns[Table.CurrentCell.ColumnIndex].Tag as GridColumn;
            FocusedRowHandle = Table.CurrentCell.RowIndex;
        }

        void Table_SelectionChanged(object sender, EventArgs e)
        {
            if (syncing || Table == null) return;
            selectedRows.Clear();
            selectedCells.Clear();
            if (CellSelection)
                foreach (DataGridViewCell cell in Table.SelectedCells) CellsOf(cell.RowIndex).Add((GridColumn)Table.Columns[cell.ColumnIndex].Tag);
            else if (OptionsSelection.MultiSelect)
                foreach (DataGridViewRow row in Table.SelectedRows) selectedRows.Add(row.Index);
            SelectionChanged?.Invoke(this, new DevExpress.Data.SelectionChangedEventArgs());
        }

        void Table_MouseDown(object sender, MouseEventArgs e) { lastMouse = e.Location; MouseDown?.Invoke(this, DXMouseEventArgs.GetMouseArgs(e)); }
        void Table_MouseUp(object sender, MouseEventArgs e) => MouseUp?.Invoke(this, DXMouseEventArgs.GetMouseArgs(e));
        void Table_MouseMove(object sender, MouseEventArgs e) { lastMouse = e.Location; MouseMove?.Invoke(this, DXMouseEventArgs.GetMouseArgs(e)); }
        void Table_DoubleClick(object sender, EventArgs e) => DoubleClick?.Invoke(this, new DXMouseEventArgs(MouseButtons.Left, 2, lastMouse.X, lastMouse.Y, 0));
        void Table_KeyDown(object sender, KeyEventArgs e) => KeyDown?.Invoke(this, e);
        void Table_KeyUp(object sender, KeyEventArgs e) => KeyUp?.Invoke(this, e);

        /// <summary>What is under <paramref name="point"/> (grid client coordinates).</summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            var t = Table;
            if (t == null) return new GridHitInfo(GridControl.InvalidRowHandle, null, false);
            var hit = t.HitTest(point.X, point.Y);
            bool inRow = hit.RowIndex >= 0;
            var column = hit.ColumnIndex >= 0 ? t.Columns[hit.ColumnIndex].Tag as GridColumn : null;
            return new GridHitInfo(inRow ? hit.RowIndex : GridControl.InvalidRowHandle, column, inRow);
        }

        /// <summary>Index of the first row shown.</summary>
        public int TopRowIndex
        {
            get => Table?.FirstDisplayedScrollingRowIndex ?? 0;
            set
            {
                var t = Table;
                if (t != null && t.RowCount > 0) t.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(value, t.RowCount - 1));
            }
        }

        public void BestFitColumns() => Table?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
    }
}
