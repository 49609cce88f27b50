using System;
using System.Collections.Generic;
using System.Linq;
using static Elravik.Reconcile;
namespace Elravik
{
    /// <summary>
    /// Pairs a bundle of left-side rows with a bundle of right-side rows under a many-to-many rule,
    /// widening the date tolerance one day per pass until the rule's full range is reached.
    /// </summary>
    internal class ManyToMany
    {
        /// <summary>
        /// The list is re-sorted into a new list, so row order in the caller's list is unchanged,
        /// but the rows are shared and their ReconID and MatchedText are written in place.
        /// </summary>
        public static void Execute(List<ReconRow> rt, ReconRule rule, bool reconcileWithDeviation)
        {
            if (!IsCorrectRule(rule)) return;         // make sure this is a proper rule

            // A deviation run stops here for rules with a one-sided interval; only
            // CommonRuleMethods decides which rules count.
            if (CommonRuleMethods.IsIntervalWithOnlyPositiveOrNegativeValuesEnabled(rule, reconcileWithDeviation)) return;
            // A deviation run is only made for rules that have deviation switched on; a normal run
            // always continues past this check.
            if (!CommonRuleMethods.IsReconcileDeviationActive(rule) & reconcileWithDeviation) return;


            // When true, a left and a right row may only be paired if IsBankTrans is the same on
            // both.
            var DebCredDividers = CommonRuleMethods.IsDebetCreditRule(rule);

            //sort and make ready
            rt = rt.OrderBy(r => r.Date)
                .ThenBy(r => r.RegExResult)
                .ToList();

            //kolla default värden för deviation och reconcile på nytt om vi kör undantagstransaktioner
            int rid = 1;
            // On a deviation run, new group ids continue after the highest id already set, so
            // groups from the earlier run keep their ids. Max ignores null ReconIDs and returns
            // null when none is set, leaving rid at 1.
            if (reconcileWithDeviation)
            {
                int? maxrid = rt.Max(r => r.ReconID);
                if (maxrid != null)
                {
                    rid = maxrid.Value + 1;
                }
            }
            //hantera att avvikelsen i datum ska räknas upp och ner samtidigt (ex 1 dag innan och 2 dagar efter)
            int DateDiviationLeft = 0;
            // Left starts at 0 or at DateDivLeftN when that is positive, and right starts at 0 or
            // at DateDivRightP when that is negative. The window therefore always starts at the
            // point of the range closest to zero. Example: left -1 and right 2 gives 0..0, then
            // -1..1, then -1..2.
            int DateDiviationRight = 0;
            if (rule.DateDivLeftN > 0)
            {
                DateDiviationLeft = rule.DateDivLeftN;
            }
            if (rule.DateDivRightP < 0)
            {
                DateDiviationRight = rule.DateDivRightP;
            }
            // If the whole range is before the left date, only rows above L need scanning, and the
            // downward scan is skipped.
            bool IntervalIsNeg = false;
            if (rule.DateDivRightP < 0 && rule.DateDivLeftN < 0)
            {
                IntervalIsNeg = true;
            }
            // If the whole range is after the left date, only rows below L need scanning, and the
            // upward scan is skipped.
            bool IntervalIsPos = false;
            if (rule.DateDivRightP > 0 && rule.DateDivLeftN > 0)
            {
                IntervalIsPos = true;
            }

            //fortsätt med ökad avvikelse
            while (DateDiviationLeft >= rule.DateDivLeftN || DateDiviationRight <= rule.DateDivRightP)
            {


                //testa med ökad avvikelse
                int HowManyReconciled = 0;
                int HowManyProcessed = 0;
                // With maximum deviation the full range is used on the first pass, so the exit
                // check after it ends the loop after one pass.
                if (rule.DateUseMaximumDivation)
                {
                    DateDiviationLeft = rule.DateDivLeftN;
                    DateDiviationRight = rule.DateDivRightP;
                }

                // A row only starts a search while it is left side, has no group and is not
                // blocked. Rows grouped earlier in this pass are skipped.
                for (int L = 0; L < rt.Count; L++)
                {
                    if (ReconcileInfo.CancelReconciliation) return;
                    ReconcileInfo.ProcessedTransactions += 1;
                    HowManyProcessed += 1;
                    var t_left = rt[L];

                    // The single & does not short-circuit. All three flags are read on every row,
                    // and the result is the same as with &&.
                    if (!t_left.ReconID.HasValue & !t_left.DontReconcile & !t_left.IsRightSide)
                    {
                        // Builds the left bundle around row L. Its Result text is what the right
                        // side must contain when references must be equal.
                        var left = BundleHandler.MatchBundleLeft(rt, rule, L, DebCredDividers);
                        if (left.IsMatch)
                        {
                            //räkna upp rt, kolla om den vänstra bundlen matchar med en av nedanstående bundlar som stämmer med datumavvikelsen
                            for (int R = L - 1; R >= 0; R--)
                            {
                                if (ReconcileInfo.CancelReconciliation) return;
                                // With a purely positive interval no earlier row can fit, so the
                                // scan is skipped.
                                if (IntervalIsPos) break;
                                var t_right = rt[R];
                                // With a zero window only rows on the same date fit. Because the
                                // list is date-sorted, the first differing date ends the scan.
                                if (DateDiviationLeft == 0 & DateDiviationRight == 0)
                                {
                                    if (t_right.Date != t_left.Date)
                                    {
                                        break;
                                    }

                                }
                                var dateDif = t_right.Date - t_left.Date;
                                // The cast truncates toward zero, so a time-of-day part can
                                // shorten a gap by a day. For example, -1.5 days becomes -1.
                                int diffInDays = (int)dateDif.TotalDays;
                                // Right-side rows that are not yet grouped and not blocked are the
                                // only candidates. In debit/credit mode, a row whose IsBankTrans
                                // differs from the left row's is also passed over.
                                if (!t_right.ReconID.HasValue & !t_right.DontReconcile & t_right.IsRightSide && !(t_left.IsBankTrans != t_right.IsBankTrans & DebCredDividers))
                                {                            //dessa transaktioner tillåts ej reconcilas

                                    // With a purely negative interval the fixed rule bounds are
                                    // used, not the widening window. Rows too close are skipped,
                                    // and the first row beyond the far bound ends the scan.
                                    if (IntervalIsNeg)
                                    {
                                        if (diffInDays > rule.DateDivRightP) continue;   // fortsätt nedåt i listan
                                        if (diffInDays >= rule.DateDivLeftN) //avvikelsen ska vara bakåt i datum men får vara max DateDiviationLeft
                                        {
                                            //matchax
                                        }
                                        else
                                        {
                                            break; //avvikelsen finns inte i den här matchningen, omöjligt att hitta fler matchningar inom kravet i provgruppen
                                        }

                                    }
                                    else
                                    {
                                        // In the usual case only the lower bound matters going up.
                                        // Dates only decrease from here, so once the gap is past
                                        // DateDiviationLeft no row further up can fit.
                                        if (diffInDays < DateDiviationLeft) break; //lämna det. Kolla inte fler högre upp, omöjligt att hitta fler matchningar inom kravet i provgruppen

                                    }
                                    //ta alla som är i samma grupp "datum spelar roll så fort grupperingen som reglerna matchat" ska också göras nedan
                                    //om så reglerna vill samt att vi ska testa båda listorna för att räkna upp eller ner alltefter regler för summor

                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        // MatchedText is written on the candidate before the
                                        // bundle is confirmed, so it stays on that row even when
                                        // the sum checks below fail.
                                        if (t_right.EqualWordResult.Contains(left.Result))
                                        {
                                            rt[R].MatchedText = left.Result;
                                        }
                                        else
                                        {
                                            continue;   //gå till nästa post
                                        }
                                    }

                                    //so this is a match but not necessary an exact reconciliation, we need to run this part and loop up or down in the transactions to get closer
                                    //send data so that the calculator knows exactly where in the list we are
                                    var right = BundleHandler.MatchBundleRight(rt, rule, R, left.Result, DebCredDividers);
                                    if (right.IsMatch)
                                    {

                                        // With bundling on both sides, the returned list holds the
                                        // chosen left rows and the chosen right rows in one list.
                                        // The right rows are told apart by membership in
                                        // right.MatchedRows.
                                        if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                        {
                                            //sum up all calcs on left and right to see that we
                                            //reach the sum "a" requirement set in the rule
                                            var leftBundle = BundleHandler.FindSumInBundleLeftAndRight(rt, left.MatchedRows, right.MatchedRows
                                                                                                    , rule, reconcileWithDeviation);
                                            //sum not found so far, skip it this time
                                            if (leftBundle == null)
                                            {
                                                continue;
                                            }

                                            left.MatchedRows = leftBundle;

                                        }
                                        else if (rule.LeftLookForBundles)
                                        {
                                            //sum up all calcs on LEFT to see that we reach the sum "a" requirement set in the rule
                                            var leftBundle = BundleHandler.FindSumInBundleLeft(rt, left.MatchedRows, rule
                                                                                            , right.SumMatched, reconcileWithDeviation);
                                            //sum not found so far, skip it this time
                                            if (leftBundle == null)
                                            {
                                                continue;
                                            }

                                            left.MatchedRows = leftBundle;

                                        }
                                        else if (rule.RightLookForBundles)
                                        {
                                            //sum up all calcs on RIGHT to see that we reach the sum "a" requirement set in the rule
                                            var rightBundle = BundleHandler.FindSumInBundleRight(rt, right.MatchedRows, rule
                                                                                            , left.SumMatched, reconcileWithDeviation);
                                            //sum not found so far, skip it this time
                                            if (rightBundle == null)
                                            {
                                                continue;
                                            }

                                            right.MatchedRows = rightBundle;

                                        }
                                        else
                                        {
                                            //check are we even balanced
                                            var leftRightMatch = CommonRuleMethods.CheckDeviationLeftAndRight(rule, left.SumMatched, right.SumMatched, reconcileWithDeviation);
                                            if (!leftRightMatch)
                                            {
                                                continue;
                                            }
                                        }

                                        //if here, then we have a match and we have correct rows in the bundles to reconcile with
                                        var bundleList = left.MatchedRows;
                                        // Every row in the group gets the same rid. With bundling
                                        // on both sides, this one loop also tags the right rows.
                                        foreach (var b in bundleList)
                                        {
                                            rt[b].ReconID = rid;
                                            //set the refrerense based on which list is the one reocnciled (the reference should be set be credit)
                                            if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                            {
                                                // In the combined list, right rows carry the right
                                                // Result and left rows carry the left Result.
                                                if (right.MatchedRows.Contains(b))
                                                {
                                                    rt[b].MatchedText = right.Result;
                                                }
                                                else
                                                {
                                                    rt[b].MatchedText = left.Result;
                                                }
                                            }
                                            else
                                            {
                                                rt[b].MatchedText = left.Result;
                                            }

                                            ReconcileInfo.ReconciledTransactions += 1;
                                            HowManyReconciled += 1;
                                        }
                                        // Clearing right.MatchedRows prevents the right rows,
                                        // already tagged in the combined loop, from being counted
                                        // a second time below.
                                        if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                        {
                                            right.MatchedRows.Clear();
                                        }
                                        foreach (var b in right.MatchedRows)
                                        {
                                            rt[b].ReconID = rid;
                                            rt[b].MatchedText = right.Result;
                                            ReconcileInfo.ReconciledTransactions += 1;
                                            HowManyReconciled += 1;
                                        }
                                        // Each confirmed group consumes one id, so ids stay unique
                                        // within this call.
                                        rid = rid + 1;
                                        // Once a group is formed, the downward scan for this left
                                        // row is skipped and the next row in the list is
                                        // processed.
                                        goto continueloop;
                                    }   // slut på if (right.IsMatch)
                                }
                            }   // slut på for (int R = L - 1; R >= 0; R--)


                            //räkna ner rt, kolla om den vänstra bundlen matchar med en av nedanstående bundlar som stämmer med datumavvikelsen
                            for (int R = L + 1; R < rt.Count; R++)
                            {
                                if (ReconcileInfo.CancelReconciliation) return;
                                // With a purely negative interval no later row can fit, so the
                                // scan is skipped.
                                if (IntervalIsNeg) break;
                                var t_right = rt[R];
                                if (DateDiviationLeft == 0 & DateDiviationRight == 0)
                                {
                                    if (t_right.Date != t_left.Date)
                                    {
                                        break;
                                    }

                                }
                                var dateDif = t_right.Date - t_left.Date;
                                int diffInDays = (int)dateDif.TotalDays;
                                if (!t_right.ReconID.HasValue & !t_right.DontReconcile & t_right.IsRightSide && !(t_left.IsBankTrans != t_right.IsBankTrans & DebCredDividers))
                                {                    //dessa transaktioner tillåts ej reconcilas
                                    // With a purely positive interval the fixed rule bounds are
                                    // used. Rows too close are skipped, and the first row past
                                    // DateDivRightP ends the scan.
                                    if (IntervalIsPos)
                                    {
                                        if (diffInDays < rule.DateDivLeftN) continue;   // fortsätt nedåt i listan
                                        if (diffInDays <= rule.DateDivRightP) //avvikelsen ska vara bakåt i datum men får vara max DateDiviationLeft
                                        {
                                            //matchax
                                        }
                                        else
                                        {
                                            break; //avvikelsen finns inte i den här matchningen, omöjligt att hitta fler matchningar inom kravet i provgruppen
                                        }

                                    }
                                    else
                                    {
                                        // Dates only increase downward, so once the gap exceeds
                                        // DateDiviationRight no further row can fit.
                                        if (diffInDays > DateDiviationRight) break; //lämna det. Kolla inte fler högre upp, omöjligt att hitta fler matchningar inom kravet i provgruppen

                                    }
                                    //ta alla som är i samma grupp "datum spelar roll så fort grupperingen som reglerna matchat" ska också göras nedan
                                    //om så reglerna vill samt att vi ska testa båda listorna för att räkna upp eller ner alltefter regler för summor

                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        // Unlike the upward scan, MatchedText is not written on
                                        // the candidate here.
                                        if (t_right.EqualWordResult.Contains(left.Result))
                                        {
                                            //matchax just now
                                        }
                                        else
                                        {
                                            continue;   //gå till nästa post
                                        }
                                    }

                                    //so this is a match but not necessary an exact reconciliation, we need to run this part and loop up or down in the transactions to get closer
                                    //send data so that the calculator knows exactly where in the list we are
                                    var right = BundleHandler.MatchBundleRight(rt, rule, R, left.Result, DebCredDividers);

                                    if (right.IsMatch)
                                    {

                                        if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                        {
                                            //sum up all calcs on left and right to see that we
                                            //reach the sum "a" requirement set in the rule
                                            var leftBundle = BundleHandler.FindSumInBundleLeftAndRight(rt, left.MatchedRows, right.MatchedRows
                                                                                                    , rule, reconcileWithDeviation);
                                            //sum not found so far, skip it this time
                                            if (leftBundle == null)
                                            {
                                                continue;
                                            }

                                            left.MatchedRows = leftBundle;

                                        }
                                        else if (rule.LeftLookForBundles)
                                        {
                                            //sum up all calcs on LEFT to see that we reach the sum "a" requirement set in the rule
                                            var leftBundle = BundleHandler.FindSumInBundleLeft(rt, left.MatchedRows, rule
                                                                                            , right.SumMatched, reconcileWithDeviation);
                                            //sum not found so far, skip it this time
                                            if (leftBundle == null)
                                            {
                                                continue;
                                            }

                                            left.MatchedRows = leftBundle;

                                        }
                                        else if (rule.RightLookForBundles)
                                        {
                                            //sum up all calcs on RIGHT to see that we reach the sum "a" requirement set in the rule
                                            var rightBundle = BundleHandler.FindSumInBundleRight(rt, right.MatchedRows, rule
                                                                                            , left.SumMatched, reconcileWithDeviation);
                                            //sum not found so far, skip it this time
                                            if (rightBundle == null)
                                            {
                                                continue;
                                            }

                                            right.MatchedRows = rightBundle;

                                        }
                                        else
                                        {
                                            //check are we even balanced
                                            var leftRightMatch = CommonRuleMethods.CheckDeviationLeftAndRight(rule, left.SumMatched, right.SumMatched, reconcileWithDeviation);
                                            if (!leftRightMatch)
                                            {
                                                continue;
                                            }
                                        }

                                        //if here, then we have a match and we have correct rows in the bundles to reconcile with
                                        var bundleList = left.MatchedRows;
                                        foreach (var b in bundleList)
                                        {
                                            rt[b].ReconID = rid;
                                            //set the refrerense based on which list is the one reocnciled (the reference should be set be credit)
                                            if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                            {
                                                if (right.MatchedRows.Contains(b))
                                                {
                                                    rt[b].MatchedText = right.Result;
                                                }
                                                else
                                                {
                                                    rt[b].MatchedText = left.Result;
                                                }
                                            }
                                            else
                                            {
                                                rt[b].MatchedText = left.Result;
                                            }

                                            ReconcileInfo.ReconciledTransactions += 1;
                                            HowManyReconciled += 1;
                                        }
                                        if (rule.LeftLookForBundles && rule.RightLookForBundles)
                                        {
                                            right.MatchedRows.Clear();
                                        }
                                        foreach (var b in right.MatchedRows)
                                        {
                                            rt[b].ReconID = rid;
                                            rt[b].MatchedText = right.Result;
                                            ReconcileInfo.ReconciledTransactions += 1;
                                            HowManyReconciled += 1;
                                        }
                                        rid = rid + 1;
                                        // Ends the downward scan after one group, so each left row
                                        // forms at most one group per pass.
                                        break;
                                    }   // slut på if (right.IsMatch)
                                }
                            }   // slut på for (int R = L + 1; R < rt.Count; R++)


                        }   // slut på if (left.IsMatch)
                    }
                // Target of the goto from the upward scan. It falls through to the next L.
                continueloop:;
                }

                // One progress record is written per pass, holding the window used and the counts
                // from that pass.
                ReconcileInfo.ProcessInfo.Add(new ReconProcess
                {
                    DateDiviationLeft = DateDiviationLeft,
                    DateDiviationRight = DateDiviationRight,
                    Processed = HowManyProcessed,
                    Reconciled = HowManyReconciled,
                    ReconcileWithDeviation = reconcileWithDeviation
                });

                // The loop ends after the pass that used the full range. Each bound moves one day
                // per pass until it reaches its rule value, so the passes needed equal the wider
                // of the two distances from zero.
                if (DateDiviationLeft == rule.DateDivLeftN && DateDiviationRight == rule.DateDivRightP)
                {
                    break;
                }
                else
                {
                    if (DateDiviationLeft > rule.DateDivLeftN)
                    {
                        DateDiviationLeft -= 1;
                    }
                    if (DateDiviationRight < rule.DateDivRightP)
                    {
                        DateDiviationRight += 1;
                    }
                    if (ReconcileInfo.CancelReconciliation) return;
                }

            }
        }   // slut på sub ExecuteRule()






        /// <summary>
        /// Only the two many-to-many relationships are handled here. Any other rule returns without
        /// changes.
        /// </summary>
        private static bool IsCorrectRule(ReconRule rule)
        {
            switch (rule.TransactionsRelationship)
            {
                case ReconRule.TransRelation.ManyToManyLedgerBank:
                    return true;
                case ReconRule.TransRelation.ManyToManyDebetCredit:
                    return true;
                default:
                    return false;
            }
        }
    }
}
