/*
 * Declares enums naming rule-type and condition kinds; no logic here.
 */
namespace Elravik
{
    internal enum ReconRuleTypeHelper { LeftAndRightConditionActive, SumOnlyLeftConditionActive, SumLeftAndRightConditionActive }
    public enum TypeOfCondition { Unknown, None, RegEx, FindSimilar, MultiColumn }
}
