// Replacement for DevExpress.Office (not served by any registry here): the measuring unit CMail sets on its Workbook.
namespace DevExpress.Office
{
    public enum DocumentUnit { Document, Inch, Millimeter, Centimeter, Point }
}

namespace DevExpress.Office.Drawing
{
    // Imported by CManageRightsGroupsHandler.cs; nothing from it is used.
    internal static class NamespaceMarker { }
}
