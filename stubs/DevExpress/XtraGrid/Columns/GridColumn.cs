// Replacement for DevExpress.XtraGrid.Columns (not served by any registry here): grid columns, their collection, filter
// and sort info, with the members 001_EvvaFen calls.
//
// Visible order follows DevExpress: setting VisibleIndex = k shows the column at position k and shifts the others,
// reading it gives the position (0..n-1, -1 hidden); Visible = true appends a hidden column. While the view is being
// initialised (BeginInit/EndInit, as designer code does) and while a column is not in a view, the numbers are kept as
// given and the order is made at EndInit / when the column is added.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component
    {
        internal const int Append = int.MaxValue;

        string fieldName = "";
        string caption;
        string unboundExpression = "";
        Type unboundDataType;
        UnboundColumnType unboundType;
        ColumnFilterInfo filterInfo = ColumnFilterInfo.Empty;
        RepositoryItem columnEdit, defaultEdit;
        int width = 75;

        /// <summary>Visible index kept while the column is outside a view or the view is initialising
        /// (-1 hidden, Append = after the others).</summary>
        internal int PendingVisibleIndex = -1;
        /// <summary>Sort order kept while the column is outside a view.</summary>
        internal ColumnSortOrder PendingSortOrder;
        internal int PendingGroupIndex = -1;

        /// <summary>The view that holds this column (set when added to GridView.Columns).</summary>
        public GridView View { get; internal set; }

        public string Name { get; set; } = "";
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; defaultEdit = null; View?.OnColumnDataChanged(this); } }
        /// <summary>Header text; the FieldName when no caption was given.</summary>
        public string Caption { get => caption ?? fieldName; set { caption = value; View?.OnColumnAppearanceChanged(this); } }

        /// <summary>Shown when VisibleIndex >= 0; making a hidden column visible appends it.</summary>
        public bool Visible
        {
            get => VisibleIndex >= 0;
            set
            {
                if (View != null && View.OrdersColumns) { View.SetColumnVisible(this, value); return; }
                if (value && PendingVisibleIndex < 0) PendingVisibleIndex = Append;
                else if (!value) PendingVisibleIndex = -1;
            }
        }

        /// <summary>Position among the shown columns (-1: hidden); setting it shows the column there.</summary>
        public int VisibleIndex
        {
            get
            {
                if (View != null && View.OrdersColumns) return View.VisibleIndexOf(this);
                return PendingVisibleIndex == Append ? View?.Columns.IndexOf(this) ?? 0 : PendingVisibleIndex;
            }
            set
            {
                if (View != null && View.OrdersColumns) { View.SetColumnVisibleIndex(this, value); return; }
                PendingVisibleIndex = value < 0 ? -1 : value;
            }
        }

        public int Width { get => width; set { width = Math.Max(value, 1); View?.OnColumnWidthChanged(this); } }
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }

        /// <summary>In-place editor of the column's cells (null: the default for the value type).</summary>
        public RepositoryItem ColumnEdit { get => columnEdit; set { columnEdit = value; View?.OnColumnAppearanceChanged(this); } }
        /// <summary>ColumnEdit, or the default editor for the value type (check edit for bool, else text edit).</summary>
        public RepositoryItem RealColumnEdit
        {
            get
            {
                if (columnEdit != null) return columnEdit;
                bool isBool = ColumnType == typeof(bool) || ColumnType == typeof(bool?);
                if (defaultEdit == null || (defaultEdit is RepositoryItemCheckEdit) != isBool)
                    defaultEdit = isBool ? new RepositoryItemCheckEdit() : (RepositoryItem)new RepositoryItemTextEdit();
                return defaultEdit;
            }
        }

        /// <summary>Value type: the unbound data type, or the bound field's type, or the UnboundType's type.</summary>
        public Type ColumnType
        {
            get
            {
                if (unboundDataType != null) return unboundDataType;
                Type t = View?.Data?.GetFieldType(fieldName);
                if (t != null) return Nullable.GetUnderlyingType(t) ?? t;
                switch (unboundType)
                {
                    case UnboundColumnType.Integer: return typeof(int);
                    case UnboundColumnType.Decimal: return typeof(decimal);
                    case UnboundColumnType.DateTime: return typeof(DateTime);
                    case UnboundColumnType.String: return typeof(string);
                    case UnboundColumnType.Boolean: return typeof(bool);
                    default: return typeof(object);
                }
            }
        }

        public bool ReadOnly => OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;

        public UnboundColumnType UnboundType { get => unboundType; set { unboundType = value; View?.OnColumnDataChanged(this); } }
        public Type UnboundDataType { get => unboundDataType; set { unboundDataType = value; View?.OnColumnDataChanged(this); } }
        /// <summary>Criteria expression computing the column from the row, e.g. "[Amount] * -1"; evaluated by the
        /// criteria evaluator (DevExpress.Data.Filtering).</summary>
        public string UnboundExpression { get => unboundExpression; set { unboundExpression = value ?? ""; View?.OnColumnDataChanged(this); } }
        /// <summary>True when the values come from UnboundExpression rather than the data source.</summary>
        internal bool IsComputed => unboundExpression.Length > 0;

        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo GroupFormat { get; } = new FormatInfo();

        public ColumnSortMode SortMode { get; set; }
        /// <summary>Sort direction; setting it adds the column to (or removes it from) the view's SortInfo.</summary>
        public ColumnSortOrder SortOrder
        {
            get => View != null ? View.SortInfo.OrderOf(this) : PendingSortOrder;
            set { if (View != null) View.SortInfo.Set(this, value); else PendingSortOrder = value; }
        }
        /// <summary>Position in the view's sort list (-1: not sorted).</summary>
        public int SortIndex => View != null ? View.SortInfo.IndexOf(this) : -1;

        /// <summary>Position among the grouped columns (-1: not grouped).</summary>
        public int GroupIndex
        {
            get => View != null ? View.GroupIndexOf(this) : PendingGroupIndex;
            set { if (View != null) View.SetGroupIndex(this, value); else PendingGroupIndex = value < 0 ? -1 : value; }
        }

        /// <summary>Column filter; FilterInfo.FilterString is exactly the text the filter was created with.</summary>
        public ColumnFilterInfo FilterInfo
        {
            get => filterInfo;
            set
            {
                var v = value ?? ColumnFilterInfo.Empty;
                if (ReferenceEquals(v, filterInfo)) return;
                filterInfo = v;
                View?.OnColumnFilterChanged(this);
            }
        }
        internal void LoadFilterInfo(ColumnFilterInfo value) => filterInfo = value ?? ColumnFilterInfo.Empty;

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public void Group() => GroupIndex = View != null ? View.GroupCount : 0;
        public void UnGroup() => GroupIndex = -1;
        /// <summary>Widens the column to its header and cell texts.</summary>
        public void BestFit() => View?.BestFitColumn(this);

        internal void LoadWidth(int value) => width = Math.Max(value, 1);

        public override string ToString() => Caption;
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }

    /// <summary>A column's filter: the criteria text as given.</summary>
    public class ColumnFilterInfo
    {
        public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo();
        public ColumnFilterInfo() : this("") { }
        public ColumnFilterInfo(string filterString) { FilterString = filterString ?? ""; }
        /// <summary>The criteria text exactly as passed to the constructor ("" = no filter).</summary>
        public string FilterString { get; }
        public override string ToString() => FilterString;
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; internal set; }
    }

    /// <summary>GridView.SortInfo: the sorted columns in sort priority; a column's SortOrder reads and writes it.</summary>
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        readonly GridView view;
        internal GridColumnSortInfoCollection(GridView view) { this.view = view; }

        public void AddRange(GridColumnSortInfo[] infos)
        {
            view.BeginDataUpdate();
            try { foreach (var i in infos) Add(i); }
            finally { view.EndDataUpdate(); }
        }

        internal ColumnSortOrder OrderOf(GridColumn column)
        {
            foreach (var i in this) if (i.Column == column) return i.SortOrder;
            return ColumnSortOrder.None;
        }

        internal int IndexOf(GridColumn column)
        {
            for (int i = 0; i < Count; i++) if (this[i].Column == column) return i;
            return -1;
        }

        /// <summary>Sets a column's order: None removes it, a new column is sorted after the others.</summary>
        internal void Set(GridColumn column, ColumnSortOrder order)
        {
            int i = IndexOf(column);
            if (order == ColumnSortOrder.None) { if (i >= 0) RemoveAt(i); return; }
            if (i >= 0)
            {
                if (this[i].SortOrder == order) return;
                this[i].SortOrder = order;
                view.OnSortChanged();
            }
            else Add(new GridColumnSortInfo(column, order));
        }

        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            if (item?.Column == null) return;
            int old = IndexOf(item.Column);
            if (old >= 0) { base.RemoveItem(old); if (old < index) index--; }
            if (item.SortOrder == ColumnSortOrder.None) { view.OnSortChanged(); return; }
            base.InsertItem(Math.Min(index, Count), item);
            view.OnSortChanged();
        }

        protected override void SetItem(int index, GridColumnSortInfo item) { RemoveAt(index); Insert(index, item); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); view.OnSortChanged(); }
        protected override void ClearItems() { if (Count == 0) return; base.ClearItems(); view.OnSortChanged(); }
    }

    /// <summary>GridView.Columns: by index, by FieldName (null when absent), ColumnByFieldName/ColumnByName.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }

        /// <summary>The column bound to <paramref name="fieldName"/>, or null.</summary>
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);

        public GridColumn ColumnByFieldName(string fieldName)
        {
            if (fieldName == null) return null;
            foreach (var c in this) if (c.FieldName == fieldName) return c;
            foreach (var c in this) if (string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        public GridColumn ColumnByName(string name)
        {
            if (name == null) return null;
            foreach (var c in this) if (c.Name == name) return c;
            return null;
        }

        /// <summary>Adds a new visible column.</summary>
        public GridColumn Add()
        {
            var c = new GridColumn { Visible = true };
            Add(c);
            return c;
        }

        public void AddRange(GridColumn[] columns)
        {
            view.BeginDataUpdate();
            try { foreach (var c in columns) Add(c); }
            finally { view.EndDataUpdate(); }
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            if (item == null || Contains(item)) return;
            item.View?.Columns.Remove(item);
            base.InsertItem(index, item);
            item.View = view;
            view.OnColumnAdded(item);
        }

        protected override void SetItem(int index, GridColumn item) { RemoveAt(index); Insert(index, item); }

        protected override void RemoveItem(int index)
        {
            var c = this[index];
            view.OnColumnRemoving(c);
            base.RemoveItem(index);
            c.View = null;
            view.OnColumnsChanged();
        }

        protected override void ClearItems()
        {
            var all = new List<GridColumn>(this);
            foreach (var c in all) view.OnColumnRemoving(c);
            base.ClearItems();
            foreach (var c in all) c.View = null;
            view.OnColumnsChanged();
        }
    }
}
