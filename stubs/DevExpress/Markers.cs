// Replacement for DevExpress namespaces that 001_EvvaFen imports but takes nothing from (not served by any registry
// here): each exists so the using lines compile. Namespaces whose types are used live in their own folders.
namespace DevExpress.Xpo.DB { internal static class NamespaceMarker { } }
namespace DevExpress.XtraSplashScreen { internal static class NamespaceMarker { } }
