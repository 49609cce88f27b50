// Replacement for DevExpress.XtraGrid.GridControl (not served by any registry here): a UserControl hosting a
// System.Windows.Forms.DataGridView (GridTable, virtual mode) that shows its MainView (a GridView), plus the find panel
// and the view's in-place editors (children of the GridControl, as callers expect of an editor's Parent).
// DataSource is kept and returned as the same object. Only the members 001_EvvaFen calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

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
        Controls.FindControl findPanel;

        public GridControl()
        {
            Table = new GridTable(this) { Dock = DockStyle.Fill };
            Controls.Add(Table);
            ViewCollection = new ViewCollection(this);
        }

        /// <summary>The DataGridView that displays the main view.</summary>
        internal GridTable Table { get; }

        /// <summary>The bound data: a DataTable, DataView or list; the same object is returned.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (ReferenceEquals(value, dataSource) && value != null) { mainView?.RefreshDataSource(); return; }
                dataSource = value;
                mainView?.SetDataSource(value);
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Raised after DataSource was set to another object.</summary>
        public event EventHandler DataSourceChanged;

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

        /// <summary>The view that has the focus: the main view.</summary>
        public BaseView FocusedView => mainView;
        public BaseView DefaultView => mainView;
        public ViewCollection ViewCollection { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public bool UseDisabledStatePainter { get; set; } = true;

        /// <summary>Key presses of the grid before the view handles them; set Handled to stop them.</summary>
        public event KeyEventHandler ProcessGridKey;

        internal bool RaiseProcessGridKey(KeyEventArgs e)
        {
            ProcessGridKey?.Invoke(this, e);
            return e.Handled;
        }

        /// <summary>Gives a split view's grid the same key handlers as this grid.</summary>
        internal void CopyEventsTo(GridControl target) => target.ProcessGridKey = ProcessGridKey;

        public void BeginUpdate() => mainView?.BeginUpdate();
        public void EndUpdate() => mainView?.EndUpdate();
        /// <summary>Makes the view compute its rows now.</summary>
        public void ForceInitialize() { if (mainView is GridView g) g.ForceInitialize(); }
        /// <summary>Re-reads the data source (rows added to or removed from a list); focus and selection are kept.</summary>
        public void RefreshDataSource() => mainView?.RefreshDataSource();

        internal void FocusTable() { if (Table.CanFocus) Table.Focus(); else Focus(); }

        internal bool FindPanelCreated => findPanel != null;

        /// <summary>The find panel above the rows (shown when the view's OptionsFind.AlwaysVisible is set).</summary>
        internal Controls.FindControl FindPanel
        {
            get
            {
                if (findPanel == null)
                {
                    findPanel = new Controls.FindControl { Dock = DockStyle.Top, Visible = false };
                    findPanel.FindTextChanged += (s, e) => { if (mainView is GridView g) g.FindFilterText = findPanel.FindText; };
                    Controls.Add(findPanel);
                    Table.BringToFront();
                }
                return findPanel;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Table.DefaultCellStyle.ForeColor = Enabled ? SystemColors.ControlText : SystemColors.GrayText;
        }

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
    /// <summary>The find panel: a text box whose text is the view's FindFilterText.</summary>
    public class FindControl : UserControl
    {
        readonly TextBox box = new TextBox { Dock = DockStyle.Fill };
        readonly Label label = new Label { Text = "Find:", Dock = DockStyle.Left, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
        bool loading;

        public FindControl()
        {
            Height = box.PreferredHeight + 6;
            Padding = new Padding(3);
            Controls.Add(box);
            Controls.Add(label);
            box.TextChanged += (s, e) => { if (!loading) FindTextChanged?.Invoke(this, EventArgs.Empty); };
        }

        internal string FindText
        {
            get => box.Text;
            set { if (box.Text == value) return; loading = true; box.Text = value; loading = false; }
        }

        internal event EventHandler FindTextChanged;
    }
}
