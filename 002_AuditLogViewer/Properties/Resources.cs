using System.Drawing;

namespace AuditLogViewer.Properties
{
    /// <summary>
    /// The images the forms use. The loading animation has no art here, so it is a blank
    /// placeholder of the picture box's size.
    /// </summary>
    internal static class Resources
    {
        internal static Image loading_small => new Bitmap(32, 32);
    }
}
