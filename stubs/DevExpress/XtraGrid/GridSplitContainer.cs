// Replacement for DevExpress.XtraGrid.GridSplitContainer (not served by any registry here): a System.Windows.Forms
// SplitContainer holding a grid in Panel1 and, when the split view is shown, a second grid in Panel2 with a view over
// the same data source (SplitChildView). Only the members 001_EvvaFen calls.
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

        public GridSplitContainer() { Panel2Collapsed = true; Orientation = Orientation.Horizontal; }

        /// <summary>The main grid (placed in Panel1).</summary>
        public GridControl Grid
        {
            get => grid;
            set
            {
                if (grid != null) Panel1.Controls.Remove(grid);
                grid = value;
                if (grid != null) { grid.Dock = DockStyle.Fill; Panel1.Controls.Add(grid); }
            }
        }

        /// <summary>The main grid's view.</summary>
        public GridView View => grid?.MainView as GridView;

        /// <summary>The second view while the split view is shown, else null.</summary>
        public BaseView SplitChildView => IsSplitViewVisible ? childGrid?.MainView : null;

        public bool IsSplitViewVisible => !Panel2Collapsed;

        /// <summary>True when the two grids are side by side (the splitter is vertical).</summary>
        public bool Horizontal
        {
            get => Orientation == Orientation.Vertical;
            set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }

        /// <summary>Whether the two views share focus, sorting and filtering (phase 2: synchronisation).</summary>
        public DefaultBoolean SynchronizeViews { get; set; } = DefaultBoolean.Default;

        public void ShowSplitView()
        {
            if (grid == null || IsSplitViewVisible) return;
            childGrid = new GridControl { Dock = DockStyle.Fill };
            var child = new GridView();
            if (View != null) child.CopyColumnsFrom(View);
            childGrid.MainView = child;
            childGrid.DataSource = grid.DataSource;
            Panel2.Controls.Add(childGrid);
            Panel2Collapsed = false;
        }

        public void HideSplitView()
        {
            if (!IsSplitViewVisible) return;
            Panel2Collapsed = true;
            Panel2.Controls.Remove(childGrid);
            childGrid?.Dispose();
            childGrid = null;
        }
    }
}
