/*
 * Runs the Elravik Reconcile engine on in-memory open-transaction tables and checks which rows end
 * up sharing a ReconID. Rule fills one ReconGeneral row of the DataSet that
 * CReconRuleHandler.SetupDataSetReconRule creates and converts it with ReconcileUtil, so every
 * test shares the same defaults apart from the parameters it varies. OpenTrans builds the
 * transaction table from tuples, Run hands both to a new engine, and ReconOf reads back the
 * ReconID assigned to one transaction. DBNull there means the transaction stayed open.
 */
using System;
using System.Data;
using System.Linq;
using Elravik;
using EvvaFen.BusinessLogic.ManageReconRules;
using Xunit;

namespace Tests.Engine
{
    /// <summary>
    /// The reconciliation engine (003_Elravik) on open-transaction tables shaped as
    /// CReconcileAutoStore.LoadOpenTrans loads them, with rules built as the program builds them:
    /// the rule DataSet of CReconRuleHandler.SetupDataSetReconRule converted by ReconcileUtil.
    /// </summary>
    public class ReconcileEngineTests
    {
        /// <summary>
        /// Defaults mean no date or amount deviation and bundles of 2 to bundleTo rows on each
        /// side. debitCredit is written to ReconType.
        /// </summary>
        private static ReconRule Rule(string relation, bool debitCredit = false, string divType = "Max", decimal maxN = 0, decimal maxP = 0, int dateDiv = 0, bool rightCheckRef = false, bool noDateCheck = false, int bundleTo = 2)
        {
            DataSet ds = CReconRuleHandler.SetupDataSetReconRule();
            DataRow r = ds.Tables["ReconGeneral"].NewRow();
            r["Name"] = "Test";
            r["ReconType"] = debitCredit;
            r["TransRelationship"] = relation;
            r["DateDiv"] = dateDiv;
            r["DateDivAdvanced"] = false;
            // The advanced and bundle date deviations are zeroed; only DateDiv varies between
            // tests.
            foreach (string c in new[] { "DateDivLeftN", "DateDivRightP", "DateDivBundleLeftN", "DateDivBundleLeftR", "DateDivBundleRightN", "DateDivBundleRightP" })
            {
                r[c] = 0;
            }
            r["DateUseDate2"] = false;
            r["AmountDivType"] = divType;
            r["MaxP"] = maxP;
            r["MaxN"] = maxN;
            r["KeepInfoFromNewset"] = false;
            r["EqualRef"] = false;
            r["LeftCheckRef"] = false;
            r["LeftMultiColumnCheck"] = false;
            r["LeftUniqueRef"] = false;
            r["LeftBundleSizeFrom"] = 2;
            r["LeftBundleSizeTo"] = bundleTo;
            r["LeftIgnoreCase"] = true;
            r["RightCheckRef"] = rightCheckRef;
            r["RightMultiColumnCheck"] = false;
            r["RightUniqueRef"] = false;
            r["RightBundleSizeFrom"] = 2;
            r["RightBundleSizeTo"] = bundleTo;
            r["RightIgnoreCase"] = true;
            r["MaxDiv"] = true;
            r["NoDateCheck"] = noDateCheck;
            r["LedgerBankMandatory"] = false;
            r["Type"] = 0;
            // The row is added to the table before conversion because the converter is given the
            // DataSet, not the detached row.
            ds.Tables["ReconGeneral"].Rows.Add(r);
            return ReconcileUtil.ConvertRuleDataSetToReconRule(ds);
        }

        /// <summary>
        /// Each tuple is (TransID, AccountType, Amount, day offset from a fixed base date, Flag).
        /// AccountID repeats AccountType, SAmount is the absolute amount, and ReconID starts as
        /// DBNull for the engine to fill.
        /// </summary>
        private static DataTable OpenTrans(params (long id, int accountType, decimal amount, int day, int? flag)[] rows)
        {
            DataTable t = new DataTable();
            t.Columns.Add("ReconID", typeof(long));
            t.Columns.Add("DevID", typeof(long));
            t.Columns.Add("AccountID", typeof(int));
            t.Columns.Add("AccountType", typeof(int));
            t.Columns.Add("TransID", typeof(long));
            t.Columns.Add("Date1", typeof(DateTime));
            t.Columns.Add("Date2", typeof(DateTime));
            t.Columns.Add("Text", typeof(string));
            t.Columns.Add("Amount", typeof(decimal));
            t.Columns.Add("SAmount", typeof(decimal));
            t.Columns.Add("Amount2", typeof(decimal));
            t.Columns.Add("SAmount2", typeof(decimal));
            t.Columns.Add("Flag", typeof(int));
            foreach (var row in rows)
            {
                // A null flag boxes to null and is replaced by DBNull.Value, the value DataTable
                // takes for a missing cell.
                t.Rows.Add(DBNull.Value, DBNull.Value, row.accountType, row.accountType, row.id, new DateTime(2024, 3, 1).AddDays(row.day), DBNull.Value, "T" + row.id, row.amount, Math.Abs(row.amount), DBNull.Value, DBNull.Value, (object)row.flag ?? DBNull.Value);
            }

            return t;
        }

        private static DataTable Run(DataTable open, ReconRule rule)
        {
            // A new engine and a new ReconInfo on every run.
            return new Reconcile().Exceute(open, rule, new ReconInfo());
        }

        private static object ReconOf(DataTable result, long transID)
        {
            // Rows whose TransID is DBNull are skipped. Single fails if a transaction is missing
            // or appears twice.
            return result.Rows.Cast<DataRow>().Single(r => r["TransID"] != DBNull.Value && Convert.ToInt64(r["TransID"]) == transID)["ReconID"];
        }

        [Fact]
        public void OneToOneReconcilesTheMatchingPairAndLeavesTheRestOpen()
        {
            // Account types 1 and 2 are the two sides. 100 and -100 net to zero and pair up, while
            // the lone 55 has no partner.
            DataTable result = Run(OpenTrans((1, 1, 100m, 0, null), (2, 2, -100m, 0, null), (3, 1, 55m, 0, null)), Rule("OneToOne"));

            Assert.NotEqual(DBNull.Value, ReconOf(result, 1));
            Assert.Equal(ReconOf(result, 1), ReconOf(result, 2));
            Assert.Equal(DBNull.Value, ReconOf(result, 3));
        }

        [Fact]
        public void ExcludedFlagKeepsARowOutOfEveryMatch()
        {
            // The pair of the first test with Flag 10 on row 1. Both rows stay open, so the
            // flagged row also leaves its partner unmatched.
            DataTable result = Run(OpenTrans((1, 1, 100m, 0, 10), (2, 2, -100m, 0, null)), Rule("OneToOne"));

            Assert.Equal(DBNull.Value, ReconOf(result, 1));
            Assert.Equal(DBNull.Value, ReconOf(result, 2));
        }

        [Fact]
        public void DateDeviationBoundsHowFarApartAPairMayBe()
        {
            // The rows are 3 days apart. A limit of 2 refuses the pair and a limit of 3 accepts
            // it, so the bound is inclusive.
            var rows = new[] { (1L, 1, 100m, 0, (int?)null), (2L, 2, -100m, 3, (int?)null) };

            Assert.Equal(DBNull.Value, ReconOf(Run(OpenTrans(rows), Rule("OneToOne", dateDiv: 2)), 1));
            Assert.NotEqual(DBNull.Value, ReconOf(Run(OpenTrans(rows), Rule("OneToOne", dateDiv: 3)), 1));
        }

        [Fact]
        public void AmountDeviationReconcilesWithinTheLimitAndAddsADeviationRow()
        {
            var rows = new[] { (1L, 1, 100m, 0, (int?)null), (2L, 2, -98m, 0, (int?)null) };

            // 100 and -98 differ by 2. Within maxP 5 they reconcile, and one deviation row of -2
            // is added to bring the set to zero. With maxP 1 the pair stays open.
            DataTable within = Run(OpenTrans(rows), Rule("OneToOne", divType: "Max", maxP: 5));
            Assert.NotEqual(DBNull.Value, ReconOf(within, 1));
            Assert.Equal(ReconOf(within, 1), ReconOf(within, 2));
            DataRow deviation = within.Rows.Cast<DataRow>().Single(r => Equals(r["IsDivationTrans"], true));
            Assert.Equal(-2m, Convert.ToDecimal(deviation["Amount"]));

            Assert.Equal(DBNull.Value, ReconOf(Run(OpenTrans(rows), Rule("OneToOne", divType: "Max", maxP: 1)), 1));
        }

        [Fact]
        public void OneToManyMatchesOneLedgerRowWithSeveralBankRows()
        {
            // 100 on side 1 against -60 and -40 on side 2, which together make -100, so all three
            // rows share one ReconID.
            DataTable result = Run(OpenTrans((1, 1, 100m, 0, null), (2, 2, -60m, 0, null), (3, 2, -40m, 0, null)), Rule("OneToMany"));

            Assert.NotEqual(DBNull.Value, ReconOf(result, 1));
            Assert.Equal(ReconOf(result, 1), ReconOf(result, 2));
            Assert.Equal(ReconOf(result, 1), ReconOf(result, 3));
        }

        [Fact]
        public void SumReconcilesRowsThatNetToZeroAndLeavesAnUnbalancedRow()
        {
            // All rows are on side 1. 70 + 30 - 100 = 0 is a bundle of three, which bundleTo 3
            // allows, while 12 balances nothing and stays open.
            DataTable result = Run(OpenTrans((1, 1, 70m, 0, null), (2, 1, 30m, 0, null), (3, 1, -100m, 0, null), (4, 1, 12m, 0, null)), Rule("Sum", bundleTo: 3));

            Assert.NotEqual(DBNull.Value, ReconOf(result, 1));
            Assert.Equal(ReconOf(result, 1), ReconOf(result, 2));
            Assert.Equal(ReconOf(result, 1), ReconOf(result, 3));
            Assert.Equal(DBNull.Value, ReconOf(result, 4));
        }
    }
}
