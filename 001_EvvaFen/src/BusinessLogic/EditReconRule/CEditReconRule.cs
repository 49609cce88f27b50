/*
 * Data types shared by the rule-editing code: holders for recon-group rules and standard rules, an
 * edit request that bundles them with an edit kind, column settings, the reference-type names, and
 * the verify settings that are matched against those names. Only types are declared here, and no
 * logic runs.
 */
using EvvaFen.BusinessLogic.ManageReconRules;
using System;

namespace EvvaFen.BusinessLogic.EditReconRule
{
    public class CEditReconRule
    {

        /// <summary>
        /// Every ID is nullable, so any of them may be absent.
        /// </summary>
        public class ReconGroupRuleInfo
        {
            public int? ReconRuleID { get; set; }
            public int? ReconGroupID { get; set; }
            public string ReconGroupName { get; set; }
            public int? EntityID { get; set; }
            public string EntityName { get; set; }
            public CReconRule.NewDataSet ReconSettings { get; set; }
        }

        public class StandardRuleInfo
        {
            public int? SReconRuleID { get; set; }
            public int? SReconRuleGroupID { get; set; }
            public string SReconRuleGroupName { get; set; }
            public CReconRule.NewDataSet SReconSettings { get; set; }
        }

        /// <summary>
        /// EditType defaults to NewReconGroupRule, the enum's first value, so a freshly constructed
        /// EditInfo reads as that kind with both holders null.
        /// </summary>
        public class EditInfo
        {
            public EditType EditType { get; set; }
            public ReconGroupRuleInfo ReconGroupRuleInfo { get; set; }
            public StandardRuleInfo StandardRuleInfo { get; set; }

        }

        /// <summary>
        /// Order is Int16 here, unlike the int Order of the column-setting record, so values above
        /// 32767 do not fit.
        /// </summary>
        public class ColumnsSettings
        {
            public int ColumnsSettingsID { get; set; }
            public string ColumnsSettingsName { get; set; }
            public string ColumnName { get; set; }
            public string GridColumnName { get; set; }
            public Int16 Order { get; set; }
        }

        public enum EditType
        {
            NewReconGroupRule,
            EditReconGroupRule,
            EditReconGroupStandardRule,
            NewStandardRule,
            EditStandardRule
        }

        /// <summary>
        /// VerifyText compares CheckVerifySetting.Type against these strings with exact,
        /// case-sensitive equality, and GetVerifyTypes puts them into VerifyType.Type. Changing a
        /// value therefore changes which settings take each branch.
        /// </summary>
        public static class RefType
        {
            public const string EqualContent = "Equal Content";
            public const string EqualNumeric = "Equal Numeric";
            public const string Equal = "Equal";
            public const string Contains = "Contains";
            public const string EqualWith = "EqualWith";
            public const string BeginsWith = "Begins With";
            public const string EndsWith = "Ends With";
            public const string IsEmpty = "Is Empty";
            public const string IsNotEmpty = "Is Not Empty";
            public const string RegularExpression = "Regular Expression";
        }

        /// <summary>
        /// Expression is the pattern and Type one of the RefType strings. VerifyText reads only
        /// these two properties.
        /// </summary>
        public class CheckVerifySetting
        {
            public string ColumnDBName { get; set; }
            public string ColumnName { get; set; }
            public string Expression { get; set; }
            public string Type { get; set; }
            public string TypeName { get; set; }
        }

        /// <summary>
        /// A RefType value paired with its localized display name, as built by GetVerifyTypes.
        /// </summary>
        public class VerifyType
        {
            public string Type { get; set; }
            public string TypeName { get; set; }
        }

        /// <summary>
        /// The Left values come first, then the same four kinds for Right in the same order. Each
        /// Right member's number is therefore its Left counterpart's plus four: LeftDebetCredit is
        /// 1 and RightDebetCredit is 5.
        /// </summary>
        public enum VerifyTextsType
        {
            LeftBankLedger,
            LeftDebetCredit,
            LeftSumWithoutDateDiv,
            LeftSumWithDateDiv,
            RightBankLedger,
            RightDebetCredit,
            RightSumWithoutDateDiv,
            RightSumWithDateDiv,
        };
    }
}
