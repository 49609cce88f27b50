// Replacement for DevExpress.XtraGrid.Views.Grid.ViewInfo (not served by any registry here): hit information and the
// draw-info objects grid custom-draw handlers of 001_EvvaFen read.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What lies under a point of the grid (GridView.CalcHitInfo).</summary>
    public class GridHitInfo
    {
        internal GridHitInfo(int rowHandle, GridColumn column, bool inRow)
        {
            RowHandle = rowHandle; Column = column; InRow = inRow;
        }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public bool InRow { get; }
        public bool InRowCell => InRow && Column != null;
    }

    /// <summary>A group row being drawn: its column and value text; GroupText may be replaced.</summary>
    public class GridGroupRowInfo : ObjectInfoArgs
    {
        internal GridGroupRowInfo(GridColumn column, string groupValueText) { Column = column; GroupValueText = groupValueText; GroupText = groupValueText; }
        public GridColumn Column { get; }
        public string GroupValueText { get; }
        public string GroupText { get; set; }
    }

    /// <summary>A column header being drawn.</summary>
    public class GridColumnInfoArgs : ObjectInfoArgs
    {
        internal GridColumnInfoArgs(GridColumn column, Rectangle captionRect)
        {
            Column = column; Caption = column?.Caption ?? ""; CaptionRect = captionRect; Bounds = captionRect;
        }
        public GridColumn Column { get; }
        public string Caption { get; set; }
        public Rectangle CaptionRect { get; set; }
        /// <summary>Glyphs drawn over the header (sort, filter); the replacement has none.</summary>
        public List<DrawElementInfo> InnerElements { get; } = new List<DrawElementInfo>();
    }

    /// <summary>A row indicator cell (row header) being drawn.</summary>
    public class IndicatorObjectInfoArgs : ObjectInfoArgs
    {
        internal IndicatorObjectInfoArgs(IndicatorKind kind) { Kind = kind; }
        public IndicatorKind Kind { get; }
        public bool IsRowIndicator => Kind == IndicatorKind.Row;
    }
}
