// Replacement for DevExpress.XtraGrid.Views.Grid.ViewInfo (not served by any registry here): hit information and the
// draw-info objects grid custom-draw handlers of 001_EvvaFen read.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Row, RowCell, GroupRow, Column, RowIndicator }

    /// <summary>What lies under a point of the grid (GridView.CalcHitInfo).</summary>
    public class GridHitInfo
    {
        internal GridHitInfo(int rowHandle, GridColumn column, GridHitTest hitTest)
        {
            RowHandle = rowHandle; Column = column; HitTest = hitTest;
        }
        public GridHitTest HitTest { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        /// <summary>Over a data row or a group row.</summary>
        public bool InRow => HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.GroupRow || HitTest == GridHitTest.RowIndicator;
        /// <summary>Over a data cell.</summary>
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InGroupRow => HitTest == GridHitTest.GroupRow;
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool InColumnPanel => HitTest == GridHitTest.Column;
        public bool InDataRow => InRow && RowHandle >= 0;
        public bool IsValid => HitTest != GridHitTest.None;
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
