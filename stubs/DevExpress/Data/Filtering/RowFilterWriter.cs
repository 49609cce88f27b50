// Part of the DevExpress.Data.Filtering replacement (not served by any registry here): writes a criteria tree as a
// System.Data expression for DataView.RowFilter (FilterControl.ApplyFilter). Own code.
//
// The criteria language is two-valued (a comparison with Null is simply false, and Not of it true), System.Data's is
// three-valued (NULL propagates through NOT). Every leaf condition is therefore written as ISNULL(condition, false),
// so NOT and AND/OR behave as in CriteriaOperator.Evaluate. Literals are converted to the type of the column they are
// compared with. Constructs without an exact System.Data equivalent (Like with inner wildcards, most functions, division)
// throw NotSupportedException; FilterControl then filters by evaluating the criteria itself.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    internal sealed class RowFilterWriter
    {
        readonly DataTable table;
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        RowFilterWriter(DataTable table) { this.table = table; }

        /// <summary>The condition as a DataView.RowFilter; <paramref name="table"/> (may be null) gives the column types.</summary>
        internal static string Write(CriteriaOperator criteria, DataTable table) => new RowFilterWriter(table).Predicate(criteria);

        static NotSupportedException Unsupported(CriteriaOperator node) =>
            new NotSupportedException("No DataView filter equivalent for \"" + node + "\"");

        // ---- types ----

        /// <summary>The .NET type of a value expression, or null when unknown (no table, or an untyped literal Null).</summary>
        Type TypeOf(CriteriaOperator node)
        {
            switch (node)
            {
                case FieldNode f: return table != null && table.Columns.Contains(f.Name) ? table.Columns[f.Name].DataType : null;
                case ValueNode v: return v.Value?.GetType();
                case NegateNode n: return TypeOf(n.Operand);
                case BinaryNode b when !b.IsComparison:
                    Type l = TypeOf(b.Left), r = TypeOf(b.Right);
                    if (l == typeof(string) || r == typeof(string)) return typeof(string);
                    if (l == typeof(double) || r == typeof(double) || l == typeof(float) || r == typeof(float)) return typeof(double);
                    if (l == typeof(decimal) || r == typeof(decimal)) return typeof(decimal);
                    return l ?? r;
                case FunctionNode fn when fn.Name == "IsNull" && fn.Arguments.Count == 2: return TypeOf(fn.Arguments[0]) ?? TypeOf(fn.Arguments[1]);
                case FunctionNode fn when fn.Name == "Trim": return typeof(string);
                case FunctionNode fn when fn.Name == "Iif": return TypeOf(fn.Arguments[1]);
                default: return null;
            }
        }

        static bool IsNumericType(Type t) =>
            t == typeof(int) || t == typeof(long) || t == typeof(decimal) || t == typeof(double) || t == typeof(float)
            || t == typeof(short) || t == typeof(byte) || t == typeof(sbyte) || t == typeof(ushort) || t == typeof(uint) || t == typeof(ulong);

        bool IsKnownField(CriteriaOperator node) => node is FieldNode f && (table == null || table.Columns.Contains(f.Name));

        // ---- predicates: always true or false, never NULL ----

        string Predicate(CriteriaOperator node)
        {
            switch (node)
            {
                case GroupNode g:
                    return "(" + string.Join(g.Kind == GroupKind.And ? " AND " : " OR ", g.Operands.Select(Predicate)) + ")";
                case NotNode n:
                    return "(NOT " + Predicate(n.Operand) + ")";
                case ValueNode v:
                    return CriteriaValues.ToBoolean(v.Value) ? "true" : "false";
                case FieldNode f:
                    {
                        Type t = TypeOf(f);
                        if (!IsKnownField(f)) return "false";
                        if (t != null && t != typeof(bool)) throw Unsupported(node);
                        return "ISNULL(" + Value(f) + ", false)";
                    }
                case IsNullNode isNull:
                    return "(" + Value(isNull.Operand) + (isNull.Negated ? " IS NOT NULL)" : " IS NULL)");
                case BinaryNode b when b.Kind == BinaryKind.Equal:
                    return Equal(b.Left, b.Right, node);
                case BinaryNode b when b.Kind == BinaryKind.NotEqual:
                    return "(NOT " + Equal(b.Left, b.Right, node) + ")";
                case BinaryNode b when b.Kind == BinaryKind.Like:
                    {
                        if (!(b.Right is ValueNode p && p.Value is string pattern)) throw Unsupported(node);
                        return Like(b.Left, LikePattern(pattern, node), node);
                    }
                case BinaryNode b when b.IsComparison:
                    return Ordering(b, node);
                case InNode inNode:
                    return In(inNode);
                case BetweenNode between:
                    return "(" + Ordering(new BinaryNode(BinaryKind.GreaterOrEqual, between.Operand, between.Low), node)
                        + " AND " + Ordering(new BinaryNode(BinaryKind.LessOrEqual, between.Operand, between.High), node) + ")";
                case FunctionNode fn:
                    return FunctionPredicate(fn);
                default:
                    throw Unsupported(node);
            }
        }

        string Equal(CriteriaOperator left, CriteriaOperator right, CriteriaOperator node)
        {
            if (right is ValueNode && !(left is ValueNode)) return EqualToValue(left, ((ValueNode)right).Value, node);
            if (left is ValueNode && !(right is ValueNode)) return EqualToValue(right, ((ValueNode)left).Value, node);
            if (left is ValueNode lv && right is ValueNode rv) return CriteriaValues.AreEqual(lv.Value, rv.Value) ? "true" : "false";
            Type lt = TypeOf(left), rt = TypeOf(right);
            if (lt == null || rt == null || !(lt == rt || (IsNumericType(lt) && IsNumericType(rt)))) throw Unsupported(node);
            string a = Value(left), b = Value(right);
            return "(ISNULL(" + a + " = " + b + ", false) OR (" + a + " IS NULL AND " + b + " IS NULL))";
        }

        string EqualToValue(CriteriaOperator operand, object value, CriteriaOperator node)
        {
            if (value == null) return "(" + Value(operand) + " IS NULL)";
            if (!TryLiteralFor(operand, value, out string literal, node)) return "false";   // no value of the column's type equals it
            return "ISNULL(" + Value(operand) + " = " + literal + ", false)";
        }

        string Ordering(BinaryNode b, CriteriaOperator node)
        {
            string op = BinaryNode.Symbol(b.Kind);
            if (b.Left is ValueNode lv && !(b.Right is ValueNode))
            {
                if (lv.Value == null) return "false";
                if (!TryLiteralFor(b.Right, lv.Value, out string literal, node)) throw Unsupported(node);
                return "ISNULL(" + literal + " " + op + " " + Value(b.Right) + ", false)";
            }
            if (b.Right is ValueNode rv && !(b.Left is ValueNode))
            {
                if (rv.Value == null) return "false";
                if (!TryLiteralFor(b.Left, rv.Value, out string literal, node)) throw Unsupported(node);
                return "ISNULL(" + Value(b.Left) + " " + op + " " + literal + ", false)";
            }
            if (b.Left is ValueNode && b.Right is ValueNode) return CriteriaValues.ToBoolean(b.Evaluate(_ => null)) ? "true" : "false";
            Type lt = TypeOf(b.Left), rt = TypeOf(b.Right);
            if (lt == null || rt == null || lt == typeof(string) || !(lt == rt || (IsNumericType(lt) && IsNumericType(rt)))) throw Unsupported(node);
            return "ISNULL(" + Value(b.Left) + " " + op + " " + Value(b.Right) + ", false)";
        }

        string In(InNode node)
        {
            var parts = new System.Collections.Generic.List<string>();
            var literals = new System.Collections.Generic.List<string>();
            bool hasNull = false;
            foreach (var v in node.Values)
            {
                if (v is ValueNode value)
                {
                    if (value.Value == null) hasNull = true;
                    else if (TryLiteralFor(node.Operand, value.Value, out string literal, node)) { if (!literals.Contains(literal)) literals.Add(literal); }
                }
                else parts.Add(Equal(node.Operand, v, node));
            }
            string operand = literals.Count > 0 || hasNull ? Value(node.Operand) : null;
            if (literals.Count > 0) parts.Insert(0, "ISNULL(" + operand + " IN (" + string.Join(", ", literals) + "), false)");
            if (hasNull) parts.Add("(" + operand + " IS NULL)");
            if (parts.Count == 0) return "false";
            return parts.Count == 1 ? parts[0] : "(" + string.Join(" OR ", parts) + ")";
        }

        string Like(CriteriaOperator operand, string dataViewPattern, CriteriaOperator node)
        {
            Type t = TypeOf(operand);
            if (t != null && t != typeof(string)) throw Unsupported(node);
            if (!IsKnownField(operand) && operand is FieldNode) return "false";
            return "ISNULL(" + Value(operand) + " LIKE '" + dataViewPattern.Replace("'", "''") + "', false)";
        }

        /// <summary>DevExpress Like pattern (% and _) to a DataView one: % only at the start and/or end, no _.</summary>
        static string LikePattern(string pattern, CriteriaOperator node)
        {
            bool leading = pattern.StartsWith("%"), trailing = pattern.Length > 0 && pattern.EndsWith("%");
            string core = pattern.Trim('%');
            if (core.Contains("%") || core.Contains("_")) throw Unsupported(node);
            if (core.Length == 0 && (leading || trailing)) return "*";
            return (leading ? "*" : "") + EscapeLike(core) + (trailing ? "*" : "");
        }

        /// <summary>Text matched literally by DataView LIKE: the wildcard and bracket characters go inside brackets.</summary>
        static string EscapeLike(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']') sb.Append('[').Append(c).Append(']');
                else sb.Append(c);
            }
            return sb.ToString();
        }

        string FunctionPredicate(FunctionNode fn)
        {
            var args = fn.Arguments;
            switch (fn.Name)
            {
                case "StartsWith":
                case "EndsWith":
                case "Contains":
                    {
                        if (!(args[1] is ValueNode p)) throw Unsupported(fn);
                        if (p.Value == null) return "false";
                        if (!(p.Value is string text)) throw Unsupported(fn);
                        string core = EscapeLike(text);
                        string pattern = fn.Name == "StartsWith" ? core + "*" : fn.Name == "EndsWith" ? "*" + core : "*" + core + "*";
                        return Like(args[0], pattern, fn);
                    }
                case "IsNull" when args.Count == 1:
                    return "(" + Value(args[0]) + " IS NULL)";
                case "IsNullOrEmpty":
                    {
                        Type t = TypeOf(args[0]);
                        if (t != null && t != typeof(string)) return "(" + Value(args[0]) + " IS NULL)";
                        string v = Value(args[0]);
                        return "(" + v + " IS NULL OR ISNULL(LEN(" + v + ") = 0, false))";
                    }
                case "Iif" when args.Count == 3:
                    return "IIF(" + Predicate(args[0]) + ", " + Predicate(args[1]) + ", " + Predicate(args[2]) + ")";
                default:
                    throw Unsupported(fn);
            }
        }

        // ---- values ----

        string Value(CriteriaOperator node)
        {
            switch (node)
            {
                case FieldNode f:
                    if (table != null && !table.Columns.Contains(f.Name)) return "NULL";
                    return "[" + f.Name.Replace("\\", "\\\\").Replace("]", "\\]") + "]";
                case ValueNode v:
                    return Literal(v.Value, node);
                case NegateNode n:
                    {
                        Type t = TypeOf(n.Operand);
                        if (t != null && !IsNumericType(t)) throw Unsupported(node);
                        return "(-" + Value(n.Operand) + ")";
                    }
                case BinaryNode b when b.Kind == BinaryKind.Plus || b.Kind == BinaryKind.Minus || b.Kind == BinaryKind.Multiply:
                    {
                        Type l = TypeOf(b.Left), r = TypeOf(b.Right);
                        if (l == null || r == null || !IsNumericType(l) || !IsNumericType(r)) throw Unsupported(node);
                        return "(" + Value(b.Left) + " " + BinaryNode.Symbol(b.Kind) + " " + Value(b.Right) + ")";
                    }
                case FunctionNode fn when fn.Name == "IsNull" && fn.Arguments.Count == 2:
                    {
                        Type a = TypeOf(fn.Arguments[0]), c = TypeOf(fn.Arguments[1]);
                        if (a == null || c == null || !(a == c || (IsNumericType(a) && IsNumericType(c)))) throw Unsupported(node);
                        return "ISNULL(" + Value(fn.Arguments[0]) + ", " + Value(fn.Arguments[1]) + ")";
                    }
                case FunctionNode fn when fn.Name == "Trim":
                    {
                        Type a = TypeOf(fn.Arguments[0]);
                        if (a != typeof(string)) throw Unsupported(node);
                        return "TRIM(" + Value(fn.Arguments[0]) + ")";
                    }
                default:
                    throw Unsupported(node);
            }
        }

        /// <summary>A literal in DataView syntax.</summary>
        static string Literal(object value, CriteriaOperator node)
        {
            switch (value)
            {
                case null: return "NULL";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "true" : "false";
                case DateTime d: return "#" + d.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", Invariant) + "#";
                case decimal m: return m.ToString(Invariant);
                case double d when !double.IsNaN(d) && !double.IsInfinity(d):
                    return Math.Abs(d) < 7.9e28 && (decimal)d == (decimal)d ? ((decimal)d).ToString(Invariant) : d.ToString("R", Invariant);
                case float f when !float.IsNaN(f) && !float.IsInfinity(f): return Literal((double)f, node);
                case object o when CriteriaValues.IsNumeric(o): return Convert.ToString(o, Invariant);
                default: throw Unsupported(node);
            }
        }

        /// <summary>The literal <paramref name="value"/> converted to the type of <paramref name="operand"/>, as the criteria
        /// evaluation would compare it. False when no value of that type can equal it (text that is no number for a number
        /// column, ...); throws when the comparison has no DataView equivalent.</summary>
        bool TryLiteralFor(CriteriaOperator operand, object value, out string literal, CriteriaOperator node)
        {
            literal = null;
            Type t = TypeOf(operand);
            if (t == null)
            {
                if (table != null && operand is FieldNode) { literal = Literal(value, node); return true; } // unknown column: NULL on the left
                if (table != null) throw Unsupported(node);
                literal = Literal(value, node);
                return true;
            }
            if (t == typeof(string))
            {
                if (!(value is string)) throw Unsupported(node);   // text compared with a number/date: compared by value, not text
                literal = Literal(value, node);
                return true;
            }
            if (IsNumericType(t))
            {
                object n = value;
                if (value is string s && !CriteriaValues.TryParseNumber(s, out n)) return false;
                if (!CriteriaValues.IsNumeric(n)) throw Unsupported(node);
                literal = Literal(n, node);
                return true;
            }
            if (t == typeof(DateTime))
            {
                if (value is DateTime) { literal = Literal(value, node); return true; }
                if (value is string s) { if (!CriteriaValues.TryParseDate(s, out DateTime d)) return false; literal = Literal(d, node); return true; }
                throw Unsupported(node);
            }
            if (t == typeof(bool))
            {
                if (value is bool) { literal = Literal(value, node); return true; }
                if (value is string s) { if (!bool.TryParse(s.Trim(), out bool b)) return false; literal = Literal(b, node); return true; }
                throw Unsupported(node);
            }
            throw Unsupported(node);
        }
    }
}
