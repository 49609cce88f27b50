// Replacement for DevExpress.Utils (not served by any registry here): only the enums 001_EvvaFen uses.
namespace DevExpress.Utils
{
    /// <summary>Three-state option. The numbering matters: FOpenTrans.ToolbarEvents.cs tests "SynchronizeViews != 0" for True.</summary>
    public enum DefaultBoolean { True = 0, False = 1, Default = 2 }

    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Locations { Default, Left, Top, Right, Bottom }
}
