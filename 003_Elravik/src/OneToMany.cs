using System;
using System.Collections.Generic;
using System.Linq;
using static Elravik.Reconcile;
namespace Elravik
{
    /// <summary>
    /// Pairs a bundle of right rows with a single left row. The scan is driven from the right side,
    /// so the rule's date range is mirrored to stay relative to the right row.
    /// </summary>
    internal class OneToMany
    {
        /// <summary>
        /// Sorts into a new list, but the row objects are shared and updated in place.
        /// </summary>
        public static void Execute(List<ReconRow> rt, ReconRule rule, bool reconcileWithDeviation)
        {
            if (!IsCorrectRule(rule)) return;         // make sure this is a proper rule

            if (CommonRuleMethods.IsIntervalWithOnlyPositiveOrNegativeValuesEnabled(rule, reconcileWithDeviation)) return;
            if (!CommonRuleMethods.IsReconcileDeviationActive(rule) & reconcileWithDeviation) return;


            var DebCredDividers = CommonRuleMethods.IsDebetCreditRule(rule);

            //sort and make ready
            rt = rt.OrderBy(r => r.Date)
                .ThenBy(r => r.RegExResult)
                .ToList();

            //kolla default värden för deviation och reconcile på nytt om vi kör undantagstransaktioner
            int rid = 1;
            // On a deviation run, ids continue after the highest existing ReconID.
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
            int DateDiviationRight = 0;
            int ActualDateDivLeft = 0;
            int ActualDateDivRight = 0;
            // The bounds are negated because dates are measured from the right row. A rule of
            // -1..3 becomes ActualDateDivLeft 1 and ActualDateDivRight -3. The window then runs
            // from 0 toward -3 on one side and toward 1 on the other.
            ActualDateDivRight = rule.DateDivRightP * -1;
            ActualDateDivLeft = rule.DateDivLeftN * -1;
            // Each bound starts at zero, or at its own value when it lies on the far side of zero,
            // so the first pass uses the point of the range nearest zero.
            if (ActualDateDivRight > 0)
            {
                DateDiviationRight = ActualDateDivRight;
            }
            if (ActualDateDivLeft < 0)
            {
                DateDiviationLeft = ActualDateDivLeft;
            }
            // Both mirrored bounds negative means only earlier rows can fit, so the downward scan
            // is skipped.
            bool IntervalIsNeg = false;
            if (ActualDateDivLeft < 0 && ActualDateDivRight < 0)
            {
                IntervalIsNeg = true;
            }
            // Both mirrored bounds positive means only later rows can fit, so the upward scan is
            // skipped.
            bool IntervalIsPos = false;
            if (ActualDateDivLeft > 0 && ActualDateDivRight > 0)
            {
                IntervalIsPos = true;
            }

            //fortsätt med ökad avvikelse
            while (DateDiviationRight >= ActualDateDivRight || DateDiviationLeft <= ActualDateDivLeft)
            {

                //testa med ökad avvikelse
                int HowManyReconciled = 0;
                int HowManyProcessed = 0;
                // Maximum deviation uses the full mirrored range at once, giving a single pass.
                if (rule.DateUseMaximumDivation)
                {
                    DateDiviationRight = ActualDateDivRight;
                    DateDiviationLeft = ActualDateDivLeft;
                }

                for (int R = 0; R < rt.Count; R++)
                {
                    if (ReconcileInfo.CancelReconciliation) return;
                    ReconcileInfo.ProcessedTransactions += 1;
                    HowManyProcessed += 1;
                    var t_right = rt[R];

                    // Only free, unblocked right-side rows start a search.
                    if (!t_right.ReconID.HasValue & !t_right.DontReconcile & t_right.IsRightSide)
                    {
                        // Builds the right bundle around row R. Its Result is the reference the
                        // left row must contain.
                        var right = BundleHandler.MatchBundleRightReversed(rt, rule, R, DebCredDividers);
                        if (right.IsMatch)
                        {

                            //räkna upp rt, kolla om den högra bundlen matchar med en av nedanstående bundlar som stämmer med datumavvikelsen
                            for (int L = R - 1; L >= 0; L--)
                            {
                                if (ReconcileInfo.CancelReconciliation) return;
                                if (IntervalIsPos) break;
                                var t_left = rt[L];
                                // With a zero window only rows on the same date as the right row
                                // fit.
                                if (DateDiviationRight == 0 & DateDiviationLeft == 0)
                                {
                                    if (t_left.Date != t_right.Date)
                                    {
                                        break;
                                    }

                                }
                                var dateDif = t_right.Date - t_left.Date;
                                // Negating right minus left gives left minus right, the gap from
                                // the right row. Truncation happens before the negation, so -1.5
                                // days becomes 1.
                                int diffInDays = (int)dateDif.TotalDays * -1;
                                if (!t_left.ReconID.HasValue & !t_left.DontReconcile & !t_left.IsRightSide && !(t_right.IsBankTrans != t_left.IsBankTrans & DebCredDividers))
                                {                            //dessa transaktioner tillåts ej reconcilas

                                    // Fixed mirrored bounds apply here. The first row below
                                    // ActualDateDivRight ends the scan.
                                    if (IntervalIsNeg)
                                    {
                                        if (diffInDays > ActualDateDivLeft) continue;   // fortsätt nedåt i listan
                                        if (diffInDays >= ActualDateDivRight) //avvikelsen ska vara bakåt i datum men får vara max DateDiviationLeft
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
                                        // Going up, dates only get earlier, so once the gap is
                                        // below the right bound no further row can fit.
                                        if (diffInDays < DateDiviationRight) break; //lämna det. Kolla inte fler högre upp, omöjligt att hitta fler matchningar inom kravet i provgruppen

                                    }
                                    //ta alla som är i samma grupp "datum spelar roll så fort grupperingen som reglerna matchat" ska också göras nedan
                                    //om så reglerna vill samt att vi ska testa båda listorna för att räkna upp eller ner alltefter regler för summor

                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        if (t_left.EqualWordResult.Contains(right.Result))
                                        {
                                            //matchax just now
                                        }
                                        else
                                        {
                                            continue;   //gå till nästa post
                                        }
                                    }

                                    // ta bundlan på högra och kolla sen om summan ska gå att stämma av med en eller flera bundlar på vänster
                                    if (rule.RightLookForBundles)
                                    {
                                        //sum up all calcs on right to see that we reach the sum "a" requirement set in the rule
                                        var rightBundle = BundleHandler.FindSumInBundleRight(rt, right.MatchedRows, rule
                                                                                        , t_left.Amount, reconcileWithDeviation);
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
                                        var leftRightMatch = CommonRuleMethods.CheckDeviationLeftAndRight(rule, right.SumMatched, t_left.Amount, reconcileWithDeviation);
                                        if (!leftRightMatch)
                                        {
                                            continue;
                                        }

                                    }

                                    //if here, then we have a match and we have correct rows in the bundles to reconcile with
                                    var bundleList = right.MatchedRows;
                                    foreach (var b in bundleList)
                                    {
                                        rt[b].ReconID = rid;
                                        rt[b].MatchedText = right.Result;
                                        ReconcileInfo.ReconciledTransactions += 1;
                                        HowManyReconciled += 1;
                                    }
                                    // Counts the single left row on top of the right rows.
                                    ReconcileInfo.ReconciledTransactions += 1;
                                    HowManyReconciled += 1;
                                    t_left.ReconID = rid;
                                    //set the refrerense based on which list is the one reocnciled (the reference should be set be credit)
                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        t_left.MatchedText = right.Result;
                                    }
                                    else
                                    {
                                        // Without a reference check, the left row takes the first
                                        // entry of EqualWordResult. An empty list would throw
                                        // here.
                                        t_left.MatchedText = t_left.EqualWordResult[0]; // only one result possibly when manytoone
                                    }
                                    rid = rid + 1;
                                    // After a group forms, the downward scan is skipped for this
                                    // right row.
                                    goto continueloop;

                                }

                            }   // slut på for (int L = R - 1; L >= 0; L--)


                            //räkna ner rt, kolla om den högra bundlen matchar med en av nedanstående bundlar som stämmer med datumavvikelsen
                            for (int L = R + 1; L < rt.Count; L++)
                            {
                                if (ReconcileInfo.CancelReconciliation) return;
                                if (IntervalIsNeg) break;
                                var t_left = rt[L];
                                if (DateDiviationRight == 0 & DateDiviationLeft == 0)
                                {
                                    if (t_left.Date != t_right.Date)
                                    {
                                        break;
                                    }

                                }
                                var dateDif = t_right.Date - t_left.Date;
                                int diffInDays = (int)dateDif.TotalDays * -1;
                                if (!t_left.ReconID.HasValue & !t_left.DontReconcile & !t_left.IsRightSide && !(t_right.IsBankTrans != t_left.IsBankTrans & DebCredDividers))
                                {                    //dessa transaktioner tillåts ej reconcilas
                                    // Fixed mirrored bounds apply for a purely positive interval.
                                    // The first row past ActualDateDivLeft ends the scan.
                                    if (IntervalIsPos)
                                    {
                                        if (diffInDays < ActualDateDivRight) continue;   // fortsätt nedåt i listan
                                        if (diffInDays <= ActualDateDivLeft) //avvikelsen ska vara bakåt i datum men får vara max DateDiviationLeft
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
                                        // Going down, dates only increase, so once the gap is past
                                        // the left bound no further row can fit.
                                        if (diffInDays > DateDiviationLeft) break; //lämna det. Kolla inte fler högre upp, omöjligt att hitta fler matchningar inom kravet i provgruppen

                                    }
                                    //ta alla som är i samma grupp "datum spelar roll så fort grupperingen som reglerna matchat" ska också göras nedan
                                    //om så reglerna vill samt att vi ska testa båda listorna för att räkna upp eller ner alltefter regler för summor

                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        if (t_left.EqualWordResult.Contains(right.Result))
                                        {
                                            //matchax just now
                                        }
                                        else
                                        {
                                            continue;   //gå till nästa post
                                        }
                                    }

                                    // ta bundlan på högra och kolla sen om summan ska gå att stämma av med en eller flera bundlar på vänster
                                    if (rule.RightLookForBundles)
                                    {
                                        //sum up all calcs on right to see that we reach the sum "a" requirement set in the rule
                                        var rightBundle = BundleHandler.FindSumInBundleRight(rt, right.MatchedRows, rule
                                                                                        , t_left.Amount, reconcileWithDeviation);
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
                                        var leftRightMatch = CommonRuleMethods.CheckDeviationLeftAndRight(rule, right.SumMatched, t_left.Amount, reconcileWithDeviation);
                                        if (!leftRightMatch)
                                        {
                                            continue;
                                        }
                                    }

                                    //if here, then we have a match and we have correct rows in the bundles to reconcile with
                                    var bundleList = right.MatchedRows;
                                    foreach (var b in bundleList)
                                    {
                                        rt[b].ReconID = rid;
                                        rt[b].MatchedText = right.Result;
                                        ReconcileInfo.ReconciledTransactions += 1;
                                        HowManyReconciled += 1;
                                    }
                                    ReconcileInfo.ReconciledTransactions += 1;
                                    HowManyReconciled += 1;
                                    t_left.ReconID = rid;
                                    //set the refrerense based on which list is the one reocnciled (the reference should be set be credit)
                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        t_left.MatchedText = right.Result;
                                    }
                                    else
                                    {
                                        t_left.MatchedText = t_left.EqualWordResult[0]; // only one result possibly when manytoone
                                    }
                                    rid = rid + 1;
                                    // One group per right row per pass.
                                    break;

                                }
                            }   // slut på for (int L = R + 1; L < rt.Count; L++)


                        }   // slut på if (right.IsMatch)
                    }
                continueloop:;
                }

                // The window is negated back so the record uses the same sign as the rule's own
                // bounds.
                ReconcileInfo.ProcessInfo.Add(new ReconProcess
                {
                    DateDiviationLeft = DateDiviationLeft * -1,
                    DateDiviationRight = DateDiviationRight * -1,
                    Processed = HowManyProcessed,
                    Reconciled = HowManyReconciled,
                    ReconcileWithDeviation = reconcileWithDeviation
                });

                // Stops after the full-range pass. Otherwise each mirrored bound moves one day
                // toward its actual value.
                if (DateDiviationRight == ActualDateDivRight && DateDiviationLeft == ActualDateDivLeft)
                {
                    break;
                }
                else
                {
                    if (DateDiviationRight > ActualDateDivRight)
                    {
                        DateDiviationRight -= 1;
                    }
                    if (DateDiviationLeft < ActualDateDivLeft)
                    {
                        DateDiviationLeft += 1;
                    }
                }

            }
        }   // slut på sub ExecuteRule()




        /// <summary>
        /// Accepts only the two one-to-many relationships.
        /// </summary>
        private static bool IsCorrectRule(ReconRule rule)
        {
            switch (rule.TransactionsRelationship)
            {
                case ReconRule.TransRelation.OneToManyLedgerBank:
                    return true;
                case ReconRule.TransRelation.OneToManyDebetCredit:
                    return true;
                default:
                    return false;
            }
        }
    }
}
