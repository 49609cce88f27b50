// Part of the DevExpress.Data.Filtering replacement (not served by any registry here): applies a criteria to a DataView
// through DataView.RowFilter, as FilterControl.ApplyFilter does for CSecurityHandler's rights groups. Own code.
//
// The rows the view shows afterwards are exactly the rows CriteriaOperator.Fit accepts: the criteria is written as a
// System.Data expression (RowFilterWriter) and the result is checked row by row; when there is no exact expression, or
// System.Data would decide a row differently (its string comparison ignores trailing blanks, for one), the view is
// filtered on a column that identifies each row: "[Key] IN (...)" listing the rows that fit.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    internal static class DataViewFilter
    {
        /// <summary>Filters <paramref name="view"/> to the rows <paramref name="criteria"/> fits; null shows all rows.</summary>
        /// <exception cref="NotSupportedException">Neither an exact expression nor an identifying column exists.</exception>
        internal static void Apply(DataView view, CriteriaOperator criteria)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (criteria == null) { view.RowFilter = ""; return; }
            DataTable table = view.Table;
            List<DataRow> candidates = Candidates(view);
            var fitting = new HashSet<DataRow>(candidates.Where(criteria.Fit));

            string expression = null;
            try { expression = criteria.ToRowFilter(table); }
            catch (NotSupportedException) { }
            if (expression != null)
            {
                try
                {
                    view.RowFilter = expression;
                    if (view.Count == fitting.Count && view.Cast<DataRowView>().All(r => fitting.Contains(r.Row))) return;
                }
                catch (Exception e) when (e is EvaluateException || e is SyntaxErrorException || e is InvalidCastException || e is FormatException) { }
            }

            DataColumn key = KeyColumn(table, candidates);
            if (key == null)
                throw new NotSupportedException("The filter \"" + criteria + "\" cannot be applied to this DataView: it has no System.Data equivalent"
                    + " and the table has no column that identifies its rows.");
            var literals = fitting.Select(r => KeyLiteral(r[key])).Distinct().ToList();
            view.RowFilter = literals.Count == 0 ? "false"
                : "[" + key.ColumnName.Replace("\\", "\\\\").Replace("]", "\\]") + "] IN (" + string.Join(", ", literals) + ")";
        }

        /// <summary>The rows the view would show without a RowFilter (its RowStateFilter applied).</summary>
        static List<DataRow> Candidates(DataView view)
        {
            var rows = new List<DataRow>();
            DataViewRowState states = view.RowStateFilter;
            foreach (DataRow row in view.Table.Rows)
            {
                DataViewRowState state;
                switch (row.RowState)
                {
                    case DataRowState.Added: state = DataViewRowState.Added; break;
                    case DataRowState.Modified: state = DataViewRowState.ModifiedCurrent; break;
                    case DataRowState.Deleted: state = DataViewRowState.Deleted; break;
                    case DataRowState.Unchanged: state = DataViewRowState.Unchanged; break;
                    default: continue;
                }
                if ((states & state) != 0 && row.RowState != DataRowState.Deleted) rows.Add(row);
            }
            return rows;
        }

        /// <summary>The single-column primary key, else the first column of a key-friendly type whose values are all
        /// present and different.</summary>
        static DataColumn KeyColumn(DataTable table, List<DataRow> rows)
        {
            if (table.PrimaryKey.Length == 1) return table.PrimaryKey[0];
            foreach (DataColumn column in table.Columns)
            {
                Type t = column.DataType;
                if (!(t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte) || t == typeof(string)
                    || t == typeof(Guid) || t == typeof(decimal))) continue;
                if (t == typeof(string) && !table.CaseSensitive) continue;   // 'a' and 'A' would match each other's IN entry
                var seen = new HashSet<object>();
                bool unique = true;
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    object v = row[column];
                    if (v is DBNull || !seen.Add(v)) { unique = false; break; }
                }
                if (unique) return column;
            }
            return null;
        }

        static string KeyLiteral(object value)
        {
            switch (value)
            {
                case string s: return "'" + s.Replace("'", "''") + "'";
                case Guid g: return "CONVERT('" + g.ToString() + "', 'System.Guid')";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
