// Replacement for DevExpress.Data.Filtering (not served by any registry here): the criteria language of the filter strings
// 001_EvvaFen builds and stores, shared by the grid's column/active/find filters, unbound-column expressions, format-rule
// expressions and FilterControl (rights-group filters, CSecurityHandler.cs). Own code, written from the callers.
//
// Syntax the callers use: [Field] = 'x' | 123 | True | #yyyy-MM-dd[ HH:mm:ss.fffff]#, comparisons = == <> != < <= > >=,
// [Field] In (1, 3, Null), [Field] Is Null, And / Or / Not / not(...), parentheses, StartsWith([F], 'a'),
// EndsWith([F], 'z'), Contains([F], 'm'), arithmetic for expressions ("[Amount] * -1").
//
// PHASE 1: the API is fixed here; parsing and evaluation are a shell (Evaluate throws NotImplementedException, so a
// rights filter can never silently grant everything). Phase 2 fills in CriteriaParser and the evaluation.
using System;
using System.ComponentModel;
using System.Data;

namespace DevExpress.Data.Filtering
{
    /// <summary>A parsed criteria expression. Parse once, then Fit/Evaluate against rows.</summary>
    public abstract class CriteriaOperator : ISupportInitialize
    {
        /// <summary>Parses DevExpress criteria text; null for null or blank text (= no filter).</summary>
        public static CriteriaOperator Parse(string criteria) =>
            string.IsNullOrWhiteSpace(criteria) ? null : CriteriaParser.Parse(criteria);

        /// <summary>The criteria text (what was parsed, or its normalised form).</summary>
        public static string ToString(CriteriaOperator criteria) => criteria?.ToString() ?? "";

        /// <summary>Evaluates the expression; field names are resolved through <paramref name="field"/>
        /// (returns the value of [Name], null/DBNull for null).</summary>
        public abstract object Evaluate(Func<string, object> field);

        /// <summary>True when the predicate holds for the row whose fields <paramref name="field"/> gives.</summary>
        public bool Fit(Func<string, object> field) => Evaluate(field) is bool b && b;

        /// <summary>Predicate over a DataRow (columns by name; unknown names read as null).</summary>
        public bool Fit(DataRow row) => Fit(FieldsOf(row));

        /// <summary>Predicate over a bound object (DataRowView, DataRow or any object with public properties).</summary>
        public bool FitObject(object row) => Fit(FieldsOf(row));

        /// <summary>The same condition in System.Data expression syntax, for DataView.RowFilter (FilterControl).</summary>
        internal abstract string ToRowFilter();

        public static Func<string, object> FieldsOf(DataRow row) =>
            name => row.Table.Columns.Contains(name) ? row[name] : null;

        public static Func<string, object> FieldsOf(object row)
        {
            if (row is DataRowView drv) return FieldsOf(drv.Row);
            if (row is DataRow dr) return FieldsOf(dr);
            var props = TypeDescriptor.GetProperties(row);
            return name => props.Find(name, true)?.GetValue(row);
        }

        // The designer of FOpenTrans calls BeginInit/EndInit on GridView.FilterCriteria.
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Turns criteria text into a CriteriaOperator tree. PHASE 2: tokenizer + recursive-descent parser.</summary>
    internal static class CriteriaParser
    {
        internal static CriteriaOperator Parse(string text) => new UnparsedCriteria(text);
    }

    /// <summary>Phase-1 placeholder: keeps the text, cannot evaluate yet.</summary>
    internal sealed class UnparsedCriteria : CriteriaOperator
    {
        readonly string text;
        internal UnparsedCriteria(string text) { this.text = text; }
        public override object Evaluate(Func<string, object> field) =>
            throw new NotImplementedException("DevExpress criteria evaluation is not written yet (phase 2): " + text);
        internal override string ToRowFilter() =>
            throw new NotImplementedException("DevExpress criteria to DataView filter is not written yet (phase 2): " + text);
        public override string ToString() => text;
    }
}
