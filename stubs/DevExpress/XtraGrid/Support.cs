// Replacement for DevExpress.XtraGrid.Localization and DevExpress.XtraGrid.Scrolling (not served by any registry here),
// plus the grid namespaces 001_EvvaFen imports without taking anything from them.
using DevExpress.XtraEditors;

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId
    {
        FilterPopupSortAscending, FilterPopupSortDescending, FilterPopupExcel, MenuGroupExpand, MenuGroupCollapse,
        MenuColumnShowTotalSummary, MenuColumnEditTotalSummary, MenuColumnClearSorting, MenuColumnGroup, MenuColumnUnGroup,
        MenuColumnClearFilter, MenuColumnBestFit,
    }

    /// <summary>Captions of the grid's menu items; the captions are the keys DXSubMenuItem.Items[string] is searched by.</summary>
    public class GridLocalizer
    {
        public static GridLocalizer Active { get; set; } = new GridLocalizer();

        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.FilterPopupSortAscending: return "Sort Ascending";
                case GridStringId.FilterPopupSortDescending: return "Sort Descending";
                case GridStringId.FilterPopupExcel: return "Filter";
                case GridStringId.MenuGroupExpand: return "Expand All";
                case GridStringId.MenuGroupCollapse: return "Collapse All";
                case GridStringId.MenuColumnShowTotalSummary: return "Total Summary";
                case GridStringId.MenuColumnEditTotalSummary: return "Edit Total Summary";
                case GridStringId.MenuColumnClearSorting: return "Clear Sorting";
                case GridStringId.MenuColumnGroup: return "Group By This Column";
                case GridStringId.MenuColumnUnGroup: return "UnGroup";
                case GridStringId.MenuColumnClearFilter: return "Clear Filter";
                case GridStringId.MenuColumnBestFit: return "Best Fit";
                default: return id.ToString();
            }
        }
    }
}

namespace DevExpress.XtraGrid.Scrolling
{
    /// <summary>Scroll-bar state of a grid or tree (TreeList keeps one in its private field scrollInfo).</summary>
    public class ScrollInfo
    {
        public ScrollInfo() : this(new ScrollBarBase()) { }
        internal ScrollInfo(ScrollBarBase vscroll) { VScroll = vscroll; }
        /// <summary>The vertical scroll bar.</summary>
        public ScrollBarBase VScroll { get; }
        /// <summary>True while the vertical scroll bar is shown.</summary>
        public bool VScrollVisible => VScroll.Visible && VScroll.Parent != null;
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Layout.ViewInfo { internal static class NamespaceMarker { } }
