// Replacement for DevExpress.Utils.Drawing (not served by any registry here): the painting helpers that custom-draw event
// handlers of 001_EvvaFen call, on System.Drawing.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    /// <summary>Wraps the Graphics a custom-draw handler paints on.</summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
        public void FillRectangle(Brush brush, Rectangle r) => Graphics?.FillRectangle(brush, r);
        public void DrawRectangle(Pen pen, Rectangle r) => Graphics?.DrawRectangle(pen, r);
    }

    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }
    public enum IndicatorKind { Header, Row, Footer, Band, Filter, Group, Detail, Unknown }

    /// <summary>State and bounds of an element a painter draws.</summary>
    public class ObjectInfoArgs
    {
        public ObjectState State { get; set; }
        public Rectangle Bounds { get; set; }
    }

    /// <summary>Draws one element (a sort glyph, a filter button); the replacement draws nothing for inner elements.</summary>
    public class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e, GraphicsCache cache) { }
        public static void DrawObject(GraphicsCache cache, ObjectPainter painter, ObjectInfoArgs e) => painter?.DrawObject(e, cache);
    }

    /// <summary>An inner element of a header (glyphs drawn over the caption).</summary>
    public class DrawElementInfo
    {
        public DrawElementInfo(ObjectPainter painter, ObjectInfoArgs info) { ElementPainter = painter; ElementInfo = info; }
        public bool Visible { get; set; } = true;
        public ObjectPainter ElementPainter { get; }
        public ObjectInfoArgs ElementInfo { get; }
    }
}

namespace DevExpress.Utils.Drawing.Helpers
{
    // Imported by StandardReconRules.cs; nothing from it is used.
    internal static class NamespaceMarker { }
}
