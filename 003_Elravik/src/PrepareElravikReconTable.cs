/*
 * Turns each row of an open-transactions DataTable into a ReconRow for the matching passes, taking
 * its ID, the date the rule asks for, its signed and absolute amount, its side, and the texts the
 * rule's conditions extract. Execute drives the loop, and for each row CheckReconType and
 * CheckTypeOfCondtion classify the rule. AddMatchingTexts then routes the row to
 * regular-expression, multi-column or similar-word matching for the left side, the right side or
 * both. The matchers write extracted text and explanation strings into the ReconRow, and their
 * boolean results set DontReconcile or the per-side matched flags. The shared
 * Reconcile.ReconcileInfo is polled on every row so that a cancel stops the loop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Elravik
{
    class PrepareElravikReconTable
    {

        /// <summary>
        /// Returns one ReconRow per DataRow, in table order, or null as soon as the shared cancel
        /// flag is seen. The caller must set Reconcile.ReconcileInfo first, because it is read on
        /// every row. The table needs TransID, Date1, Amount and AccountType columns, Date2 when
        /// the rule reconciles on it, and any columns the conditions name.
        /// </summary>
        public static List<ReconRow> Execute(DataTable openTrans, ReconRule rule)
        {
            // The Flag column is optional, so its presence is checked once before the loop rather
            // than on each row.
            var hasFlagColumn = false;
            if (openTrans.Columns.Contains("Flag"))
            {
                hasFlagColumn = true;
            }
            var result = new List<ReconRow>();
            foreach (DataRow dr in openTrans.Rows)
            {
                // Checked before each row so a long preparation can be stopped; the null result
                // tells the caller nothing usable was prepared.
                if (Reconcile.ReconcileInfo.CancelReconciliation){
                    return null;
                }
                var newRow = new ReconRow();
                newRow.TransID = Convert.ToInt64(dr["TransID"]);
                // Date2 is used when the rule asks for it and the row has one; a DBNull Date2
                // falls back to Date1.
                if (rule.DateReconcileOnDate2)
                {
                    if (dr["Date2"] == DBNull.Value)
                    {
                        newRow.Date = Convert.ToDateTime(dr["Date1"]);
                    }
                    else
                    {
                        newRow.Date = Convert.ToDateTime(dr["Date2"]);
                    }
                    
                }
                else
                {
                    newRow.Date = Convert.ToDateTime(dr["Date1"]);
                }
                
                newRow.Amount = Convert.ToDecimal(dr["Amount"]);
                // SAmount keeps only the magnitude while Amount keeps the sign, e.g. -250.00 gives
                // Amount -250.00 and SAmount 250.00.
                newRow.SAmount = Math.Abs(Convert.ToDecimal(dr["Amount"]));
                var accountType = Convert.ToInt32(dr["AccountType"]);
                var isBankTrans = false;
                // Only AccountType 2 marks a bank transaction; any other value counts as non-bank.
                if (accountType == 2){
                    isBankTrans = true;
                }
                newRow.IsBankTrans = isBankTrans;
                // The side depends on the rule, the bank flag and the signed amount, and
                // AddMatchingTexts uses it to pick the left or right condition.
                newRow.IsRightSide = CommonRuleMethods.CheckIfTransBelongToRightSide(rule, isBankTrans, newRow.Amount);
                // Both classifications depend only on the rule, so they give the same answer for
                // every row of one call.
                var reconRuleTypeHelper = CheckReconType(rule);

                var typeOfConditionHelper = CheckTypeOfCondtion(rule);

                // Fills the row's extracted texts and may set DontReconcile, so it has to run
                // after IsRightSide is set.
                AddMatchingTexts(rule, newRow, dr, reconRuleTypeHelper, typeOfConditionHelper);

                if (hasFlagColumn)
                {
                    // A DBNull flag is read as 0. A flag of 10 sets DontReconcile after matching
                    // has run, so it excludes the row whatever the conditions decided; other
                    // values leave the matching outcome alone.
                    if (Convert.ToInt32((dr["Flag"] == DBNull.Value)? 0 : dr["Flag"]) == 10)
                    {
                        newRow.DontReconcile = true;
                    }
                }
                result.Add(newRow);
            }
            return result;
        }

        /// <summary>
        /// Runs the conditions that fit the rule type against one row and turns the outcome into
        /// DontReconcile or the per-side matched flags. Sum-only rules test the left condition on
        /// every row regardless of its side. SumToSum rules test both conditions on every row. All
        /// other rules test only the condition of the row's own side.
        /// </summary>
        private static void AddMatchingTexts(ReconRule rule, ReconRow row, DataRow dr, ReconRuleTypeHelper reconRuleTypeHelper, TypeOfConditionHelper typeOfConditionHelper)
        {
            // Set only when a SumToSum right condition runs; it gates copying the right-side regex
            // text into the right word list below.
            var isSumRule = false;
            if (reconRuleTypeHelper == ReconRuleTypeHelper.SumOnlyLeftConditionActive)
            {
                if (typeOfConditionHelper.LeftConditionType == TypeOfCondition.MultiColumn)
                {
                    // A false result from the matcher excludes the row, so under a sum-only rule a
                    // row failing the left condition takes no part in matching.
                    row.DontReconcile = !DoMultiColumnMatchning(row, rule.LeftMultiColumnCondtion, dr, rule.LeftIgnoreCase);
                }
                else if(typeOfConditionHelper.LeftConditionType == TypeOfCondition.RegEx)
                {
                    row.DontReconcile = !DoRegExMatchning(row, rule.LeftCondtion, dr, rule.LeftIgnoreCase);
                }
                else if(typeOfConditionHelper.LeftConditionType == TypeOfCondition.FindSimilar)
                {
                    row.DontReconcile = !DoSimilarWordsAndNumbersMatching(row, rule.LeftCondtion, dr, rule.LeftIgnoreCase);
                }
            }
            else if (reconRuleTypeHelper == ReconRuleTypeHelper.SumLeftAndRightConditionActive)
            {
                if (typeOfConditionHelper.LeftConditionType == TypeOfCondition.MultiColumn)
                {
                    // In SumToSum mode a failed side does not exclude the row by itself; the two
                    // flags record which sides matched.
                    row.LeftSideIsMatched = DoMultiColumnMatchning(row, rule.LeftMultiColumnCondtion, dr, rule.LeftIgnoreCase, SumToSumSide.Left);
                }
                else if(typeOfConditionHelper.LeftConditionType == TypeOfCondition.RegEx)
                {
                    row.LeftSideIsMatched = DoRegExMatchning(row, rule.LeftCondtion, dr, rule.LeftIgnoreCase, SumToSumSide.Left);
                }
                else if(typeOfConditionHelper.LeftConditionType == TypeOfCondition.FindSimilar)
                {
                    row.LeftSideIsMatched = DoSimilarWordsAndNumbersMatching(row, rule.LeftCondtion, dr, rule.LeftIgnoreCase, SumToSumSide.Left);
                }

                if (typeOfConditionHelper.RightConditionType == TypeOfCondition.MultiColumn)
                {
                    isSumRule = true;
                    row.RightSideIsMatched = DoMultiColumnMatchning(row, rule.RightMultiColumnCondtion, dr, rule.RightIgnoreCase, SumToSumSide.Right);
                }
                else if(typeOfConditionHelper.RightConditionType == TypeOfCondition.RegEx)
                {
                    isSumRule = true;
                    row.RightSideIsMatched = DoRegExMatchning(row, rule.RightCondtion, dr, rule.RightIgnoreCase, SumToSumSide.Right);
                }
                else if(typeOfConditionHelper.RightConditionType == TypeOfCondition.FindSimilar)
                {
                    isSumRule = true;
                    row.RightSideIsMatched = DoSimilarWordsAndNumbersMatching(row, rule.RightCondtion, dr, rule.RightIgnoreCase, SumToSumSide.Right);
                }
                // The row is dropped only when neither side matched, e.g. left false and right
                // true keeps the row with only RightSideIsMatched set.
                if (!row.LeftSideIsMatched && !row.RightSideIsMatched)
                {
                    row.DontReconcile = true;
                }
            }
            else if (reconRuleTypeHelper == ReconRuleTypeHelper.LeftAndRightConditionActive)
            {
                // The row's side, set in Execute, chooses between the left and the right
                // condition, so a row is tested against only one of them.
                if (!row.IsRightSide)
                {
                    if (typeOfConditionHelper.LeftConditionType == TypeOfCondition.MultiColumn)
                    {
                        row.DontReconcile = !DoMultiColumnMatchning(row, rule.LeftMultiColumnCondtion, dr, rule.LeftIgnoreCase);
                    }
                    else if(typeOfConditionHelper.LeftConditionType == TypeOfCondition.RegEx)
                    {
                        row.DontReconcile = !DoRegExMatchning(row, rule.LeftCondtion, dr, rule.LeftIgnoreCase);
                    }
                    else if(typeOfConditionHelper.LeftConditionType == TypeOfCondition.FindSimilar)
                    {
                        row.DontReconcile = !DoSimilarWordsAndNumbersMatching(row, rule.LeftCondtion, dr, rule.LeftIgnoreCase);
                    }
                }
                else
                {
                    if (typeOfConditionHelper.RightConditionType == TypeOfCondition.MultiColumn)
                    {
                        row.DontReconcile = !DoMultiColumnMatchning(row, rule.RightMultiColumnCondtion, dr, rule.RightIgnoreCase);
                    }
                    else if(typeOfConditionHelper.RightConditionType == TypeOfCondition.RegEx)
                    {
                        row.DontReconcile = !DoRegExMatchning(row, rule.RightCondtion, dr, rule.RightIgnoreCase);
                    }
                    else if(typeOfConditionHelper.RightConditionType == TypeOfCondition.FindSimilar)
                    {
                        row.DontReconcile = !DoSimilarWordsAndNumbersMatching(row, rule.RightCondtion, dr, rule.RightIgnoreCase);
                    }
                }
            }
            // Similar-word matching has already filled the side's word list, so the
            // concatenated regex text is added only when that list is still empty.
            if (!row.DontReconcile)
            {
                // Only the SumToSum branch sets the side flags in this method, so the other modes
                // reach the else branch, which copies the left regex text. E.g. a RegExResult of
                // "INV42" gives EqualWordResult ["INV42"].
                if (row.LeftSideIsMatched || row.RightSideIsMatched)
                {
                    if (isSumRule && row.RightSideIsMatched && row.EqualWordResultRightSum.Count == 0)
                    {
                        row.EqualWordResultRightSum.Add(row.RegExResultRightSum);
                    }
                    if (row.LeftSideIsMatched && row.EqualWordResult.Count == 0)
                    {
                        row.EqualWordResult.Add(row.RegExResult);
                    }
                }
                else if (row.EqualWordResult.Count == 0)
                {
                    row.EqualWordResult.Add(row.RegExResult);
                }
            }
        }
        /// <summary>
        /// Reduces the rule's relationship to which conditions apply. Sum, SumNoDateCheck and their
        /// LedgerBankMandatory variants use only the left condition, the two SumToSum relationships
        /// use both, and every other relationship uses the per-side left/right scheme.
        /// </summary>
        private static ReconRuleTypeHelper CheckReconType(ReconRule rule)
        {
            switch (rule.TransactionsRelationship)
            {
                case ReconRule.TransRelation.Sum:
                    return ReconRuleTypeHelper.SumOnlyLeftConditionActive;
                case ReconRule.TransRelation.SumLedgerBankMandatory:
                    return ReconRuleTypeHelper.SumOnlyLeftConditionActive;
                case ReconRule.TransRelation.SumToSum:
                    return ReconRuleTypeHelper.SumLeftAndRightConditionActive;
                case ReconRule.TransRelation.SumToSumLedgerBankMandatory:
                    return ReconRuleTypeHelper.SumLeftAndRightConditionActive;
                case ReconRule.TransRelation.SumNoDateCheck:
                    return ReconRuleTypeHelper.SumOnlyLeftConditionActive;
                case ReconRule.TransRelation.SumNoDateCheckLedgerBankMandatory:
                    return ReconRuleTypeHelper.SumOnlyLeftConditionActive;
                default:
                    return ReconRuleTypeHelper.LeftAndRightConditionActive;
            }
        }
        /// <summary>
        /// Decides which matcher each side uses. A side gets FindSimilar only when it has exactly
        /// one condition and that condition is a similar-words or similar-numbers type. An
        /// activated multi-column condition overrides this, and a side with neither falls back to
        /// RegEx. IsSumRule and RightSideConditionActive are also filled from the relationship,
        /// though AddMatchingTexts reads only the two condition types.
        /// </summary>
        public static TypeOfConditionHelper CheckTypeOfCondtion(ReconRule rule)
        {
            var result = new TypeOfConditionHelper();
            if (rule.TransactionsRelationship == ReconRule.TransRelation.Sum || rule.TransactionsRelationship == ReconRule.TransRelation.SumNoDateCheck || rule.TransactionsRelationship == ReconRule.TransRelation.SumNoDateCheckLedgerBankMandatory)
            {
                result.IsSumRule = true;
                result.RightSideConditionActive = false;
            }
            else if (rule.TransactionsRelationship == ReconRule.TransRelation.SumToSum || rule.TransactionsRelationship == ReconRule.TransRelation.SumToSumLedgerBankMandatory)
            {
                result.IsSumRule = true;
                result.RightSideConditionActive = true;
            }
            else
            {
                result.IsSumRule = false;
                result.RightSideConditionActive = true;
            }
            // With zero conditions or with several, this block leaves the type Unknown, so the
            // side ends up as RegEx.
            if (rule.LeftCondtion.Count == 1)
            {
                if (rule.LeftCondtion[0].TypeOfCondition == ReconRule.ConditionType.FindSimilarWords || rule.LeftCondtion[0].TypeOfCondition == ReconRule.ConditionType.FindSimilarNumbers)
                {
                    result.LeftConditionType = TypeOfCondition.FindSimilar;
                }
            }
            if (rule.RightCondtion.Count == 1)
            {
                if (rule.RightCondtion[0].TypeOfCondition == ReconRule.ConditionType.FindSimilarWords || rule.RightCondtion[0].TypeOfCondition == ReconRule.ConditionType.FindSimilarNumbers)
                {
                    result.RightConditionType = TypeOfCondition.FindSimilar;
                }
            }
            // Checked after FindSimilar, so an activated multi-column condition takes over that
            // side.
            if (rule.LeftMultiColumnCondtion.Activated)
            {
                result.LeftConditionType = TypeOfCondition.MultiColumn;
            }
            if (rule.RightMultiColumnCondtion.Activated)
            {
                result.RightConditionType = TypeOfCondition.MultiColumn;
            }
            if (rule.TransactionsRelationship != ReconRule.TransRelation.Sum || rule.TransactionsRelationship != ReconRule.TransRelation.SumLedgerBankMandatory || rule.TransactionsRelationship != ReconRule.TransRelation.SumToSum || rule.TransactionsRelationship != ReconRule.TransRelation.SumToSumLedgerBankMandatory ||
                rule.TransactionsRelationship != ReconRule.TransRelation.SumNoDateCheck || rule.TransactionsRelationship != ReconRule.TransRelation.SumNoDateCheckLedgerBankMandatory)
            {
                // A side still Unknown here, meaning neither similar-type nor multi-column, is
                // matched by regular expression.
                if (result.LeftConditionType == TypeOfCondition.Unknown)
                {
                    result.LeftConditionType = TypeOfCondition.RegEx;
                }
                if (result.RightConditionType == TypeOfCondition.Unknown)
                {
                    result.RightConditionType = TypeOfCondition.RegEx;
                }
            }
            return result;
        }

        /// <summary>
        /// Tests every condition against its named column and returns true only if all of them
        /// match; an empty list counts as a match. For each matching condition, the first match's
        /// text is appended to RegExResult (left or no side) or RegExResultRightSum. It is
        /// uppercased when case is ignored. The column and group explanation is stored only when
        /// all conditions match.
        /// </summary>
        private static bool DoRegExMatchning(ReconRow row, List<ReconRule.ColumnCondtion> conditions, DataRow dr, bool ignoreCase, SumToSumSide? sumToSumSide = null)
        {
            var result = false;
            var reconInfo = new StringBuilder();

            if (conditions.Count == 0)
            {
                return true;
            }

            foreach (ReconRule.ColumnCondtion cond in conditions)
            {
                var matchingText = "";
                var source = dr[cond.Column].ToString();
                // Any condition type without a case below uses the expression as written, so its
                // own groups decide the extracted text.
                var regEx = cond.Expression;
                switch (cond.TypeOfCondition)
                {
                    case ReconRule.ConditionType.Contains:
                        // The wrapping group makes the whole expression group 1, e.g. Contains
                        // "\d+" on "Ref 4711" gives "4711" for both group 0 and group 1.
                        regEx = "(" + cond.Expression + ")";
                        break;
                    case ReconRule.ConditionType.BeginsWith:
                        regEx = "^(" + cond.Expression + ")";
                        break;
                    case ReconRule.ConditionType.EndsWith:
                        // With Multiline, $ matches only before \n, so the second alternative also
                        // accepts a match that ends just before the \r of a \r\n line break.
                        regEx = "(" + cond.Expression + ")$|(" + cond.Expression + ")\r";
                        break;
                    case ReconRule.ConditionType.EqualWith:
                        regEx = "^(" + cond.Expression + ")$";
                        break;
                    case ReconRule.ConditionType.IsEmpty:
                        // Under Multiline these test single lines anywhere in the text, e.g.
                        // IsEmpty on "A\n\nB" succeeds on the blank middle line, and IsNotEmpty
                        // succeeds on any non-empty line.
                        regEx = "(^)$";
                        break;
                    case ReconRule.ConditionType.IsNotEmpty:
                        regEx = "(^).+$";
                        break;
                    case ReconRule.ConditionType.Equal:
                        // Equal ignores the expression and captures the first non-empty line, so
                        // that line's whole text becomes the value to compare.
                        regEx = "^(.+)$";
                        break;
                }

                MatchCollection matchResult = null;
                if (ignoreCase)
                {
                    matchResult = Regex.Matches(source, regEx, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                }
                else
                {
                    matchResult = Regex.Matches(source, regEx, RegexOptions.Multiline);
                }

                // The first condition without a match ends the loop with false, so the conditions
                // combine as AND and later ones are not evaluated.
                if (matchResult.Count == 0)
                {
                    result = false;
                    break;
                }
                else
                {
                    result = true;
                }

                // Only the first match is used. Group 1 replaces group 0 and groups 2 onward are
                // appended, e.g. Contains "INV(\d+)" on "INV42" gives groups "INV42", "INV42" and
                // "42" and the matching text "INV4242".
                foreach (Match mainMatch in matchResult)
                {
                    var groupNumber = 0;
                    foreach (var match in mainMatch.Groups)
                    {
                        var mainMatchValue = match.ToString();
                        if (groupNumber == 0)
                        {
                            matchingText = mainMatchValue;
                            reconInfo.Append(cond.Column + ": '" + mainMatchValue + "'");
                        }
                        if (groupNumber == 1) {
                            matchingText = mainMatchValue;
                            reconInfo.Append(" ($" + groupNumber.ToString() + "'" + mainMatchValue + "') ");
                        }
                        if (groupNumber > 1) {
                            matchingText += mainMatchValue;
                            reconInfo.Append(" ($" + groupNumber.ToString() + "'" + mainMatchValue + "') ");
                        }
                        groupNumber++;
                    }
                    break;
                }
                if (result){
                    if (ignoreCase){
                        // Texts extracted under a case-insensitive rule are stored in upper case.
                        matchingText = matchingText.ToUpper();
                    }
                    // With no side given, text goes to the left fields, which the non-SumToSum
                    // modes use for rows on either side.
                    if (!sumToSumSide.HasValue || sumToSumSide.Value == SumToSumSide.Left){
                        row.RegExResult = row.RegExResult + matchingText;
                    }
                    else if (sumToSumSide.Value == SumToSumSide.Right){
                        row.RegExResultRightSum = row.RegExResultRightSum + matchingText;
                    }
                }
            }
            // If any condition failed, the side's info field keeps its previous value.
            if (result) {
                if (sumToSumSide.HasValue && sumToSumSide.Value == SumToSumSide.Right){
                    row.ReconciliationInfoRightSum = reconInfo.ToString();
                }
                else{
                    row.ReconciliationInfo = reconInfo.ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Splits the first condition's column into terms and returns true if any usable term
        /// remains; later conditions in the list are ignored. Callers reach this only when the side
        /// has exactly one condition, so conditions[0] exists. The kept terms replace
        /// EqualWordResult or EqualWordResultRightSum. When no term is kept, the row is left
        /// untouched and the result is false.
        /// </summary>
        private static bool DoSimilarWordsAndNumbersMatching(ReconRow row, List<ReconRule.ColumnCondtion> conditions, DataRow dr, bool ignoreCase, SumToSumSide? sumToSumSide = null)
        {
            var wordsList = new List<string>();
            var found = false;
            var source = dr[conditions[0].Column].ToString();
            if (conditions[0].TypeOfCondition == ReconRule.ConditionType.FindSimilarWords)
            {
                // E.g. "Pay - Inv 7" splits into "Pay", "-", "Inv" and "7", and IsMatchValid drops
                // only the "-".
                var nonDigitTerms = Regex.Split(source, @"\s+");
                foreach (var term in nonDigitTerms)
                {
                    if (ignoreCase){
                        if (IsMatchValid(term))
                        {
                            wordsList.Add(term.ToUpper());
                        }
                    }
                    else{
                        if (IsMatchValid(term)){
                            wordsList.Add(term);
                        }
                    }
                }
            }
            else if (conditions[0].TypeOfCondition == ReconRule.ConditionType.FindSimilarNumbers)
            {
                // Splitting on runs of non-digits keeps the digit runs and leaves empty strings
                // where the text starts or ends with a non-digit, e.g. "INV 12/345" gives "", "12"
                // and "345". IsMatchValid removes the empty ones.
                var nonWordTerms = Regex.Split(source, @"\D+");
                foreach (var term in nonWordTerms)
                {
                    if (ignoreCase){
                        if (IsMatchValid(term)){
                            wordsList.Add(term.ToUpper());
                        }
                    }
                    else{
                        if (IsMatchValid(term))
                        {
                            wordsList.Add(term);
                        }
                    }
                }
            }
            if (wordsList.Count > 0){
                found = true;
            }
            if (found)
            {
                if (!sumToSumSide.HasValue || sumToSumSide.Value == SumToSumSide.Left){
                    row.EqualWordResult = wordsList;
                }
                else if (sumToSumSide.Value == SumToSumSide.Right){
                    row.EqualWordResultRightSum = wordsList;
                }
            }
            return found;
        }

        /// <summary>
        /// Keeps a term that has two or more characters and is not all whitespace, or that is a
        /// single letter or digit. Null, empty and whitespace-only terms are rejected, as is lone
        /// punctuation such as "-".
        /// </summary>
        private static bool IsMatchValid(string match)
        {
            var isMatchValid = true;
            if (string.IsNullOrWhiteSpace(match)){
                return false;
            }
            if (match.Length > 1){
                return true;
            }
            if (match.Length == 1)
            {
                if(!char.IsDigit(match[0]) && !char.IsLetter(match[0])){
                    isMatchValid = false;
                }
            }
            return isMatchValid;
        }

        /// <summary>
        /// Applies one expression to every column of the row's table that is not in
        /// ExcludedColumns, in column order, and stops at the first column that matches. Only that
        /// column's first match is recorded, with the same text extraction, uppercasing and side
        /// routing as DoRegExMatchning. Returns true only if some column matched, so with every
        /// column excluded the result is false.
        /// </summary>
        private static bool DoMultiColumnMatchning(ReconRow row, ReconRule.MultiColumnCondition multiCondition, DataRow dr, bool ignoreCase, SumToSumSide? sumToSumSide = null)
        {
            var result = false;
            var reconInfo = new StringBuilder();
            // The scan covers TransID, Amount and the ReconciliationInfo and IsDivationTrans
            // columns that Reconcile.Exceute adds, unless they are excluded; DBNull values become
            // empty strings.
            foreach(DataColumn col in dr.Table.Columns)
            {
                if (!(multiCondition.ExcludedColumns.Contains(col.ColumnName)))
                {
                    var matchingText = "";
                    var source = dr[col.ColumnName].ToString();
                    var regEx = multiCondition.Expression;
                    // The same wrappers as the single-column matcher apply, except there is no
                    // Equal case; any other type uses the expression unchanged.
                    switch (multiCondition.TypeOfCondition)
                    {
                        case ReconRule.MultiColumnConditionType.Contains:
                            regEx = "(" + multiCondition.Expression + ")";
                            break;
                        case ReconRule.MultiColumnConditionType.BeginsWith:
                            regEx = "^(" + multiCondition.Expression + ")";
                            break;
                        case ReconRule.MultiColumnConditionType.EndsWith:
                            regEx = "(" + multiCondition.Expression + ")$|(" + multiCondition.Expression + ")\r";
                            break;
                        case ReconRule.MultiColumnConditionType.EqualWith:
                            regEx = "^(" + multiCondition.Expression + ")$";
                            break;
                        case ReconRule.MultiColumnConditionType.IsEmpty:
                            regEx = "(^)$";
                            break;
                        case ReconRule.MultiColumnConditionType.IsNotEmpty:
                            regEx = "(^).+$";
                            break;
                    }
                    MatchCollection matchResult = null;
                    if (ignoreCase)
                    {
                        matchResult = Regex.Matches(source, regEx, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    }
                    else
                    {
                        matchResult = Regex.Matches(source, regEx, RegexOptions.Multiline);
                    }

                    // A non-matching column sets result back to false, and the scan goes on to the
                    // next column.
                    if (matchResult.Count == 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }

                    foreach (Match mainMatch in matchResult)
                    {
                        var groupNumber = 0;
                        foreach (var match in mainMatch.Groups)
                        {
                            var mainMatchValue = match.ToString();
                            if (groupNumber == 0)
                            {
                                matchingText = mainMatchValue;
                                reconInfo.Append(col.ColumnName + ": '" + mainMatchValue + "'");
                            }
                            if (groupNumber == 1) {
                                matchingText = mainMatchValue;
                                reconInfo.Append(" ($" + groupNumber.ToString() + "'" + mainMatchValue + "') ");
                            }
                            if (groupNumber > 1) {
                                matchingText += mainMatchValue;
                                reconInfo.Append(" ($" + groupNumber.ToString() + "'" + mainMatchValue + "') ");
                            }
                            groupNumber++;
                        }
                        break;
                    }
                    if (result){
                        if (ignoreCase){
                            matchingText = matchingText.ToUpper();
                        }
                        // The break ends the column scan at the first match, so later columns add
                        // no text or info.
                        if (!sumToSumSide.HasValue || sumToSumSide.Value == SumToSumSide.Left){
                            row.RegExResult = row.RegExResult + matchingText;
                            break;
                        }
                        else if (sumToSumSide.Value == SumToSumSide.Right){
                            row.RegExResultRightSum = row.RegExResultRightSum + matchingText;
                            break;
                        }
                    }
                }
            }
            if (result)
            {
                if (sumToSumSide.HasValue && sumToSumSide.Value == SumToSumSide.Right)
                {
                    row.ReconciliationInfoRightSum = reconInfo.ToString();
                }
                else
                {
                    row.ReconciliationInfo = reconInfo.ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Selects which set of result fields a matcher writes. Left, or no side at all, uses
        /// RegExResult, EqualWordResult and ReconciliationInfo; Right uses their RightSum
        /// counterparts.
        /// </summary>
        public enum SumToSumSide
        {
            Left = 0,
            Right = 1,
        }
    }
}
