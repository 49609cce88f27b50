/*
 * Reconciles a bundle built from a left row against a bundle built from a nearby right row, for
 * the SumToSum and SumToSumLedgerBankMandatory relations. Rows are sorted by date and result text
 * and swept once per date window, widening a day per pass up to the rule's interval. Each free row
 * with LeftSideIsMatched builds its left bundle once. An upward and then a downward search look
 * for a free row with RightSideIsMatched, build the right bundle from it, and may trim either
 * bundle through BundleHandler. On success every row in both bundles gets one ReconID.
 * SumToSumEqualBothSidesCheck supplies the shared reference text when the rule requires equal
 * references.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elravik
{
    
    class SumToSum
    {
        public static void Execute(List<ReconRow> rt, ReconRule rule, bool reconcileWithDeviation)
        {
            if (!IsCorrectRule(rule)) return;
            if (CommonRuleMethods.IsIntervalWithOnlyPositiveOrNegativeValuesEnabled(rule, reconcileWithDeviation)) return;
            if (!CommonRuleMethods.IsReconcileDeviationActive(rule) && reconcileWithDeviation) return;
            
            // The date sort lets the searches break once the day distance leaves the window;
            // ToList gives a new list, so the caller's order is kept.
            rt = rt.OrderBy(r => r.Date).ThenBy(r => r.RegExResult).ToList();          

            // A deviation run continues numbering after the highest existing ReconID; with no IDs
            // at all, Max returns null and numbering starts at 1.
            int reconID = 1;
            if (reconcileWithDeviation)
            {
                int? maxR = rt.Max(r => r.ReconID);
                if (maxR.HasValue)
                    reconID = maxR.Value + 1;
            }

            // The current window starts at zero, except that a positive DateDivLeftN or a negative
            // DateDivRightP is used directly because zero is outside the interval.
            int DateDiviationLeft = 0;
            int DateDiviationRight = 0;
            if (rule.DateDivLeftN > 0)
                DateDiviationLeft = rule.DateDivLeftN;
            if (rule.DateDivRightP < 0)
                DateDiviationRight = rule.DateDivRightP;

            // true if dividation value is negative, both left and right
            bool valueWithPlusOnly = false;
            // When both limits are negative only rows above can qualify, so the downward search is
            // skipped.
            if (rule.DateDivRightP < 0 && rule.DateDivLeftN < 0)
                valueWithPlusOnly = true;

            // true if dividation value on Left and Right is positive!
            bool bothLeftAndRightAllowed = false;
            // When both limits are positive only rows below can qualify, so the upward search is
            // skipped.
            if (rule.DateDivRightP > 0 && rule.DateDivLeftN > 0)
                bothLeftAndRightAllowed = true;
            
            // With DateDivLeftN -1 and DateDivRightP 1 the passes use (0,0) and then (-1,1), after
            // which the end-of-pass equality check stops the loop.
            while (DateDiviationLeft >= rule.DateDivLeftN || DateDiviationRight <= rule.DateDivRightP)
            {
                int matched = 0;
                int processed = 0;

                // Uses the full interval at once, which makes this the only pass.
                if (rule.DateUseMaximumDivation)
                {
                    DateDiviationLeft = rule.DateDivLeftN;
                    DateDiviationRight = rule.DateDivRightP;
                }

                for (int i = 0; i < rt.Count; i++)
                {
                    // Cancelling returns without a ProcessInfo record for this pass.
                    if (Reconcile.ReconcileInfo.CancelReconciliation) return;

                    // Counted for every row on every pass, reconciled or not.
                    Reconcile.ReconcileInfo.ProcessedTransactions++;
                    processed++;

                    ReconRow rowL = rt[i];

                    // Seeds are chosen by LeftSideIsMatched and partners by RightSideIsMatched; a
                    // row with both flags set can play either role.
                    if (rowL.ReconID == null && !rowL.DontReconcile && rowL.LeftSideIsMatched)
                    {
                        // true if sum on left match
                        BundleHandler.BundleInfo biL = BundleHandler.MatchBundleSumLeft(rt, rule, i);

                        // if a match has been found on the left side!
                        if (biL.IsMatch)
                        {
                            // biL is built once per seed and reused for every candidate in both
                            // directions. Changes made to its Result or MatchedRows below stay in
                            // it for later candidates.
                            bool matchedAbove = false;

                            // searching form the bottom bounds match
                            for (int Rindex = i - 1; Rindex >= 0; Rindex--)
                            {
                                if (Reconcile.ReconcileInfo.CancelReconciliation) return;
                               
                                // Rows above are dated on or before rowL, so they cannot meet a
                                // positive minimum.
                                if (bothLeftAndRightAllowed) break;
                                
                                ReconRow rowR = rt[Rindex];

                                // A zero window admits only same-date rows, and the date sort
                                // means the first different date ends the search.
                                if (DateDiviationLeft == 0 && DateDiviationRight == 0 && rowR.Date != rowL.Date) break;

                                // Signed day distance, negative when rowR is earlier; the cast
                                // truncates partial days.
                                int days = (int)(rowR.Date - rowL.Date).TotalDays;

                                if (rowR.ReconID == null && !rowR.DontReconcile && rowR.RightSideIsMatched)
                                {
                                    // All-negative interval, using the rule limits: rows closer
                                    // than DateDivRightP are skipped and rows beyond DateDivLeftN
                                    // end the search. With -4..-2, day -1 is skipped and day -5
                                    // stops the search.
                                    if (valueWithPlusOnly)
                                    {
                                        if (days > rule.DateDivRightP) continue;
                                        else if (days < rule.DateDivLeftN) break;
                                    }
                                    else
                                    {
                                        // Otherwise the first row earlier than the current left
                                        // bound ends the search.
                                        if (days < DateDiviationLeft) break;
                                    }

                                    // A null result rejects only this candidate. Otherwise the
                                    // shared text replaces biL.Result and becomes the key passed
                                    // to MatchBundleSumRight.
                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        string result = SumToSumEqualBothSidesCheck(biL, rowL, rowR);
                                        if (result == null) continue;
                                        else biL.Result = result;
                                    }

                                    // match the oppsosite side = RIGHT!
                                    BundleHandler.BundleInfo biR = BundleHandler.MatchBundleSumRight(rt, rule, Rindex, biL.Result);

                                    // if we found a sum match and dupes are not found in both list propareties!
                                    if (biR.IsMatch && !DoesMatchedRowsContainsDuplicates(biL.MatchedRows, biR.MatchedRows))
                                    {
                                        // With both flags set, FindSumInBundleLeftAndRight returns
                                        // one list that is stored in biL.MatchedRows, and the
                                        // write loop below treats it as covering both bundles.
                                        // With only one flag, that side is trimmed against the
                                        // other side's SumMatched. With neither, the two sums go
                                        // to CheckDeviationLeftAndRight. A null list or a failed
                                        // check rejects only this candidate.
                                        if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                        { 
                                            List<int> Lst = BundleHandler.FindSumInBundleLeftAndRight(rt, biL.MatchedRows, biR.MatchedRows, rule, reconcileWithDeviation);
                                            if (Lst == null) continue;
                                            biL.MatchedRows = Lst;
                                        }
                                        else if (rule.LeftLookForBundles)
                                        {
                                            // The left bundle is trimmed using the right bundle's
                                            // SumMatched.
                                            List<int> Lst = BundleHandler.FindSumInBundleLeft(rt, biL.MatchedRows, rule, biR.SumMatched, reconcileWithDeviation);
                                            if (Lst == null) continue;
                                            biL.MatchedRows = Lst;
                                        }
                                        else if (rule.RightLookForBundles)
                                        {
                                            // The right bundle is trimmed using the left bundle's
                                            // SumMatched.
                                            List<int> Lst = BundleHandler.FindSumInBundleRight(rt, biR.MatchedRows, rule, biL.SumMatched, reconcileWithDeviation);
                                            if (Lst == null) continue;
                                            biR.MatchedRows = Lst;
                                        }
                                        else if(!CommonRuleMethods.CheckDeviationLeftAndRight(rule, biL.SumMatched, biR.SumMatched, reconcileWithDeviation)) continue;

                                        // check mandatory we suppose to reconcile ledger with bank
                                        if (CommonRuleMethods.LedgerBankMandatoryValidationCheck(rt, rule, biL, biR))
                                        {
                                            // process bundle and save sum row
                                            foreach (int id in biL.MatchedRows)
                                            {
                                                // In the combined list, rows that belong to the
                                                // right bundle take biR.Result and the rest take
                                                // biL.Result.
                                                rt[id].ReconID = reconID;
                                                if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                                {
                                                    if (biR.MatchedRows.Contains(id))
                                                        rt[id].MatchedText = biR.Result;
                                                    else
                                                        rt[id].MatchedText = biL.Result;
                                                }
                                                else
                                                    rt[id].MatchedText = biL.Result;

                                                Reconcile.ReconcileInfo.ReconciledTransactions++;
                                                matched++;
                                            }
                                            // In the combined case the right rows were already
                                            // written above. Clearing biR.MatchedRows stops a
                                            // second write, and those rows therefore keep their
                                            // ReconciliationInfo instead of taking
                                            // ReconciliationInfoRightSum.
                                            if (rule.LeftLookForBundles && rule.RightLookForBundles) biR.MatchedRows.Clear();
                                            foreach (int id in biR.MatchedRows)
                                            {
                                                // Right-bundle rows have ReconciliationInfo replaced
                                                // with their ReconciliationInfoRightSum value.
                                                rt[id].ReconciliationInfo = rt[id].ReconciliationInfoRightSum;
                                                rt[id].ReconID = reconID;
                                                rt[id].MatchedText = biR.Result;
                                                Reconcile.ReconcileInfo.ReconciledTransactions++;
                                                matched++;
                                            }
                                            // One ID covers the whole pair of bundles.
                                            reconID++;

                                            // stop processing, next row Left
                                            matchedAbove = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            // A match found above skips the downward search for this seed.
                            if (matchedAbove) continue;

                            // searching form the upper bounds match
                            for (int Rindex = i + 1; Rindex < rt.Count; Rindex++)
                            {
                                if (Reconcile.ReconcileInfo.CancelReconciliation) return;
                                                                
                                // Rows below are dated on or after rowL, so an all-negative
                                // interval cannot match them.
                                if (valueWithPlusOnly) break;
                                
                                ReconRow rowR = rt[Rindex];

                                // The same zero-window rule applies: the first row with another
                                // date ends the search.
                                if (DateDiviationLeft == 0 && DateDiviationRight == 0 && rowR.Date != rowL.Date) break;

                                int days = (int)(rowR.Date - rowL.Date).TotalDays;

                                // The candidate must be free, not excluded, and flagged as a
                                // right-side row.
                                if (rowR.ReconID == null && !rowR.DontReconcile && rowR.RightSideIsMatched)
                                {
                                    // All-positive interval, using the rule limits: rows before
                                    // DateDivLeftN are skipped and the first row past
                                    // DateDivRightP ends the search.
                                    if (bothLeftAndRightAllowed)
                                    {
                                        if (days < rule.DateDivLeftN) continue;
                                        else if (days > rule.DateDivRightP) break;
                                    }
                                    else
                                    {
                                        // Otherwise the first row later than the current right
                                        // bound ends the search.
                                        if (days > DateDiviationRight) break;
                                    }

                                    // As in the upward search, a found text overwrites biL.Result
                                    // for every later candidate of this seed.
                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        string result = SumToSumEqualBothSidesCheck(biL, rowL, rowR);
                                        if (result == null) continue;
                                        else biL.Result = result;
                                    }

                                    // match the oppsosite side = RIGHT!
                                    BundleHandler.BundleInfo biR = BundleHandler.MatchBundleSumRight(rt, rule, Rindex, biL.Result);

                                    // if we found a sum match and dupes are not found in both list propareties!
                                    if (biR.IsMatch && !DoesMatchedRowsContainsDuplicates(biL.MatchedRows, biR.MatchedRows))
                                    {
                                        // The bundle trimming and checks are the same as in the
                                        // upward search; a null list or failed check moves on to
                                        // the next candidate below.
                                        if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                        {
                                            List<int> Lst = BundleHandler.FindSumInBundleLeftAndRight(rt, biL.MatchedRows, biR.MatchedRows, rule, reconcileWithDeviation);
                                            if (Lst == null) continue;
                                            biL.MatchedRows = Lst;
                                        }
                                        else if (rule.LeftLookForBundles)
                                        {
                                            List<int> Lst = BundleHandler.FindSumInBundleLeft(rt, biL.MatchedRows, rule, biR.SumMatched, reconcileWithDeviation);
                                            if (Lst == null) continue;
                                            biL.MatchedRows = Lst;
                                        }
                                        else if (rule.RightLookForBundles)
                                        {
                                            List<int> Lst = BundleHandler.FindSumInBundleRight(rt, biR.MatchedRows, rule, biL.SumMatched, reconcileWithDeviation);
                                            if (Lst == null) continue;
                                            biR.MatchedRows = Lst;
                                        }
                                        else if (!CommonRuleMethods.CheckDeviationLeftAndRight(rule, biL.SumMatched, biR.SumMatched, reconcileWithDeviation)) continue;

                                        // check mandatory we suppose to reconcile ledger with bank
                                        if (CommonRuleMethods.LedgerBankMandatoryValidationCheck(rt, rule, biL, biR))
                                        {
                                            // process bundle and save sum row
                                            foreach (int id in biL.MatchedRows)
                                            {
                                                // Every row of the final left list gets the shared
                                                // ID.
                                                rt[id].ReconID = reconID;
                                                if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                                {
                                                    if (biR.MatchedRows.Contains(id))
                                                        rt[id].MatchedText = biR.Result;
                                                    else
                                                        rt[id].MatchedText = biL.Result;
                                                }
                                                else
                                                    rt[id].MatchedText = biL.Result;                                                
                                                
                                                Reconcile.ReconcileInfo.ReconciledTransactions++;
                                                matched++;
                                            }
                                            // The right rows are already written when both sides
                                            // were combined.
                                            if (rule.LeftLookForBundles && rule.RightLookForBundles) biR.MatchedRows.Clear();
                                            foreach (int id in biR.MatchedRows)
                                            {
                                                // Right-bundle rows take ReconciliationInfoRightSum
                                                // into ReconciliationInfo.
                                                rt[id].ReconciliationInfo = rt[id].ReconciliationInfoRightSum;
                                                rt[id].ReconID = reconID;
                                                rt[id].MatchedText = biR.Result;
                                                Reconcile.ReconcileInfo.ReconciledTransactions++;
                                                matched++;
                                            }
                                            reconID++;

                                            // stop processing, next row Left
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // save this process for display purpose later
                Reconcile.ReconcileInfo.ProcessInfo.Add(new ReconProcess {DateDiviationLeft = DateDiviationLeft, DateDiviationRight = DateDiviationRight, Processed = processed, Reconciled = matched, ReconcileWithDeviation = reconcileWithDeviation });

                // stop when the full deviation interval has been processed
                if (DateDiviationLeft == rule.DateDivLeftN && DateDiviationRight == rule.DateDivRightP) break;
                
                // Each bound moves one day outward until it reaches its rule limit.
                if (DateDiviationLeft > rule.DateDivLeftN)
                    DateDiviationLeft--;

                if (DateDiviationRight < rule.DateDivRightP)
                    DateDiviationRight++;
            }
        }

        /// <summary>
        /// True when any row index appears in both bundles, which would reconcile one row on both
        /// sides. The cost grows with the product of the two list lengths.
        /// </summary>
        private static bool DoesMatchedRowsContainsDuplicates(List<int> LMatchedRows, List<int> RMatchedRows)
        {
            if (LMatchedRows.Where(x => RMatchedRows.Contains(x)).Any()) return true;
            return false;
        }

        /// <summary>
        /// Only the two SumToSum relations run here.
        /// </summary>
        private static bool IsCorrectRule(ReconRule rule)
        {
            switch (rule.TransactionsRelationship)
            {
                case ReconRule.TransRelation.SumToSum:
                    return true;
                case ReconRule.TransRelation.SumToSumLedgerBankMandatory:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the reference text both sides share, or null. The whole biL.Result is tried
        /// against rowR.EqualWordResultRightSum first.
        /// </summary>
        public static string SumToSumEqualBothSidesCheck(BundleHandler.BundleInfo biL, ReconRow rowL, ReconRow rowR)
        {
            if (rowR.EqualWordResultRightSum.Contains(biL.Result)) return biL.Result;

            // if it doesn't match the entire result line, try whole words
            if (biL.MatchedRows.Count == 1 && rowL.EqualWordResult.Count > 1)
            {
                // The word-by-word fallback runs only for a one-row left bundle with several
                // words. Words INV1 and REF9 against a right list holding REF9 give REF9; the
                // first word in rowL's order wins.
                foreach (string LRow in rowL.EqualWordResult)
                {
                    if (rowR.EqualWordResultRightSum.Contains(LRow))
                        return LRow;
                }
            }
            // Null tells the caller to reject this candidate.
            return null;
        }        
    }
}
