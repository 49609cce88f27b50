/*
 * Reconciles bundles of two or more rows, for the Sum and SumLedgerBankMandatory relations, in one
 * pass over rows sorted by date and result text. Each free left-side row seeds
 * BundleHandler.MatchBundleSum. The bundle is then trimmed by FindSumInBundle or checked as a
 * whole by CheckDeviationSum, and validated by LedgerBankMandatoryValidationCheck. Every row that
 * remains gets one shared ReconID and the bundle's Result text.
 */
using System.Linq;
using System.Collections.Generic;
using System.Data;

namespace Elravik
{    
    class Sum
    {
        public static void Execute(List<ReconRow> rt, ReconRule rule, bool reconcileWithDeviation)
        {
            if (!IsCorrectRule(rule)) return;
            if (CommonRuleMethods.IsIntervalWithOnlyPositiveOrNegativeValuesEnabled(rule, reconcileWithDeviation)) return;
            if (!CommonRuleMethods.IsReconcileDeviationActive(rule) && reconcileWithDeviation) return;

            // There is no date window loop here, so the list is swept once.
            rt = rt.OrderBy(r => r.Date).ThenBy(r => r.RegExResult).ToList();
            int matched = 0;
            int processed = 0;

            // A deviation run continues after the highest existing ReconID; Max over int? yields
            // null for an empty list or one with no IDs, which keeps 1.
            int reconID = 1;
            if (reconcileWithDeviation)
            {
                int? maxR = rt.Max(r => r.ReconID);
                if (maxR.HasValue)
                    reconID = maxR.Value + 1;
            }

            for (int i = 0; i < rt.Count; i++)
            {
                if (Reconcile.ReconcileInfo.CancelReconciliation) return;

                Reconcile.ReconcileInfo.ProcessedTransactions++;
                processed++;

                ReconRow rowL = rt[i];

                // Rows claimed by an earlier bundle in this sweep already have a ReconID and are
                // skipped here.
                if (rowL.ReconID == null && !rowL.DontReconcile && !rowL.IsRightSide)
                {
                    // Match a bundle sum with the current row as starting point
                    BundleHandler.BundleInfo bundleInfo = BundleHandler.MatchBundleSum(rt, rule, i, true);

                    // A bundle needs at least two rows as well as IsMatch.
                    if (bundleInfo.MatchedRows.Count >= 2 && bundleInfo.IsMatch)
                    {
                        // The bundle is replaced by the subset FindSumInBundle returns; null means
                        // no subset qualified and the seed row is skipped.
                        if (rule.LeftLookForBundles)
                        {
                            List<int> LMatchedRows = BundleHandler.FindSumInBundle(rt, bundleInfo.MatchedRows, rule, reconcileWithDeviation);
                            if (LMatchedRows == null) continue;
                            bundleInfo.MatchedRows = LMatchedRows;
                        }
                        else if (!CommonRuleMethods.CheckDeviationSum(rule, rt, bundleInfo.MatchedRows, reconcileWithDeviation)) continue;

                        // There is only one bundle here, so null is passed for the second one.
                        if (CommonRuleMethods.LedgerBankMandatoryValidationCheck(rt, rule, bundleInfo, null))
                        {
                            foreach (int id in bundleInfo.MatchedRows)
                            {
                                // All rows of the bundle share the ID and the bundle's Result
                                // text, and each adds one to both counters.
                                rt[id].ReconID = reconID;
                                rt[id].MatchedText = bundleInfo.Result;
                                Reconcile.ReconcileInfo.ReconciledTransactions++;
                                matched++;
                            }
                            reconID++;
                        }
                    }
                }
            }
            // save this process for display purpose later
            Reconcile.ReconcileInfo.ProcessInfo.Add(new ReconProcess { Processed = processed, Reconciled = matched, ReconcileWithDeviation = reconcileWithDeviation });
        }      
        
        /// <summary>
        /// Only the two Sum relations run here.
        /// </summary>
        private static bool IsCorrectRule(ReconRule rule)
        {
            switch (rule.TransactionsRelationship)
            {
                case ReconRule.TransRelation.Sum:
                    return true;
                case ReconRule.TransRelation.SumLedgerBankMandatory:
                    return true;
                default:
                    return false;
            }
        }
    }
}
