// Replacement for DevExpress.XtraEditors sub-namespaces that 001_EvvaFen imports but takes nothing from (not served by
// any registry here): each exists so the using lines compile.
namespace DevExpress.XtraEditors.Container { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Drawing { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.DXErrorProvider { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ViewInfo { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>Target of the alias "using Util = DevExpress.XtraEditors.Filtering.Util" (FOpenTrans.ViewAndMenuEvents.cs); never used.</summary>
    public static class Util { }
}
