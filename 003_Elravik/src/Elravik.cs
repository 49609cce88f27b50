namespace Elravik
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Settings regarding the reconciliation. How you want it to be done.
    /// </summary>
    public class ReconRule
    {

        /// <summary>
        /// Selects how left and right rows may pair up in a match, such as one to one or many to
        /// one, and whether ledger and bank rows or debit and credit rows are compared.
        /// </summary>
        public enum TransRelation
        {
            OneToOneLedgerBank,
            OneToOneLedgerBankUniqueAmounts,
            OneToOneLedgerBankReconcileWhenEqualNumberOfTransOnBothSides,
            OneToOneDebetCredit,
            OneToOneDebetCreditUniqueAmounts,
            OneToOneDebetCreditReconcileWhenEqualNumberOfTransOnBothSides,
            ManyToOneLedgerBank,
            ManyToOneDebetCredit,
            OneToManyLedgerBank,
            OneToManyDebetCredit,
            ManyToManyLedgerBank,
            ManyToManyDebetCredit,
            Sum,
            SumLedgerBankMandatory,
            SumToSum,
            SumToSumLedgerBankMandatory, 
            SumNoDateCheck,
            SumNoDateCheckLedgerBankMandatory,
        }

        public enum DivType
        {
            Deactivated, // Date = 2018-01-05, Date2 = 2018-01-05
            Max, // If the DateDiv is set to 4. TRans date 1 2018-01-05 => TRans date 2 from 2018-01-01 to 2018-01-09
            Interval, // From and to must be set. Trans date 1 2018-01-06 => TRans date 2 can not be 2018-01-02 because only 5 - 8 is allowed.
            MaxPercentNegativeAndPositive, // IF division is 10% then positive : 2018-01-01 => 2018-01-09 and negativ : 2018-01-01 => 2017-12-23
            Off, // No amount deviation is allowed.
        }

        /// <summary>
        /// This is next to impossible to explain. Further in the code this is used switch to how the matching from left to right is decided.
        /// </summary>
        public enum ConditionType
        {
            /// <summary>
            /// Convert all words in a string to a number and do its maching to other combonations.
            /// This will not work with words that ContainsDigit()
            /// </summary>
            FindSimilarWords,

            /// <summary>
            /// Convert all words in a string to a number and do its maching to other combonations.
            /// This only works with words that ContainsDigit()
            /// </summary>
            FindSimilarNumbers,

            /// <summary>
            /// The column of the left and right sides are both equal exactly, ex: Blå == blå
            /// Only one column can be matched.
            /// </summary>
            Equal,

            /// <summary>
            /// The column of the left and right sides are compared to see if the left side contains the right side. But it only needs one column in the row to match in the whole predicate.
            /// Both columns don't have to be matched in this one. Its an OR condition. but only within one rule, so if the rules are joined by AND then it must also match.
            /// Only one column can be matched.
            /// </summary>
            Contains,

            /// <summary>
            /// The column of the left and right sides are compared to see if the left side contains the right side. But it only needs one column in the row to match in the whole predicate.
            /// Both columns don't have to be matched in this one. Its an OR condition. but only within one rule, so if the rules are joined by AND then it must also match.
            /// Basicly the contains with an extra trim and ignorecase.
            /// Only one column can be matched.
            /// </summary>
            EqualWith,

            BeginsWith,
            EndsWith,
            IsEmpty,
            IsNotEmpty,

            /// <summary>
            /// The column of the left and right sides are evaluated agents a regular expression.
            /// This weill not work in a SQL db table so it will run from memory.
            /// If RegularExpression is used in conjunktion with IQueryable q and the table is says from a Entity source, (and not a in memory table) then the q.ToList() will be called
            /// before executing the regular expressions, This is done so that you can get a distincted and narrow down set of data that the regular expression will run on.
            /// Only one column can be matched.
            /// </summary>
            RegularExpression,
        }

        public enum MultiColumnConditionType
        {
            /// <summary>
            /// Numbered to line up with ConditionType: Contains is 3 in both enums, and the members
            /// after it follow in the same order.
            /// </summary>
            Contains = 3,
            EqualWith,
            BeginsWith,
            EndsWith,
            IsEmpty,
            IsNotEmpty,
            RegularExpression,
        }

        /// <summary>
        /// Used for the Conditions in the left or right side.
        /// </summary>
        public class ColumnCondtion
        {
            public string Column { get; set; }
            public ConditionType TypeOfCondition { get; set; }
            public string Expression { get; set; }
        }

        public class MultiColumnCondition
        {
            /// <summary>
            /// Is it activated or not.
            /// </summary>
            public bool Activated { get; set; } = false;

            /// <summary>
            /// The expression to match to.
            /// </summary>
            public string Expression { get; set; }

            /// <summary>
            /// How should the match be done in relations to the Expression.
            /// </summary>
            public MultiColumnConditionType TypeOfCondition { get; set; } = MultiColumnConditionType.Contains;

            /// <summary>
            /// The columns that should be excluded from the multicolumn condition.
            /// </summary>
            public List<string> ExcludedColumns {get;set;} = new List<string>();
        }

        /// <summary>
        /// Name of the rule.
        /// </summary>
        public string RuleName { get; set; }

        /// <summary>
        /// How the matching should be done 1 - 1 or many - many etc.
        /// </summary>
        public TransRelation TransactionsRelationship { get; set; }
        
        public DivType DivationType { get; set; }

        /// <summary>
        /// If the Date - Date2 is between n,p days date1 identified as left and date2 identified as right
        /// </summary>
        public int DateDivLeftN { get; set; }

        /// <summary>
        /// If the Date - Date2 is between n,p days date1 identified as left and date2 identified as right
        /// </summary>
        public int DateDivRightP { get; set; }

        /// <summary>
        /// This is only used in ManyToMany rule set and
        /// is not finished. There will very rarely be a situtaion when that logic
        /// is needed. Another stuation where this could be helpful is when you reconcile
        /// to sources where the currencies are totally different. Sometimes the banks
        /// doesnt handle foreign currencies well in their xml's.
        /// </summary>
        public int DateDivBundleLeftN { get; set; } = 0;
        /// <summary>
        /// Bundle date deviations. The defaults of 0 allow no deviation.
        /// </summary>
        public int DateDivBundleLeftP { get; set; } = 0;
        public int DateDivBundleRightN { get; set; } = 0;
        public int DateDivBundleRightP { get; set; } = 0;

        /// <summary>
        /// You can Collect the amount sum on the right side from the column named Date1 or Date2. 
        /// Usally we take the amout on date1 but it doesnt matter if date 1 and 2 are neigbors in the negigative
        /// or positive direction.
        /// 
        /// Just width of this: Some banks puts the money in our account immediatly "on paid sum" but the official
        /// bookkeeping of that money comes the day after. Ledger sources mostly put the date ledger date first, but
        /// this doesnt always be the case either.
        /// 
        /// </summary>
        public bool DateReconcileOnDate2 { get; set; } = false;
         
        /// <summary>
        /// You can define how much the deviation must be for two rows that otherwise
        /// sums the same to be considered as reconciled. 
        /// This is for the most commen currency like SEK, Euro, USD if you use them all.
        /// </summary>
        public decimal DivationAmountMax { get; set; }

        /// <summary>
        /// Instead of a scale from 0 to infinity, you can narrow down the scale to be on a
        /// particaular dividation scale, so rows on the left side can have diffent element
        /// for example 5 and 8.
        /// If this number is negative it will be treated as -1 * Number
        /// </summary>
        public decimal DivationAmountIntervalFrom { get; set; }

        /// <summary>
        /// The to side of the desired interval.
        /// 
        /// If this number is negative it will be treated as -1 * Number
        /// </summary>
        public decimal DivationAmountIntervalTo { get; set; }

        /// <summary>
        /// You can use a percentage insted of a hard coded number. If you set it to 25 then
        /// whatever you throw at this rule it will always be 25% that will be used in the comparant.
        /// If This is set to 50% 100 == 50 and 100 == 150.
        /// If This is set to 10% 100 == 90 and 100 == 110.
        /// </summary>
        public decimal DivationAmountMaxPercentNegativ { get; set; }

        /// <summary>
        /// You can use a percentage insted of a hard coded number. If you set it to 25 then
        /// whatever you throw at this rule it will always be 25% that will be used in the comparant.
        /// If This is set to 50% 100 == 50 and 100 == 150.
        /// If This is set to 10% 100 == 90 and 100 == 110.
        /// </summary>
        public decimal DivationAmountMaxPercentPositive { get; set; }

        /// <summary>
        /// When set, the deviation transaction takes its info from the latest transaction
        /// of the group instead of the earliest one.
        /// </summary>
        public bool DeviationCollectInfoFromLastTrans { get; set; } = false;

        /// <summary>
        /// For sum rules this must be true.
        /// </summary>
        public bool ReferensOnLeftAndRightSideMustBeEqual { get; set; } = false;

        public List<ColumnCondtion> LeftCondtion { get; set; } = new List<ColumnCondtion>();
        public List<ColumnCondtion> RightCondtion { get; set; } = new List<ColumnCondtion>();

        public bool LeftLookForBundles { get; set; } = false;
        public bool RightLookForBundles { get; set; } = false;

        /// <summary>
        /// Just that MinLeftTransInBundle. The size of the bundle on that left side.
        /// </summary>
        public int LeftBundleSizeFrom { get; set; } = 2;

        /// <summary>
        /// Just that MaxLeftTransInBundle. The size of the bundle on that left side
        /// </summary>
        public int LeftBundleSizeTo { get; set; } = 2;

        /// <summary>
        /// Just that MaxLeftTransInBundle. The size of the bundle on that right side
        /// </summary>
        public int RightBundleSizeFrom { get; set; } = 2;

        /// <summary>
        /// Just that MaxLeftTransInBundle. The size of the bundle on that right side
        /// </summary>
        public int RightBundleSizeTo { get; set; } = 2;

        public bool LeftIgnoreCase { get; set; } = true;
        public bool RightIgnoreCase { get; set; } = true;

        public MultiColumnCondition LeftMultiColumnCondtion { get; set; } = new MultiColumnCondition();
        public MultiColumnCondition RightMultiColumnCondtion { get; set; } = new MultiColumnCondition();
        public bool DateUseMaximumDivation { get; set; } = true;
        /// <summary>
        /// An empty string means no preferred account. The deviation row then takes its info from
        /// the earliest or latest row only.
        /// </summary>
        public string DeviationTransPreferredDefaultAccountID { get; set; } = "";
    }

    public class ReconInfo
    {
        public int OpenTransactions { get; set; } = 0;
        public int ProcessedTransactions { get; set; } = 0;
        public int ReconciledTransactions { get; set; } = 0;
        public bool CancelReconciliation { get; set; } = false;

        public List<ReconProcess> ProcessInfo { get; set; } = new List<ReconProcess>();
    }

    public class ReconProcess
    {
        public int Processed { get; set; }
        public int Reconciled { get; set; }
        public int? DateDiviationLeft { get; set; }
        public int? DateDiviationRight { get; set; }
        public bool ReconcileWithDeviation { get; set; } = false;
    }

    internal class TypeOfConditionHelper
    {
        public bool IsSumRule { get; set; }

        public bool RightSideConditionActive { get; set; }

        public TypeOfCondition LeftConditionType { get; set; }

        public TypeOfCondition RightConditionType { get; set; }
    }

    internal class ReconRow
    {
        public long TransID { get; set; }
        public int? ReconID { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public decimal SAmount { get; set; }
        public bool IsRightSide { get; set; }
        public bool IsBankTrans { get; set; }

        /// <summary>
        /// Bank trans has no matched strings.
        /// </summary>
        public List<string> EqualWordResult { get; set; } = new List<string>();
        public List<string> EqualWordResultRightSum { get; set; } = new List<string>();
        public string RegExResult { get; set; }
        public string MatchedText { get; set; }

        /// <summary>
        /// When the rows are reconciled between each other the number
        /// that one has opened and the one it has closed should
        /// be it.
        /// </summary>
        public string ReconciliationInfo { get; set; }
        public bool DontReconcile { get; set; }

        public bool LeftSideIsMatched { get; set; }
        public bool RightSideIsMatched { get; set; }
        public string RegExResultRightSum { get; set; }
        public string ReconciliationInfoRightSum { get; set; }
    }

    public class CreateDeviationTrans
    {
        /// <summary>
        /// For each group of rows that share a ReconID, adds one row carrying the negated sum of
        /// Amount and Amount2, so the group nets to zero. Example: a group of 100 and -97 gets a
        /// row of -3. Groups that already sum to 0 get no row. openTrans itself is modified and
        /// returned.
        /// </summary>
        public static DataTable Execute(DataTable openTrans, ReconRule rule)
        {
            // Clone copies only the schema, so deviation rows are collected separately and
            // appended to openTrans only after the loop. Adding them to openTrans.Rows while the
            // foreach runs would change the collection being enumerated.
            var diviationTran = openTrans.Clone();
            decimal mainRowDevAmount = 0;
            decimal mainRowDevAmount2 = 0;
            string currentReconID = "";
            var mainrow = new DevInfo();
            // index counts every row visited, including the last, so it matches openTrans.Rows
            // positions and can be stored as DevInfo.RowIndex.
            var index = 0;

            foreach (DataRow row in openTrans.Rows)
            {
                if (row["ReconID"] != DBNull.Value)
                {
                    var rowReconID = row["ReconID"].ToString(); 
                    // The DevInfo is built before the group check so the same row can seed either
                    // the running group or a freshly started one.
                    var currentInfoRow = GetDevInfo(row, index);

                    // An empty currentReconID means no group is open yet, so the first row with a
                    // ReconID starts a group instead of closing one.
                    if (String.IsNullOrEmpty(currentReconID) || currentReconID == rowReconID)
                    {
                        currentReconID = rowReconID;
                        // Amount must be non-null in every grouped row, since Convert.ToDecimal
                        // throws on DBNull. A null Amount2 is skipped, so it counts as 0.
                        mainRowDevAmount += Convert.ToDecimal(row["Amount"]);
                        if (row["Amount2"] != DBNull.Value)
                        {
                            mainRowDevAmount2 += Convert.ToDecimal(row["Amount2"]);
                        }

                        IsRowSutibleForDeviationInfo(mainrow, currentInfoRow, rule);
                    }
                    else if (currentReconID != rowReconID)
                    {
                        // A new ReconID closes the previous group: its net amount becomes one
                        // deviation row before the totals and the chosen info row are reset for
                        // the group that starts here.
                        AddDivTransactions(diviationTran, openTrans, mainrow.RowIndex, mainRowDevAmount, mainRowDevAmount2);
                        mainRowDevAmount = 0;
                        mainRowDevAmount2 = 0;

                        // Cleared and then overwritten at once; after this block currentReconID
                        // always holds rowReconID.
                        currentReconID = "";

                        mainrow = new DevInfo();

                        currentReconID = rowReconID;
                        mainRowDevAmount += Convert.ToDecimal(row["Amount"]);
                        if (row["Amount2"] != DBNull.Value)
                        {
                            mainRowDevAmount2 += Convert.ToDecimal(row["Amount2"]);
                        }

                        IsRowSutibleForDeviationInfo(mainrow, currentInfoRow, rule);
                    }
                }
                
                // Runs on the last row or at the first row with a null ReconID, flushing the group
                // then in progress. The loop then stops, so every row after the first null ReconID
                // is never grouped. This assumes openTrans is sorted so that rows with a ReconID
                // come first and rows of the same ReconID are adjacent.
                if (index == openTrans.Rows.Count - 1 || row["ReconID"] == DBNull.Value)
                {
                    AddDivTransactions(diviationTran, openTrans, mainrow.RowIndex, mainRowDevAmount, mainRowDevAmount2);
                    break;   
                }

                index++;
            }
            // Rows are copied through ItemArray because a DataRow belongs to one table and cannot
            // be added to another directly.
            foreach (DataRow diviationRow in diviationTran.Rows)
            {
                var newDiv = openTrans.NewRow();
                newDiv.ItemArray = diviationRow.ItemArray;
                openTrans.Rows.Add(newDiv);
            }
            // AcceptChanges marks the appended deviation rows as Unchanged, so a later adapter
            // update treats them as existing rows, not inserts.
            openTrans.AcceptChanges();
            return openTrans;
        }

        /// <summary>
        /// Date1 must be a convertible date on every row with a ReconID, or Convert.ToDateTime
        /// throws. A null AccountID becomes an empty string.
        /// </summary>
        private static DevInfo GetDevInfo(DataRow row, int rowIndex)
        {
            return new DevInfo()
            {
                RowIndex = rowIndex,
                Date = Convert.ToDateTime(row["Date1"]),
                AccountID = row["AccountID"].ToString()
            };
        }

        private static void CopyDevInfoSettings(DevInfo selectedInfoRow, DevInfo currentInfoRow)
        {
            selectedInfoRow.Date = currentInfoRow.Date;
            selectedInfoRow.RowIndex = currentInfoRow.RowIndex;
            selectedInfoRow.AccountID = currentInfoRow.AccountID;
        }

        /// <summary>
        /// Chooses which row of the group the deviation row copies its values from. The first row
        /// is taken unconditionally. After that, a row whose AccountID equals
        /// DeviationTransPreferredDefaultAccountID wins over one that does not. Between rows of
        /// equal standing, the latest Date wins when DeviationCollectInfoFromLastTrans is set,
        /// otherwise the earliest. On equal dates the row seen first is kept.
        /// </summary>
        private static void IsRowSutibleForDeviationInfo(DevInfo selectedInfoRow, DevInfo currentInfoRow, ReconRule rule)
        {
            // An empty AccountID on the chosen row also lets the current row replace it, so a row
            // without an AccountID is never chosen over a later one.
            if (String.IsNullOrEmpty(selectedInfoRow.AccountID))
            {
                CopyDevInfoSettings(selectedInfoRow, currentInfoRow);
                return;
            }

            var copy = false;
            // selectedInfoRow.AccountID has a value
            if(String.IsNullOrEmpty(rule.DeviationTransPreferredDefaultAccountID))
            {
                if (rule.DeviationCollectInfoFromLastTrans && selectedInfoRow.Date < currentInfoRow.Date)
                {
                    copy = true;
                }
                else if(!rule.DeviationCollectInfoFromLastTrans && selectedInfoRow.Date > currentInfoRow.Date)
                {
                    copy = true;
                }
            }
            else if (rule.DeviationTransPreferredDefaultAccountID == currentInfoRow.AccountID && selectedInfoRow.AccountID != rule.DeviationTransPreferredDefaultAccountID)
            {
                copy = true;
            }
            else if (rule.DeviationTransPreferredDefaultAccountID == currentInfoRow.AccountID && selectedInfoRow.AccountID == rule.DeviationTransPreferredDefaultAccountID)
            {
                if (rule.DeviationCollectInfoFromLastTrans && selectedInfoRow.Date < currentInfoRow.Date)
                {
                    copy = true;
                }
                else if (!rule.DeviationCollectInfoFromLastTrans && selectedInfoRow.Date > currentInfoRow.Date)
                {
                    copy = true;
                }
            }
            else if (rule.DeviationTransPreferredDefaultAccountID != currentInfoRow.AccountID && selectedInfoRow.AccountID == rule.DeviationTransPreferredDefaultAccountID)
            {
                // selectedInfoRow.AccountID has the preferred ID so no info shlould be copeid.
            }
            else if (rule.DeviationTransPreferredDefaultAccountID != currentInfoRow.AccountID && selectedInfoRow.AccountID != rule.DeviationTransPreferredDefaultAccountID)
            {
                if (rule.DeviationCollectInfoFromLastTrans && selectedInfoRow.Date < currentInfoRow.Date)
                {
                    copy = true;
                }
                else if (!rule.DeviationCollectInfoFromLastTrans && selectedInfoRow.Date > currentInfoRow.Date)
                {
                    copy = true;
                }
            }

            if (copy)
            {
                CopyDevInfoSettings(selectedInfoRow, currentInfoRow);
            }
        }

        /// <summary>
        /// indexOfDeviationInfo is a position in openTrans.Rows, so it must not be taken after rows
        /// were removed or reordered. Only Amount decides whether a row is written: a group with
        /// Amount netting to 0 gets no row even if Amount2 does not net to 0.
        /// </summary>
        private static void AddDivTransactions(DataTable diviationTran, DataTable openTrans, int indexOfDeviationInfo, decimal divAmount, decimal divAmount2)
        {
            if (divAmount == 0)
                return;

            var divRow = diviationTran.NewRow();
            // Starting from the chosen row's values, the deviation row inherits Date1, AccountID
            // and every other column. Only the amount, key and flag columns below are overwritten.
            divRow.ItemArray = openTrans.Rows[indexOfDeviationInfo].ItemArray;
            divRow["Amount"] = divAmount * -1;
            divRow["Amount2"] = divAmount2 * -1;
            if (openTrans.Columns.Contains("SAmount"))
            {
                // SAmount is written as the unsigned size of the deviation, for example 3 for a
                // deviation of -3. When SAmount exists, SAmount2 must exist as well.
                divRow["SAmount"] = Math.Abs(divAmount);
                divRow["SAmount2"] = Math.Abs(divAmount2);
            }
            if (openTrans.Columns.Contains("TransID"))
            {
                // The deviation row is a new transaction, so it must not carry the TransID of the
                // row it was copied from.
                divRow["TransID"] = DBNull.Value;
            }
            // openTrans must have an IsDivationTrans column; the other columns written here are
            // not checked first.
            divRow["IsDivationTrans"] = true;
            diviationTran.Rows.Add(divRow);
        }
    }

    public class DevInfo
    {
        /// <summary>
        /// An empty AccountID marks a DevInfo that has not been filled yet.
        /// </summary>
        public string AccountID { get; set; }
        public DateTime Date { get; set; }
        public int RowIndex { get; set; }
    }
}
