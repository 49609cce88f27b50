// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): the grid's data view, with
// only the members 001_EvvaFen calls. This file holds the data model: columns, row handles, focus, selection, editing.
// GridView.Display.cs binds it to the GridControl's DataGridView; GridView.Layout.cs saves/restores layouts and exports.
//
// Row handles: 0..RowCount-1 are data rows in view order (after CustomRowFilter, filters and sorting); negative handles
// are group rows (PHASE 2: grouping); InvalidRowHandle = int.MinValue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : BaseView
    {
        const int Invalid = GridControl.InvalidRowHandle;

        List<int> rows = new List<int>();                 // row handle -> list-source index
        readonly SortedSet<int> selectedRows = new SortedSet<int>();
        readonly Dictionary<int, HashSet<GridColumn>> selectedCells = new Dictionary<int, HashSet<GridColumn>>();
        readonly Dictionary<string, CriteriaOperator> expressions = new Dictionary<string, CriteriaOperator>();
        int focusedRowHandle = Invalid;
        GridColumn focusedColumn;
        string activeFilterString = "";
        string findFilterText = "";
        int updateLock;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        // ---------------------------------------------------------------- columns

        public GridColumnCollection Columns { get; }

        /// <summary>Shown columns in display order.</summary>
        public ReadOnlyCollection<GridColumn> VisibleColumns =>
            Columns.Where(c => c.Visible).Select((c, i) => (c, i)).OrderBy(t => t.c.VisibleIndex).ThenBy(t => t.i).Select(t => t.c).ToList().AsReadOnly();

        public ReadOnlyCollection<GridColumn> GroupedColumns =>
            Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList().AsReadOnly();

        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public GridFormatRuleCollection FormatRules { get; } = new GridFormatRuleCollection();
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();

        internal void OnColumnsChanged() { if (updateLock == 0) SyncColumns(); }
        internal void OnColumnVisibleIndexChanged(GridColumn column) => OnColumnsChanged();
        internal void OnColumnSortChanged(GridColumn column) => RefreshData();
        internal void OnColumnFilterChanged(GridColumn column) { RefreshData(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }

        /// <summary>When a data source is bound to a view without columns, one visible column per field is created.</summary>
        void PopulateColumns()
        {
            if (Data == null || Columns.Count > 0) return;
            foreach (PropertyDescriptor p in Data.Properties)
                Columns.Add(new GridColumn { FieldName = p.Name, Name = "col" + p.Name, Visible = true });
        }

        internal void CopyColumnsFrom(GridView source)
        {
            foreach (var c in source.Columns)
                Columns.Add(new GridColumn
                {
                    FieldName = c.FieldName, Name = c.Name, Caption = c.Caption, VisibleIndex = c.VisibleIndex, Width = c.Width,
                    ColumnEdit = c.ColumnEdit, UnboundType = c.UnboundType, UnboundDataType = c.UnboundDataType, UnboundExpression = c.UnboundExpression,
                });
        }

        // ---------------------------------------------------------------- data and row handles

        internal override void OnDataSourceChanged()
        {
            PopulateColumns();
            selectedRows.Clear();
            selectedCells.Clear();
            RebuildRows();
            SyncColumns();
            FocusedRowHandle = RowCount > 0 ? 0 : Invalid;
        }

        /// <summary>Re-reads the rows: CustomRowFilter, then ActiveFilterString and column filters, then sorting.
        /// PHASE 2: find filter (FindFilterText) and grouping.</summary>
        void RebuildRows()
        {
            var result = new List<int>();
            int count = Data?.Count ?? 0;
            var filters = new List<CriteriaOperator>();
            if (ActiveFilterEnabled) filters.Add(CriteriaOperator.Parse(activeFilterString));
            foreach (var c in Columns) { var f = CriteriaOperator.Parse(c.FilterInfo.FilterString); if (f != null) filters.Add(f); }
            for (int i = 0; i < count; i++)
            {
                if (CustomRowFilter != null)
                {
                    var e = new RowFilterEventArgs(i);
                    CustomRowFilter(this, e);
                    if (e.Handled) { if (e.Visible) result.Add(i); continue; }
                }
                if (filters.Count > 0)
                {
                    int row = i;
                    Func<string, object> fields = name => GetListSourceValue(row, Columns.ColumnByFieldName(name), name);
                    if (!filters.All(f => f.Fit(fields))) continue;
                }
                result.Add(i);
            }
            SortRows(result);
            rows = result;
        }

        void SortRows(List<int> list)
        {
            var sortColumns = SortInfo.Select(s => s.Column).Concat(Columns).Where(c => c.SortOrder != ColumnSortOrder.None).Distinct().ToList();
            if (sortColumns.Count == 0) return;
            StartSorting?.Invoke(this, EventArgs.Empty);
            list.Sort((a, b) =>
            {
                foreach (var c in sortColumns)
                {
                    object v1 = GetListSourceValue(a, c, c.FieldName), v2 = GetListSourceValue(b, c, c.FieldName);
                    int r;
                    var e = new CustomColumnSortEventArgs(c, v1, v2, c.SortOrder, a, b);
                    if (c.SortMode == ColumnSortMode.Custom && CustomColumnSort != null) CustomColumnSort(this, e);
                    r = e.Handled ? e.Result : CompareValues(v1, v2);
                    if (r != 0) return c.SortOrder == ColumnSortOrder.Descending ? -r : r;
                }
                return a.CompareTo(b);
            });
            EndSorting?.Invoke(this, EventArgs.Empty);
        }

        static int CompareValues(object a, object b)
        {
            bool na = a == null || a is DBNull, nb = b == null || b is DBNull;
            if (na || nb) return na == nb ? 0 : na ? -1 : 1;
            try { return Comparer.Default.Compare(a, b); }
            catch (ArgumentException) { return string.CompareOrdinal(a.ToString(), b.ToString()); }
        }

        /// <summary>A field value of a list-source row; unbound columns are computed from their UnboundExpression.</summary>
        object GetListSourceValue(int listIndex, GridColumn column, string fieldName)
        {
            if (Data == null) return null;
            if (column != null && column.IsUnbound && column.UnboundExpression.Length > 0)
            {
                if (!expressions.TryGetValue(column.UnboundExpression, out CriteriaOperator expr))
                    expressions[column.UnboundExpression] = expr = CriteriaOperator.Parse(column.UnboundExpression);
                return expr?.Evaluate(name => Data.GetValue(listIndex, name));
            }
            return Data.GetValue(listIndex, column?.FieldName ?? fieldName);
        }

        int ListIndex(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : -1;

        public int RowCount => rows.Count;
        public override int DataRowCount => rows.Count;

        public override void RefreshData()
        {
            if (updateLock > 0) return;
            RebuildRows();
            SyncRows();
        }

        public override void BeginUpdate() => updateLock++;
        public override void EndUpdate()
        {
            if (updateLock > 0 && --updateLock == 0) { RebuildRows(); SyncColumns(); }
        }

        /// <summary>The bound item of a row: a DataRowView for tables and views, else the list element.</summary>
        public object GetRow(int rowHandle) => Data?.GetRow(ListIndex(rowHandle));
        public DataRow GetDataRow(int rowHandle) => Data?.GetDataRow(ListIndex(rowHandle));
        public object GetFocusedRow() => GetRow(focusedRowHandle);
        public DataRow GetFocusedDataRow() => GetDataRow(focusedRowHandle);

        public object GetRowCellValue(int rowHandle, string fieldName) =>
            GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName), fieldName);
        public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column, column?.FieldName);

        object GetRowCellValue(int rowHandle, GridColumn column, string fieldName)
        {
            int index = ListIndex(rowHandle);
            return index < 0 ? null : GetListSourceValue(index, column, fieldName);
        }

        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName) =>
            GetListSourceValue(listSourceRowIndex, Columns.ColumnByFieldName(fieldName), fieldName);

        public void SetRowCellValue(int rowHandle, string fieldName, object value) =>
            SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName }, value);

        /// <summary>Writes the value to the data source and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            int index = ListIndex(rowHandle);
            if (index < 0 || Data == null || column == null) return;
            Data.SetValue(index, column.FieldName, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            InvalidateRow(rowHandle);
        }

        public object GetFocusedValue() => GetRowCellValue(focusedRowHandle, focusedColumn);
        public object FocusedValue => GetFocusedValue();

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;
        public bool IsFilterRow(int rowHandle) => rowHandle == GridControl.AutoFilterRowHandle;
        public int GetVisibleIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? rowHandle : -1;

        // ---------------------------------------------------------------- grouping (PHASE 2)

        internal void GroupBy(GridColumn column, bool group)
        {
            column.GroupIndex = group ? GroupedColumns.Count(c => c != column) : -1;
            RefreshData();
        }
        public int GroupCount => GroupedColumns.Count;
        public bool IsGroupRow(int rowHandle) => rowHandle < 0 && rowHandle != Invalid && rowHandle > GridControl.AutoFilterRowHandle;
        public int GetChildRowCount(int rowHandle) => 0;
        public int GetChildRowHandle(int rowHandle, int childIndex) => Invalid;
        public int GetParentRowHandle(int rowHandle) => Invalid;
        public object GetGroupRowValue(int rowHandle) => null;
        public bool GetRowExpanded(int rowHandle) => true;
        public void ExpandGroupRow(int rowHandle) { }
        public void ExpandAllGroups() { }
        public void ClearGrouping() { foreach (var c in Columns) c.GroupIndex = -1; RefreshData(); }

        // ---------------------------------------------------------------- sorting and filtering

        public void ClearSorting()
        {
            BeginUpdate();
            SortInfo.Clear();
            foreach (var c in Columns) c.SortOrder = ColumnSortOrder.None;
            EndUpdate();
        }

        /// <summary>The view filter in DevExpress criteria syntax ("" = none).</summary>
        public string ActiveFilterString
        {
            get => activeFilterString;
            set { activeFilterString = value ?? ""; RefreshData(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        }
        public bool ActiveFilterEnabled => activeFilterString.Trim().Length > 0;

        /// <summary>The view filter as a criteria object; never null (designer code calls BeginInit/EndInit on it).</summary>
        public CriteriaOperator FilterCriteria => CriteriaOperator.Parse(activeFilterString) ?? emptyCriteria;
        static readonly CriteriaOperator emptyCriteria = CriteriaOperator.Parse("True");

        /// <summary>Text of the find panel; '"phrase"' searches the phrase across visible columns (PHASE 2).</summary>
        public string FindFilterText
        {
            get => findFilterText;
            set { findFilterText = value ?? ""; RefreshData(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>Opens the filter editor (PHASE 2: a dialog editing ActiveFilterString).</summary>
        public void ShowFilterEditor(GridColumn column) { }
        /// <summary>Opens a column's filter drop-down (PHASE 2).</summary>
        public void ShowFilterPopup(GridColumn column) { }

        public FilterPanelMode FilterPanelMode { get; set; }

        // ---------------------------------------------------------------- focus

        public int FocusedRowHandle
        {
            get => focusedRowHandle;
            set
            {
                if (value == focusedRowHandle) return;
                int prev = focusedRowHandle;
                focusedRowHandle = value;
                ShowFocusedRow();
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, value));
                FocusedRowObjectChanged?.Invoke(this, new FocusedRowObjectChangedEventArgs(value, GetRow(value)));
            }
        }

        public GridColumn FocusedColumn
        {
            get => focusedColumn ?? VisibleColumns.FirstOrDefault();
            set { focusedColumn = value; ShowFocusedRow(); }
        }

        public void FocusInvalidRow() => FocusedRowHandle = Invalid;
        public bool IsFocusedView => GridControl != null && GridControl.ContainsFocus;
        public void Focus() => GridControl?.Focus();

        // ---------------------------------------------------------------- selection

        bool CheckBoxSelection => OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect && OptionsSelection.CheckBoxSelectorField.Length > 0;
        bool CellSelection => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect;

        /// <summary>Selected row handles in view order; without MultiSelect, the focused row.</summary>
        public int[] GetSelectedRows()
        {
            if (!OptionsSelection.MultiSelect) return IsValidRowHandle(focusedRowHandle) ? new[] { focusedRowHandle } : new int[0];
            if (CheckBoxSelection) return Enumerable.Range(0, RowCount).Where(IsRowSelected).ToArray();
            if (CellSelection) return selectedCells.Where(p => p.Value.Count > 0).Select(p => p.Key).OrderBy(h => h).ToArray();
            return selectedRows.ToArray();
        }
        public int SelectedRowsCount => GetSelectedRows().Length;

        public bool IsRowSelected(int rowHandle)
        {
            if (CheckBoxSelection)
            {
                object v = GetRowCellValue(rowHandle, OptionsSelection.CheckBoxSelectorField);
                return v is bool b && b;
            }
            return selectedRows.Contains(rowHandle) || (selectedCells.TryGetValue(rowHandle, out var cells) && cells.Count > 0);
        }

        public void SelectRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle)) return;
            if (CheckBoxSelection) SetRowCellValue(rowHandle, OptionsSelection.CheckBoxSelectorField, true);
            else if (CellSelection) foreach (var c in VisibleColumns) CellsOf(rowHandle).Add(c);
            else selectedRows.Add(rowHandle);
            OnSelectionChanged();
        }

        public void SelectAll()
        {
            for (int h = 0; h < RowCount; h++)
            {
                if (CheckBoxSelection) SetRowCellValue(h, OptionsSelection.CheckBoxSelectorField, true);
                else if (CellSelection) foreach (var c in VisibleColumns) CellsOf(h).Add(c);
                else selectedRows.Add(h);
            }
            OnSelectionChanged();
        }

        public void ClearSelection()
        {
            if (CheckBoxSelection) for (int h = 0; h < RowCount; h++) if (IsRowSelected(h)) SetRowCellValue(h, OptionsSelection.CheckBoxSelectorField, false);
            selectedRows.Clear();
            selectedCells.Clear();
            OnSelectionChanged();
        }

        HashSet<GridColumn> CellsOf(int rowHandle)
        {
            if (!selectedCells.TryGetValue(rowHandle, out var set)) selectedCells[rowHandle] = set = new HashSet<GridColumn>();
            return set;
        }

        public bool IsCellSelected(int rowHandle, GridColumn column) =>
            CellSelection ? selectedCells.TryGetValue(rowHandle, out var set) && set.Contains(column) : IsRowSelected(rowHandle);

        public void SelectCell(int rowHandle, GridColumn column)
        {
            if (!IsValidRowHandle(rowHandle) || column == null) return;
            CellsOf(rowHandle).Add(column);
            OnSelectionChanged();
        }

        /// <summary>Selects the rectangle of cells between the two corners (visible column order).</summary>
        public void SelectCells(int startRowHandle, GridColumn startColumn, int endRowHandle, GridColumn endColumn)
        {
            var visible = VisibleColumns;
            int c1 = visible.IndexOf(startColumn), c2 = visible.IndexOf(endColumn);
            if (c1 < 0 || c2 < 0) return;
            for (int h = Math.Min(startRowHandle, endRowHandle); h <= Math.Max(startRowHandle, endRowHandle); h++)
                if (IsValidRowHandle(h))
                    for (int c = Math.Min(c1, c2); c <= Math.Max(c1, c2); c++) CellsOf(h).Add(visible[c]);
            OnSelectionChanged();
        }

        public GridColumn[] GetSelectedCells(int rowHandle) =>
            selectedCells.TryGetValue(rowHandle, out var set) ? VisibleColumns.Where(set.Contains).ToArray() : new GridColumn[0];

        void OnSelectionChanged()
        {
            ShowSelection();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        // ---------------------------------------------------------------- editing

        /// <summary>The in-place editor while a cell is edited (PHASE 2: a BaseEdit from the column's repository item,
        /// hosted by the GridControl), else null.</summary>
        public BaseEdit ActiveEditor { get; private set; }
        public bool IsEditing => ActiveEditor != null || (GridControl?.Table.IsCurrentCellInEditMode ?? false);

        public void ShowEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            if (e.Cancel || GridControl == null || !GridControl.Table.BeginEdit(true)) return;
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        public void CloseEditor() { PostEditor(); GridControl?.Table.EndEdit(); ActiveEditor = null; }
        public override void PostEditor() => GridControl?.Table.CommitEdit(DataGridViewDataErrorContexts.Commit);
        public void UpdateCurrentRow() => PostEditor();

        // ---------------------------------------------------------------- options, appearance, misc

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsClipboard OptionsClipboard { get; } = new GridOptionsClipboard();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public string ViewCaption { get; set; } = "";
        public int IndicatorWidth { get; set; } = -1;
        public int MouseWheelScrollLines { get; set; } = -1;
        public BorderStyles BorderStyle { get; set; }

        // ---------------------------------------------------------------- events

        public event RowCellClickEventHandler RowCellClick;
        public event RowCellStyleEventHandler RowCellStyle;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowFilterEventHandler CustomRowFilter;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedRowObjectChangedEventHandler FocusedRowObjectChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event RowAllowEventHandler GroupRowCollapsing;
        public event EventHandler ColumnFilterChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        /// <summary>Raised with a DXMouseEventArgs (handlers cast it and read Location).</summary>
        public event EventHandler DoubleClick;
    }

    /// <summary>GridView.GroupSummary: the group summaries (kept for layouts; PHASE 2: shown in group rows).</summary>
    public class GridGroupSummaryItemCollection : Collection<KeyValuePair<SummaryItemType, string>>
    {
        public void Add(SummaryItemType summaryType, string fieldName) => Add(new KeyValuePair<SummaryItemType, string>(summaryType, fieldName));
    }
}
