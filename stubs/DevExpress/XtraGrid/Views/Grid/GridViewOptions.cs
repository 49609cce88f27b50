// Replacement for DevExpress.XtraGrid.Views.Grid option and appearance objects (not served by any registry here): the
// settings 001_EvvaFen writes. Behaviour ones (Editable, ReadOnly, MultiSelect, MultiSelectMode, CheckBoxSelectorField,
// ShowColumnHeaders, ShowIndicator, AutoExpandAllGroups, PrintHeader) are read by the grid; the rest are accepted.
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum RowSelectNewRowMode { Default, TopRow }
    public enum GridMenuType { User, Summary, Column, Group, Row }

    public class GridOptionsBehavior
    {
        public bool AllowPixelScrolling { get; set; }
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public bool ImmediateUpdateRowPosition { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowChangeBandParent { get; set; }
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class GridOptionsFilter
    {
        public FilterCriteriaDisplayStyle FilterCriteriaDisplayStyle { get; set; }
        public int MRUColumnFilterListCount { get; set; }
        public bool ShowPopupMRUFilters { get; set; } = true;
        public bool UseNewCustomFilterDialog { get; set; }
        public bool UseNewStringFilterLogic { get; set; }
    }

    public class GridOptionsFind
    {
        public bool AlwaysVisible { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupRowMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowColumnAutoWidthItem { get; set; } = true;
        public bool ShowColumnBestFitItem { get; set; } = true;
        public bool ShowConditionalFormattingItem { get; set; }
        public bool ShowFilterEditorInMenu { get; set; } = true;
        public bool ShowFooterItem { get; set; }
        public bool ShowGroupSummaryEditorItem { get; set; }
        public bool ShowSplitItem { get; set; } = true;
        public DefaultBoolean ShowAddNewSummaryItem { get; set; } = DefaultBoolean.Default;
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
        public bool EnterMoveNextColumn { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool InvertSelection { get; set; }
        bool multiSelect;
        GridMultiSelectMode multiSelectMode;
        /// <summary>Raised when MultiSelect or MultiSelectMode changes: the view shows or hides its check boxes at once.</summary>
        internal event System.Action Changed;
        /// <summary>
        /// Assigning the value it already holds raises nothing. In this stub only this property and
        /// MultiSelectMode raise Changed, and through an internal event. DevExpress option objects
        /// instead report a change to any of their properties through the public change
        /// notification they inherit.
        /// </summary>
        public bool MultiSelect { get => multiSelect; set { if (multiSelect == value) return; multiSelect = value; Changed?.Invoke(); } }
        public bool SelectNewRow { get; set; }
        public RowSelectNewRowMode SelectNewRowMode { get; set; }
        public GridMultiSelectMode MultiSelectMode { get => multiSelectMode; set { if (multiSelectMode == value) return; multiSelectMode = value; Changed?.Invoke(); } }
        /// <summary>Bound bool field that holds the check-box selection (CheckBoxRowSelect).</summary>
        public string CheckBoxSelectorField { get; set; } = "";
        public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; } = DefaultBoolean.Default;
    }

    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowGroupedColumns { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowViewCaption { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean ShowHorizontalLines { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; } = DefaultBoolean.Default;
    }

    public class GridOptionsPrint
    {
        public bool AutoWidth { get; set; } = true;
        /// <summary>Whether ExportToXlsx writes the column captions as the first row.</summary>
        public bool PrintHeader { get; set; } = true;
    }

    public class GridOptionsClipboard
    {
        public DefaultBoolean CopyColumnHeaders { get; set; } = DefaultBoolean.Default;
    }

    public class GridViewAppearances
    {
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    }
}
