// Replacement for DevExpress.XtraGrid.GridControl (not served by any registry here): a UserControl hosting a
// System.Windows.Forms.DataGridView that shows its MainView (a GridView). DataSource is kept and returned as the same
// object. Only the members 001_EvvaFen calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;
        public const int AutoFilterRowHandle = int.MinValue + 2;

        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            Table = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoGenerateColumns = false,
                BackgroundColor = System.Drawing.SystemColors.Window,
            };
            Controls.Add(Table);
            ViewCollection = new ViewCollection(this);
            Table.KeyDown += (s, e) => ProcessGridKey?.Invoke(this, e);
        }

        /// <summary>The DataGridView that displays the main view.</summary>
        internal DataGridView Table { get; }

        /// <summary>The bound data: a DataTable, DataView or list; the same object is returned.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; mainView?.SetDataSource(value); }
        }

        public BaseView MainView
        {
            get => mainView;
            set
            {
                if (mainView == value) return;
                mainView = value;
                if (value == null) return;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                value.GridControl = this;
                value.SetDataSource(dataSource);
            }
        }

        public BaseView FocusedView => mainView;
        public ViewCollection ViewCollection { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public bool UseDisabledStatePainter { get; set; } = true;

        /// <summary>Key presses of the grid before the view handles them; set Handled to stop them.</summary>
        public event KeyEventHandler ProcessGridKey;

        public void BeginUpdate() => mainView?.BeginUpdate();
        public void EndUpdate() => mainView?.EndUpdate();
        public void ForceInitialize() { }
        /// <summary>Re-reads the data source (rows added to or removed from a list).</summary>
        public void RefreshDataSource() => mainView?.SetDataSource(dataSource);

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ViewCollection : Collection<BaseView>
    {
        readonly GridControl grid;
        internal ViewCollection(GridControl grid) { this.grid = grid; }
        public void AddRange(BaseView[] views) { foreach (var v in views) if (!Contains(v)) Add(v); }
        protected override void InsertItem(int index, BaseView item) { base.InsertItem(index, item); item.GridControl = grid; }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }

    /// <summary>The record navigator under the grid (not shown).</summary>
    public class ControlNavigator
    {
        public string Name { get; set; } = "";
    }
}

namespace DevExpress.XtraGrid.Controls
{
    /// <summary>The find panel's control (001_EvvaFen only tests "ActiveControl is FindControl").</summary>
    public class FindControl : UserControl { }
}
