using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// A layout menu item that carries the layout's ID, and whether it is a global layout
    /// (IsGlobal) or the group's link to one (IsLocalGlobal).
    /// </summary>
    public class ValueToolStripMenuItem : ToolStripMenuItem
    {
        public int Value { get; set; }
        public bool IsGlobal { get; set; }
        public bool IsLocalGlobal { get; set; }
    }
}
