/*
 * Tool strip renderer that paints each label with only its own back color over its content area
 * and draws no tool strip border.
 */
using System.Windows.Forms;

namespace EvvaFen.GUI.Util
{
    class CustomToolStripRenderer : ToolStripProfessionalRenderer
    {
        #region RemovesBorders
        protected override void OnRenderLabelBackground(ToolStripItemRenderEventArgs e)
        {
            System.Drawing.SolidBrush pBrush = new System.Drawing.SolidBrush(e.Item.BackColor);
            e.Graphics.FillRectangle(pBrush, e.Item.ContentRectangle);
            // A new brush is made for every label paint, so it is disposed straight away.
            pBrush.Dispose();
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) { }
        #endregion RemovesBorders
    }
}
