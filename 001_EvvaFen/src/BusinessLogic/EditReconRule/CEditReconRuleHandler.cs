/*
 * Rule-editing logic: loads rule edit data and column settings from storage, lists the reference
 * types with localized names, and extracts from a cell value the text that a reference setting
 * selects. The loaders catch storage failures, show them in an error box and return a fallback
 * value instead of throwing. VerifyText does not touch storage and lets its exceptions propagate
 * to the caller.
 */
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.Storage.EditReconRule;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static EvvaFen.BusinessLogic.EditReconRule.CEditReconRule;

namespace EvvaFen.BusinessLogic.EditReconRule
{
    class CEditReconRuleHandler
    {
        public static EditInfo GetEditInfoByReconRuleID(int reconRuleID)
        {
            // Returned only when the store call throws: an EditInfo with null holders and EditType
            // NewReconGroupRule, the enum default.
            EditInfo editInfo = new EditInfo();

            try
            {
                CEditReconRuleStore store = new CEditReconRuleStore();
                return store.GetEditInfoByReconRuleID(reconRuleID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetEditInfoByReconRuleID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return editInfo;
        }

        public static EditInfo GetEditInfoBySReconRuleID(int sReconRuleID)
        {
            // Same fallback as above, used when loading by the standard rule ID fails.
            EditInfo editInfo = new EditInfo();

            try
            {
                CEditReconRuleStore store = new CEditReconRuleStore();
                return store.GetEditInfoBySReconRuleID(sReconRuleID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetEditInfoBySReconRuleID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return editInfo;
        }

        public static List<ColumnsSettings> GetColumnsSettings(int? reconGroupID = null)
        {
            List<ColumnsSettings> columnsSettings = new List<ColumnsSettings>();
            try
            {
                CEditReconRuleStore store = new CEditReconRuleStore();
                columnsSettings = store.GetColumnsSettings(reconGroupID);

                // Walks backwards so that RemoveAt does not shift entries still to be visited. A
                // forward loop would skip the item after each removal.
                for (int i = columnsSettings.Count - 1; i >= 0; i--)
                {
                    string columnName = columnsSettings[i].ColumnName;
                    // These seven names are matched exactly and case-sensitively. Every other
                    // column stays in the returned list.
                    if (columnName == "ReconDate" || columnName == "UserName" || columnName == "Flag" || columnName == "ReconID" || columnName == "RSelect" || columnName == "Amount" || columnName == "Amount2")
                        columnsSettings.RemoveAt(i);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetColumnsSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return columnsSettings;
        }

        /// <summary>
        /// The reference types a rule can use, with their display names.
        /// </summary>
        public static List<VerifyType> GetVerifyTypes()
        {
            List<VerifyType> verifyTypes = new List<VerifyType>();
            // Each pair is a RefType value and a resource key. The list keeps this order, and a
            // key missing from the resources gives a null TypeName.
            foreach (var type in new[] {
                new[] { RefType.EqualContent, "VerifyTexts_EqualContent" }, new[] { RefType.EqualNumeric, "VerifyTexts_EqualNumeric" },
                new[] { RefType.Equal, "VerifyTexts_Equal" }, new[] { RefType.Contains, "VerifyTexts_Contains" },
                new[] { RefType.EqualWith, "VerifyTexts_EqualWith" }, new[] { RefType.BeginsWith, "VerifyTexts_BeginsWith" },
                new[] { RefType.EndsWith, "VerifyTexts_EndsWith" }, new[] { RefType.IsEmpty, "VerifyTexts_IsEmpty" },
                new[] { RefType.IsNotEmpty, "VerifyTexts_IsNotEmpty" }, new[] { RefType.RegularExpression, "VerifyTexts_RegularExpression" } })
            {
                verifyTypes.Add(new VerifyType { Type = type[0], TypeName = AppSetting.resourceManager.GetString(type[1]) });
            }

            return verifyTypes;
        }

        /// <summary>
        /// What the reconciliation engine takes from one cell value under a reference setting: the
        /// words or numbers for the two Equal Content/Numeric types, otherwise the text the
        /// pattern captures (group 1, later groups appended). Null when the value does not match.
        /// An invalid expression throws ArgumentException.
        /// </summary>
        public static string VerifyText(CheckVerifySetting setting, string text, bool ignoreCase)
        {
            // A null expression counts as empty, so the wrapping below still builds a pattern; for
            // Contains it becomes "()".
            string expression = setting.Expression ?? "";
            if (setting.Type == RefType.EqualContent || setting.Type == RefType.EqualNumeric)
            {
                List<string> terms = new List<string>();
                // Equal Content splits on whitespace, Equal Numeric on every run of non-digits.
                // For "Inv 12-345 / 6", Equal Numeric gives the terms "", "12", "345" and "6", and
                // returns "12 345 6". The blank test runs first, so term[0] is never read on an
                // empty term.
                foreach (string term in Regex.Split(text, setting.Type == RefType.EqualContent ? @"\s+" : @"\D+"))
                {
                    // Blank terms and single characters that are neither letter nor digit are dropped.
                    if (term.Trim() != "" && (term.Length > 1 || char.IsLetterOrDigit(term[0])))
                        terms.Add(ignoreCase ? term.ToUpper() : term);
                }
                // Upper-casing uses the current culture. With ignoreCase, "Paid - ref 9" under
                // Equal Content yields "PAID REF 9", because the lone "-" is dropped.
                return terms.Count > 0 ? string.Join(" ", terms) : null;
            }

            // Regular Expression and any unlisted type use the expression exactly as written. For
            // the wrapped types, the expression's own regex metacharacters stay active inside the
            // wrapper.
            string regEx = expression;
            // EndsWith has a second branch ending in \r because Multiline $ matches only before
            // \n, so on CRLF text the first branch fails at every line end except the last. For
            // "xAB\r\nyy" with expression AB, only group 2 matches.
            if (setting.Type == RefType.Contains) regEx = "(" + expression + ")";
            else if (setting.Type == RefType.BeginsWith) regEx = "^(" + expression + ")";
            else if (setting.Type == RefType.EndsWith) regEx = "(" + expression + ")$|(" + expression + ")\r";
            else if (setting.Type == RefType.EqualWith) regEx = "^(" + expression + ")$";
            else if (setting.Type == RefType.IsEmpty) regEx = "(^)$";
            else if (setting.Type == RefType.IsNotEmpty) regEx = "(^).+$";
            else if (setting.Type == RefType.Equal) regEx = "^(.+)$";

            // Multiline is always set, so ^ and $ work per line, and only the first match in the
            // whole text counts. IgnoreCase is added when ignoreCase is true; a null text throws
            // here.
            Match match = Regex.Match(text, regEx, ignoreCase ? RegexOptions.IgnoreCase | RegexOptions.Multiline : RegexOptions.Multiline);
            if (!match.Success)
                return null;

            // Group 0 is kept only when the pattern has no groups. Otherwise groups 1 to n are
            // concatenated, with unmatched groups adding "", so the \r branch of EndsWith yields
            // "AB" through group 2 without the \r. IsEmpty and IsNotEmpty capture an empty group,
            // so a successful match returns "" rather than null.
            string matchingText = match.Groups[0].Value;
            for (int i = 1; i < match.Groups.Count; i++)
                matchingText = i == 1 ? match.Groups[1].Value : matchingText + match.Groups[i].Value;
            return ignoreCase ? matchingText.ToUpper() : matchingText;
        }
    }
}
