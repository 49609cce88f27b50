// Replacement for DevExpress.XtraTreeList option and appearance objects (not served by any registry here): the settings
// 001_EvvaFen writes. CheckBoxStyle, ShowColumns, AllowRecursiveNodeChecking and EnableAppearanceFocusedRow are read by
// the tree; the rest are accepted and ignored.
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
    public enum TreeListBestFitNodes { Display, Visible, All }
    public enum DefaultNodeCheckBoxStyle { Default, Check, Radio }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public class TreeListOptionsBehavior
    {
        public bool PopulateServiceColumns { get; set; }
        /// <summary>Checking a node checks its children and updates its parents.</summary>
        public bool AllowRecursiveNodeChecking { get; set; }
    }

    public class TreeListOptionsFilter
    {
        public bool ExpandNodesOnFiltering { get; set; }
    }

    public class TreeListOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool ShowExpandCollapseItems { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        public bool AutoWidth { get; set; } = true;
        public TreeListBestFitNodes BestFitNodes { get; set; }
        DefaultNodeCheckBoxStyle checkBoxStyle;
        /// <summary>Check shows node check boxes.</summary>
        public DefaultNodeCheckBoxStyle CheckBoxStyle { get => checkBoxStyle; set { checkBoxStyle = value; Changed?.Invoke(); } }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public bool ShowColumns { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowPreview { get; set; }
        public bool ShowVertLines { get; set; } = true;
        internal System.Action Changed;
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject FilterPanel { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupButton { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject TreeLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
    }
}
