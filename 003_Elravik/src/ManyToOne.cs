using System;
using System.Collections.Generic;
using System.Linq;
using static Elravik.Reconcile;
namespace Elravik
{
    /// <summary>
    /// Pairs a bundle of left rows with a single right row, widening the date tolerance one day per
    /// pass as in the many-to-many case.
    /// </summary>
    internal class ManyToOne
    {
        /// <summary>
        /// Works on a sorted copy of the list, but ReconID and MatchedText are written on the
        /// shared row objects.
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
            // On a deviation run, ids continue after the highest existing ReconID; if none is set,
            // rid stays at 1.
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
            // The window starts at the bound nearest zero. A range of -2..1 runs 0..0, -1..1, then
            // -2..1, for three passes.
            int DateDiviationRight = 0;
            if (rule.DateDivLeftN > 0)
            {
                DateDiviationLeft = rule.DateDivLeftN;
            }
            if (rule.DateDivRightP < 0)
            {
                DateDiviationRight = rule.DateDivRightP;
            }
            // Both bounds negative means only earlier rows can match, so the downward scan is
            // skipped.
            bool IntervalIsNeg = false;
            if (rule.DateDivRightP < 0 && rule.DateDivLeftN < 0)
            {
                IntervalIsNeg = true;
            }
            // Both bounds positive means only later rows can match, so the upward scan is skipped.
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
                // Maximum deviation uses the full range at once, and the exit check then stops
                // after one pass.
                if (rule.DateUseMaximumDivation)
                {
                    DateDiviationLeft = rule.DateDivLeftN;
                    DateDiviationRight = rule.DateDivRightP;
                }

                for (int L = 0; L < rt.Count; L++)
                {
                    if (ReconcileInfo.CancelReconciliation) return;
                    ReconcileInfo.ProcessedTransactions += 1;
                    HowManyProcessed += 1;
                    var t_left = rt[L];

                    // Only free, unblocked left-side rows start a search.
                    if (!t_left.ReconID.HasValue & !t_left.DontReconcile & !t_left.IsRightSide)
                    {
                        var left = BundleHandler.MatchBundleLeft(rt, rule, L, DebCredDividers);
                        if (left.IsMatch)
                        {
                            //räkna upp rt, kolla om den vänstra bundlen matchar med en av nedanstående bundlar som stämmer med datumavvikelsen
                            for (int R = L - 1; R >= 0; R--)
                            {
                                if (ReconcileInfo.CancelReconciliation) return;
                                if (IntervalIsPos) break;
                                var t_right = rt[R];
                                // With a zero window the first row on another date ends the scan,
                                // since the list is date-sorted.
                                if (DateDiviationLeft == 0 & DateDiviationRight == 0)
                                {
                                    if (t_right.Date != t_left.Date)
                                    {
                                        break;
                                    }

                                }
                                var dateDif = t_right.Date - t_left.Date;
                                // Truncation toward zero can make a gap of 1.5 days count as 1.
                                int diffInDays = (int)dateDif.TotalDays;
                                if (!t_right.ReconID.HasValue & !t_right.DontReconcile & t_right.IsRightSide && !(t_left.IsBankTrans != t_right.IsBankTrans & DebCredDividers))
                                {                            //dessa transaktioner tillåts ej reconcilas

                                    // Fixed rule bounds apply for a purely negative interval. The
                                    // first row before DateDivLeftN ends the scan.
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
                                        // Going up, dates only get earlier, so a gap below the
                                        // current left bound means no later candidate can fit.
                                        if (diffInDays < DateDiviationLeft) break; //lämna det. Kolla inte fler högre upp, omöjligt att hitta fler matchningar inom kravet i provgruppen

                                    }
                                    //ta alla som är i samma grupp "datum spelar roll så fort grupperingen som reglerna matchat" ska också göras nedan
                                    //om så reglerna vill samt att vi ska testa båda listorna för att räkna upp eller ner alltefter regler för summor

                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        if (t_right.EqualWordResult.Contains(left.Result))
                                        {
                                            //matchax just now
                                        }
                                        else
                                        {
                                            continue;   //gå till nästa post
                                        }
                                    }

                                    // ta bundlan på vänster och kolla sen om summan ska gå att stämma av med en eller flera bundlar på höger
                                    if (rule.LeftLookForBundles)
                                    {
                                        //sum up all calcs on LEFT to see that we reach the sum "a" requirement set in the rule
                                        var leftBundle = BundleHandler.FindSumInBundleLeft(rt, left.MatchedRows, rule
                                                                                        , t_right.Amount, reconcileWithDeviation);
                                        //sum not found so far, skip it this time
                                        if (leftBundle == null)
                                        {
                                            continue;
                                        }

                                        left.MatchedRows = leftBundle;

                                    }
                                    else
                                    {
                                        //check are we even balanced
                                        var leftRightMatch = CommonRuleMethods.CheckDeviationLeftAndRight(rule, left.SumMatched, t_right.Amount, reconcileWithDeviation);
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
                                        rt[b].MatchedText = left.Result;

                                        ReconcileInfo.ReconciledTransactions += 1;
                                        HowManyReconciled += 1;
                                    }
                                    // Counts the single right row on top of the left rows.
                                    ReconcileInfo.ReconciledTransactions += 1;
                                    HowManyReconciled += 1;
                                    t_right.ReconID = rid;
                                    //set the refrerense based on which list is the one reocnciled (the reference should be set be credit)
                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        t_right.MatchedText = left.Result;
                                    }
                                    else
                                    {
                                        // Without a reference check, the right row takes the first
                                        // entry of EqualWordResult. An empty list would throw
                                        // here.
                                        t_right.MatchedText = t_right.EqualWordResult[0]; // only one result possibly when manytoone
                                    }
                                    rid = rid + 1;
                                    // After a group forms, the downward scan is skipped for this
                                    // left row.
                                    goto continueloop;

                                }

                            }   // slut på for (int R = L - 1; R >= 0; R--)


                            //räkna ner rt, kolla om den vänstra bundlen matchar med en av nedanstående bundlar som stämmer med datumavvikelsen
                            for (int R = L + 1; R < rt.Count; R++)
                            {
                                if (ReconcileInfo.CancelReconciliation) return;
                                // A purely negative interval leaves nothing to find below.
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
                                    // Fixed rule bounds apply for a purely positive interval. The
                                    // first row beyond DateDivRightP ends the scan.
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
                                        // Dates only increase downward, so a gap past the right
                                        // bound ends the scan.
                                        if (diffInDays > DateDiviationRight) break; //lämna det. Kolla inte fler högre upp, omöjligt att hitta fler matchningar inom kravet i provgruppen

                                    }
                                    //ta alla som är i samma grupp "datum spelar roll så fort grupperingen som reglerna matchat" ska också göras nedan
                                    //om så reglerna vill samt att vi ska testa båda listorna för att räkna upp eller ner alltefter regler för summor

                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        if (t_right.EqualWordResult.Contains(left.Result))
                                        {
                                            //matchax just now
                                        }
                                        else
                                        {
                                            continue;   //gå till nästa post
                                        }
                                    }

                                    // ta bundlan på vänster och kolla sen om summan ska gå att stämma av med en eller flera bundlar på höger
                                    if (rule.LeftLookForBundles)
                                    {
                                        //sum up all calcs on left to see that we reach the sum "a" requirement set in the rule
                                        var leftBundle = BundleHandler.FindSumInBundleLeft(rt, left.MatchedRows, rule
                                                                                        , t_right.Amount, reconcileWithDeviation);
                                        //sum not found so far, skip it this time
                                        if (leftBundle == null)
                                        {
                                            continue;
                                        }

                                        left.MatchedRows = leftBundle;

                                    }
                                    else
                                    {
                                        //check are we even balanced
                                        var leftRightMatch = CommonRuleMethods.CheckDeviationLeftAndRight(rule, left.SumMatched, t_right.Amount, reconcileWithDeviation);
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
                                        rt[b].MatchedText = left.Result;

                                        ReconcileInfo.ReconciledTransactions += 1;
                                        HowManyReconciled += 1;
                                    }
                                    ReconcileInfo.ReconciledTransactions += 1;
                                    HowManyReconciled += 1;
                                    t_right.ReconID = rid;
                                    //set the refrerense based on which list is the one reocnciled (the reference should be set be credit)
                                    if (rule.ReferensOnLeftAndRightSideMustBeEqual)
                                    {
                                        t_right.MatchedText = left.Result;
                                    }
                                    else
                                    {
                                        t_right.MatchedText = t_right.EqualWordResult[0]; // only one result possibly when manytoone
                                    }
                                    rid = rid + 1;
                                    // One group per left row per pass.
                                    break;

                                }
                            }   // slut på for (int R = L + 1; R < rt.Count; R++)


                        }   // slut på if (left.IsMatch)
                    }
                continueloop:;
                }

                // Records this pass's window and counts.
                ReconcileInfo.ProcessInfo.Add(new ReconProcess
                {
                    DateDiviationLeft = DateDiviationLeft,
                    DateDiviationRight = DateDiviationRight,
                    Processed = HowManyProcessed,
                    Reconciled = HowManyReconciled,
                    ReconcileWithDeviation = reconcileWithDeviation
                });

                // Stops after the full-range pass. Otherwise each bound moves one day outward.
                // Unlike the many-to-many case, no cancel check is made between passes.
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
                }

            }
        }   // slut på sub ExecuteRule()



        /// <summary>
        /// Accepts only the two many-to-one relationships.
        /// </summary>
        private static bool IsCorrectRule(ReconRule rule)
        {
            switch (rule.TransactionsRelationship)
            {
                case ReconRule.TransRelation.ManyToOneLedgerBank:
                    return true;
                case ReconRule.TransRelation.ManyToOneDebetCredit:
                    return true;
                default:
                    return false;
            }
        }
    }
}
