/*
 * Finds groups of rows in a shared row list that may be reconciled together, then searches those
 * groups for subsets whose amounts net out within the rule's allowed deviation. Each Match method
 * starts at one row, takes the row's words one at a time, and walks outward from that row in both
 * directions, collecting unreconciled rows that carry the same word and lie inside the rule's day
 * window; the first word that yields enough rows decides the result. The FindSum methods take such
 * a list of row indices and try combinations from the largest allowed size downward, handing each
 * sum to CommonRuleMethods for the deviation test. Rows are referred to only by their index into
 * the list, so the indices returned are meaningful only against that same list. The FindSum
 * searches other than FindSumInBundleLeftAndRight also read the shared
 * Reconcile.ReconcileInfo.CancelReconciliation flag and give up when it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elravik
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own. The Match methods differ mainly in
    /// which rows they accept, which day window they use and how many rows count as a match.
    /// </summary>
    internal class BundleHandler
    {
        /// <summary>
        /// Returns the first of the row's words for which the two-way scan collects more than one
        /// eligible left-side row, with those row indices, their amount total and the word. When
        /// isDebetCreditRule is true, only rows with the same IsBankTrans value as the starting row
        /// are eligible.
        /// </summary>
        public static BundleInfo MatchBundleLeft(List<ReconRow> rt, ReconRule rule, int index, bool isDebetCreditRule)
        {
            // The same object is reused for every word; if no word succeeds it is returned with
            // IsMatch false, holding the rows of the last word tried, or the empty list from its
            // initializer if the row has no words.
            BundleInfo bi = new BundleInfo();
            ReconRow r = rt[index];

            foreach (string currentResult in r.EqualWordResult)
            {
                // Both cursors start on the starting row itself, so that row is looked at by both
                // halves of the first pass; the Contains check further down keeps it from being
                // added twice.
                int topLevel = index;
                int bottumLevel = index;
                // A direction closes either at the end of the list or at the first eligible row
                // outside the day window; rows that fail the eligibility test never close a
                // direction, they are just passed over.
                bool topCondition = true;
                bool bottumCondition = true;
                // The list and SumMatched are reset for each word, so they always describe the
                // same rows.
                bi.MatchedRows = new List<int>();
                bi.SumMatched = 0;

                do
                {
                    if (topCondition)
                    {
                        ReconRow r1 = rt[topLevel];

                        // Eligible means not yet given a ReconID, not marked DontReconcile and on
                        // the left side; the last clause only bites under a debit/credit rule,
                        // where a row whose IsBankTrans differs from the starting row is skipped.
                        if (r1.ReconID == null && !r1.DontReconcile &&
                            r1.IsRightSide == false &&
                            !(!r.IsBankTrans.Equals(r1.IsBankTrans) && isDebetCreditRule))
                        {
                            // The day difference is cut to whole days toward zero, so a row 2.9
                            // days earlier counts as -2. With a DateDivBundleLeftN of -3, a row 4
                            // days earlier gives -4, closes the upward scan and is not added; rows
                            // above it are never looked at, even if their dates would fit.
                            if ((int)(r1.Date - r.Date).TotalDays < rule.DateDivBundleLeftN)
                            {
                                topCondition = false;
                            }
                            else if (r1.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(topLevel))
                            {
                                bi.MatchedRows.Add(topLevel);
                                bi.SumMatched = bi.SumMatched + r1.Amount;
                            }
                        }
                    }

                    if (bottumCondition)
                    {
                        ReconRow r2 = rt[bottumLevel];

                        if (r2.ReconID == null && !r2.DontReconcile &&
                            r2.IsRightSide == false &&
                            !(!r.IsBankTrans.Equals(r2.IsBankTrans) && isDebetCreditRule))
                        {
                            // Mirror of the upward test: a row whose whole-day difference exceeds
                            // DateDivBundleLeftP closes the downward scan without being added.
                            if ((int)(r2.Date - r.Date).TotalDays > rule.DateDivBundleLeftP)
                            {
                                bottumCondition = false;
                            }
                            else if (r2.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(bottumLevel))
                            {
                                bi.MatchedRows.Add(bottumLevel);
                                bi.SumMatched = bi.SumMatched + r2.Amount;
                            }
                        }
                    }

                    // These end checks run after the row at the cursor has been looked at, so row
                    // 0 and the last row are still considered before a direction closes.
                    if (topLevel == 0)
                    {
                        topCondition = false;
                    }

                    if (bottumLevel == rt.Count - 1)
                    {
                        bottumCondition = false;
                    }

                    // The cursor stays at 0 once there; that is harmless because topCondition is
                    // already false and no further rows are read upward.
                    if (topLevel > 0)
                    {
                        topLevel--;
                    }

                    if (bottumLevel < rt.Count - 1)
                    {
                        bottumLevel++;
                    }
                }
                while (topCondition || bottumCondition);

                // More than one row is needed, so the starting row alone, even when it is itself
                // eligible and carries the word, is never a match; e.g. the starting row plus one
                // neighbour with the same word is enough.
                if (bi.MatchedRows.Count > 1)
                {
                    bi.IsMatch = true;
                    bi.Result = currentResult;

                    return bi;
                }
            }

            return bi;
        }

        /// <summary>
        /// Same two-way scan as MatchBundleLeft but over right-side rows and the right-side day
        /// window; which words are tried depends on ReferensOnLeftAndRightSideMustBeEqual.
        /// </summary>
        public static BundleInfo MatchBundleRight(List<ReconRow> rt, ReconRule rule, int index, string leftResult, bool isDebetCreditRule)
        {
            BundleInfo bi = new BundleInfo();
            ReconRow r = rt[index];
            List<string> EqualWordResult = new List<string>();

            // With this setting only the word found on the left side is tried, so the right-side
            // group must share that exact word; leftResult is used even if the starting row's own
            // list does not contain it.
            if (rule.ReferensOnLeftAndRightSideMustBeEqual)
            {
                EqualWordResult.Add(leftResult);
            }
            else
            {
                // The starting row's own list is used by reference; nothing in this method changes
                // it.
                EqualWordResult = r.EqualWordResult;
            }

            foreach (string currentResult in EqualWordResult)
            {
                int topLevel = index;
                int bottumLevel = index;
                bool topCondition = true;
                bool bottumCondition = true;
                bi.MatchedRows = new List<int>();
                bi.SumMatched = 0;

                do
                {

                    if (topCondition)
                    {
                        ReconRow r1 = rt[topLevel];

                        // Eligibility is the same as on the left side except that only rows with
                        // IsRightSide true are accepted.
                        if (r1.ReconID == null && !r1.DontReconcile &&
                            r1.IsRightSide == true &&
                            !(!r.IsBankTrans.Equals(r1.IsBankTrans) && isDebetCreditRule))
                        {
                            // Uses DateDivBundleRightN, so the right side can have a different
                            // window from the left; the whole-day truncation works as in
                            // MatchBundleLeft.
                            if ((int)(r1.Date - r.Date).TotalDays < rule.DateDivBundleRightN)
                            {
                                topCondition = false;
                            }
                            else if (r1.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(topLevel))
                            {
                                bi.MatchedRows.Add(topLevel);
                                bi.SumMatched = bi.SumMatched + r1.Amount;
                            }
                        }
                    }

                    if (bottumCondition)
                    {
                        ReconRow r2 = rt[bottumLevel];

                        if (r2.ReconID == null && !r2.DontReconcile &&
                            r2.IsRightSide == true &&
                            !(!r.IsBankTrans.Equals(r2.IsBankTrans) && isDebetCreditRule))
                        {
                            // Closes the downward scan once a row is more than DateDivBundleRightP
                            // whole days after the starting row.
                            if ((int)(r2.Date - r.Date).TotalDays > rule.DateDivBundleRightP)
                            {
                                bottumCondition = false;
                            }
                            else if (r2.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(bottumLevel))
                            {
                                bi.MatchedRows.Add(bottumLevel);
                                bi.SumMatched = bi.SumMatched + r2.Amount;
                            }
                        }
                    }

                    if (topLevel == 0)
                    {
                        topCondition = false;
                    }

                    if (bottumLevel == rt.Count - 1)
                    {
                        bottumCondition = false;
                    }

                    if (topLevel > 0)
                    {
                        topLevel--;
                    }

                    if (bottumLevel < rt.Count - 1)
                    {
                        bottumLevel++;
                    }
                }
                while (topCondition || bottumCondition);

                // As on the left side, at least two rows must be collected for a word to count.
                if (bi.MatchedRows.Count > 1)
                {
                    bi.IsMatch = true;
                    bi.Result = currentResult;

                    return bi;
                }
            }

            return bi;
        }

        /// <summary>
        /// Searches the index list for a subset of left-side rows whose amount total offsets
        /// checkSum within the rule's deviation, preferring the largest subset. Returns the
        /// subset's indices, or null when the list is empty, too small, nothing fits or
        /// reconciliation is cancelled.
        /// </summary>
        public static List<int> FindSumInBundleLeft(List<ReconRow> rt, List<int> bundle, ReconRule rule, decimal checkSum, bool reconcileWithDeviation)
        {
            if (bundle.Count == 0)
            {
                return null;
            }

            // A list smaller than LeftBundleSizeFrom can never form a combination of an allowed
            // size, so the search is skipped.
            if (bundle.Count < rule.LeftBundleSizeFrom)
            {
                return null;
            }

            List<int> ret = new List<int>();
            // The indices are turned into strings because ApplyTo is called on this string array;
            // each chosen subset is parsed back into indices below.
            string[] tmp = Array.ConvertAll(bundle.ToArray(), x => x.ToString());

            // Sizes run from LeftBundleSizeTo down to LeftBundleSizeFrom; e.g. with To 4, From 2
            // and a list of 3 rows, size 4 is skipped by the check below, then all size-3 and then
            // all size-2 combinations are tried.
            for (int i = rule.LeftBundleSizeTo; i >= rule.LeftBundleSizeFrom; i--)
            {
                if (tmp.Count() >= i)
                {
                    // Each size starts a fresh combination over all list entries; the inner loop
                    // walks the combinations through Successor until it returns null.
                    BundleCombination c = new BundleCombination(tmp.Count(), i);

                    while (c != null)
                    {
                        // Checked once per combination; a cancel returns null, the same value as a
                        // failed search.
                        if (Reconcile.ReconcileInfo.CancelReconciliation)
                        {
                            return null;
                        }

                        ret = Array.ConvertAll(c.ApplyTo(tmp), s => int.Parse(s)).ToList();

                        decimal convSum = 0;
                        foreach (int r1 in ret)
                        {
                            convSum = convSum + rt[r1].Amount;
                        }

                        // The subset total goes in as the left amount and checkSum as the right
                        // one; e.g. left rows of 100 and 50 against a checkSum of -150 give a
                        // total of 0, which is accepted unless the rule sets an interval of one
                        // sign.
                        if (CommonRuleMethods.CheckDeviationLeftAndRight(rule, convSum, checkSum, reconcileWithDeviation))
                        {
                            return ret;
                        }

                        c = c.Successor();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Right-side counterpart of FindSumInBundleLeft, bounded by RightBundleSizeFrom and
        /// RightBundleSizeTo; FindSumInBundleLeftAndRight calls it once for each left combination.
        /// </summary>
        public static List<int> FindSumInBundleRight(List<ReconRow> rt, List<int> bundle, ReconRule rule, decimal checkSum, bool reconcileWithDeviation)
        {
            if (bundle.Count == 0)
            {
                return null;
            }

            if (bundle.Count < rule.RightBundleSizeFrom)
            {
                return null;
            }

            List<int> ret = new List<int>();
            string[] tmp = Array.ConvertAll(bundle.ToArray(), x => x.ToString());

            // Largest allowed size first, so the first subset that fits is also one of the
            // largest.
            for (int i = rule.RightBundleSizeTo; i >= rule.RightBundleSizeFrom; i--)
            {
                if (tmp.Count() >= i)
                {
                    BundleCombination c = new BundleCombination(tmp.Count(), i);

                    while (c != null)
                    {
                        if (Reconcile.ReconcileInfo.CancelReconciliation)
                        {
                            return null;
                        }

                        ret = Array.ConvertAll(c.ApplyTo(tmp), s => int.Parse(s)).ToList();

                        decimal convSum = 0;
                        foreach (int r1 in ret)
                        {
                            convSum = convSum + rt[r1].Amount;
                        }

                        // Argument order is reversed from the left search: checkSum is passed as
                        // the left amount and the subset total as the right, which matters for the
                        // percentage check where each side's absolute value is compared.
                        if (CommonRuleMethods.CheckDeviationLeftAndRight(rule, checkSum, convSum, reconcileWithDeviation))
                        {
                            return ret;
                        }

                        c = c.Successor();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Looks for a subset of one mixed list whose own amounts net out within the deviation,
        /// with no outside sum to offset. Size limits come from the left-side settings; returns
        /// null on empty or short input, no fit, or cancel.
        /// </summary>
        public static List<int> FindSumInBundle(List<ReconRow> rt, List<int> bundle, ReconRule rule, bool reconcileWithDeviation)
        {
            if (bundle.Count == 0)
            {
                return null;
            }

            if (bundle.Count < rule.LeftBundleSizeFrom)
            {
                return null;
            }

            List<int> ret = new List<int>();
            string[] tmp = Array.ConvertAll(bundle.ToArray(), x => x.ToString());

            for (int i = rule.LeftBundleSizeTo; i >= rule.LeftBundleSizeFrom; i--)
            {
                if (tmp.Count() >= i)
                {
                    BundleCombination c = new BundleCombination(tmp.Count(), i);

                    while (c != null)
                    {
                        if (Reconcile.ReconcileInfo.CancelReconciliation)
                        {
                            return null;
                        }

                        ret = Array.ConvertAll(c.ApplyTo(tmp), s => int.Parse(s)).ToList();

                        // CheckDeviationSum adds the subset's negative and positive amounts
                        // itself, so no total is built here.
                        if (CommonRuleMethods.CheckDeviationSum(rule, rt, ret, reconcileWithDeviation))
                        {
                            return ret;
                        }

                        c = c.Successor();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Pairs a left subset with a right subset whose totals offset each other. Both lists must
        /// be non-empty and at least their side's minimum size; otherwise null is returned before
        /// any search.
        /// </summary>
        public static List<int> FindSumInBundleLeftAndRight(List<ReconRow> rt, List<int> bundleLeft, List<int> bundleRight, ReconRule rule, bool reconcileWithDeviation)
        {
            if (bundleLeft.Count == 0)
            {
                return null;
            }

            if (bundleLeft.Count < rule.LeftBundleSizeFrom)
            {
                return null;
            }

            if (bundleRight.Count == 0)
            {
                return null;
            }

            if (bundleRight.Count < rule.RightBundleSizeFrom)
            {
                return null;
            }

            List<int> ret = new List<int>();
            string[] tmp = Array.ConvertAll(bundleLeft.ToArray(), x => x.ToString());

            // For each left combination, largest sizes first, the full right-side search is run
            // against its total, so the work is the number of left combinations times the right
            // search.
            for (int i = rule.LeftBundleSizeTo; i >= rule.LeftBundleSizeFrom; i--)
            {
                if (tmp.Count() >= i)
                {
                    BundleCombination c = new BundleCombination(tmp.Count(), i);

                    while (c != null)
                    {
                        ret = Array.ConvertAll(c.ApplyTo(tmp), s => int.Parse(s)).ToList();

                        decimal convSum = 0;
                        foreach (int r1 in ret)
                        {
                            convSum = convSum + rt[r1].Amount;
                        }

                        // A null here can mean either no right subset fits this total or a cancel
                        // seen inside the right search; in both cases the next left combination is
                        // tried.
                        List<int> retR = FindSumInBundleRight(rt, bundleRight, rule, convSum, reconcileWithDeviation);

                        if (retR != null)
                        {
                            // The result holds the left indices first and then the right indices,
                            // in one list.
                            ret = ret.Concat(retR).ToList();

                            return ret;
                        }

                        c = c.Successor();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same scan as MatchBundleRight but always tries the starting row's own words and never a
        /// word from the left side.
        /// </summary>
        public static BundleInfo MatchBundleRightReversed(List<ReconRow> rt, ReconRule rule, int index, bool isDebetCreditRule)
        {
            BundleInfo bi = new BundleInfo();
            ReconRow r = rt[index];

            // Words are tried in the order of the row's list; the first that collects two or more
            // right-side rows wins.
            foreach (string currentResult in r.EqualWordResult)
            {
                int topLevel = index;
                int bottumLevel = index;
                bool topCondition = true;
                bool bottumCondition = true;
                bi.MatchedRows = new List<int>();
                bi.SumMatched = 0;

                do
                {
                    if (topCondition)
                    {
                        ReconRow r1 = rt[topLevel];

                        if (r1.ReconID == null && !r1.DontReconcile &&
                            r1.IsRightSide == true &&
                            !(!r.IsBankTrans.Equals(r1.IsBankTrans) && isDebetCreditRule))
                        {
                            // The right-side day window applies here as in MatchBundleRight.
                            if ((int)(r1.Date - r.Date).TotalDays < rule.DateDivBundleRightN)
                            {
                                topCondition = false;
                            }
                            else if (r1.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(topLevel))
                            {
                                bi.MatchedRows.Add(topLevel);
                                bi.SumMatched = bi.SumMatched + r1.Amount;
                            }
                        }
                    }

                    if (bottumCondition)
                    {
                        ReconRow r2 = rt[bottumLevel];

                        if (r2.ReconID == null && !r2.DontReconcile &&
                            r2.IsRightSide == true &&
                            !(!r.IsBankTrans.Equals(r2.IsBankTrans) && isDebetCreditRule))
                        {
                            if ((int)(r2.Date - r.Date).TotalDays > rule.DateDivBundleRightP)
                            {
                                bottumCondition = false;
                            }
                            else if (r2.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(bottumLevel))
                            {
                                bi.MatchedRows.Add(bottumLevel);
                                bi.SumMatched = bi.SumMatched + r2.Amount;
                            }
                        }
                    }

                    if (topLevel == 0)
                    {
                        topCondition = false;
                    }

                    if (bottumLevel == rt.Count - 1)
                    {
                        bottumCondition = false;
                    }

                    if (topLevel > 0)
                    {
                        topLevel--;
                    }

                    if (bottumLevel < rt.Count - 1)
                    {
                        bottumLevel++;
                    }
                }
                while (topCondition || bottumCondition);

                // Two or more rows are needed for a match, as in the other two-way scans.
                if (bi.MatchedRows.Count > 1)
                {
                    bi.IsMatch = true;
                    bi.Result = currentResult;

                    return bi;
                }
            }

            return bi;
        }

        /// <summary>
        /// Two-way scan that ignores IsBankTrans and uses the left-side day window. When
        /// matchOnlyLeftSide is true the side test is dropped and rows from both sides are
        /// collected; when false only rows with IsRightSide false are taken.
        /// </summary>
        public static BundleInfo MatchBundleSum(List<ReconRow> rt, ReconRule rule, int index, bool matchOnlyLeftSide)
        {
            BundleInfo bi = new BundleInfo();
            ReconRow r = rt[index];

            foreach (string currentResult in r.EqualWordResult)
            {
                int topLevel = index;
                int bottumLevel = index;
                bool topCondition = true;
                bool bottumCondition = true;
                bi.MatchedRows = new List<int>();
                bi.SumMatched = 0;

                do
                {
                    if (topCondition)
                    {
                        ReconRow r1 = rt[topLevel];

                        // Only the ReconID and DontReconcile tests apply to every row; the side
                        // test inside is skipped entirely when matchOnlyLeftSide is true.
                        if (r1.ReconID == null && !r1.DontReconcile)
                        {
                            if (matchOnlyLeftSide || r1.IsRightSide == false)
                            {
                                // A row that fails the side test neither closes the scan nor is
                                // added, just as with rows that fail the first test.
                                if ((int)(r1.Date - r.Date).TotalDays < rule.DateDivBundleLeftN)
                                {
                                    topCondition = false;
                                }
                                else if (r1.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(topLevel))
                                {
                                    bi.MatchedRows.Add(topLevel);
                                    bi.SumMatched = bi.SumMatched + r1.Amount;
                                }
                            }
                        }
                    }

                    if (bottumCondition)
                    {
                        ReconRow r2 = rt[bottumLevel];

                        if (r2.ReconID == null && !r2.DontReconcile)
                        {
                            if (matchOnlyLeftSide || r2.IsRightSide == false)
                            {
                                // The downward window uses DateDivBundleLeftP for rows of either
                                // side.
                                if ((int)(r2.Date - r.Date).TotalDays > rule.DateDivBundleLeftP)
                                {
                                    bottumCondition = false;
                                }
                                else if (r2.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(bottumLevel))
                                {
                                    bi.MatchedRows.Add(bottumLevel);
                                    bi.SumMatched = bi.SumMatched + r2.Amount;
                                }
                            }
                        }
                    }

                    if (topLevel == 0)
                    {
                        topCondition = false;
                    }

                    if (bottumLevel == rt.Count - 1)
                    {
                        bottumCondition = false;
                    }

                    if (topLevel > 0)
                    {
                        topLevel--;
                    }

                    if (bottumLevel < rt.Count - 1)
                    {
                        bottumLevel++;
                    }
                }
                while (topCondition || bottumCondition);

                // As in the other sum scans over two sides, more than one row is needed.
                if (bi.MatchedRows.Count > 1)
                {
                    bi.IsMatch = true;
                    bi.Result = currentResult;

                    return bi;
                }
            }

            return bi;
        }

        /// <summary>
        /// Scan restricted to unreconciled rows whose LeftSideIsMatched flag is set, with no
        /// IsRightSide or IsBankTrans test, using the left-side day window.
        /// </summary>
        public static BundleInfo MatchBundleSumLeft(List<ReconRow> rt, ReconRule rule, int index)
        {
            BundleInfo bi = new BundleInfo();
            ReconRow r = rt[index];

            foreach (string currentResult in r.EqualWordResult)
            {
                int topLevel = index;
                int bottumLevel = index;
                bool topCondition = true;
                bool bottumCondition = true;
                // Only MatchedRows is replaced for each word here; SumMatched is not cleared
                // inside the word loop.
                bi.MatchedRows = new List<int>();

                do
                {
                    if (topCondition)
                    {
                        ReconRow r1 = rt[topLevel];

                        // LeftSideIsMatched replaces the side and bank tests used by the other
                        // scans.
                        if (r1.ReconID == null && !r1.DontReconcile && r1.LeftSideIsMatched)
                        {
                            if ((int)(r1.Date - r.Date).TotalDays < rule.DateDivBundleLeftN)
                            {
                                topCondition = false;
                            }
                            else if (r1.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(topLevel))
                            {
                                bi.MatchedRows.Add(topLevel);
                                bi.SumMatched = bi.SumMatched + r1.Amount;
                            }
                        }
                    }

                    if (bottumCondition)
                    {
                        ReconRow r2 = rt[bottumLevel];

                        if (r2.ReconID == null && !r2.DontReconcile && r2.LeftSideIsMatched)
                        {
                            if ((int)(r2.Date - r.Date).TotalDays > rule.DateDivBundleLeftP)
                            {
                                bottumCondition = false;
                            }
                            else if (r2.EqualWordResult.Contains(currentResult) && !bi.MatchedRows.Contains(bottumLevel))
                            {
                                bi.MatchedRows.Add(bottumLevel);
                                bi.SumMatched = bi.SumMatched + r2.Amount;
                            }
                        }
                    }

                    if (topLevel == 0)
                    {
                        topCondition = false;
                    }

                    if (bottumLevel == rt.Count - 1)
                    {
                        bottumCondition = false;
                    }

                    if (topLevel > 0)
                    {
                        topLevel--;
                    }

                    if (bottumLevel < rt.Count - 1)
                    {
                        bottumLevel++;
                    }
                }
                while (topCondition || bottumCondition);

                // Unlike the two-way scans above, a single collected row is enough for a match.
                if (bi.MatchedRows.Count > 0)
                {
                    bi.IsMatch = true;
                    bi.Result = currentResult;

                    return bi;
                }
            }

            return bi;
        }

        /// <summary>
        /// Right-side counterpart of MatchBundleSumLeft: accepts unreconciled rows whose
        /// RightSideIsMatched flag is set and compares words against EqualWordResultRightSum
        /// instead of EqualWordResult.
        /// </summary>
        public static BundleInfo MatchBundleSumRight(List<ReconRow> rt, ReconRule rule, int index, string leftResult)
        {
            BundleInfo bi = new BundleInfo();
            ReconRow r = rt[index];
            List<string> EqualWordResult = new List<string>();

            if (rule.ReferensOnLeftAndRightSideMustBeEqual)
            {
                EqualWordResult.Add(leftResult);
            }
            else
            {
                // Without the equal-reference setting, the starting row's EqualWordResultRightSum
                // list supplies the words, not its EqualWordResult list.
                EqualWordResult = r.EqualWordResultRightSum;
            }

            foreach (string currentResult in EqualWordResult)
            {
                int topLevel = index;
                int bottumLevel = index;
                bool topCondition = true;
                bool bottumCondition = true;
                bi.MatchedRows = new List<int>();

                do
                {

                    if (topCondition)
                    {
                        ReconRow r1 = rt[topLevel];

                        if (r1.ReconID == null && !r1.DontReconcile && r1.RightSideIsMatched)
                        {
                            if ((int)(r1.Date - r.Date).TotalDays < rule.DateDivBundleRightN)
                            {
                                topCondition = false;
                            }
                            else if (r1.EqualWordResultRightSum.Contains(currentResult) && !bi.MatchedRows.Contains(topLevel))
                            {
                                bi.MatchedRows.Add(topLevel);
                                bi.SumMatched = bi.SumMatched + r1.Amount;
                            }
                        }
                    }

                    if (bottumCondition)
                    {
                        ReconRow r2 = rt[bottumLevel];

                        if (r2.ReconID == null && !r2.DontReconcile && r2.RightSideIsMatched)
                        {
                            if ((int)(r2.Date - r.Date).TotalDays > rule.DateDivBundleRightP)
                            {
                                bottumCondition = false;
                            }
                            else if (r2.EqualWordResultRightSum.Contains(currentResult) && !bi.MatchedRows.Contains(bottumLevel))
                            {
                                bi.MatchedRows.Add(bottumLevel);
                                bi.SumMatched = bi.SumMatched + r2.Amount;
                            }
                        }
                    }

                    if (topLevel == 0)
                    {
                        topCondition = false;
                    }

                    if (bottumLevel == rt.Count - 1)
                    {
                        bottumCondition = false;
                    }

                    if (topLevel > 0)
                    {
                        topLevel--;
                    }

                    if (bottumLevel < rt.Count - 1)
                    {
                        bottumLevel++;
                    }
                }
                while (topCondition || bottumCondition);

                // A single row is enough, as in MatchBundleSumLeft.
                if (bi.MatchedRows.Count > 0)
                {
                    bi.IsMatch = true;
                    bi.Result = currentResult;

                    return bi;
                }
            }

            return bi;
        }

        /// <summary>
        /// Outcome of a bundle walk. SumMatched is the sum of the MatchedRows of the last word
        /// tried.
        /// </summary>
        public class BundleInfo
        {
            /// <summary>
            /// Set to true only when some word reached the method's row threshold; Result then
            /// holds that word and stays null otherwise.
            /// </summary>
            public bool IsMatch { get; set; }
            /// <summary>
            /// Starts as an empty list, so callers get an empty list rather than null when the
            /// starting row had no words to try.
            /// </summary>
            public List<int> MatchedRows { get; set; } = new List<int>();
            public decimal SumMatched { get; set; }
            public string Result { get; set; }
        }
    }
}
