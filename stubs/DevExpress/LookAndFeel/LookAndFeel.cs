// Replacement for DevExpress.LookAndFeel, DevExpress.Skins and DevExpress.UserSkins (not served by any registry here):
// skins are accepted and ignored; the replacement always paints with the plain System.Windows.Forms look.
namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public string SkinName { get; set; } = "";
        public void SetSkinStyle(string skinName) { SkinName = skinName; }
    }
}

namespace DevExpress.Skins
{
    // Imported by E_SPLIT.cs; nothing from it is used.
    internal static class NamespaceMarker { }
}

namespace DevExpress.UserSkins
{
    // Imported by E_SPLIT.cs; nothing from it is used.
    internal static class NamespaceMarker { }
}
