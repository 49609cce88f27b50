/*
 * Pairs one free left-side row with one free right-side row for the six one-to-one relations, and
 * gives each pair a shared ReconID. Execute sorts the rows by date and then by result text. It
 * sweeps the list once per date window, and the window widens by a day each pass until it reaches
 * the rule's DateDivLeftN..DateDivRightP interval, so pairs within a narrow window are taken
 * before wider ones. For each free left row it searches upward (same or earlier date) and then
 * downward (same or later date). The first right row that passes the amount deviation check,
 * IsAmountsUniqueOrEqualNumberOfTransOnBothSides and IsTextMatchning becomes its pair.
 * Cancellation, counters and one ReconProcess record per pass all go through the shared
 * Reconcile.ReconcileInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elravik
{
    class OneToOne
    {       
        public static void Execute(List<ReconRow> rt, ReconRule rule, bool reconcileWithDeviation)
        {
            // Any relation other than the six one-to-one kinds returns here, without touching rows
            // or ProcessInfo.
            if (!IsCorrectRule(rule)) return;
            if (CommonRuleMethods.IsIntervalWithOnlyPositiveOrNegativeValuesEnabled(rule, reconcileWithDeviation)) return;
            // A deviation run is skipped when the rule has no deviation active; a run without
            // deviation is never stopped by this guard.
            if (!CommonRuleMethods.IsReconcileDeviationActive(rule) && reconcileWithDeviation) return;

            bool debetCreditActive = CommonRuleMethods.IsDebetCreditRule(rule);
            
            // Sorting by date makes the day distance change in one direction as a search moves
            // away from row i, which lets the searches break instead of continue once a row is out
            // of range. ToList yields a new list that is assigned to the parameter, so the
            // caller's list keeps its order.
            rt = rt.OrderBy(r => r.Date).ThenBy(r => r.RegExResult).ToList();
          
            int reconID = 1;
            // A deviation run continues numbering after the highest ReconID already present, so
            // its IDs never reuse those of an earlier run over the same rows.
            if (reconcileWithDeviation)
            {
                // Max over int? ignores nulls and returns null when no value exists, so an empty
                // list, or one with no IDs yet, keeps reconID at 1.
                int? maxR = rt.Max(r => r.ReconID);
                if (maxR.HasValue)
                    reconID = maxR.Value + 1;
            }

            // These are the current window bounds. Each starts at zero, but a positive
            // DateDivLeftN or a negative DateDivRightP is used directly, since zero would lie
            // outside the interval.
            int DateDiviationLeft = 0;
            int DateDiviationRight = 0;
            if (rule.DateDivLeftN > 0)
                DateDiviationLeft = rule.DateDivLeftN;
            if (rule.DateDivRightP < 0)
                DateDiviationRight = rule.DateDivRightP;

            // true if dividation value is negative, both left and right
            bool valueWithMinusOnly = false;
            // Both limits negative means the right row must be dated before the left row, so the
            // downward search is skipped.
            if (rule.DateDivRightP < 0 && rule.DateDivLeftN < 0)
                valueWithMinusOnly = true;

            // true if dividation value on Left and Right is positive!
            bool bothLeftAndRightAllowed = false;
            // Both limits positive means the right row must be dated strictly after the left row,
            // so the upward search is skipped.
            if (rule.DateDivRightP > 0 && rule.DateDivLeftN > 0)
                bothLeftAndRightAllowed = true;

            // With DateDivLeftN -2 and DateDivRightP 3 the passes use windows (0,0), (-1,1),
            // (-2,2) and (-2,3); the equality check at the end of the fourth pass stops the loop.
            while (DateDiviationLeft >= rule.DateDivLeftN || DateDiviationRight <= rule.DateDivRightP)
            {
                int matched = 0;
                int processed = 0;

                // Sets the full interval at once; the end-of-pass check then stops the loop after
                // this single pass.
                if (rule.DateUseMaximumDivation)
                {
                    DateDiviationLeft = rule.DateDivLeftN;
                    DateDiviationRight = rule.DateDivRightP;
                }

                for (int i = 0; i < rt.Count; i++)
                {
                    // Cancelling returns at once, so no ProcessInfo record is written for the
                    // unfinished pass.
                    if (Reconcile.ReconcileInfo.CancelReconciliation) return;

                    // Every row is counted on every pass, including rows already reconciled, so
                    // the global total grows with the number of passes.
                    Reconcile.ReconcileInfo.ProcessedTransactions++;
                    processed++;

                    ReconRow rowL = rt[i];

                    // Only free left-side rows start a search; right-side rows are only ever
                    // chosen as partners.
                    if (rowL.ReconID == null && !rowL.DontReconcile && !rowL.IsRightSide)
                    {
                        bool matchedAbove = false;

                        // search up
                        for (int Rindex = i - 1; Rindex >= 0; Rindex--)
                        {
                            if (Reconcile.ReconcileInfo.CancelReconciliation) return;

                            // Rows above have dates on or before rowL's, so they can never reach a
                            // positive minimum distance.
                            if (bothLeftAndRightAllowed) break;

                            ReconRow rowR = rt[Rindex];

                            // With a zero window only same-date rows qualify, and because the list
                            // is date sorted, the first row with a different date ends the search.
                            if (DateDiviationLeft == 0 && DateDiviationRight == 0 && rowR.Date != rowL.Date) break;

                            // Signed day distance, negative when rowR is earlier; the int cast
                            // truncates partial days toward zero.
                            int days = (int)(rowR.Date - rowL.Date).TotalDays;

                            if (rowR.ReconID == null && !rowR.DontReconcile && rowR.IsRightSide)
                            {
                                // For debit/credit rules both rows must have the same IsBankTrans
                                // value; the other rules pair rows whatever that value is.
                                if ((rowL.IsBankTrans == rowR.IsBankTrans) || !debetCreditActive)
                                {
                                    // For an all-negative interval the rule limits are used, not
                                    // the widening bounds. Rows closer than DateDivRightP are
                                    // skipped, and the search stops once a row is farther than
                                    // DateDivLeftN: with -5..-2, a row at -1 is skipped and a row
                                    // at -6 stops the search. Otherwise the search stops at the
                                    // first row earlier than the current left bound.
                                    if (valueWithMinusOnly) // negative dateDiviation right do not except Left values
                                    {
                                        if (days <= rule.DateDivRightP)
                                        {
                                            if (days < rule.DateDivLeftN) break;
                                        }
                                        else continue;
                                    }
                                    else if (days < DateDiviationLeft) break;

                                    // Amount comparison is delegated; reconcileWithDeviation
                                    // decides whether the rule's amount deviation applies.
                                    if (CommonRuleMethods.CheckDeviationLeftAndRight(rule, rowL.Amount, rowR.Amount, reconcileWithDeviation))
                                    {
                                        // Both checks run before they are combined, so
                                        // IsTextMatchning writes MatchedText even when
                                        // amountsCheck is false.
                                        bool amountsCheck = IsAmountsUniqueOrEqualNumberOfTransOnBothSides(rt, rule, rowL, rowR);
                                        bool matchedText = IsTextMatchning(rule, rowL, rowR);

                                        if (amountsCheck && matchedText)
                                        {
                                            // Two rows are reconciled, so the global counter and
                                            // the per-pass counter each rise by two.
                                            Reconcile.ReconcileInfo.ReconciledTransactions++;
                                            Reconcile.ReconcileInfo.ReconciledTransactions++;
                                            matched++; matched++;
                                            rowL.ReconID = reconID;
                                            rowR.ReconID = reconID;
                                            // Each pair uses one ID, which keeps IDs unique within
                                            // the run.
                                            reconID++;
                                            matchedAbove = true;
                                            break; // process next row Left
                                        }
                                    }                                   
                                }
                            }
                        }

                        // A pair found above skips the downward search, so the left row is never
                        // paired twice.
                        if (matchedAbove) continue;

                        // search down
                        for (int Rindex = i + 1; Rindex < rt.Count; Rindex++)
                        {
                            if (Reconcile.ReconcileInfo.CancelReconciliation) return;

                            // Rows below have dates on or after rowL's, so their distance is never
                            // negative.
                            if (valueWithMinusOnly) break; // negative dateDiviation right do not except Left values

                            ReconRow rowR = rt[Rindex];

                            if (DateDiviationLeft == 0 && DateDiviationRight == 0 && rowR.Date != rowL.Date) break;

                            int days = (int)(rowR.Date - rowL.Date).TotalDays;

                            if (rowR.ReconID == null && !rowR.DontReconcile && rowR.IsRightSide)
                            {
                                if ((rowL.IsBankTrans == rowR.IsBankTrans) || !debetCreditActive)
                                {
                                    // For an all-positive interval the rule limits are used: rows
                                    // before DateDivLeftN are skipped and the first row past
                                    // DateDivRightP ends the search. With 2..4, day 1 is skipped
                                    // and day 5 stops the search.
                                    if (bothLeftAndRightAllowed)
                                    {
                                        if (days < rule.DateDivLeftN) continue;
                                        else if (days > rule.DateDivRightP) break;
                                    }
                                    else
                                    {
                                        // Otherwise the downward search ends at the first row
                                        // later than the current right bound.
                                        if (days > DateDiviationRight) break;
                                    }                                    

                                    if (CommonRuleMethods.CheckDeviationLeftAndRight(rule, rowL.Amount, rowR.Amount, reconcileWithDeviation))
                                    { 
                                        bool amountsCheck = IsAmountsUniqueOrEqualNumberOfTransOnBothSides(rt, rule, rowL, rowR);
                                        bool matchedText = IsTextMatchning(rule, rowL, rowR);

                                        if (amountsCheck && matchedText)
                                        {
                                            Reconcile.ReconcileInfo.ReconciledTransactions++;
                                            Reconcile.ReconcileInfo.ReconciledTransactions++;
                                            matched++; matched++;
                                            rowL.ReconID = reconID;
                                            rowR.ReconID = reconID;
                                            reconID++;
                                            break;// process next row Left
                                        }
                                    }                                        
                                }
                            }
                        }
                    }
                }
                // save this process for display purpose later
                Reconcile.ReconcileInfo.ProcessInfo.Add(new ReconProcess { DateDiviationLeft = DateDiviationLeft, DateDiviationRight = DateDiviationRight, Processed = processed, Reconciled = matched, ReconcileWithDeviation = reconcileWithDeviation });

                // stop when the full deviation interval has been processed
                if (DateDiviationLeft == rule.DateDivLeftN && DateDiviationRight == rule.DateDivRightP) break;

                // Each bound moves one day outward until it reaches its rule limit. A bound
                // already at its limit stays there while the other keeps widening.
                if (DateDiviationLeft > rule.DateDivLeftN)
                    DateDiviationLeft--;

                if (DateDiviationRight < rule.DateDivRightP)
                    DateDiviationRight++;
            }
        }

        /// <summary>
        /// Accepts the ledger/bank and debit/credit forms of the plain, unique-amount and
        /// equal-count one-to-one relations.
        /// </summary>
        private static bool IsCorrectRule(ReconRule rule)
        {
            switch (rule.TransactionsRelationship)
            {
                case ReconRule.TransRelation.OneToOneLedgerBank:
                    return true;
                case ReconRule.TransRelation.OneToOneLedgerBankUniqueAmounts:
                    return true;
                case ReconRule.TransRelation.OneToOneLedgerBankReconcileWhenEqualNumberOfTransOnBothSides:
                    return true;
                case ReconRule.TransRelation.OneToOneDebetCredit:
                    return true;
                case ReconRule.TransRelation.OneToOneDebetCreditUniqueAmounts:
                    return true;
                case ReconRule.TransRelation.OneToOneDebetCreditReconcileWhenEqualNumberOfTransOnBothSides:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Extra amount condition, which depends on the relation. The unique-amount kinds require
        /// each of the two amounts to occur only once in the whole list. The equal-count kinds
        /// require both amounts to occur equally often. All other kinds pass.
        /// </summary>
        private static bool IsAmountsUniqueOrEqualNumberOfTransOnBothSides(List<ReconRow> rt, ReconRule rule, ReconRow rowL, ReconRow rowR)
        {
            if (rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneLedgerBankUniqueAmounts
                || rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneDebetCreditUniqueAmounts)
            {
                // The counts include rowL and rowR themselves. A second row anywhere in the list
                // with either amount, on either side and reconciled or not, makes the result
                // false.
                int LleftCount = 0;
                int RleftCount = 0;

                foreach (ReconRow row in rt)
                {
                    if (row.Amount == rowL.Amount)
                        LleftCount++;
                    // Returns as soon as a count passes one, without scanning the rest of the
                    // list.
                    if (LleftCount > 1) return false;

                    if (row.Amount == rowR.Amount)
                        RleftCount++;
                    if (RleftCount > 1) return false;
                }
            }
            else if (rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneLedgerBankReconcileWhenEqualNumberOfTransOnBothSides
                || rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneDebetCreditReconcileWhenEqualNumberOfTransOnBothSides)
            {
                // The counts cover the whole list, reconciled rows included.
                int LCountSumMatched = 0;
                int RCountSumMatched = 0;

                foreach (ReconRow row in rt)
                {
                    if (row.Amount == rowL.Amount) LCountSumMatched++;

                    if (row.Amount == rowR.Amount) RCountSumMatched++;
                }
                // Two rows of 100 and two of -100 pass; three of 100 against two of -100 fail.
                if (LCountSumMatched != RCountSumMatched) return false;
            }

            // Relations without an amount restriction, and lists that pass the checks above,
            // accept the pair.
            return true;
        }

        /// <summary>
        /// Decides whether the pair's reference text agrees and records the agreed text in both
        /// rows' MatchedText.
        /// </summary>
        private static bool IsTextMatchning(ReconRule rule, ReconRow rowL, ReconRow rowR)
        {
            // is reference on left and right side suppose to be equal!
            if (rule.ReferensOnLeftAndRightSideMustBeEqual)
            {
                // The first word of rowL's list that also appears in rowR's list wins, in rowL's
                // order.
                foreach (string LRow in rowL.EqualWordResult)
                {
                    if (rowR.EqualWordResult.Contains(LRow))
                    {
                        rowL.MatchedText = LRow;
                        rowR.MatchedText = LRow;
                        return true;
                    }
                }
            }
            else
            {
                // Without the equal-reference rule any pair passes, and each row records its own
                // first entry; this indexing needs EqualWordResult to be non-empty.
                rowL.MatchedText = rowL.EqualWordResult[0];
                rowR.MatchedText = rowR.EqualWordResult[0];
                return true;
            }
            // No shared word: the pair is rejected and MatchedText is left as it was.
            return false;
        }
    }
}
