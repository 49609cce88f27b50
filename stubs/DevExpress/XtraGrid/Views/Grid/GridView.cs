// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): the grid's data view, with
// only the members 001_EvvaFen calls. This file holds the data model: columns and their order, row handles, sorting,
// grouping, filtering, focus and selection. GridView.Display.cs drives the GridControl's DataGridView,
// GridView.Editing.cs the in-place editors, GridView.Menus.cs the menus and filter dialogs, GridView.Layout.cs layouts,
// export and clipboard.
//
// Row handles: data rows are 0..DataRowCount-1 in view order (after CustomRowFilter, the filters and sorting, grouped
// columns sorted first); group rows are -1, -2, ... in display order; InvalidRowHandle = int.MinValue. RowCount counts
// the rows shown (group rows and the data rows of expanded groups). Rows are recomputed lazily after a change; a value
// changed in the data source keeps the row handles until the next refresh (posted to the grid, or RefreshData), so
// loops over handles that write values stay stable.
// Focus and selection follow the data row (or the group's values), not the handle, across sorting and filtering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : BaseView
    {
        const int Invalid = GridControl.InvalidRowHandle;

        // ---- columns
        readonly List<GridColumn> visibleOrder = new List<GridColumn>();
        readonly List<GridColumn> groupOrder = new List<GridColumn>();
        int initDepth;
        int dataLock;
        bool rowsDirtyInLock;

        // ---- rows (valid while rowsValid)
        bool rowsValid;
        bool softDirty;
        bool softRefreshPosted;
        List<int> dataRows = new List<int>();                    // data handle -> list index
        Dictionary<object, int> listIndexOfKey = new Dictionary<object, int>(RowKeyComparer.Instance);
        int[] handleOfList = new int[0];                          // list index -> data handle (-1: filtered out)
        List<GroupRow> groups = new List<GroupRow>();             // group handle -1-i -> groups[i]
        int[] parentOfData = new int[0];                          // data handle -> innermost group handle (or Invalid)
        List<int> shown = new List<int>();                        // visible index -> handle
        Dictionary<int, int> visibleIndexOf = new Dictionary<int, int>();
        readonly Dictionary<string, bool> groupExpanded = new Dictionary<string, bool>();

        // ---- focus and selection (by row key: the DataRow or list item; groups by value path)
        int focusedHandle = Invalid;
        object focusedKey;
        string focusedGroupKey;
        GridColumn focusedColumn;
        readonly HashSet<object> selectedKeys = new HashSet<object>(RowKeyComparer.Instance);
        readonly HashSet<string> selectedGroups = new HashSet<string>();
        readonly Dictionary<object, HashSet<GridColumn>> selectedCells = new Dictionary<object, HashSet<GridColumn>>(RowKeyComparer.Instance);
        object selectionAnchorKey;

        // ---- filters
        string activeFilterString = "";
        string findFilterText = "";
        bool activeFilterEnabled = true;
        readonly Dictionary<string, CriteriaOperator> parsed = new Dictionary<string, CriteriaOperator>();
        readonly Dictionary<string, CriteriaOperator> parsedExpressions = new Dictionary<string, CriteriaOperator>();
        [ThreadStatic] static int expressionDepth;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
            OptionsSelection.Changed += SyncDisplay;
        }

        // ================================================================ columns

        public GridColumnCollection Columns { get; }

        /// <summary>Shown columns in display order.</summary>
        public ReadOnlyCollection<GridColumn> VisibleColumns =>
            (OrdersColumns ? visibleOrder.ToList() : PendingOrder()).AsReadOnly();

        /// <summary>Grouped columns in grouping order.</summary>
        public ReadOnlyCollection<GridColumn> GroupedColumns => groupOrder.ToList().AsReadOnly();

        public GridColumnSortInfoCollection SortInfo { get; }
        public GridFormatRuleCollection FormatRules { get; } = new GridFormatRuleCollection();
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();

        /// <summary>False while the view is initialising: columns keep their VisibleIndex numbers as given.</summary>
        internal bool OrdersColumns => initDepth == 0;

        internal int VisibleIndexOf(GridColumn column) => visibleOrder.IndexOf(column);

        internal void SetColumnVisible(GridColumn column, bool visible)
        {
            bool now = visibleOrder.Contains(column);
            if (now == visible) return;
            if (visible) visibleOrder.Add(column); else visibleOrder.Remove(column);
            OnColumnsChanged();
        }

        internal void SetColumnVisibleIndex(GridColumn column, int index)
        {
            if (index < 0) { SetColumnVisible(column, false); return; }
            int old = visibleOrder.IndexOf(column);
            if (old >= 0) visibleOrder.RemoveAt(old);
            visibleOrder.Insert(Math.Min(index, visibleOrder.Count), column);
            if (old != visibleOrder.IndexOf(column)) OnColumnsChanged();
        }

        /// <summary>The visible order made from the VisibleIndex numbers kept during initialisation.</summary>
        List<GridColumn> PendingOrder() =>
            Columns.Select((c, i) => (c, i)).Where(t => t.c.PendingVisibleIndex >= 0)
                .OrderBy(t => t.c.PendingVisibleIndex).ThenBy(t => t.i).Select(t => t.c).ToList();

        internal void OnColumnAdded(GridColumn column)
        {
            if (OrdersColumns)
            {
                int pending = column.PendingVisibleIndex;
                if (pending == GridColumn.Append) visibleOrder.Add(column);
                else if (pending >= 0) visibleOrder.Insert(Math.Min(pending, visibleOrder.Count), column);
            }
            if (column.PendingSortOrder != ColumnSortOrder.None) { var o = column.PendingSortOrder; column.PendingSortOrder = ColumnSortOrder.None; SortInfo.Set(column, o); }
            if (column.PendingGroupIndex >= 0) { int g = column.PendingGroupIndex; column.PendingGroupIndex = -1; SetGroupIndex(column, g); }
            OnColumnDataChanged(column);
        }

        internal void OnColumnRemoving(GridColumn column)
        {
            column.PendingVisibleIndex = OrdersColumns ? visibleOrder.IndexOf(column) : column.PendingVisibleIndex;
            visibleOrder.Remove(column);
            int s = SortInfo.IndexOf(column);
            if (s >= 0) SortInfo.RemoveAt(s);
            groupOrder.Remove(column);
            if (focusedColumn == column) focusedColumn = null;
            foreach (var set in selectedCells.Values) set.Remove(column);
            if (ActiveEditorColumn == column) HideEditor();
            if (column.FilterInfo.FilterString.Length > 0) InvalidateRows();
        }

        internal void OnColumnsChanged() { columnsDirty = true; SyncDisplay(); PartnerColumnsChanged(); }
        internal void OnColumnAppearanceChanged(GridColumn column) { columnsDirty = true; SyncDisplay(); }
        internal void OnColumnWidthChanged(GridColumn column) { ShowColumnWidth(column); PartnerColumnsChanged(); }

        /// <summary>FieldName or unbound settings changed: values, types and rows may differ.</summary>
        internal void OnColumnDataChanged(GridColumn column)
        {
            columnsDirty = true;
            if (column.SortIndex >= 0 || column.GroupIndex >= 0 || column.FilterInfo.FilterString.Length > 0 || column.IsComputed)
                InvalidateRows();
            else SyncDisplay();
        }

        /// <summary>A column's filter or the view filter changed (column null): closes the editor and filters again.</summary>
        internal void OnColumnFilterChanged(GridColumn column)
        {
            CloseEditor();
            InvalidateRows();
            PartnerFilterChanged();
            ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void OnSortChanged()
        {
            sortChanged = true;
            InvalidateRows();
            PartnerSortChanged();
        }
        bool sortChanged;

        /// <summary>When a data source is bound to a view without columns, one visible column per field is created.</summary>
        void PopulateColumns()
        {
            // This stub creates columns whenever the view has none and never reads an
            // AutoPopulateColumns setting. In DevExpress, OptionsBehavior.AutoPopulateColumns
            // decides whether binding a data source creates columns.
            if (Data == null || Columns.Count > 0) return;
            BeginDataUpdate();
            try
            {
                foreach (PropertyDescriptor p in Data.Properties)
                    Columns.Add(new GridColumn { FieldName = p.Name, Name = "col" + p.Name, Visible = true });
            }
            finally { EndDataUpdate(); }
        }

        public override void BeginInit() => initDepth++;

        public override void EndInit()
        {
            if (initDepth == 0 || --initDepth > 0) return;
            visibleOrder.Clear();
            visibleOrder.AddRange(PendingOrder());
            foreach (var c in Columns) c.PendingVisibleIndex = -1;
            columnsDirty = true;
            InvalidateRows();
        }

        /// <summary>Groups changes to columns and sorting: rows are recomputed once at the end.</summary>
        internal void BeginDataUpdate() => dataLock++;
        internal void EndDataUpdate()
        {
            if (dataLock > 0 && --dataLock == 0 && rowsDirtyInLock) { rowsDirtyInLock = false; InvalidateRows(); }
        }

        // ================================================================ data source

        internal override void OnDataSourceChanged(ListSource old)
        {
            if (old?.List is IBindingList ob) ob.ListChanged -= Data_ListChanged;
            if (Data?.List is IBindingList nb) nb.ListChanged += Data_ListChanged;
            HideEditor();
            PopulateColumns();
            selectedKeys.Clear(); selectedGroups.Clear(); selectedCells.Clear();
            selectionAnchorKey = null;
            groupExpanded.Clear();
            columnsDirty = true;
            int prev = focusedHandle;
            focusedKey = null; focusedGroupKey = null; focusedHandle = Invalid;
            rowsValid = false; softDirty = false;
            EnsureRows();
            int first = shown.Count > 0 ? shown[0] : Invalid;
            SetFocus(first, prev, prev != Invalid || first != Invalid);
            if (RowSelection && first >= 0) SetRowSelected(first, true);
            SyncDisplay();
        }

        /// <summary>Re-reads a list whose items were added or removed (RefreshDataSource); keeps focus and selection.</summary>
        internal override void OnDataSourceRefreshed(ListSource old)
        {
            if (old?.List is IBindingList ob) ob.ListChanged -= Data_ListChanged;
            if (Data?.List is IBindingList nb) nb.ListChanged += Data_ListChanged;
            HideEditor();
            InvalidateRows();
        }

        void Data_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                // Values changed: the row keeps its handle until the posted refresh re-sorts and re-filters.
                if (rowsValid && e.NewIndex >= 0 && e.NewIndex < handleOfList.Length) InvalidateDataRowDisplay(handleOfList[e.NewIndex]);
                if (OptionsBehavior.ImmediateUpdateRowPosition || FilterActive || CustomRowFilter != null)
                {
                    softDirty = true;
                    PostSoftRefresh();
                }
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
            {
                RefreshListSource();
                columnsDirty = true;
            }
            // Rows added, removed or moved: recomputed when next read; the display catches up once per batch.
            rowsValid = false;
            softDirty = false;
            if (dataLock > 0) { rowsDirtyInLock = true; return; }
            var grid = GridControl;
            if (grid != null && grid.IsHandleCreated) PostSoftRefresh(true);
            else SyncDisplay();
        }

        void PostSoftRefresh(bool display = false)
        {
            var grid = GridControl;
            if (display) displayPending = true;
            if (softRefreshPosted || grid == null || !grid.IsHandleCreated || grid.IsDisposed) return;
            softRefreshPosted = true;
            try { grid.BeginInvoke(new Action(ApplySoftRefresh)); }
            catch (InvalidOperationException) { softRefreshPosted = false; }
        }
        bool displayPending;

        /// <summary>Posted after data-source changes: values changed re-sort and re-filter now (unless an update or an
        /// editor is open), added or removed rows are shown.</summary>
        void ApplySoftRefresh()
        {
            softRefreshPosted = false;
            bool display = displayPending;
            displayPending = false;
            if (softDirty && updateLock == 0 && !IsEditing) { InvalidateRows(); return; }
            if (display) SyncDisplay();
        }

        /// <summary>Marks the rows for recomputation and refreshes the display (deferred while updates are locked).</summary>
        void InvalidateRows()
        {
            if (dataLock > 0) { rowsDirtyInLock = true; rowsValid = false; return; }
            rowsValid = false;
            softDirty = false;
            SyncDisplay();
        }

        // ================================================================ building rows

        sealed class GroupRow
        {
            public int Handle;
            public int Level;
            public GridColumn Column;
            public object Value;
            public string Key;
            public int Parent = Invalid;
            public readonly List<int> Children = new List<int>();
            public int FirstData, DataCount;
        }

        internal static object KeyOf(object row) => row is DataRowView v ? v.Row : row;
        object RowKeyAt(int listIndex) => KeyOf(Data?.GetRow(listIndex));

        /// <summary>Recomputes the rows if needed; focus and selection keep their data rows.</summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void EnsureRows()
        {
            if (rowsValid) return;
            int oldFocus = focusedHandle;
            object oldFocusRow = focusedKey;
            BuildRows();
            rowsValid = true;
            softDirty = false;
            ResolveFocus(oldFocus, oldFocusRow);
            // This stub raises StartSorting and EndSorting back to back after the rows are already
            // rebuilt, and only on the UI thread when sorting or grouping is set. DevExpress
            // raises StartSorting before the sort and EndSorting after it.
            if (sortChanged && OnUiThread && (SortInfo.Count > 0 || groupOrder.Count > 0))
            {
                sortChanged = false;
                StartSorting?.Invoke(this, EventArgs.Empty);
                EndSorting?.Invoke(this, EventArgs.Empty);
            }
            sortChanged = false;
        }

        void BuildRows()
        {
            int count = Data?.Count ?? 0;
            var keys = new Dictionary<object, int>(RowKeyComparer.Instance);
            for (int i = 0; i < count; i++) { object k = RowKeyAt(i); if (k != null && !keys.ContainsKey(k)) keys[k] = i; }
            listIndexOfKey = keys;

            var filters = CurrentFilters();
            Func<string, object> findFields = null;
            int currentRow = 0;
            var list = new List<int>(count);
            for (int i = 0; i < count; i++)
            {
                if (CustomRowFilter != null)
                {
                    var e = new RowFilterEventArgs(i);
                    CustomRowFilter(this, e);
                    if (e.Handled) { if (e.Visible) list.Add(i); continue; }
                }
                currentRow = i;
                Func<string, object> fields = name => FieldValue(currentRow, name);
                bool fit = true;
                foreach (var f in filters.Criteria) if (!Fits(f, fields)) { fit = false; break; }
                if (fit && filters.Find != null)
                {
                    findFields = name => FindFieldText(currentRow, name);
                    fit = filters.Find.Matches(findFields);
                }
                if (fit) list.Add(i);
            }

            var sortColumns = groupOrder.Concat(SortInfo.Select(s => s.Column).Where(c => !groupOrder.Contains(c))).ToList();
            if (sortColumns.Count > 0)
            {
                // Values are read once per row and column.
                var values = new Dictionary<int, object[]>(list.Count);
                foreach (int i in list) values[i] = sortColumns.Select(c => SortValue(i, c)).ToArray();
                var orders = sortColumns.Select(c => groupOrder.Contains(c) && SortInfo.OrderOf(c) == ColumnSortOrder.None ? ColumnSortOrder.Ascending : SortInfo.OrderOf(c)).ToArray();
                list = list.OrderBy(i => i, Comparer<int>.Create((a, b) =>
                {
                    for (int k = 0; k < sortColumns.Count; k++)
                    {
                        int r = CompareForSort(sortColumns[k], values[a][k], values[b][k], orders[k], a, b);
                        if (r != 0) return orders[k] == ColumnSortOrder.Descending ? -r : r;
                    }
                    return a.CompareTo(b);
                })).ToList();
            }

            dataRows = list;
            handleOfList = Enumerable.Repeat(-1, count).ToArray();
            for (int h = 0; h < list.Count; h++) handleOfList[list[h]] = h;
            parentOfData = Enumerable.Repeat(Invalid, list.Count).ToArray();
            groups = new List<GroupRow>();
            if (groupOrder.Count > 0 && list.Count > 0) BuildGroups(0, list.Count, 0, Invalid, "");
            BuildShown();
        }

        void BuildGroups(int from, int to, int level, int parent, string parentKey)
        {
            var column = groupOrder[level];
            int start = from;
            while (start < to)
            {
                object value = SortValue(dataRows[start], column);
                int end = start + 1;
                while (end < to && CompareValues(SortValue(dataRows[end], column), value) == 0) end++;
                var g = new GroupRow
                {
                    Handle = -1 - groups.Count, Level = level, Column = column, Value = value,
                    Key = parentKey + "/" + column.FieldName + "=" + KeyText(value), Parent = parent, FirstData = start, DataCount = end - start,
                };
                groups.Add(g);
                if (parent != Invalid) GroupAt(parent).Children.Add(g.Handle);
                if (level + 1 < groupOrder.Count) BuildGroups(start, end, level + 1, g.Handle, g.Key);
                else for (int h = start; h < end; h++) { g.Children.Add(h); parentOfData[h] = g.Handle; }
                start = end;
            }
        }

        static string KeyText(object value) => value == null || value is DBNull ? "\0" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

        GroupRow GroupAt(int handle) => groups[-1 - handle];

        bool IsExpanded(GroupRow g) => groupExpanded.TryGetValue(g.Key, out bool e) ? e : OptionsBehavior.AutoExpandAllGroups;

        void BuildShown()
        {
            var list = new List<int>();
            if (groups.Count == 0) list.AddRange(Enumerable.Range(0, dataRows.Count));
            else
            {
                void Add(GroupRow g)
                {
                    list.Add(g.Handle);
                    if (!IsExpanded(g)) return;
                    foreach (int c in g.Children) if (c < 0) Add(GroupAt(c)); else list.Add(c);
                }
                foreach (var g in groups) if (g.Level == 0) Add(g);
            }
            shown = list;
            visibleIndexOf = new Dictionary<int, int>(list.Count);
            for (int i = 0; i < list.Count; i++) visibleIndexOf[list[i]] = i;
        }

        /// <summary>A value used for sorting and grouping (display text with SortMode DisplayText).</summary>
        object SortValue(int listIndex, GridColumn column) =>
            column.SortMode == ColumnSortMode.DisplayText ? (object)DisplayTextOf(column, GetListSourceValue(listIndex, column, column.FieldName))
                : GetListSourceValue(listIndex, column, column.FieldName);

        int CompareForSort(GridColumn column, object v1, object v2, ColumnSortOrder order, int row1, int row2)
        {
            if (column.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
            {
                var e = new CustomColumnSortEventArgs(column, v1, v2, order, row1, row2);
                CustomColumnSort(this, e);
                if (e.Handled) return e.Result;
            }
            return CompareValues(v1, v2);
        }

        internal static int CompareValues(object a, object b)
        {
            bool na = a == null || a is DBNull, nb = b == null || b is DBNull;
            if (na || nb) return na == nb ? 0 : na ? -1 : 1;
            if (a is string sa && b is string sb) return string.Compare(sa, sb, StringComparison.CurrentCulture);
            if (a.GetType() != b.GetType() && IsNumber(a) && IsNumber(b))
            {
                try { return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b)); }
                catch (OverflowException) { return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b)); }
            }
            try { return Comparer.Default.Compare(a, b); }
            catch (ArgumentException) { return string.CompareOrdinal(a.ToString(), b.ToString()); }
        }

        static bool IsNumber(object v) => v is byte || v is sbyte || v is short || v is ushort || v is int || v is uint || v is long
            || v is ulong || v is float || v is double || v is decimal;

        // ---------------------------------------------------------------- values

        /// <summary>A field value of a list-source row; computed columns are evaluated from their UnboundExpression.</summary>
        object GetListSourceValue(int listIndex, GridColumn column, string fieldName)
        {
            if (Data == null || listIndex < 0 || listIndex >= Data.Count) return null;
            if (column != null && column.IsComputed) return Compute(listIndex, column);
            object v = Data.GetValue(listIndex, column?.FieldName ?? fieldName);
            return v;
        }

        object Compute(int listIndex, GridColumn column)
        {
            var expr = ParseExpression(column.UnboundExpression);
            if (expr == null || expressionDepth > 16) return null;
            expressionDepth++;
            try
            {
                object v = expr.Evaluate(name => FieldValue(listIndex, name));
                if (v == null || v is DBNull || column.UnboundDataType == null) return v;
                Type t = Nullable.GetUnderlyingType(column.UnboundDataType) ?? column.UnboundDataType;
                if (t.IsInstanceOfType(v) || !(v is IConvertible)) return v;
                try { return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { return v; }
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException)) { return null; }
            finally { expressionDepth--; }
        }

        /// <summary>[Name] in criteria: the column with that FieldName (computed ones included), else the data field.</summary>
        object FieldValue(int listIndex, string name)
        {
            var column = Columns.ColumnByFieldName(name);
            return GetListSourceValue(listIndex, column, name);
        }

        CriteriaOperator ParseExpression(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            lock (parsedExpressions)
            {
                if (parsedExpressions.TryGetValue(text, out var c)) return c;
                try { c = CriteriaOperator.Parse(text); }
                catch (Exception ex) when (!(ex is OutOfMemoryException)) { c = null; }
                parsedExpressions[text] = c;
                return c;
            }
        }

        // ---------------------------------------------------------------- filtering

        sealed class Filters
        {
            public readonly List<CriteriaOperator> Criteria = new List<CriteriaOperator>();
            public FindFilter Find;
        }

        bool FilterActive => (activeFilterEnabled && (activeFilterString.Length > 0 || Columns.Any(c => c.FilterInfo.FilterString.Length > 0)))
            || findFilterText.Trim().Length > 0;

        Filters CurrentFilters()
        {
            var f = new Filters();
            if (activeFilterEnabled)
            {
                AddCriteria(f, activeFilterString);
                foreach (var c in Columns) AddCriteria(f, c.FilterInfo.FilterString);
            }
            f.Find = FindFilter.Create(findFilterText, VisibleColumns, ParseFilter);
            return f;
        }

        void AddCriteria(Filters f, string text)
        {
            var c = ParseFilter(text);
            if (c != null) f.Criteria.Add(c);
        }

        /// <summary>Parses filter text; text the criteria parser rejects filters nothing (it is kept as given).</summary>
        CriteriaOperator ParseFilter(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            lock (parsed)
            {
                if (parsed.TryGetValue(text, out var c)) return c;
                try { c = CriteriaOperator.Parse(text); }
                catch (Exception ex) when (!(ex is OutOfMemoryException)) { c = null; }
                parsed[text] = c;
                return c;
            }
        }

        static bool Fits(CriteriaOperator criteria, Func<string, object> fields)
        {
            try { return criteria.Fit(fields); }
            catch (NotImplementedException) { return true; }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException) { return false; }
        }

        /// <summary>The find panel's text of a column for a row: the cell's display text, lower case.</summary>
        object FindFieldText(int listIndex, string fieldName)
        {
            var column = Columns.ColumnByFieldName(fieldName);
            if (column == null) return "";
            return DisplayTextOf(column, GetListSourceValue(listIndex, column, column.FieldName)).ToLowerInvariant();
        }

        /// <summary>The find panel's search: words (or "quoted phrases") looked for in the display text of the visible
        /// columns, case-insensitively, through the criteria evaluator (Contains). A row is shown when it holds one of
        /// the plain words, all the +words and none of the -words.</summary>
        sealed class FindFilter
        {
            readonly List<CriteriaOperator> any = new List<CriteriaOperator>(), all = new List<CriteriaOperator>(), none = new List<CriteriaOperator>();

            public static FindFilter Create(string text, IList<GridColumn> columns, Func<string, CriteriaOperator> parse)
            {
                if (string.IsNullOrWhiteSpace(text) || columns.Count == 0) return null;
                var f = new FindFilter();
                int i = 0;
                while (i < text.Length)
                {
                    while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
                    if (i >= text.Length) break;
                    char mode = ' ';
                    if ((text[i] == '+' || text[i] == '-') && i + 1 < text.Length && !char.IsWhiteSpace(text[i + 1])) mode = text[i++];
                    string term;
                    if (text[i] == '"')
                    {
                        int close = text.IndexOf('"', i + 1);
                        if (close < 0) close = text.Length;
                        term = text.Substring(i + 1, close - i - 1);
                        i = Math.Min(text.Length, close + 1);
                    }
                    else
                    {
                        int end = i;
                        while (end < text.Length && !char.IsWhiteSpace(text[end])) end++;
                        term = text.Substring(i, end - i);
                        i = end;
                    }
                    if (term.Length == 0) continue;
                    string literal = "'" + term.ToLowerInvariant().Replace("'", "''") + "'";
                    string criteria = string.Join(" Or ", columns.Select(c => "Contains([" + c.FieldName.Replace("]", "]]") + "], " + literal + ")"));
                    var op = parse(criteria);
                    if (op == null) continue;
                    (mode == '+' ? f.all : mode == '-' ? f.none : f.any).Add(op);
                }
                return f.any.Count + f.all.Count + f.none.Count == 0 ? null : f;
            }

            public bool Matches(Func<string, object> fields) =>
                (any.Count == 0 || any.Any(c => Fits(c, fields))) && all.All(c => Fits(c, fields)) && !none.Any(c => Fits(c, fields));
        }

        // ================================================================ rows API

        public int RowCount { get { EnsureRows(); return shown.Count; } }
        public override int DataRowCount { get { EnsureRows(); return dataRows.Count; } }

        int ListIndex(int rowHandle)
        {
            EnsureRows();
            return rowHandle >= 0 && rowHandle < dataRows.Count ? dataRows[rowHandle] : -1;
        }

        /// <summary>Re-applies sorting, grouping and filtering to the current data and redraws.</summary>
        public override void RefreshData()
        {
            rowsValid = false;
            softDirty = false;
            if (dataLock > 0) { rowsDirtyInLock = true; return; }
            SyncDisplay();
        }

        /// <summary>The bound item of a row: a DataRowView for tables and views, else the list element; null for group rows.</summary>
        public object GetRow(int rowHandle) => Data?.GetRow(ListIndex(rowHandle));
        public DataRow GetDataRow(int rowHandle) => Data?.GetDataRow(ListIndex(rowHandle));
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);

        public object GetRowCellValue(int rowHandle, string fieldName) =>
            GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName), fieldName);
        public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column, column?.FieldName);

        object GetRowCellValue(int rowHandle, GridColumn column, string fieldName)
        {
            if (IsGroupRow(rowHandle))
            {
                var g = GroupAt(rowHandle);
                return column != null && g.Column == column ? g.Value : null;
            }
            int index = ListIndex(rowHandle);
            return index < 0 ? null : GetListSourceValue(index, column, fieldName);
        }

        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName) =>
            GetListSourceValue(listSourceRowIndex, Columns.ColumnByFieldName(fieldName), fieldName);

        /// <summary>The display text of a cell (descriptions of image-combo items, DisplayFormat).</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) =>
            column == null ? "" : DisplayTextOf(column, GetRowCellValue(rowHandle, column), rowHandle);

        public void SetRowCellValue(int rowHandle, string fieldName, object value) =>
            SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName }, value);

        /// <summary>Writes the value to the data source (converted to the field's type) and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            int index = ListIndex(rowHandle);
            if (index < 0 || Data == null || column == null || column.IsComputed) return;
            if (!TryConvert(value, Data.GetFieldType(column.FieldName), out object converted)) return;
            Data.SetValue(index, column.FieldName, converted);
            InvalidateDataRowDisplay(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }

        /// <summary>Converts a value (typically editor text) to a field type; blank text becomes DBNull.</summary>
        internal static bool TryConvert(object value, Type fieldType, out object result)
        {
            result = value;
            if (value == null || value is DBNull || fieldType == null) return true;
            Type t = Nullable.GetUnderlyingType(fieldType) ?? fieldType;
            if (t == typeof(object) || t.IsInstanceOfType(value)) return true;
            if (value is string s && t != typeof(string))
            {
                if (s.Trim().Length == 0) { result = DBNull.Value; return true; }
                try
                {
                    result = t == typeof(bool) && (s == "0" || s == "1") ? s == "1" : Convert.ChangeType(s.Trim(), t, System.Globalization.CultureInfo.CurrentCulture);
                    return true;
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { return false; }
            }
            if (value is IConvertible)
            {
                try { result = Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture); return true; }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { return false; }
            }
            return true;
        }

        public object GetFocusedValue() => GetRowCellValue(FocusedRowHandle, FocusedColumn);
        public object FocusedValue => GetFocusedValue();

        public bool IsValidRowHandle(int rowHandle)
        {
            EnsureRows();
            return (rowHandle >= 0 && rowHandle < dataRows.Count) || (rowHandle < 0 && rowHandle >= -groups.Count);
        }
        public bool IsDataRow(int rowHandle) { EnsureRows(); return rowHandle >= 0 && rowHandle < dataRows.Count; }
        public bool IsFilterRow(int rowHandle) => rowHandle == GridControl.AutoFilterRowHandle;
        public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle;

        /// <summary>Position of a row among the rows shown (-1: not shown, e.g. in a collapsed group).</summary>
        public int GetVisibleIndex(int rowHandle) { EnsureRows(); return visibleIndexOf.TryGetValue(rowHandle, out int i) ? i : -1; }
        public int GetVisibleRowHandle(int visibleIndex) { EnsureRows(); return visibleIndex >= 0 && visibleIndex < shown.Count ? shown[visibleIndex] : Invalid; }

        /// <summary>The data-source index of a row (-1 for group rows and invalid handles).</summary>
        public int GetDataSourceRowIndex(int rowHandle) => ListIndex(rowHandle);
        /// <summary>The row handle of a data-source index (Invalid when filtered out).</summary>
        public int GetRowHandle(int listSourceIndex) { EnsureRows(); return listSourceIndex >= 0 && listSourceIndex < handleOfList.Length && handleOfList[listSourceIndex] >= 0 ? handleOfList[listSourceIndex] : Invalid; }

        int HandleOfKey(object key)
        {
            if (key == null) return Invalid;
            EnsureRows();
            return listIndexOfKey.TryGetValue(key, out int li) && li < handleOfList.Length && handleOfList[li] >= 0 ? handleOfList[li] : Invalid;
        }

        int HandleOfGroupKey(string key)
        {
            if (key == null) return Invalid;
            EnsureRows();
            foreach (var g in groups) if (g.Key == key) return g.Handle;
            return Invalid;
        }

        object KeyOfHandle(int handle) { int li = ListIndex(handle); return li < 0 ? null : RowKeyAt(li); }

        // ================================================================ grouping

        internal int GroupIndexOf(GridColumn column) => groupOrder.IndexOf(column);

        internal void SetGroupIndex(GridColumn column, int index)
        {
            int old = groupOrder.IndexOf(column);
            if (index < 0) { if (old < 0) return; groupOrder.RemoveAt(old); }
            else
            {
                if (old >= 0) groupOrder.RemoveAt(old);
                groupOrder.Insert(Math.Min(index, groupOrder.Count), column);
                if (old == groupOrder.IndexOf(column)) return;
            }
            sortChanged = true;
            columnsDirty = true;
            InvalidateRows();
            PartnerSortChanged();
        }

        public int GroupCount => groupOrder.Count;
        public bool IsGroupRow(int rowHandle) { EnsureRows(); return rowHandle < 0 && rowHandle >= -groups.Count; }
        public int GetRowLevel(int rowHandle)
        {
            if (IsGroupRow(rowHandle)) return GroupAt(rowHandle).Level;
            return IsDataRow(rowHandle) ? groupOrder.Count : -1;
        }

        public int GetChildRowCount(int rowHandle) => IsGroupRow(rowHandle) ? GroupAt(rowHandle).Children.Count : 0;
        public int GetChildRowHandle(int rowHandle, int childIndex)
        {
            if (!IsGroupRow(rowHandle)) return Invalid;
            var c = GroupAt(rowHandle).Children;
            return childIndex >= 0 && childIndex < c.Count ? c[childIndex] : Invalid;
        }
        public int GetParentRowHandle(int rowHandle)
        {
            if (IsGroupRow(rowHandle)) return GroupAt(rowHandle).Parent;
            return IsDataRow(rowHandle) ? parentOfData[rowHandle] : Invalid;
        }
        /// <summary>The value a group row stands for (null for data rows).</summary>
        public object GetGroupRowValue(int rowHandle) => IsGroupRow(rowHandle) ? GroupAt(rowHandle).Value : null;
        public string GetGroupRowDisplayText(int rowHandle) => IsGroupRow(rowHandle) ? GroupText(GroupAt(rowHandle)) : "";

        public bool GetRowExpanded(int rowHandle) => IsGroupRow(rowHandle) && IsExpanded(GroupAt(rowHandle));

        public void ExpandGroupRow(int rowHandle) => SetRowExpanded(rowHandle, true, false);
        public void ExpandGroupRow(int rowHandle, bool recursive) => SetRowExpanded(rowHandle, true, recursive);
        public void CollapseGroupRow(int rowHandle) => SetRowExpanded(rowHandle, false, false);

        /// <summary>Expands or collapses a group row; GroupRowCollapsing may refuse a collapse.</summary>
        public void SetRowExpanded(int rowHandle, bool expanded, bool recursive = false)
        {
            if (!IsGroupRow(rowHandle)) return;
            var g = GroupAt(rowHandle);
            if (!expanded && IsExpanded(g))
            {
                var e = new RowAllowEventArgs(rowHandle);
                GroupRowCollapsing?.Invoke(this, e);
                if (!e.Allow) return;
            }
            groupExpanded[g.Key] = expanded;
            // A recursive change reaches only the direct child groups here, so levels two or more
            // below keep their state. DevExpress's recursive expand also reaches every nested
            // group level.
            if (recursive) foreach (int c in g.Children) if (c < 0) groupExpanded[GroupAt(c).Key] = expanded;
            BuildShown();
            SyncDisplay();
        }

        public void ExpandAllGroups()
        {
            EnsureRows();
            foreach (var g in groups) groupExpanded[g.Key] = true;
            BuildShown();
            SyncDisplay();
        }

        public void CollapseAllGroups()
        {
            EnsureRows();
            foreach (var g in groups)
            {
                if (!IsExpanded(g)) continue;
                var e = new RowAllowEventArgs(g.Handle);
                GroupRowCollapsing?.Invoke(this, e);
                if (e.Allow) groupExpanded[g.Key] = false;
            }
            BuildShown();
            SyncDisplay();
        }

        public void ClearGrouping()
        {
            if (groupOrder.Count == 0) return;
            groupOrder.Clear();
            sortChanged = true;
            columnsDirty = true;
            InvalidateRows();
            PartnerSortChanged();
        }

        /// <summary>Text of a group row: the column's GroupFormat ({0} caption, {1} value text, {2} summary) or "Caption: value",
        /// then the group summary.</summary>
        string GroupText(GroupRow g)
        {
            string value = GroupValueText(g);
            string summary = GroupSummaryText(g);
            string format = g.Column.GroupFormat.FormatString;
            if (format.Length > 0 && format.Contains("{"))
            {
                try { return string.Format(format, g.Column.Caption, value, summary).Trim(); }
                catch (FormatException) { }
            }
            return (g.Column.Caption + ": " + value + " " + summary).Trim();
        }

        string GroupValueText(GroupRow g) =>
            g.Column.SortMode == ColumnSortMode.DisplayText ? Convert.ToString(g.Value) : DisplayTextOf(g.Column, g.Value);

        string GroupSummaryText(GroupRow g)
        {
            var parts = new List<string>();
            foreach (var s in GroupSummary)
            {
                // Only Count items add text here, as "(Count=n)" with a fixed format. DevExpress
                // also computes Sum, Min, Max, Average and Custom group summaries and formats each
                // with the item's own display format, so those items show nothing in group rows in
                // this stub.
                if (s.Key != SummaryItemType.Count) continue;
                parts.Add("(Count=" + g.DataCount + ")");
            }
            return string.Join(" ", parts);
        }

        // ================================================================ sorting and filtering

        /// <summary>Removes the sorting of the columns that are not grouped.</summary>
        public void ClearSorting()
        {
            BeginDataUpdate();
            try { for (int i = SortInfo.Count - 1; i >= 0; i--) if (!groupOrder.Contains(SortInfo[i].Column)) SortInfo.RemoveAt(i); }
            finally { EndDataUpdate(); }
        }

        /// <summary>The view filter in DevExpress criteria syntax ("" = none). Returns the text exactly as set; column
        /// filters set later are joined to it ("(a) And (b)"); setting it clears the column filters.</summary>
        public string ActiveFilterString
        {
            get
            {
                var parts = new List<string>();
                if (activeFilterString.Trim().Length > 0) parts.Add(activeFilterString);
                foreach (var c in Columns) if (c.FilterInfo.FilterString.Trim().Length > 0) parts.Add(c.FilterInfo.FilterString);
                return parts.Count == 0 ? "" : parts.Count == 1 ? parts[0] : string.Join(" And ", parts.Select(p => "(" + p + ")"));
            }
            set
            {
                foreach (var c in Columns) c.LoadFilterInfo(ColumnFilterInfo.Empty);
                activeFilterString = value ?? "";
                OnColumnFilterChanged(null);
            }
        }

        /// <summary>Whether the view filter (and the column filters) are applied.</summary>
        public bool ActiveFilterEnabled
        {
            get => activeFilterEnabled;
            set { if (activeFilterEnabled == value) return; activeFilterEnabled = value; InvalidateRows(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>Clears the view filter and the column filters.</summary>
        public void ClearColumnsFilter() => ActiveFilterString = "";

        /// <summary>The view filter as a criteria object (designer code calls BeginInit/EndInit on it).</summary>
        public CriteriaOperator FilterCriteria
        {
            get
            {
                try { return CriteriaOperator.Parse(ActiveFilterString) ?? CriteriaOperator.Parse("True"); }
                catch (Exception ex) when (!(ex is OutOfMemoryException)) { return CriteriaOperator.Parse("True"); }
            }
            set => ActiveFilterString = CriteriaOperator.ToString(value);
        }

        /// <summary>Text of the find panel: words or "quoted phrases" searched in the visible columns' display text.</summary>
        public string FindFilterText
        {
            get => findFilterText;
            set
            {
                string v = value ?? "";
                if (v == findFilterText && v.Length == 0) return;
                findFilterText = v;
                InvalidateRows();
                ShowFindText();
                ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void ApplyFindFilter(string text) => FindFilterText = text;

        public FilterPanelMode FilterPanelMode { get; set; }

        // ================================================================ focus

        /// <summary>The focused row (group rows negative); follows its data row across sorting and filtering.</summary>
        public int FocusedRowHandle
        {
            get { EnsureRows(); return focusedHandle; }
            set
            {
                EnsureRows();
                int h = value;
                if (h != Invalid && !IsValidRowHandle(h))
                {
                    if (h >= 0 && dataRows.Count > 0) h = dataRows.Count - 1;
                    else if (h == GridControl.AutoFilterRowHandle || h == GridControl.NewItemRowHandle || h >= 0) h = Invalid;
                    else return;
                }
                if (h >= 0) MakeRowVisible(h);
                bool moved = h != focusedHandle;
                SetFocus(h, focusedHandle, false);
                // With multiple row selection, focusing a row in code selects it alone.
                if (moved && RowSelection && h >= 0) SelectOnly(h, FocusedColumn);
            }
        }

        void MakeRowVisible(int handle)
        {
            bool changed = false;
            for (int p = GetParentRowHandle(handle); p != Invalid; p = GroupAt(p).Parent)
                if (!IsExpanded(GroupAt(p))) { groupExpanded[GroupAt(p).Key] = true; changed = true; }
            if (changed) { BuildShown(); SyncDisplay(); }
        }

        void SetFocus(int handle, int raiseFrom, bool force)
        {
            if (!force && handle == focusedHandle) { ShowFocusedRow(); return; }
            if (IsEditing && handle != focusedHandle) CloseEditor();
            focusedHandle = handle;
            focusedKey = handle >= 0 ? KeyOfHandle(handle) : null;
            focusedGroupKey = IsGroupRow(handle) ? GroupAt(handle).Key : null;
            ShowFocusedRow();
            if (raiseFrom != handle || force) RaiseFocusChanged(raiseFrom, handle);
        }

        void RaiseFocusChanged(int prev, int handle)
        {
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, handle));
            FocusedRowObjectChanged?.Invoke(this, new FocusedRowObjectChangedEventArgs(handle, GetRow(handle)));
            PartnerFocusChanged();
        }

        /// <summary>After the rows were rebuilt: the focused data row keeps focus, or the same position when it is gone.</summary>
        void ResolveFocus(int oldHandle, object oldKey)
        {
            int h;
            if (focusedGroupKey != null) h = HandleOfGroupKey(focusedGroupKey);
            else if (focusedKey != null) h = HandleOfKey(focusedKey);
            else h = oldHandle;
            if (h == Invalid && oldHandle != Invalid)
            {
                if (dataRows.Count == 0) h = groups.Count > 0 ? -1 : Invalid;
                else h = oldHandle >= 0 ? Math.Min(oldHandle, dataRows.Count - 1) : (shown.Count > 0 ? shown[0] : Invalid);
            }
            else if (h != Invalid && !(h >= 0 ? h < dataRows.Count : h >= -groups.Count)) h = Invalid;
            focusedHandle = h;
            if (h >= 0) { focusedKey = RowKeyAt(dataRows[h]); focusedGroupKey = null; }
            else if (h != Invalid) { focusedKey = null; focusedGroupKey = GroupAt(h).Key; }
            else { focusedKey = null; focusedGroupKey = null; }
            if (h != oldHandle && OnUiThread && updateLock == 0) RaiseFocusChanged(oldHandle, h);
        }

        public GridColumn FocusedColumn
        {
            get => focusedColumn != null && focusedColumn.View == this && focusedColumn.Visible ? focusedColumn : VisibleColumns.FirstOrDefault();
            set
            {
                if (focusedColumn == value) return;
                if (IsEditing) CloseEditor();
                focusedColumn = value;
                ShowFocusedRow();
            }
        }

        public void FocusInvalidRow() => FocusedRowHandle = Invalid;
        public void MoveFirst() => FocusedRowHandle = GetVisibleRowHandle(0);
        public void MoveLast() => FocusedRowHandle = GetVisibleRowHandle(RowCount - 1);

        /// <summary>True when this view's grid has the keyboard focus (for a split view: the pane that has it).</summary>
        public bool IsFocusedView => GridControl != null && GridControl.ContainsFocus;
        public void Focus() => GridControl?.FocusTable();

        // ================================================================ selection

        /// <summary>Check-box selection bound to a data field (MultiSelectMode CheckBoxRowSelect + CheckBoxSelectorField).</summary>
        bool FieldSelection => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect
            && OptionsSelection.CheckBoxSelectorField.Length > 0;
        bool CellSelection => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect;
        bool RowSelection => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.RowSelect;
        bool CheckBoxColumnShown => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;

        /// <summary>Selected row handles in display order (group rows included); without MultiSelect, the focused row.</summary>
        public int[] GetSelectedRows()
        {
            EnsureRows();
            if (!OptionsSelection.MultiSelect) return IsValidRowHandle(focusedHandle) ? new[] { focusedHandle } : new int[0];
            var result = new List<int>();
            var seen = new HashSet<int>();
            foreach (int h in shown) if (IsRowSelected(h) && seen.Add(h)) result.Add(h);
            for (int h = 0; h < dataRows.Count; h++) if (!visibleIndexOf.ContainsKey(h) && IsRowSelected(h) && seen.Add(h)) result.Add(h);
            return result.ToArray();
        }

        public int SelectedRowsCount => GetSelectedRows().Length;

        public bool IsRowSelected(int rowHandle)
        {
            EnsureRows();
            if (!OptionsSelection.MultiSelect) return rowHandle == focusedHandle && IsValidRowHandle(rowHandle);
            if (IsGroupRow(rowHandle))
            {
                var g = GroupAt(rowHandle);
                if (FieldSelection) return g.DataCount > 0 && Enumerable.Range(g.FirstData, g.DataCount).All(IsRowSelected);
                return selectedGroups.Contains(g.Key);
            }
            if (!IsDataRow(rowHandle)) return false;
            if (FieldSelection)
            {
                object v = Data.GetValue(dataRows[rowHandle], OptionsSelection.CheckBoxSelectorField);
                return v is bool b && b;
            }
            object key = KeyOfHandle(rowHandle);
            if (CellSelection) return key != null && selectedCells.TryGetValue(key, out var cells) && cells.Count > 0;
            return key != null && selectedKeys.Contains(key);
        }

        public void SelectRow(int rowHandle) => SetRowSelected(rowHandle, true);
        public void UnselectRow(int rowHandle) => SetRowSelected(rowHandle, false);

        void SetRowSelected(int rowHandle, bool select, bool raise = true)
        {
            if (!OptionsSelection.MultiSelect || !IsValidRowHandle(rowHandle)) return;
            if (IsGroupRow(rowHandle))
            {
                var g = GroupAt(rowHandle);
                if (FieldSelection) { for (int h = g.FirstData; h < g.FirstData + g.DataCount; h++) SetRowSelected(h, select, false); }
                else if (select) selectedGroups.Add(g.Key); else selectedGroups.Remove(g.Key);
            }
            else if (FieldSelection)
            {
                var column = Columns.ColumnByFieldName(OptionsSelection.CheckBoxSelectorField) ?? new GridColumn { FieldName = OptionsSelection.CheckBoxSelectorField };
                Data.SetValue(dataRows[rowHandle], column.FieldName, select);
                InvalidateDataRowDisplay(rowHandle);
            }
            else
            {
                object key = KeyOfHandle(rowHandle);
                if (key == null) return;
                if (CellSelection)
                {
                    if (select) foreach (var c in VisibleColumns) CellsOf(key).Add(c);
                    else selectedCells.Remove(key);
                }
                else if (select) selectedKeys.Add(key); else selectedKeys.Remove(key);
            }
            if (raise) OnSelectionChanged();
        }

        /// <summary>Selects the rows shown between two handles (display order).</summary>
        public void SelectRange(int startRowHandle, int endRowHandle)
        {
            int a = GetVisibleIndex(startRowHandle), b = GetVisibleIndex(endRowHandle);
            if (a < 0 || b < 0) return;
            for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++) SetRowSelected(shown[i], true, false);
            OnSelectionChanged();
        }

        public void SelectAll()
        {
            if (!OptionsSelection.MultiSelect) return;
            EnsureRows();
            if (FieldSelection) { for (int h = 0; h < dataRows.Count; h++) SetRowSelected(h, true, false); }
            else
            {
                for (int h = 0; h < dataRows.Count; h++)
                {
                    object key = KeyOfHandle(h);
                    if (key == null) continue;
                    if (CellSelection) foreach (var c in VisibleColumns) CellsOf(key).Add(c); else selectedKeys.Add(key);
                }
                if (!CellSelection) foreach (var g in groups) selectedGroups.Add(g.Key);
            }
            OnSelectionChanged();
        }

        public void ClearSelection()
        {
            if (FieldSelection)
            {
                EnsureRows();
                for (int h = 0; h < dataRows.Count; h++) if (IsRowSelected(h)) SetRowSelected(h, false, false);
            }
            selectedKeys.Clear(); selectedGroups.Clear(); selectedCells.Clear();
            OnSelectionChanged();
        }

        HashSet<GridColumn> CellsOf(object key)
        {
            if (!selectedCells.TryGetValue(key, out var set)) selectedCells[key] = set = new HashSet<GridColumn>();
            return set;
        }

        /// <summary>In CellSelect mode whether the cell is selected; otherwise whether its row is.</summary>
        public bool IsCellSelected(int rowHandle, GridColumn column)
        {
            if (!CellSelection) return IsRowSelected(rowHandle);
            object key = KeyOfHandle(rowHandle);
            return key != null && column != null && selectedCells.TryGetValue(key, out var set) && set.Contains(column);
        }

        public void SelectCell(int rowHandle, GridColumn column)
        {
            if (!CellSelection) { SelectRow(rowHandle); return; }
            object key = KeyOfHandle(rowHandle);
            if (key == null || column == null) return;
            CellsOf(key).Add(column);
            OnSelectionChanged();
        }

        public void UnselectCell(int rowHandle, GridColumn column)
        {
            object key = KeyOfHandle(rowHandle);
            if (key == null || column == null || !selectedCells.TryGetValue(key, out var set)) return;
            set.Remove(column);
            OnSelectionChanged();
        }

        /// <summary>Selects the rectangle of cells between the two corners (display order of rows and columns).</summary>
        public void SelectCells(int startRowHandle, GridColumn startColumn, int endRowHandle, GridColumn endColumn)
        {
            if (!CellSelection) { SelectRange(startRowHandle, endRowHandle); return; }
            var visible = VisibleColumns;
            int c1 = visible.IndexOf(startColumn), c2 = visible.IndexOf(endColumn);
            int r1 = GetVisibleIndex(startRowHandle), r2 = GetVisibleIndex(endRowHandle);
            if (c1 < 0 || c2 < 0 || r1 < 0 || r2 < 0) return;
            for (int r = Math.Min(r1, r2); r <= Math.Max(r1, r2); r++)
            {
                object key = KeyOfHandle(shown[r]);
                if (key == null) continue;
                for (int c = Math.Min(c1, c2); c <= Math.Max(c1, c2); c++) CellsOf(key).Add(visible[c]);
            }
            OnSelectionChanged();
        }

        /// <summary>The selected columns of a row in display order (CellSelect); all visible columns of a selected row otherwise.</summary>
        public GridColumn[] GetSelectedCells(int rowHandle)
        {
            if (!CellSelection) return IsRowSelected(rowHandle) ? VisibleColumns.ToArray() : new GridColumn[0];
            object key = KeyOfHandle(rowHandle);
            return key != null && selectedCells.TryGetValue(key, out var set) ? VisibleColumns.Where(set.Contains).ToArray() : new GridColumn[0];
        }

        void OnSelectionChanged()
        {
            InvalidateDisplay();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        // ================================================================ update locks

        int updateLock;

        /// <summary>Suspends redrawing until EndUpdate (data calls keep working).</summary>
        public override void BeginUpdate() => updateLock++;
        public override void EndUpdate()
        {
            if (updateLock == 0) return;
            if (--updateLock > 0) return;
            if (softDirty) { rowsValid = false; softDirty = false; }
            EnsureRows();
            SyncDisplay();
        }
        public void BeginSort() => BeginDataUpdate();
        public void EndSort() => EndDataUpdate();

        bool OnUiThread
        {
            get
            {
                var g = GridControl;
                try { return g == null || !g.IsHandleCreated || !g.InvokeRequired; }
                catch (ObjectDisposedException) { return false; }
            }
        }

        // ================================================================ options, appearance, misc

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

        // ================================================================ events

        public event RowCellClickEventHandler RowCellClick;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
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
        public event EventHandler HiddenEditor;
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;
        public event System.Windows.Forms.KeyEventHandler KeyDown;
        public event System.Windows.Forms.KeyEventHandler KeyUp;
        public event System.Windows.Forms.KeyPressEventHandler KeyPress;
        public event System.Windows.Forms.MouseEventHandler MouseDown;
        public event System.Windows.Forms.MouseEventHandler MouseUp;
        public event System.Windows.Forms.MouseEventHandler MouseMove;
        /// <summary>Raised with a DXMouseEventArgs (handlers cast it and read Location).</summary>
        public event EventHandler DoubleClick;
        public event EventHandler Click;

        /// <summary>Gives a split child view the same handlers as this view (DevExpress clones them).</summary>
        internal void CopyEventsTo(GridView t)
        {
            t.RowCellClick = RowCellClick; t.RowCellStyle = RowCellStyle; t.RowStyle = RowStyle;
            t.CustomDrawColumnHeader = CustomDrawColumnHeader; t.CustomDrawGroupRow = CustomDrawGroupRow;
            t.CustomDrawRowIndicator = CustomDrawRowIndicator; t.CustomRowCellEdit = CustomRowCellEdit;
            t.CustomColumnSort = CustomColumnSort; t.CustomRowFilter = CustomRowFilter; t.PopupMenuShowing = PopupMenuShowing;
            t.FocusedRowChanged = FocusedRowChanged; t.FocusedRowObjectChanged = FocusedRowObjectChanged;
            t.SelectionChanged = SelectionChanged; t.GroupRowCollapsing = GroupRowCollapsing; t.ColumnFilterChanged = ColumnFilterChanged;
            t.CellValueChanged = CellValueChanged; t.ShowingEditor = ShowingEditor; t.ShownEditor = ShownEditor; t.HiddenEditor = HiddenEditor;
            t.StartSorting = StartSorting; t.EndSorting = EndSorting; t.KeyDown = KeyDown; t.KeyUp = KeyUp; t.KeyPress = KeyPress;
            t.MouseDown = MouseDown; t.MouseUp = MouseUp; t.MouseMove = MouseMove; t.DoubleClick = DoubleClick; t.Click = Click;
        }
    }

    /// <summary>GridView.GroupSummary: the group summaries (a Count item adds "(Count=n)" to group rows).</summary>
    public class GridGroupSummaryItemCollection : Collection<KeyValuePair<SummaryItemType, string>>
    {
        /// <summary>
        /// This stub stores only a type and field-name pair and returns nothing, unlike DevExpress,
        /// whose Add(SummaryItemType, string) creates and returns a GridGroupSummaryItem.
        /// </summary>
        public void Add(SummaryItemType summaryType, string fieldName) => Add(new KeyValuePair<SummaryItemType, string>(summaryType, fieldName ?? ""));
    }

    /// <summary>Compares row keys by reference (DataRows and list items), values of value types by value.</summary>
    internal sealed class RowKeyComparer : IEqualityComparer<object>
    {
        public static readonly RowKeyComparer Instance = new RowKeyComparer();
        public new bool Equals(object x, object y) => x != null && x.GetType().IsValueType ? x.Equals(y) : ReferenceEquals(x, y);
        public int GetHashCode(object obj) => obj == null ? 0 : obj.GetType().IsValueType ? obj.GetHashCode() : RuntimeHelpers.GetHashCode(obj);
    }
}
