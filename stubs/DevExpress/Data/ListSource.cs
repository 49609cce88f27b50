// Part of the DevExpress replacement (not served by any registry here): uniform access to a control's DataSource
// (DataTable, DataView, IList / List<T>) for the grid and the tree list. Internal: no DevExpress type of this name.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DevExpress.Data
{
    internal sealed class ListSource
    {
        public ListSource(object dataSource)
        {
            Source = dataSource;
            if (dataSource is IListSource ls) List = ls.GetList();       // DataTable -> its DefaultView
            else List = dataSource as IList;
            Properties = List == null ? new PropertyDescriptorCollection(null) : ListBindingHelper.GetListItemProperties(List);
        }

        /// <summary>The object the caller assigned (returned unchanged by DataSource getters).</summary>
        public object Source { get; }
        public IList List { get; }
        public PropertyDescriptorCollection Properties { get; }
        public int Count => List?.Count ?? 0;

        /// <summary>The bound item: a DataRowView for tables and views, else the list element.</summary>
        public object GetRow(int index) => index >= 0 && index < Count ? List[index] : null;

        public DataRow GetDataRow(int index) => GetRow(index) is DataRowView v ? v.Row : GetRow(index) as DataRow;

        public PropertyDescriptor Find(string field) => string.IsNullOrEmpty(field) ? null : Properties.Find(field, true);

        public Type GetFieldType(string field) => Find(field)?.PropertyType;

        public object GetValue(int index, string field)
        {
            object row = GetRow(index);
            PropertyDescriptor p = Find(field);
            return row == null || p == null ? null : p.GetValue(row);
        }

        public void SetValue(int index, string field, object value)
        {
            object row = GetRow(index);
            PropertyDescriptor p = Find(field);
            if (row == null || p == null || p.IsReadOnly) return;
            if (value != null && !(value is DBNull))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                if (!t.IsInstanceOfType(value) && value is IConvertible) value = Convert.ChangeType(value, t);
            }
            else if (row is DataRowView) value = DBNull.Value;
            p.SetValue(row, value);
            if (row is DataRowView v) v.EndEdit();
        }
    }
}
