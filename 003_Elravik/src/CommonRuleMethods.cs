/*
 * Rule-level helpers for reconciling: which relationship family a rule belongs to, which side a
 * transaction falls on, whether a set of amounts nets out within the rule's deviation setting, and
 * whether a matched group holds both ledger and bank rows. Every method is static and reads only
 * the rule and rows passed in. BundleHandler calls the two deviation checks for each candidate
 * combination it tries. Both checks accept in the same order: an exact zero total passes first
 * unless the rule sets an interval lying wholly on one side of zero, and after that the deviation
 * type decides.
 */
using System;
using System.Collections.Generic;

namespace Elravik
{
    internal class CommonRuleMethods
    {
        /// <summary>
        /// True for the six relationships whose names contain DebetCredit; every other
        /// relationship, including the ledger/bank and sum ones, gives false.
        /// </summary>
        public static bool IsDebetCreditRule(ReconRule rule)
        {
            switch (rule.TransactionsRelationship)
            {
                case ReconRule.TransRelation.OneToOneDebetCredit:
                    return true;

                case ReconRule.TransRelation.OneToOneDebetCreditUniqueAmounts:
                    return true;

                case ReconRule.TransRelation.OneToOneDebetCreditReconcileWhenEqualNumberOfTransOnBothSides:
                    return true;

                case ReconRule.TransRelation.OneToManyDebetCredit:
                    return true;

                case ReconRule.TransRelation.ManyToOneDebetCredit:
                    return true;

                case ReconRule.TransRelation.ManyToManyDebetCredit:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Decides whether a left total and a right total offset each other closely enough. The two
        /// are added, so offsetting amounts are expected to have opposite signs.
        /// </summary>
        public static bool CheckDeviationLeftAndRight(ReconRule rule, decimal sumAmountL, decimal sumAmountR, bool reconcileWithDeviation)
        {
            bool ret = false;
            decimal total = sumAmountL + sumAmountR;
            // Left true, an exact zero total passes at once; it is turned off only for an interval
            // whose bounds are both below zero or both above zero.
            bool doNotCheckForZero = true;

            if ((rule.DivationType == ReconRule.DivType.Interval && rule.DivationAmountIntervalFrom < 0 && rule.DivationAmountIntervalTo < 0) ||
                (rule.DivationType == ReconRule.DivType.Interval && rule.DivationAmountIntervalFrom > 0 && rule.DivationAmountIntervalTo > 0))
            {
                doNotCheckForZero = false;
            }

            // This early accept ignores reconcileWithDeviation and also holds when the deviation
            // type is Off. E.g. with an interval of -10 to -1, a zero total skips this line and
            // then fails the interval test, since 0 lies outside it.
            if (total == 0 && doNotCheckForZero)
            {
                return true;
            }

            // The percentage is taken of the larger absolute side; e.g. left 100 and right -98
            // give a total of 2 and a base of 100, so a positive limit of 5 percent allows up to 5
            // and the pair passes.
            if (reconcileWithDeviation && rule.DivationType == ReconRule.DivType.MaxPercentNegativeAndPositive)
            {
                decimal plusAmount = Math.Abs(sumAmountL);
                decimal minusAmount = Math.Abs(sumAmountR);

                decimal maxAmount = 0;

                if (plusAmount >= minusAmount)
                {
                    maxAmount = plusAmount;
                }
                else if (minusAmount >= plusAmount)
                {
                    maxAmount = minusAmount;
                }

                // A negative total is held to the negative percentage and a positive one to the
                // positive percentage; a zero total reaching this point gives false.
                if (total < 0)
                {
                    if (Math.Abs(total) <= (maxAmount * (rule.DivationAmountMaxPercentNegativ / 100)))
                    {
                        ret = true;
                    }
                }
                else if (total > 0)
                {
                    if (total <= (maxAmount * (rule.DivationAmountMaxPercentPositive / 100)))
                    {
                        ret = true;
                    }
                }
            }
            else if (reconcileWithDeviation && rule.DivationType == ReconRule.DivType.Max)
            {
                // The Max type allows a total anywhere from minus DivationAmountMax to plus
                // DivationAmountMax, inclusive.
                if (total >= (rule.DivationAmountMax * -1) && total <= rule.DivationAmountMax)
                {
                    ret = true;
                }
            }
            else if (rule.DivationType == ReconRule.DivType.Interval)
            {
                if (total >= rule.DivationAmountIntervalFrom && total <= rule.DivationAmountIntervalTo)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same acceptance rules as CheckDeviationLeftAndRight, applied to one set of rows: their
        /// negative and positive amounts are summed apart and the total is their sum.
        /// </summary>
        public static bool CheckDeviationSum(ReconRule rule, List<ReconRow> rt, List<int> matchedRows, bool reconcileWithDeviation)
        {
            bool ret = false;
            decimal totalAmountNeg = 0;
            decimal totalAmountPos = 0;

            // Zero amounts fall into neither sum and so change nothing.
            foreach (int x in matchedRows)
            {
                if (rt[x].Amount < 0)
                {
                    totalAmountNeg = totalAmountNeg + rt[x].Amount;
                }

                if (rt[x].Amount > 0)
                {
                    totalAmountPos = totalAmountPos + rt[x].Amount;
                }
            }

            decimal total = totalAmountNeg + totalAmountPos;
            bool doNotCheckForZero = true;

            if ((rule.DivationType == ReconRule.DivType.Interval && rule.DivationAmountIntervalFrom < 0 && rule.DivationAmountIntervalTo < 0) ||
                (rule.DivationType == ReconRule.DivType.Interval && rule.DivationAmountIntervalFrom > 0 && rule.DivationAmountIntervalTo > 0))
            {
                doNotCheckForZero = false;
            }

            if (total == 0 && doNotCheckForZero)
            {
                return true;
            }

            if (reconcileWithDeviation && rule.DivationType == ReconRule.DivType.MaxPercentNegativeAndPositive)
            {
                // The base for the percentage is the larger absolute value of the negative and
                // positive sums; e.g. rows of 100 and -97 give a total of 3 and a base of 100, so
                // a 5 percent positive limit passes.
                decimal plusAmount = Math.Abs(totalAmountNeg);
                decimal minusAmount = Math.Abs(totalAmountPos);

                decimal maxAmount = 0;


                if (plusAmount >= minusAmount)
                {
                    maxAmount = plusAmount;
                }
                else if (minusAmount >= plusAmount)
                {
                    maxAmount = minusAmount;
                }

                if (total < 0)
                {
                    if (Math.Abs(total) <= maxAmount * (rule.DivationAmountMaxPercentNegativ / 100))
                    {
                        ret = true;
                    }
                }
                else if (total > 0)
                {
                    if (total <= maxAmount * (rule.DivationAmountMaxPercentPositive / 100))
                    {
                        ret = true;
                    }
                }
            }
            else if (reconcileWithDeviation && rule.DivationType == ReconRule.DivType.Max)
            {
                // The Max and Interval branches test the total exactly as in
                // CheckDeviationLeftAndRight.
                if (total >= (rule.DivationAmountMax * -1) && total <= (rule.DivationAmountMax))
                {
                    ret = true;
                }
            }
            else if (rule.DivationType == ReconRule.DivType.Interval)
            {
                if (total >= (rule.DivationAmountIntervalFrom) && total <= (rule.DivationAmountIntervalTo))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true when a transaction goes on the right side: for the ledger/bank
        /// relationships that is a bank transaction, for the debit/credit ones a negative amount.
        /// Other relationships always give false, so every transaction goes left.
        /// </summary>
        public static bool CheckIfTransBelongToRightSide(ReconRule rule, bool isBankTrans, decimal amount)
        {
            bool ret = false;

            if (rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneLedgerBank ||
                rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneLedgerBankUniqueAmounts ||
                rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneLedgerBankReconcileWhenEqualNumberOfTransOnBothSides ||
                rule.TransactionsRelationship == ReconRule.TransRelation.ManyToOneLedgerBank ||
                rule.TransactionsRelationship == ReconRule.TransRelation.OneToManyLedgerBank ||
                rule.TransactionsRelationship == ReconRule.TransRelation.ManyToManyLedgerBank)
            {
                if (isBankTrans) // Bank=1 Ledger=0
                {
                    ret = true;
                }
            }
            else if (rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneDebetCredit ||
                rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneDebetCreditUniqueAmounts ||
                rule.TransactionsRelationship == ReconRule.TransRelation.OneToOneDebetCreditReconcileWhenEqualNumberOfTransOnBothSides ||
                rule.TransactionsRelationship == ReconRule.TransRelation.ManyToOneDebetCredit ||
                rule.TransactionsRelationship == ReconRule.TransRelation.OneToManyDebetCredit ||
                rule.TransactionsRelationship == ReconRule.TransRelation.ManyToManyDebetCredit)
            {
                // A zero amount is not below zero and so stays on the left.
                if (amount < 0)  // Pos=Left Neg=Right
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// True only when the chosen deviation type has a non-zero setting: Max needs a non-zero
        /// maximum, Interval a non-zero bound, and the percentage type a non-zero percentage on
        /// either side.
        /// </summary>
        public static bool IsReconcileDeviationActive(ReconRule rule)
        {
            bool ret = false;

            if (rule.DivationType == ReconRule.DivType.Off)
            {
                return false;
            }
            else
            {
                if (rule.DivationType == ReconRule.DivType.Max && rule.DivationAmountMax != 0)
                {
                    ret = true;
                }
                else if (rule.DivationType == ReconRule.DivType.Interval && (rule.DivationAmountIntervalFrom != 0 || rule.DivationAmountIntervalTo != 0))
                {
                    ret = true;
                }
                else if (rule.DivationType == ReconRule.DivType.MaxPercentNegativeAndPositive && (rule.DivationAmountMaxPercentNegativ != 0 || rule.DivationAmountMaxPercentPositive != 0))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// True only for an Interval rule lying wholly below or wholly above zero, and only when
        /// not reconciling with deviation; a bound equal to zero, as in 0 to 5, gives false.
        /// </summary>
        public static bool IsIntervalWithOnlyPositiveOrNegativeValuesEnabled(ReconRule rule, bool reconcileWithDeviation)
        {
            if (rule.DivationType == ReconRule.DivType.Off)
            {
                return false;
            }

            if (reconcileWithDeviation)
            {
                return false;
            }

            if (rule.DivationType == ReconRule.DivType.Interval && rule.DivationAmountIntervalFrom < 0 && rule.DivationAmountIntervalTo < 0)
            {
                return true;
            }

            if (rule.DivationType == ReconRule.DivType.Interval && rule.DivationAmountIntervalFrom > 0 && rule.DivationAmountIntervalTo > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For the three ledger/bank-mandatory sum relationships, requires that the rows matched on
        /// the left, plus those on the right when biR is given, include at least one ledger and one
        /// bank transaction. Any other relationship passes unchecked.
        /// </summary>
        public static bool LedgerBankMandatoryValidationCheck(List<ReconRow> rt, ReconRule rule, BundleHandler.BundleInfo biL, BundleHandler.BundleInfo biR)
        {
            if (rule.TransactionsRelationship == ReconRule.TransRelation.SumLedgerBankMandatory ||
                rule.TransactionsRelationship == ReconRule.TransRelation.SumToSumLedgerBankMandatory ||
                rule.TransactionsRelationship == ReconRule.TransRelation.SumNoDateCheckLedgerBankMandatory)
            {
                bool ledger = false;
                bool bank = false;

                // biL is read without a null check, so it must be supplied; biR may be null.
                foreach (int x in biL.MatchedRows)
                {
                    if (rt[x].IsBankTrans == false)
                    {
                        ledger = true;
                    }
                    if (rt[x].IsBankTrans == true)
                    {
                        bank = true;
                    }
                    if (ledger && bank)
                    {
                        break;
                    }
                }

                // The flags carry over from the left rows, so a ledger row on the left and a bank
                // row on the right together satisfy the check.
                if (biR != null)
                {
                    foreach (int x in biR.MatchedRows)
                    {
                        if (rt[x].IsBankTrans == false)
                        {
                            ledger = true;
                        }
                        if (rt[x].IsBankTrans == true)
                        {
                            bank = true;
                        }
                        if (ledger && bank)
                        {
                            break;
                        }
                    }
                }

                // Failing either kind rejects the group, e.g. a group of only bank rows gives
                // false.
                if (!ledger || !bank)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
