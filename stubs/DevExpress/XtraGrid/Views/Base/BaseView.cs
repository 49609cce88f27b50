// Replacement for DevExpress.XtraGrid.Views.Base (not served by any registry here): the view base class and the view
// event arguments 001_EvvaFen handles, with only the members it calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum FilterPanelMode { Default, Filter, ModernCompact }

    /// <summary>A view of a GridControl's data. GridView is the only kind used.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;
        object source;

        public string Name { get; set; } = "";

        /// <summary>The grid that shows this view; setting it makes this the grid's main view if it has none.</summary>
        public GridControl GridControl
        {
            get => gridControl;
            set
            {
                if (gridControl == value) return;
                gridControl = value;
                if (value != null && value.MainView == null) value.MainView = this;
                OnGridControlChanged();
            }
        }

        /// <summary>The data of GridControl.DataSource (null when nothing is bound).</summary>
        internal ListSource Data { get; private set; }

        /// <summary>Binds a new data source: rows, focus and selection start afresh.</summary>
        internal void SetDataSource(object dataSource)
        {
            var old = Data;
            source = dataSource;
            Data = dataSource == null ? null : new ListSource(dataSource);
            OnDataSourceChanged(old);
        }

        /// <summary>Re-reads the same data source (items added or removed from a list): focus and selection are kept.</summary>
        internal void RefreshDataSource()
        {
            var old = Data;
            Data = source == null ? null : new ListSource(source);
            OnDataSourceRefreshed(old);
        }

        /// <summary>Re-reads the fields of the data source (a column was added to or removed from a table).</summary>
        internal void RefreshListSource() => Data = source == null ? null : new ListSource(source);

        internal virtual void OnGridControlChanged() { }
        internal abstract void OnDataSourceChanged(ListSource old);
        internal abstract void OnDataSourceRefreshed(ListSource old);

        public abstract int DataRowCount { get; }
        public abstract void RefreshData();
        public abstract void PostEditor();
        public virtual void BeginUpdate() { }
        public virtual void EndUpdate() { }

        /// <summary>The options the overloads without options use (the view's OptionsLayout).</summary>
        internal virtual OptionsLayoutBase DefaultLayoutOptions => OptionsLayoutBase.FullLayout;

        public void SaveLayoutToStream(Stream stream) => SaveLayoutToStream(stream, DefaultLayoutOptions);
        public abstract void SaveLayoutToStream(Stream stream, OptionsLayoutBase options);
        public void RestoreLayoutFromStream(Stream stream) => RestoreLayoutFromStream(stream, DefaultLayoutOptions);
        public abstract void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options);
        public void SaveLayoutToXml(string xmlFile) => SaveLayoutToXml(xmlFile, DefaultLayoutOptions);
        public void SaveLayoutToXml(string xmlFile, OptionsLayoutBase options) { using (var f = File.Create(xmlFile)) SaveLayoutToStream(f, options); }
        public void RestoreLayoutFromXml(string xmlFile) => RestoreLayoutFromXml(xmlFile, DefaultLayoutOptions);
        public void RestoreLayoutFromXml(string xmlFile, OptionsLayoutBase options) { using (var f = File.OpenRead(xmlFile)) RestoreLayoutFromStream(f, options); }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>Custom comparison of two values of a column with SortMode Custom; set Result and Handled.</summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, ColumnSortOrder sortOrder, int listSourceRowIndex1, int listSourceRowIndex2)
        {
            Column = column; Value1 = value1; Value2 = value2; SortOrder = sortOrder;
            ListSourceRowIndex1 = listSourceRowIndex1; ListSourceRowIndex2 = listSourceRowIndex2;
        }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    /// <summary>Decides whether a data-source row is shown: set Visible and Handled.</summary>
    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow) { ListSourceRow = listSourceRow; }
        public int ListSourceRow { get; }
        public bool Visible { get; set; } = true;
        public bool Handled { get; set; }
    }
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    /// <summary>Custom drawing of a row object (a group row).</summary>
    public class RowObjectCustomDrawEventArgs : EventArgs
    {
        public RowObjectCustomDrawEventArgs(GraphicsCache cache, int rowHandle, AppearanceObject appearance, ObjectInfoArgs info, Rectangle bounds)
        {
            Cache = cache; RowHandle = rowHandle; Appearance = appearance; Info = info; Bounds = bounds;
        }
        public GraphicsCache Cache { get; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
        /// <summary>A GridGroupRowInfo for group rows.</summary>
        public ObjectInfoArgs Info { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

    public class RowAllowEventArgs : EventArgs
    {
        public RowAllowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowObjectChangedEventArgs : EventArgs
    {
        public FocusedRowObjectChangedEventArgs(int focusedRowHandle, object row) { FocusedRowHandle = focusedRowHandle; Row = row; }
        public int FocusedRowHandle { get; }
        public object Row { get; }
    }
    public delegate void FocusedRowObjectChangedEventHandler(object sender, FocusedRowObjectChangedEventArgs e);
}
