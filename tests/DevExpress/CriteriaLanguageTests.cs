using System;
using System.Data;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using Xunit;

namespace Tests.DevExpressStubs
{
    /// <summary>
    /// The criteria language of the DevExpress replacement (stubs/DevExpress/Data/Filtering) on the filter strings 001
    /// builds: FOpenTrans.2/.3/.5 (column filters, inverted active filter), UsersGrid ("Activated = True"),
    /// FAnonymization (unbound and format-rule expressions) and the rights-group conditions FilterControl edits. Each rule
    /// is checked on rows with empty cells, and FilterControl.ApplyFilter must select the same rows from a DataView.
    /// </summary>
    public class CriteriaLanguageTests
    {
        /// <summary>Transactions as FOpenTrans shows them: Flag is a byte, Amount a decimal, dates with and without time.</summary>
        private static DataTable Transactions()
        {
            DataTable t = new DataTable();
            t.Columns.Add("TransID", typeof(long));
            t.Columns.Add("Flag", typeof(byte));
            t.Columns.Add("Amount", typeof(decimal));
            t.Columns.Add("Date1", typeof(DateTime));
            t.Columns.Add("ReconDate", typeof(DateTime));
            t.Columns.Add("Ref", typeof(string));
            t.Columns.Add("RSelect", typeof(bool));
            t.Rows.Add(1L, (byte)1, 150m, new DateTime(2024, 3, 1), new DateTime(2024, 3, 5, 13, 45, 10, 123), "ABC12345", true);
            t.Rows.Add(2L, (byte)3, -150m, new DateTime(2024, 3, 1), new DateTime(2024, 3, 5, 13, 45, 10, 127), "abc999", false);
            t.Rows.Add(3L, null, null, null, null, null, null);
            t.Rows.Add(4L, (byte)10, 1.5m, new DateTime(2024, 3, 2), null, "XYZ-ABC", true);
            t.Rows.Add(5L, (byte)2, 0m, new DateTime(2023, 12, 31), null, "Ref 'quoted'", false);
            return t;
        }

        /// <summary>TransIDs of the rows the criteria fits, by evaluation and through FilterControl on a DataView; both
        /// must agree.</summary>
        private static string Select(string criteria)
        {
            DataTable table = Transactions();
            CriteriaOperator parsed = CriteriaOperator.Parse(criteria);
            string evaluated = string.Join(",", table.Rows.Cast<DataRow>().Where(r => parsed.Fit(r)).Select(r => r["TransID"]));

            DataView view = new DataView(table);
            FilterControl filterControl = new FilterControl { SourceControl = view, FilterString = criteria };
            filterControl.ApplyFilter();
            string filtered = string.Join(",", view.ToTable().Rows.Cast<DataRow>().Select(r => r["TransID"]));
            Assert.Equal(evaluated, filtered);
            return evaluated;
        }

        [Theory]
        [InlineData("[Flag] In (1, 3, Null)", "1,2,3")]          // FOpenTrans.2.cs export flag filter with "None"
        [InlineData("[Flag] In (1, 3)", "1,2")]
        [InlineData("[Flag] In (10)", "4")]
        [InlineData("Not [Flag] In (1, 3, Null)", "4,5")]
        [InlineData("[Flag] Not In (1, 3)", "3,4,5")]
        [InlineData("[Ref] In ('abc12345', 'XYZ-abc')", "1,4")]
        public void InMatchesAnyListedValueAndNullMatchesEmptyCells(string criteria, string expected)
        {
            Assert.Equal(expected, Select(criteria));
        }

        [Theory]
        [InlineData("[Ref] is null", "3")]                       // FOpenTrans.3.cs, date columns
        [InlineData("[Ref] Is Null", "3")]                       // FOpenTrans.3.cs, other columns
        [InlineData("[Ref] Is Not Null", "1,2,4,5")]
        [InlineData("IsNull([Amount])", "3")]
        [InlineData("IsNullOrEmpty([Ref])", "3")]
        [InlineData("[Ref] = 'x' Or [Amount] > 0", "1,4")]       // an empty cell fails every comparison ...
        [InlineData("[Amount] <> 0", "1,2,3,4")]                 // ... but differs from any value
        [InlineData("Not [Amount] > 0", "2,3,5")]                // and Not of a failed comparison holds
        [InlineData("[Amount] Between (0, 150)", "1,4,5")]
        public void NullFailsComparisonsAndEqualsOnlyNull(string criteria, string expected)
        {
            Assert.Equal(expected, Select(criteria));
        }

        [Theory]
        [InlineData("[TransID] = 1 Or [TransID] = 2 And [Ref] = 'none'", "1")]          // And binds tighter than Or
        [InlineData("([TransID] = 1 Or [TransID] = 2) And [Ref] = 'abc999'", "2")]
        [InlineData("[TransID] = 1 Or Not [TransID] = 2 And [TransID] < 4", "1,3")]     // Not binds tighter than And
        [InlineData("not([Ref] = 'abc999' Or [Flag] = 1)", "3,4,5")]                    // FOpenTrans.5.cs invert filter
        [InlineData("!([TransID] > 2) && [TransID] != 1 || [TransID] == 5", "2,5")]
        [InlineData("[Amount] = '150' Or [Amount] = '-150'", "1,2")]                    // FOpenTrans.3.cs amount filter
        public void AndBindsTighterThanOrAndNotTighterThanAnd(string criteria, string expected)
        {
            Assert.Equal(expected, Select(criteria));
        }

        [Theory]
        [InlineData("[Date1] = #2024-03-01#", "1,2")]                                   // FOpenTrans.3.cs day filter
        [InlineData("[ReconDate] = #2024-03-05 13:45:10.12300#", "1")]                  // yyyy-MM-dd HH:mm:ss.fffff
        [InlineData("[ReconDate] = #2024-03-05 13:45:10.12700#", "2")]
        [InlineData("[Date1] >= #2024-03-01# And [Date1] < #2024-03-02#", "1,2")]
        [InlineData("[Date1] Between (#2023-01-01#, #2024-03-01#)", "1,2,5")]
        [InlineData("[Date1] > #2024-03-01T12:00:00#", "4")]
        public void DateLiteralsCompareAsDates(string criteria, string expected)
        {
            Assert.Equal(expected, Select(criteria));
        }

        [Theory]
        [InlineData("[RSelect] = True", "1,4")]                  // FOpenTrans.2.cs checked-only export
        [InlineData("[RSelect] = False", "2,5")]
        [InlineData("StartsWith([Ref], 'ABC1')", "1")]           // FOpenTrans.3.cs start positions (case-insensitive)
        [InlineData("EndsWith([Ref], 'abc')", "4")]              // FOpenTrans.3.cs end positions
        [InlineData("Contains([Ref], 'c9')", "2")]
        [InlineData("[Ref] = 'Ref ''quoted'''", "5")]
        [InlineData("[Ref] Like 'abc%'", "1,2")]
        [InlineData("[Ref] Like '%-ABC'", "4")]
        [InlineData("[Ref] Like 'a_c9%'", "2")]                  // no DataView equivalent: filtered through the key
        [InlineData("Upper([Ref]) = 'ABC999'", "2")]
        public void TextAndBooleanFiltersOfTheGrid(string criteria, string expected)
        {
            Assert.Equal(expected, Select(criteria));
        }

        [Fact]
        public void InvertedFilterIsUndoneByDroppingItsLeadingNot()
        {
            // FOpenTrans.5.cs inverts with "not(" + filter + ")" and undoes it with Substring(4) on the filter read back,
            // which holds for the normalised text "Not <filter>".
            string inverted = CriteriaOperator.ToString(CriteriaOperator.Parse("not([Flag] In (1, 3, Null))"));
            Assert.Equal("Not [Flag] In (1, 3, Null)", inverted);
            Assert.Equal("[Flag] In (1, 3, Null)", inverted.Substring(4));
            Assert.Equal("Not ([Flag] = 1 Or [Flag] = 3)", CriteriaOperator.Parse("not([Flag] = 1 Or [Flag] = 3)").ToString());
            Assert.Equal("[Activated] = True", CriteriaOperator.Parse("Activated = True").ToString());   // UsersGrid.cs
        }

        [Fact]
        public void ExpressionsReturnValuesForUnboundColumnsAndFormatRules()
        {
            DataRow row = Transactions().Rows[0];
            Assert.Equal(-150m, CriteriaOperator.Parse("[Amount] * -1").Evaluate(row));                        // FOpenTrans.2.cs
            Assert.Null(CriteriaOperator.Parse("[Amount] * -1").Evaluate(Transactions().Rows[2]));
            Func<string, object> reconRule = name => name == "ReconRuleID" ? (object)DBNull.Value : 2;
            Assert.Equal(false, CriteriaOperator.Parse("[ReconRuleID] >= 0").Evaluate(reconRule));             // FAnonymization
            Assert.Equal(true, CriteriaOperator.Parse("[AccountType] == 2").Evaluate(reconRule));
            Assert.Equal(7, CriteriaOperator.Parse("1 + 2 * 3").Evaluate(reconRule));
            Assert.Equal("ab", CriteriaOperator.Parse("'a' + 'b'").Evaluate(reconRule));
            Assert.Null(CriteriaOperator.Parse("  "));
        }

        [Theory]
        [InlineData("[Ref] = ")]
        [InlineData("[Ref] = 'open")]
        [InlineData("([Flag] = 1")]
        [InlineData("[Flag] = 1)")]
        [InlineData("[Date1] = #not a date#")]
        [InlineData("NoSuchFunction([Ref])")]
        [InlineData("[Ref] Is 5")]
        public void MalformedTextIsRejected(string criteria)
        {
            Assert.Throws<CriteriaParserException>(() => CriteriaOperator.Parse(criteria));
        }
    }
}
