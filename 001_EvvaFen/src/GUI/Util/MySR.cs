/*
 * System-style tool strip renderer that draws no tool strip border.
 */
using System.Windows.Forms;

namespace EvvaFen.GUI.Util
{
    public class MySR : ToolStripSystemRenderer
    {
        public MySR(){}

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // Suppress borders
        }
    }
}
