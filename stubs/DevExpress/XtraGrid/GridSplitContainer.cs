// Replacement for DevExpress.XtraGrid.GridSplitContainer (not served by any registry here): a System.Windows.Forms
// SplitContainer holding a grid in Panel1 and, while the split view is shown, a second grid in Panel2 whose view
// (SplitChildView) is a copy of the main view over the same data source, with the same event handlers. While
// SynchronizeViews is not False the two views share column layout, sorting, grouping and filters. Only the members
// 001_EvvaFen calls.
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridSplitContainer : SplitContainer
    {
        GridControl grid;
        GridControl childGrid;
        DefaultBoolean synchronizeViews = DefaultBoolean.Default;

        public GridSplitContainer() { Panel2Collapsed = true; Orientation = Orientation.Horizontal; }

        /// <summary>The main grid (placed in Panel1).</summary>
        public GridControl Grid
        {
            get => grid;
            set
            {
                if (grid == value) return;
                HideSplitView();
                if (grid != null) { Panel1.Controls.Remove(grid); grid.DataSourceChanged -= Grid_DataSourceChanged; }
                grid = value;
                if (grid != null) { grid.Dock = DockStyle.Fill; Panel1.Controls.Add(grid); grid.DataSourceChanged += Grid_DataSourceChanged; }
            }
        }

        /// <summary>The grid of the split view while it is shown.</summary>
        public GridControl SplitChildGrid => IsSplitViewVisible ? childGrid : null;

        /// <summary>The main grid's view.</summary>
        public GridView View => grid?.MainView as GridView;

        /// <summary>The second view while the split view is shown, else null.</summary>
        public BaseView SplitChildView => IsSplitViewVisible ? childGrid?.MainView : null;

        public bool IsSplitViewVisible => childGrid != null && !Panel2Collapsed;

        /// <summary>True when the two grids are side by side (the splitter is vertical).</summary>
        public bool Horizontal
        {
            get => Orientation == Orientation.Vertical;
            set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }

        /// <summary>Whether the two views share column layout, sorting, grouping and filters (Default: they do).</summary>
        public DefaultBoolean SynchronizeViews
        {
            get => synchronizeViews;
            set { synchronizeViews = value; LinkViews(); }
        }

        public void ShowSplitView()
        {
            if (grid == null || IsSplitViewVisible || !(grid.MainView is GridView main)) return;
            main.CloseEditor();
            childGrid = new GridControl { Dock = DockStyle.Fill, Font = grid.Font, Enabled = grid.Enabled };
            grid.CopyEventsTo(childGrid);
            foreach (var item in grid.RepositoryItems) childGrid.RepositoryItems.Add(item);
            var child = main.CreateSplitChild();
            childGrid.MainView = child;
            childGrid.DataSource = grid.DataSource;
            Panel2.Controls.Add(childGrid);
            Panel2Collapsed = false;
            try { SplitterDistance = Math.Max(Panel1MinSize, (Orientation == Orientation.Vertical ? Width : Height) / 2); }
            catch (InvalidOperationException) { }
            LinkViews();
        }

        public void HideSplitView()
        {
            if (childGrid == null) return;
            if (View != null) View.SyncPartner = null;
            var old = childGrid;
            childGrid = null;
            (old.MainView as GridView)?.HideEditor();
            Panel2Collapsed = true;
            Panel2.Controls.Remove(old);
            old.Dispose();
        }

        void LinkViews()
        {
            var main = View;
            var child = SplitChildView as GridView;
            if (main == null || child == null) return;
            bool link = synchronizeViews != DefaultBoolean.False;
            main.SyncPartner = link ? child : null;
            child.SyncPartner = link ? main : null;
        }

        void Grid_DataSourceChanged(object sender, EventArgs e)
        {
            if (childGrid != null) childGrid.DataSource = grid.DataSource;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) HideSplitView();
            base.Dispose(disposing);
        }
    }
}
