/*
 * Turns a rule stored as a DataSet into a ReconRule object. Only the first row of table
 * "ReconGeneral" is read, for scalar settings: the transaction relationship, the date and amount
 * deviation, and the bundle flags. Tables "LeftRef" and "RightRef" supply the per-column reference
 * conditions for each side. ConvertRuleDataSetToReconRule reads and combines those flags, then
 * calls GetColumnsCondition once per side, which calls GetColumnCondition for each row it selects.
 * No state is kept between calls; each call builds and returns a new rule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static Elravik.ReconRule;

namespace Elravik
{
    public class ReconcileUtil
    {
        /// <summary>
        /// Requires "ReconGeneral" to have at least one row and every column read below, and
        /// "LeftRef" and "RightRef" to exist. Columns converted without a DBNull check throw if
        /// they hold DBNull.
        /// </summary>
        public static ReconRule ConvertRuleDataSetToReconRule(DataSet ds)
        {
            ReconRule rule = new ReconRule();

            rule.RuleName = ds.Tables["ReconGeneral"].Rows[0]["Name"].ToString();

            // ReconType picks the family of relationship: false gives the LedgerBank variants
            // below and true gives the DebetCredit variants.
            bool dbCell = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["ReconType"]);

            //  Reference
            bool rightCheckRef = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["RightCheckRef"]);


            string oneToOneType = ds.Tables["ReconGeneral"].Rows[0]["TransRelationship"].ToString();

            // LedgerBankMandatory and NoDateCheck are the only flags here that fall back to false
            // on DBNull. They only affect the "Sum" relationships further down.
            bool LedgerBankMandatory = false;
            if (ds.Tables["ReconGeneral"].Rows[0]["LedgerBankMandatory"] != DBNull.Value)
            {
                LedgerBankMandatory = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["LedgerBankMandatory"]);
            }
            bool noDateCheck = false;
            if (ds.Tables["ReconGeneral"].Rows[0]["NoDateCheck"] != DBNull.Value)
            {
                noDateCheck = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["NoDateCheck"]);
            }


            // Each check is independent and compares TransRelationship with case-sensitive string
            // equality. The strings differ, so at most one of these twelve blocks matches. A value
            // that matches none of them, "Sum" included, leaves TransactionsRelationship
            // unassigned by this chain.
            if (dbCell == false && oneToOneType == "OneToOne")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.OneToOneLedgerBank;
            }
            if (dbCell == false && oneToOneType == "OneToOneUniqueReconWhenAllAmountCorrect")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.OneToOneLedgerBankReconcileWhenEqualNumberOfTransOnBothSides;
            }

            if (dbCell == false && oneToOneType == "OneToOneUnique")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.OneToOneLedgerBankUniqueAmounts;
            }
            if (dbCell == false && oneToOneType == "ManyToOne")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.ManyToOneLedgerBank;
            }
            if (dbCell == false && oneToOneType == "OneToMany")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.OneToManyLedgerBank;
            }
            if (dbCell == false && oneToOneType == "ManyToMany")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.ManyToManyLedgerBank;
            }

            if (dbCell == true && oneToOneType == "OneToOne")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.OneToOneDebetCredit;
            }
            if (dbCell == true && oneToOneType == "OneToOneUniqueReconWhenAllAmountCorrect")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.OneToOneDebetCreditReconcileWhenEqualNumberOfTransOnBothSides;
            }

            if (dbCell == true && oneToOneType == "OneToOneUnique")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.OneToOneDebetCreditUniqueAmounts;
            }
            if (dbCell == true && oneToOneType == "ManyToOne")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.ManyToOneDebetCredit;
            }
            if (dbCell == true && oneToOneType == "OneToMany")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.OneToManyDebetCredit;
            }
            if (dbCell == true && oneToOneType == "ManyToMany")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.ManyToManyDebetCredit;
            }

            // The "Sum" relationship ignores ReconType and is refined by three flags. Example:
            // RightCheckRef true, NoDateCheck false and LedgerBankMandatory true gives
            // SumToSumLedgerBankMandatory. When NoDateCheck is true, the blocks at 109 and 113
            // decide and RightCheckRef no longer matters.
            if (rightCheckRef == false && noDateCheck == false && LedgerBankMandatory == false && oneToOneType == "Sum")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.Sum;
            }

            if (rightCheckRef == false && noDateCheck == false && LedgerBankMandatory && oneToOneType == "Sum")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.SumLedgerBankMandatory;
            }

            if (rightCheckRef && noDateCheck == false && LedgerBankMandatory == false && oneToOneType == "Sum")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.SumToSum;
            }
            if (rightCheckRef && noDateCheck == false && LedgerBankMandatory && oneToOneType == "Sum")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.SumToSumLedgerBankMandatory;
            }

            if (noDateCheck && LedgerBankMandatory == false && oneToOneType == "Sum")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.SumNoDateCheck;
            }
            if (noDateCheck && LedgerBankMandatory && oneToOneType == "Sum")
            {
                rule.TransactionsRelationship = ReconRule.TransRelation.SumNoDateCheckLedgerBankMandatory;
            }

            // Divation
            bool dateReconcileOnDate2 = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["DateUseDate2"]);

            // MaxDiv falls back to false on DBNull. The other date values below must be non-null,
            // even the ones the chosen branch does not use.
            bool dateUseMaximumDivation = false;
            if (ds.Tables["ReconGeneral"].Rows[0]["MaxDiv"] != DBNull.Value)
            {
                dateUseMaximumDivation = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["MaxDiv"]);
            }

            bool dateDivAdvanced = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["DateDivAdvanced"]);

            int dateDiv = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["DateDiv"]);

            int dateDivLeftN = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["DateDivLeftN"]);
            int dateDivRightP = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["DateDivRightP"]);
            int dateDivBundleLeftN = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["DateDivBundleLeftN"]);

            int dateDivBundleLeftR = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["DateDivBundleLeftR"]);
            int dateDivBundleRightN = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["DateDivBundleRightN"]);
            int dateDivBundleRightP = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["DateDivBundleRightP"]);

            // This condition is exactly the one that produced TransRelation.Sum, limited to
            // non-advanced mode. There the single DateDiv becomes a symmetric window on the left
            // bundle: DateDiv 3 gives DateDivBundleLeftN -3 and DateDivBundleLeftP 3.
            if (dateDivAdvanced == false && rightCheckRef == false && noDateCheck == false && LedgerBankMandatory == false && oneToOneType == "Sum")
            {
                rule.DateDivBundleLeftN = dateDiv * -1;
                rule.DateDivBundleLeftP = dateDiv;
            }
            else
            {
                // In non-advanced mode every other relationship gets the window on the
                // single-transaction fields instead. DateDiv 3 gives DateDivLeftN -3 and
                // DateDivRightP 3, and the bundle fields are not set.
                if (dateDivAdvanced == false)
                {
                    rule.DateDivLeftN = dateDiv * -1;
                    rule.DateDivRightP = dateDiv;
                }
                else
                {
                    // Advanced mode copies all six bounds as stored, with no sign change, whatever
                    // the relationship.
                    rule.DateDivLeftN = dateDivLeftN;
                    rule.DateDivRightP = dateDivRightP;
                    rule.DateDivBundleLeftN = dateDivBundleLeftN;
                    // DateDivBundleLeftP is filled from the column named DateDivBundleLeftR.
                    rule.DateDivBundleLeftP = dateDivBundleLeftR;
                    rule.DateDivBundleRightN = dateDivBundleRightN;
                    rule.DateDivBundleRightP = dateDivBundleRightP;
                }
            }
            rule.DateReconcileOnDate2 = dateReconcileOnDate2;
            rule.DateUseMaximumDivation = dateUseMaximumDivation;



            // AmountDivType is optional. When the column is missing, or holds any text other than
            // the three handled below, the else branch applies Max.
            string gridType = "";
            if (ds.Tables["ReconGeneral"].Columns.Contains("AmountDivType"))
            {
                gridType = ds.Tables["ReconGeneral"].Rows[0]["AmountDivType"].ToString();
            }
            // MaxN and MaxP are always read, so both must convert to decimal even when only one is
            // used.
            decimal maxN = Convert.ToDecimal(ds.Tables["ReconGeneral"].Rows[0]["MaxN"]);
            decimal maxP = Convert.ToDecimal(ds.Tables["ReconGeneral"].Rows[0]["MaxP"]);
            if (gridType == "Max")
            {
                // Max uses only the magnitude of MaxP and ignores MaxN. For example, MaxP -50
                // gives a DivationAmountMax of 50.
                rule.DivationType = DivType.Max;
                rule.DivationAmountMax = Math.Abs(maxP);
            }
            else if (gridType == "MaxPN")
            {
                rule.DivationType = DivType.Interval;
                // The interval bounds are taken as stored. MaxN -10 and MaxP 20 give an interval
                // from -10 to 20.
                rule.DivationAmountIntervalFrom = maxN;
                rule.DivationAmountIntervalTo = maxP;
            }
            else if (gridType == "Max%")
            {
                rule.DivationType = DivType.MaxPercentNegativeAndPositive;
                rule.DivationAmountMaxPercentNegativ = maxN;
                rule.DivationAmountMaxPercentPositive = maxP;
            }
            else
            {
                rule.DivationType = DivType.Max;
                rule.DivationAmountMax = Math.Abs(maxP);
            }

            // The column is optional; when it is absent, DeviationCollectInfoFromLastTrans keeps
            // whatever the new ReconRule holds.
            if (ds.Tables["ReconGeneral"].Columns.Contains("KeepInfoFromNewset"))
            {
                rule.DeviationCollectInfoFromLastTrans = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["KeepInfoFromNewset"]);
            }

            //Reference
            bool eqlualRef = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["EqualRef"]);
            bool leftUniqueRef = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["LeftUniqueRef"]);
            int leftBundleSizeFrom = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["LeftBundleSizeFrom"]);
            int leftBundleSizeTo = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["LeftBundleSizeTo"]);
            bool leftIgnoreCase = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["LeftIgnoreCase"]);

            bool rightUniqueRef = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["RightUniqueRef"]);
            int rightBundleSizeFrom = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["RightBundleSizeFrom"]);
            int rightBundleSizeTo = Convert.ToInt32(ds.Tables["ReconGeneral"].Rows[0]["RightBundleSizeTo"]);
            bool rightIgnoreCase = Convert.ToBoolean(ds.Tables["ReconGeneral"].Rows[0]["RightIgnoreCase"]);

            // Conditions are appended to the lists rule already holds for each side. The order of
            // these two calls must stay before the check below, which reads their counts.
            GetColumnsCondition(ds.Tables["LeftRef"], rule.LeftCondtion);
            GetColumnsCondition(ds.Tables["RightRef"], rule.RightCondtion);
            // The equal-reference flag takes effect only when both sides end up with at least one
            // condition. With EqualRef true but no selected left columns, it stays unset here.
            if (rule.LeftCondtion.Count > 0 && rule.RightCondtion.Count > 0 && eqlualRef == true)
            {
                rule.ReferensOnLeftAndRightSideMustBeEqual = true;
            }
            // A side flagged with a unique reference does not look for bundles. Its bundle sizes
            // are only copied when bundling is on; otherwise they stay as the new rule holds them.
            rule.LeftLookForBundles = !leftUniqueRef;
            rule.RightLookForBundles = !rightUniqueRef;
            if (rule.LeftLookForBundles)
            {
                rule.LeftBundleSizeFrom = leftBundleSizeFrom;
                rule.LeftBundleSizeTo = leftBundleSizeTo;
            }
            if (rule.RightLookForBundles)
            {
                rule.RightBundleSizeFrom = rightBundleSizeFrom;
                rule.RightBundleSizeTo = rightBundleSizeTo;
            }
            rule.LeftIgnoreCase = leftIgnoreCase;
            rule.RightIgnoreCase = rightIgnoreCase;
            return rule;
        }

        /// <summary>
        /// Counts the rows marked Enable and the rows marked Checked, then picks which rows become
        /// conditions. When more than one row is enabled, every enabled row is added and Checked is
        /// ignored. Otherwise rows are added only if exactly one is Checked, and that row need not
        /// be enabled. Example with (Enable, Checked) rows (T,F),(T,T),(F,F): two are enabled, so
        /// the first two are added. With (T,T),(F,F): one is enabled and one is checked, so the
        /// checked row is added. With (F,T),(F,T): two are checked, so nothing is added. An empty
        /// table adds nothing. Added conditions keep table row order.
        /// </summary>
        static void GetColumnsCondition(DataTable dtCondition, List<ColumnCondtion> condtion)
        {
            int numberEnable = 0;
            int numberChecked = 0;
            foreach (DataRow dr in dtCondition.Rows)
            {
                // The local named enable holds the Checked column; the Enable column is read
                // directly on the next line.
                bool enable = Convert.ToBoolean(dr["Checked"]);
                if (Convert.ToBoolean(dr["Enable"]))
                {
                    ++numberEnable;
                }
                if (enable)
                {
                    ++numberChecked;
                }
            }
            bool addColumnComdition = false;
            if (numberEnable > 1)
            {
                addColumnComdition = true;
            }

            if (addColumnComdition)
            {
                foreach (DataRow dr in dtCondition.Rows)
                {

                    if (Convert.ToBoolean(dr["Enable"]))
                    {
                        condtion.Add(GetColumnCondition(dr));
                    }
                }
            }
            else
            {
                if (numberChecked == 1)
                {
                    foreach (DataRow dr in dtCondition.Rows)
                    {
                        if (Convert.ToBoolean(dr["Checked"]))
                        {
                            condtion.Add(GetColumnCondition(dr));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds one condition from a reference row, taking the column name and expression as
        /// text. RefType must match a label exactly, including case and spaces; "EqualWith" has no
        /// space, unlike the other multi-word labels. An unmatched label leaves TypeOfCondition at
        /// the default of a new ColumnCondtion.
        /// </summary>
        static ColumnCondtion GetColumnCondition(DataRow dr)
        {
            ColumnCondtion comdition = (new ColumnCondtion());
            comdition.Column = dr["ColumnDBName"].ToString();
            comdition.Expression = dr["Expression"].ToString();
            switch (dr["RefType"].ToString())
            {
                case "Equal Content":
                    {
                        comdition.TypeOfCondition = ConditionType.FindSimilarWords;
                        break;
                    }
                case "Equal Numeric":
                    {
                        comdition.TypeOfCondition = ConditionType.FindSimilarNumbers;
                        break;
                    }
                case "Equal":
                    {
                        comdition.TypeOfCondition = ConditionType.Equal;
                        break;
                    }


                case "Contains":
                    {
                        comdition.TypeOfCondition = ConditionType.Contains;
                        break;
                    }
                case "EqualWith":
                    {
                        comdition.TypeOfCondition = ConditionType.EqualWith;
                        break;
                    }

                case "Begins With":
                    {
                        comdition.TypeOfCondition = ConditionType.BeginsWith;
                        break;
                    }
                case "Ends With":
                    {
                        comdition.TypeOfCondition = ConditionType.EndsWith;
                        break;
                    }
                case "Is Empty":
                    {
                        comdition.TypeOfCondition = ConditionType.IsEmpty;
                        break;
                    }
                case "Is Not Empty":
                    {
                        comdition.TypeOfCondition = ConditionType.IsNotEmpty;
                        break;
                    }
                case "Regular Expression":
                    {
                        comdition.TypeOfCondition = ConditionType.RegularExpression;
                        break;
                    }

            }
            // The condition is returned even when RefType matched no case, so callers still add it
            // to the side's list.
            return comdition;
        }
    }

}
