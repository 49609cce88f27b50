/*
 * Draws tool strips in the professional style but without background or border, because both
 * overrides are empty and skip the base drawing.
 */
namespace AuditLogViewer.UI.Renderers
{
    class CustomToolStripRenderer : System.Windows.Forms.ToolStripProfessionalRenderer
    {
        #region Events Overridding
        protected override void OnRenderToolStripBackground(System.Windows.Forms.ToolStripRenderEventArgs e)
        {
        }
        protected override void OnRenderToolStripBorder(System.Windows.Forms.ToolStripRenderEventArgs e)
        {
        }
        #endregion
    }
}
