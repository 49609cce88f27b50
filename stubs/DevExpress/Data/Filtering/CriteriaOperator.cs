// Replacement for DevExpress.Data.Filtering (not served by any registry here): the criteria language of the filter strings
// 001_EvvaFen builds and stores, shared by the grid's column/active/find filters, unbound-column expressions, format-rule
// expressions and FilterControl (rights-group filters, CSecurityHandler.cs). Own code, written from the callers.
//
// Syntax understood (keywords and function names case-insensitive):
//   fields      [Field Name] or a bare name (Activated = True)
//   literals    'text' ('' inside for a quote), 123, 1.5, 1.5m, 10L, True, False, Null, #2024-03-01#, #2024-03-01 13:45:10.12345#
//   compare     = == <> != < <= > >=, Like 'a%b_' (% any run, _ one character), Is Null, Is Not Null,
//               In (1, 3, Null), Between (low, high); Not before In/Like/Between negates them
//   logic       And && Or || Not ! and parentheses (Or < And < Not < comparisons < + - < * / % < unary -)
//   arithmetic  + - * / % and unary - (as in "[Amount] * -1"); + on text concatenates
//   functions   IsNull(x), IsNull(x, y), IsNullOrEmpty, StartsWith, EndsWith, Contains, Len, Upper, Lower, Trim,
//               Substring(s, start[, length]) (start 0-based), CharIndex, Replace, Concat, Iif(c, a[, c2, b...], else),
//               Abs, Round, ToStr, ToInt, ToLong, ToDecimal, ToDouble, Now(), Today(), GetDate, GetYear, GetMonth, GetDay
// Semantics: Null equals Null and nothing else (so In (..., Null) matches empty cells and <> holds for them); the ordering
// comparisons, Like, Between and the string functions are false for Null; text compares case-insensitively; a value is
// compared in the type of the other side (numbers, dates, booleans parsed from text when needed).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace DevExpress.Data.Filtering
{
    /// <summary>A parsed criteria expression. Parse once, then Fit (predicates) or Evaluate (expressions) against rows.</summary>
    public abstract class CriteriaOperator : ISupportInitialize
    {
        /// <summary>Parses DevExpress criteria text; null for null or blank text (= no filter).</summary>
        /// <exception cref="CriteriaParserException">The text is not valid criteria syntax.</exception>
        public static CriteriaOperator Parse(string criteria) =>
            string.IsNullOrWhiteSpace(criteria) ? null : CriteriaParser.Parse(criteria);

        /// <summary>The criteria text in normalised form ("[Activated] = True"); "" for null.</summary>
        public static string ToString(CriteriaOperator criteria) => criteria?.ToString() ?? "";

        /// <summary>Evaluates the expression; field names are resolved through <paramref name="field"/>
        /// (returns the value of [Name], null/DBNull for null). Predicates return a bool, expressions their value
        /// (null for Null).</summary>
        public abstract object Evaluate(Func<string, object> field);

        /// <summary>Evaluates the expression over a DataRow (columns by name; unknown names read as null).</summary>
        public object Evaluate(DataRow row) => Evaluate(FieldsOf(row));

        /// <summary>Evaluates the expression over a bound object (DataRowView, DataRow or any object with public properties).</summary>
        public object EvaluateObject(object row) => Evaluate(FieldsOf(row));

        /// <summary>True when the predicate holds for the row whose fields <paramref name="field"/> gives.</summary>
        public bool Fit(Func<string, object> field) => CriteriaValues.ToBoolean(Evaluate(field));

        /// <summary>Predicate over a DataRow (columns by name; unknown names read as null).</summary>
        public bool Fit(DataRow row) => Fit(FieldsOf(row));

        /// <summary>Predicate over a bound object (DataRowView, DataRow or any object with public properties).</summary>
        public bool FitObject(object row) => Fit(FieldsOf(row));

        /// <summary>The same condition in System.Data expression syntax, for DataView.RowFilter (literals as written).</summary>
        /// <exception cref="NotSupportedException">The condition has no exact DataView equivalent.</exception>
        internal string ToRowFilter() => RowFilterWriter.Write(this, null);

        /// <summary>The same condition in System.Data expression syntax, literals converted to the types of
        /// <paramref name="table"/>'s columns (unknown fields read as Null, as in Evaluate).</summary>
        /// <exception cref="NotSupportedException">The condition has no exact DataView equivalent.</exception>
        internal string ToRowFilter(DataTable table) => RowFilterWriter.Write(this, table);

        /// <summary>The field names the expression reads, in order of appearance.</summary>
        internal IEnumerable<string> FieldNames()
        {
            var names = new List<string>();
            Collect(names);
            return names;
        }

        internal abstract void Collect(List<string> fieldNames);

        /// <summary>Binding strength for ToString: Or 1, And 2, Not 3, comparison 4, + - 5, * / % 6, unary 7, operand 8.</summary>
        internal abstract int Precedence { get; }

        internal abstract void Write(System.Text.StringBuilder sb);

        internal void Write(System.Text.StringBuilder sb, int minPrecedence)
        {
            if (Precedence >= minPrecedence) { Write(sb); return; }
            sb.Append('(');
            Write(sb);
            sb.Append(')');
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        public static Func<string, object> FieldsOf(DataRow row) =>
            name => row.Table.Columns.Contains(name) ? row[name] : null;

        public static Func<string, object> FieldsOf(object row)
        {
            if (row is DataRowView drv) return FieldsOf(drv.Row);
            if (row is DataRow dr) return FieldsOf(dr);
            if (row == null) return name => null;
            var props = TypeDescriptor.GetProperties(row);
            return name => props.Find(name, true)?.GetValue(row);
        }

        // The designer of FOpenTrans calls BeginInit/EndInit on GridView.FilterCriteria.
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Thrown by CriteriaOperator.Parse for text that is not valid criteria syntax.</summary>
    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message, int position) : base(message + " (at position " + (position + 1) + ")") { Position = position; }
        /// <summary>0-based index in the text where the error was found.</summary>
        public int Position { get; }
    }

    // ---- the expression tree (internal: no caller names these types) ----

    /// <summary>[Field] or a bare property name.</summary>
    internal sealed class FieldNode : CriteriaOperator
    {
        internal FieldNode(string name) { Name = name; }
        internal string Name { get; }
        public override object Evaluate(Func<string, object> field) => CriteriaValues.Normalize(field(Name));
        internal override void Collect(List<string> fieldNames) => fieldNames.Add(Name);
        internal override int Precedence => 8;
        internal override void Write(System.Text.StringBuilder sb) =>
            sb.Append('[').Append(Name.Replace("\\", "\\\\").Replace("]", "\\]")).Append(']');
    }

    /// <summary>A constant: text, number, bool, date or Null.</summary>
    internal sealed class ValueNode : CriteriaOperator
    {
        internal ValueNode(object value) { Value = CriteriaValues.Normalize(value); }
        internal object Value { get; }
        public override object Evaluate(Func<string, object> field) => Value;
        internal override void Collect(List<string> fieldNames) { }
        internal override int Precedence => 8;
        internal override void Write(System.Text.StringBuilder sb) => sb.Append(CriteriaValues.ToLiteral(Value));
    }

    internal enum GroupKind { And, Or }

    /// <summary>Operands joined by And or Or (flattened: "a And b And c" is one group).</summary>
    internal sealed class GroupNode : CriteriaOperator
    {
        internal GroupNode(GroupKind kind, List<CriteriaOperator> operands) { Kind = kind; Operands = operands; }
        internal GroupKind Kind { get; }
        internal List<CriteriaOperator> Operands { get; }

        public override object Evaluate(Func<string, object> field)
        {
            foreach (var operand in Operands)
            {
                bool value = CriteriaValues.ToBoolean(operand.Evaluate(field));
                if (Kind == GroupKind.And && !value) return false;
                if (Kind == GroupKind.Or && value) return true;
            }
            return Kind == GroupKind.And;
        }

        internal override void Collect(List<string> fieldNames) { foreach (var o in Operands) o.Collect(fieldNames); }
        internal override int Precedence => Kind == GroupKind.Or ? 1 : 2;
        internal override void Write(System.Text.StringBuilder sb)
        {
            for (int i = 0; i < Operands.Count; i++)
            {
                if (i > 0) sb.Append(Kind == GroupKind.And ? " And " : " Or ");
                Operands[i].Write(sb, Precedence + 1);
            }
        }
    }

    /// <summary>Not x (two-valued: Not of a Null or false operand is true).</summary>
    internal sealed class NotNode : CriteriaOperator
    {
        internal NotNode(CriteriaOperator operand) { Operand = operand; }
        internal CriteriaOperator Operand { get; }
        public override object Evaluate(Func<string, object> field) => !CriteriaValues.ToBoolean(Operand.Evaluate(field));
        internal override void Collect(List<string> fieldNames) => Operand.Collect(fieldNames);
        internal override int Precedence => 3;
        internal override void Write(System.Text.StringBuilder sb) { sb.Append("Not "); Operand.Write(sb, 3); }
    }

    /// <summary>Unary minus.</summary>
    internal sealed class NegateNode : CriteriaOperator
    {
        internal NegateNode(CriteriaOperator operand) { Operand = operand; }
        internal CriteriaOperator Operand { get; }
        public override object Evaluate(Func<string, object> field) => CriteriaValues.Negate(Operand.Evaluate(field));
        internal override void Collect(List<string> fieldNames) => Operand.Collect(fieldNames);
        internal override int Precedence => 7;
        internal override void Write(System.Text.StringBuilder sb) { sb.Append('-'); Operand.Write(sb, 7); }
    }

    internal enum BinaryKind { Equal, NotEqual, Less, LessOrEqual, Greater, GreaterOrEqual, Like, Plus, Minus, Multiply, Divide, Modulo }

    /// <summary>Comparisons, Like and arithmetic.</summary>
    internal sealed class BinaryNode : CriteriaOperator
    {
        internal BinaryNode(BinaryKind kind, CriteriaOperator left, CriteriaOperator right) { Kind = kind; Left = left; Right = right; }
        internal BinaryKind Kind { get; }
        internal CriteriaOperator Left { get; }
        internal CriteriaOperator Right { get; }
        internal bool IsComparison => Kind <= BinaryKind.Like;

        public override object Evaluate(Func<string, object> field)
        {
            object a = Left.Evaluate(field), b = Right.Evaluate(field);
            switch (Kind)
            {
                case BinaryKind.Equal: return CriteriaValues.AreEqual(a, b);
                case BinaryKind.NotEqual: return !CriteriaValues.AreEqual(a, b);
                case BinaryKind.Less: return CriteriaValues.TryCompare(a, b, out int c1) && c1 < 0;
                case BinaryKind.LessOrEqual: return CriteriaValues.TryCompare(a, b, out int c2) && c2 <= 0;
                case BinaryKind.Greater: return CriteriaValues.TryCompare(a, b, out int c3) && c3 > 0;
                case BinaryKind.GreaterOrEqual: return CriteriaValues.TryCompare(a, b, out int c4) && c4 >= 0;
                case BinaryKind.Like: return CriteriaValues.Like(a, b);
                default: return CriteriaValues.Arithmetic(Kind, a, b);
            }
        }

        internal override void Collect(List<string> fieldNames) { Left.Collect(fieldNames); Right.Collect(fieldNames); }
        internal override int Precedence => IsComparison ? 4 : Kind == BinaryKind.Plus || Kind == BinaryKind.Minus ? 5 : 6;

        internal static string Symbol(BinaryKind kind)
        {
            switch (kind)
            {
                case BinaryKind.Equal: return "=";
                case BinaryKind.NotEqual: return "<>";
                case BinaryKind.Less: return "<";
                case BinaryKind.LessOrEqual: return "<=";
                case BinaryKind.Greater: return ">";
                case BinaryKind.GreaterOrEqual: return ">=";
                case BinaryKind.Like: return "Like";
                case BinaryKind.Plus: return "+";
                case BinaryKind.Minus: return "-";
                case BinaryKind.Multiply: return "*";
                case BinaryKind.Divide: return "/";
                default: return "%";
            }
        }

        internal override void Write(System.Text.StringBuilder sb)
        {
            Left.Write(sb, IsComparison ? 5 : Precedence);
            sb.Append(' ').Append(Symbol(Kind)).Append(' ');
            Right.Write(sb, IsComparison ? 5 : Precedence + 1);
        }
    }

    /// <summary>x Is Null / x Is Not Null; also the one-argument function IsNull(x).</summary>
    internal sealed class IsNullNode : CriteriaOperator
    {
        internal IsNullNode(CriteriaOperator operand, bool negated) { Operand = operand; Negated = negated; }
        internal CriteriaOperator Operand { get; }
        internal bool Negated { get; }
        public override object Evaluate(Func<string, object> field) => (Operand.Evaluate(field) == null) != Negated;
        internal override void Collect(List<string> fieldNames) => Operand.Collect(fieldNames);
        internal override int Precedence => 4;
        internal override void Write(System.Text.StringBuilder sb) { Operand.Write(sb, 5); sb.Append(Negated ? " Is Not Null" : " Is Null"); }
    }

    /// <summary>x In (a, b, ...): true when x equals one of them (Null matches Null).</summary>
    internal sealed class InNode : CriteriaOperator
    {
        internal InNode(CriteriaOperator operand, List<CriteriaOperator> values) { Operand = operand; Values = values; }
        internal CriteriaOperator Operand { get; }
        internal List<CriteriaOperator> Values { get; }

        public override object Evaluate(Func<string, object> field)
        {
            object value = Operand.Evaluate(field);
            foreach (var v in Values) if (CriteriaValues.AreEqual(value, v.Evaluate(field))) return true;
            return false;
        }

        internal override void Collect(List<string> fieldNames) { Operand.Collect(fieldNames); foreach (var v in Values) v.Collect(fieldNames); }
        internal override int Precedence => 4;
        internal override void Write(System.Text.StringBuilder sb)
        {
            Operand.Write(sb, 5);
            sb.Append(" In (");
            for (int i = 0; i < Values.Count; i++) { if (i > 0) sb.Append(", "); Values[i].Write(sb, 1); }
            sb.Append(')');
        }
    }

    /// <summary>x Between (low, high), both ends included; false when any of them is Null.</summary>
    internal sealed class BetweenNode : CriteriaOperator
    {
        internal BetweenNode(CriteriaOperator operand, CriteriaOperator low, CriteriaOperator high) { Operand = operand; Low = low; High = high; }
        internal CriteriaOperator Operand { get; }
        internal CriteriaOperator Low { get; }
        internal CriteriaOperator High { get; }

        public override object Evaluate(Func<string, object> field)
        {
            object value = Operand.Evaluate(field);
            return CriteriaValues.TryCompare(value, Low.Evaluate(field), out int lo) && lo >= 0
                && CriteriaValues.TryCompare(value, High.Evaluate(field), out int hi) && hi <= 0;
        }

        internal override void Collect(List<string> fieldNames) { Operand.Collect(fieldNames); Low.Collect(fieldNames); High.Collect(fieldNames); }
        internal override int Precedence => 4;
        internal override void Write(System.Text.StringBuilder sb)
        {
            Operand.Write(sb, 5);
            sb.Append(" Between (");
            Low.Write(sb, 1);
            sb.Append(", ");
            High.Write(sb, 1);
            sb.Append(')');
        }
    }

    /// <summary>A function call: StartsWith([F], 'a'), IsNull([F], 0), Iif(...), ...</summary>
    internal sealed class FunctionNode : CriteriaOperator
    {
        internal FunctionNode(string name, List<CriteriaOperator> arguments) { Name = name; Arguments = arguments; }
        /// <summary>The canonical name (as in CriteriaFunctions.Known).</summary>
        internal string Name { get; }
        internal List<CriteriaOperator> Arguments { get; }

        public override object Evaluate(Func<string, object> field) => CriteriaFunctions.Call(this, field);

        internal override void Collect(List<string> fieldNames) { foreach (var a in Arguments) a.Collect(fieldNames); }
        internal override int Precedence => 8;
        internal override void Write(System.Text.StringBuilder sb)
        {
            sb.Append(Name).Append('(');
            for (int i = 0; i < Arguments.Count; i++) { if (i > 0) sb.Append(", "); Arguments[i].Write(sb, 1); }
            sb.Append(')');
        }
    }
}
