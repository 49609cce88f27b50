// Replacement for DevExpress.XtraGrid.Columns (not served by any registry here): grid columns, their collection, filter
// and sort info, with the members 001_EvvaFen calls.
using System;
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
        int visibleIndex = -1;
        string fieldName = "";
        string caption;
        ColumnSortOrder sortOrder;
        ColumnFilterInfo filterInfo = ColumnFilterInfo.Empty;

        /// <summary>The view that holds this column (set when added to GridView.Columns).</summary>
        public GridView View { get; internal set; }

        public string Name { get; set; } = "";
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        public string Caption { get => caption ?? fieldName; set { caption = value; Changed(); } }

        /// <summary>Shown when VisibleIndex >= 0; making a hidden column visible appends it.</summary>
        public bool Visible
        {
            get => visibleIndex >= 0;
            set
            {
                if (value == Visible) return;
                VisibleIndex = value ? (View?.VisibleColumns.Count ?? 0) : -1;
            }
        }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value < 0 ? -1 : value; View?.OnColumnVisibleIndexChanged(this); } }

        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }

        /// <summary>In-place editor of the column's cells (null: the default for the value type).</summary>
        public RepositoryItem ColumnEdit { get; set; }
        public RepositoryItem RealColumnEdit => ColumnEdit ?? (ColumnType == typeof(bool) ? new RepositoryItemCheckEdit() : (RepositoryItem)new RepositoryItemTextEdit());

        /// <summary>Value type: the unbound type, or the bound field's type (object when unknown).</summary>
        public Type ColumnType => UnboundDataType ?? View?.Data?.GetFieldType(fieldName) ?? typeof(object);
        public bool ReadOnly => OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;

        public UnboundColumnType UnboundType { get; set; }
        public Type UnboundDataType { get; set; }
        /// <summary>Criteria expression computing an unbound column, e.g. "[Amount] * -1".</summary>
        public string UnboundExpression { get; set; } = "";
        public bool IsUnbound => UnboundType != UnboundColumnType.Bound || UnboundDataType != null || UnboundExpression.Length > 0;

        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo GroupFormat { get; } = new FormatInfo();

        public DevExpress.XtraGrid.ColumnSortMode SortMode { get; set; }
        public ColumnSortOrder SortOrder { get => sortOrder; set { sortOrder = value; View?.OnColumnSortChanged(this); } }
        public int GroupIndex { get; internal set; } = -1;

        /// <summary>Column filter; FilterInfo.FilterString is exactly the text the filter was created with.</summary>
        public ColumnFilterInfo FilterInfo { get => filterInfo; set { filterInfo = value ?? ColumnFilterInfo.Empty; View?.OnColumnFilterChanged(this); } }

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public void Group() => View?.GroupBy(this, true);
        public void UnGroup() => View?.GroupBy(this, false);
        /// <summary>Widens the column to its content (phase 2: measures; accepted).</summary>
        public void BestFit() { }

        void Changed() => View?.OnColumnsChanged();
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
        public string FilterString { get; }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    /// <summary>GridView.SortInfo: AddRange sets each column's SortOrder.</summary>
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] infos) { foreach (var i in infos) Add(i); }
        protected override void InsertItem(int index, GridColumnSortInfo item) { base.InsertItem(index, item); item.Column.SortOrder = item.SortOrder; }
        protected override void ClearItems() { foreach (var i in this) i.Column.SortOrder = ColumnSortOrder.None; base.ClearItems(); }
    }

    /// <summary>GridView.Columns: by index, by FieldName (null when absent), ColumnByFieldName/ColumnByName.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }

        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);

        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (var c in this) if (string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        public GridColumn ColumnByName(string name)
        {
            foreach (var c in this) if (c.Name == name) return c;
            return null;
        }

        /// <summary>Adds a new visible column.</summary>
        public GridColumn Add()
        {
            var c = new GridColumn();
            Add(c);
            c.Visible = true;
            return c;
        }

        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }

        protected override void InsertItem(int index, GridColumn item) { item.View = view; base.InsertItem(index, item); view.OnColumnsChanged(); }
        protected override void RemoveItem(int index) { this[index].View = null; base.RemoveItem(index); view.OnColumnsChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.View = null; base.ClearItems(); view.OnColumnsChanged(); }
    }
}
