/*
 * Reconciles runs of rows that share the same RegExResult, ignoring dates, for the SumNoDateCheck
 * and SumNoDateCheckLedgerBankMandatory relations. Execute sorts by RegExResult so equal keys sit
 * together. It then calls GetBundle repeatedly; each call collects the free rows of one run and
 * reports where the next run starts and whether the end of the list was reached. A run of two or
 * more rows is trimmed by FindSumInBundle or checked by CheckDeviationSum before its rows share
 * one ReconID. Both methods write the static counters _reconciled and _processed, and Execute
 * resets them each time it starts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

namespace Elravik
{
    class SumWithOutDateCheck
    {
        /// <summary>
        /// These are static, so every call shares them; Execute zeroes them before its guards, so
        /// even a rejected rule resets them.
        /// </summary>
        private static int _reconciled = 0;
        private static int _processed = 0;

        public static void Execute(List<ReconRow> rt, ReconRule rule, bool reconcileWithDeviation)
        {
            _reconciled = 0;
            _processed = 0;
            if (!IsCorrectRule(rule)) return;
            if (CommonRuleMethods.IsIntervalWithOnlyPositiveOrNegativeValuesEnabled(rule, reconcileWithDeviation)) return;
            if (!CommonRuleMethods.IsReconcileDeviationActive(rule) && reconcileWithDeviation) return;


            // OrderBy is stable, and sorting by key alone puts each run of equal RegExResult
            // values together.
            rt = rt.OrderBy(r => r.RegExResult).ToList();
            
            // A deviation run continues after the highest existing ReconID; with no IDs, Max
            // returns null and numbering starts at 1.
            int reconID = 1;
            if (reconcileWithDeviation)
            {
                int? maxR = rt.Max(r => r.ReconID);
                if (maxR.HasValue)
                    reconID = maxR.Value + 1;
            }

            // A fresh BundleSumInfo has NextBundleStartIndex 0 and IsEndRow null, so the first
            // call starts at row 0.
            BundleSumInfo bsi = new BundleSumInfo();

            // The i++ in the header only feeds the bound check, since i is reassigned from
            // NextBundleStartIndex each time. When IsEndRow is false that index always lies past
            // the previous start.
            for (int i = bsi.NextBundleStartIndex; i < rt.Count; i++)
            {
                if (Reconcile.ReconcileInfo.CancelReconciliation) return;

                // Once a run has reached the end of the list, nothing remains to scan.
                if(bsi.IsEndRow != null)
                {
                    if ((bool)bsi.IsEndRow) break;
                }

                i = bsi.NextBundleStartIndex;
                bsi = GetBundle(rt, rule, i);

                if (bsi.IsMatch)
                {
                    // The run is replaced by the subset FindSumInBundle returns; null skips this
                    // run but still moves on to the next one.
                    if (rule.LeftLookForBundles)
                    {
                        List<int> LMatchedRows = BundleHandler.FindSumInBundle(rt, bsi.MatchedRows, rule, reconcileWithDeviation);
                        if (LMatchedRows == null) continue;
                        bsi.MatchedRows = LMatchedRows;
                    }
                    else if (!CommonRuleMethods.CheckDeviationSum(rule, rt, bsi.MatchedRows, reconcileWithDeviation)) continue;

                    // All rows of the run share the ID and its key text.
                    foreach (int id in bsi.MatchedRows)
                    {
                        rt[id].ReconID = reconID;
                        rt[id].MatchedText = bsi.Result;
                        Reconcile.ReconcileInfo.ReconciledTransactions++;
                        _reconciled++;
                    }
                    reconID++;                    
                }
            }
            // save this process for display purpose later
            Reconcile.ReconcileInfo.ProcessInfo.Add(new ReconProcess { Processed = _processed, Reconciled = _reconciled, ReconcileWithDeviation = reconcileWithDeviation });
        }

        /// <summary>
        /// Collects one run starting at index. Its key is rt[index].RegExResult even when that row
        /// is itself already reconciled.
        /// </summary>
        private static BundleSumInfo GetBundle(List<ReconRow> rt, ReconRule rule, int index)
        {
            BundleSumInfo info = new BundleSumInfo();

            string result = rt[index].RegExResult;
            info.Result = result;

            bool matchLedger = false;
            bool matchBank = false;

            for (int i = index; i < rt.Count; i++)
            {
                ReconRow rowR = rt[i];

                // Reconciled or excluded rows are counted as processed but neither join the run
                // nor end it.
                if (rowR.ReconID != null || rowR.DontReconcile)
                {
                    Reconcile.ReconcileInfo.ProcessedTransactions++;
                    _processed++;
                }
                else
                {
                    // if it does not match, this is finished
                    if (rowR.RegExResult != result)
                    {
                        // The first free row with another key ends the run and becomes the next
                        // start; the next call counts it as processed, not this one.
                        info.NextBundleStartIndex = i;
                        info.IsEndRow = false;
                        break;
                    }
                    Reconcile.ReconcileInfo.ProcessedTransactions++;
                    _processed++;

                    // Records which sides appear, for the mandatory ledger/bank rule below.
                    if (!rowR.IsBankTrans)
                        matchLedger = true;
                    if (rowR.IsBankTrans)
                        matchBank = true;

                    info.MatchedRows.Add(i);
                    info.SumMatched += rowR.Amount;
                    info.Result = result;
                }
            }
            // Reaching the end of the list leaves IsEndRow null, so it is set to true here. For
            // sorted keys A,A,B,C,C, calls from rows 0, 2 and 3 give {0,1} (match), {2} (too
            // small) and {3,4} (match, end), after which Execute stops.
            if (info.IsEndRow == null)
                info.IsEndRow = true;

            // a match can't contain less than 2 rows
            if (info.MatchedRows.Count < 2)
                info.IsMatch = false;
            else
            {
                // The mandatory relation needs at least one bank row and at least one non-bank row
                // in the run.
                if (rule.TransactionsRelationship == ReconRule.TransRelation.SumNoDateCheckLedgerBankMandatory)
                {
                    if (!matchLedger || !matchBank)
                    {
                        info.IsMatch = false;
                        return info;
                    }
                }
                info.IsMatch = true; 
            }            
            return info;
        }

        /// <summary>
        /// Result of one GetBundle call. IsEndRow is null until decided, false when a different key
        /// stopped the run, and true when the end of the list was reached.
        /// </summary>
        private class BundleSumInfo
        {
            public bool IsMatch { get; set; } = false;
            public decimal SumMatched { get; set; } = 0;
            public List<int> MatchedRows { get; set; } = new List<int>();
            public string Result { get; set; } = null;
            public int NextBundleStartIndex { get; set; }
            public bool? IsEndRow { get; set; }
        }

        /// <summary>
        /// Only the two date-free Sum relations run here.
        /// </summary>
        private static bool IsCorrectRule(ReconRule rule)
        {
            if (rule.TransactionsRelationship == ReconRule.TransRelation.SumNoDateCheck ||
                rule.TransactionsRelationship == ReconRule.TransRelation.SumNoDateCheckLedgerBankMandatory)
            {
                return true;
            }
            return false;
        }
    }
}
