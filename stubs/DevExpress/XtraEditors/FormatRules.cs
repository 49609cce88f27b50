// Replacement for DevExpress.XtraEditors format-condition rules (not served by any registry here): the rule objects
// GridFormatRule holds, with the members 001_EvvaFen calls. The grid may apply their Appearance to matching cells.
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public enum FormatCondition { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }
    public enum FilterCriteriaDisplayStyle { Text, Visual, DisplayText }

    public abstract class FormatConditionRuleBase { }

    public abstract class FormatConditionRuleAppearanceBase : FormatConditionRuleBase
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>Appearance when the cell value compares to Value1 by Condition.</summary>
    public class FormatConditionRuleValue : FormatConditionRuleAppearanceBase
    {
        public FormatCondition Condition { get; set; }
        public object Value1 { get; set; }
    }

    /// <summary>Appearance when a criteria Expression ("[AccountType] == 2") holds for the row.</summary>
    public class FormatConditionRuleExpression : FormatConditionRuleAppearanceBase
    {
        public string Expression { get; set; }
    }
}
