// Replacement for DevExpress.Utils mouse and layout-option types (not served by any registry here): only the members
// 001_EvvaFen calls, on System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Mouse arguments with Handled; GridView.DoubleClick and mouse events are raised with this type.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) { }
        public bool Handled { get; set; }

        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) =>
            e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }

    /// <summary>What SaveLayoutToStream/RestoreLayoutFromStream keep.</summary>
    public class OptionsLayoutBase
    {
        public static OptionsLayoutBase FullLayout { get; } = new OptionsLayoutBase();
    }

    public class OptionsLayoutGrid : OptionsLayoutBase
    {
        /// <summary>Also keep sorting, grouping and filters.</summary>
        public bool StoreDataSettings { get; set; } = true;
        public bool StoreFormatRules { get; set; }
    }
}
