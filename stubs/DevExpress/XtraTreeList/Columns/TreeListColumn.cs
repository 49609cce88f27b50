// Replacement for DevExpress.XtraTreeList.Columns (not served by any registry here): tree-list columns with the members
// 001_EvvaFen calls; the visible columns' values make up a node's text.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : Component
    {
        int visibleIndex = -1;
        public string Name { get; set; } = "";
        string fieldName = "";
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; TreeList?.OnColumnsChanged(); } }
        string caption = "";
        public string Caption { get => caption; set { caption = value ?? ""; TreeList?.OnColumnsChanged(); } }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public bool Visible { get => visibleIndex >= 0; set { if (value != Visible) VisibleIndex = value ? 0 : -1; } }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value < 0 ? -1 : value; TreeList?.OnColumnsChanged(); } }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        internal TreeList TreeList { get; set; }
    }

    /// <summary>
    /// These option flags are only stored, and nothing here reads AllowEdit, AllowSort, FixedWidth,
    /// ReadOnly or the filter flags below, whereas DevExpress applies them to editing, sorting,
    /// column sizing and the filter UI.
    /// </summary>
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class TreeListOptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }

    /// <summary>TreeList.Columns: by index or by FieldName (null when absent).</summary>
    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        readonly TreeList tree;
        internal TreeListColumnCollection(TreeList tree) { this.tree = tree; }
        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName);

        public TreeListColumn ColumnByFieldName(string fieldName)
        {
            if (fieldName == null) return null;
            foreach (var c in this) if (c.FieldName == fieldName) return c;
            foreach (var c in this) if (string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        public TreeListColumn ColumnByName(string name)
        {
            if (name == null) return null;
            foreach (var c in this) if (c.Name == name) return c;
            return null;
        }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, TreeListColumn item) { item.TreeList = tree; base.InsertItem(index, item); tree.OnColumnsChanged(); }
        protected override void RemoveItem(int index) { this[index].TreeList = null; base.RemoveItem(index); tree.OnColumnsChanged(); }
    }
}
