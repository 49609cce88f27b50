// Part of the DevExpress.Data.Filtering replacement (not served by any registry here): how criteria values compare,
// convert and combine, and the functions the criteria language offers. Own code, written from the callers' filter strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
    internal static class CriteriaValues
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>DBNull becomes null and a char becomes a one-letter string; everything else stays.</summary>
        internal static object Normalize(object value)
        {
            if (value is DBNull) return null;
            if (value is char c) return c.ToString();
            return value;
        }

        internal static bool IsNumeric(object v) =>
            v is int || v is long || v is decimal || v is double || v is float || v is short || v is byte
            || v is sbyte || v is ushort || v is uint || v is ulong;

        static bool IsFloating(object v) => v is double || v is float;

        /// <summary>Predicate value: true only for True (or a non-zero number / "true" text); Null is false.</summary>
        internal static bool ToBoolean(object value)
        {
            switch (Normalize(value))
            {
                case bool b: return b;
                case string s: return bool.TryParse(s.Trim(), out bool parsed) && parsed;
                case null: return false;
                case object o when IsNumeric(o): return Convert.ToDouble(o, Invariant) != 0;
                default: return false;
            }
        }

        /// <summary>The value as text the way the user reads it (current culture).</summary>
        internal static string ToText(object value) => value == null ? null : Convert.ToString(value, CultureInfo.CurrentCulture);

        /// <summary>The value written as a criteria literal ('text', 12, 1.5m, #2024-03-01#, True, Null).</summary>
        internal static string ToLiteral(object value)
        {
            value = Normalize(value);
            switch (value)
            {
                case null: return "Null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "True" : "False";
                case DateTime d: return "#" + FormatDate(d) + "#";
                case decimal m: return m.ToString(Invariant) + "m";
                case double d:
                    string ds = d.ToString("R", Invariant);
                    return ds.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? ds + ".0" : ds;
                case float f: return f.ToString("R", Invariant) + "f";
                case long l: return l.ToString(Invariant) + "L";
                case Guid g: return "{" + g.ToString() + "}";
                case Enum e: return Convert.ToInt64(e, Invariant).ToString(Invariant);
                case object o when IsNumeric(o): return Convert.ToString(o, Invariant);
                default: return "'" + Convert.ToString(value, Invariant).Replace("'", "''") + "'";
            }
        }

        /// <summary>yyyy-MM-dd, with " HH:mm:ss" and the fraction when the value has them.</summary>
        internal static string FormatDate(DateTime d)
        {
            if (d.TimeOfDay == TimeSpan.Zero) return d.ToString("yyyy-MM-dd", Invariant);
            string s = d.ToString("yyyy-MM-dd HH:mm:ss", Invariant);
            if (d.Ticks % TimeSpan.TicksPerSecond != 0) s += d.ToString(".fffffff", Invariant).TrimEnd('0');
            return s;
        }

        static readonly string[] DateFormats =
        {
            "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF",
            "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd H:mm:ss", "yyyy-MM-dd H:mm",
        };

        /// <summary>Reads the text of a #...# literal: ISO dates first, then the invariant and current culture.</summary>
        internal static bool TryParseDate(string text, out DateTime value)
        {
            text = text.Trim();
            return DateTime.TryParseExact(text, DateFormats, Invariant, DateTimeStyles.AllowWhiteSpaces, out value)
                || DateTime.TryParse(text, Invariant, DateTimeStyles.AllowWhiteSpaces, out value)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out value);
        }

        /// <summary>A number written as text ('150', '-150.5', '150,50' in a comma culture).</summary>
        internal static bool TryParseNumber(string text, out object value)
        {
            text = text.Trim();
            if (decimal.TryParse(text, NumberStyles.Float, Invariant, out decimal m)
                || decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out m)) { value = m; return true; }
            if (double.TryParse(text, NumberStyles.Float, Invariant, out double d)) { value = d; return true; }
            value = null;
            return false;
        }

        static bool TryToBoolean(object v, out bool value)
        {
            switch (v)
            {
                case bool b: value = b; return true;
                case string s: return bool.TryParse(s.Trim(), out value);
                case object o when IsNumeric(o):
                    double d = Convert.ToDouble(o, Invariant);
                    value = d != 0;
                    return d == 0 || d == 1;
                default: value = false; return false;
            }
        }

        static bool TryToDateTime(object v, out DateTime value)
        {
            switch (v)
            {
                case DateTime d: value = d; return true;
                case DateTimeOffset o: value = o.DateTime; return true;
                case string s: return TryParseDate(s, out value);
                default: value = default(DateTime); return false;
            }
        }

        static bool TryToTimeSpan(object v, out TimeSpan value)
        {
            switch (v)
            {
                case TimeSpan t: value = t; return true;
                case string s: return TimeSpan.TryParse(s.Trim(), Invariant, out value);
                default: value = default(TimeSpan); return false;
            }
        }

        static bool TryToGuid(object v, out Guid value)
        {
            if (v is Guid g) { value = g; return true; }
            return Guid.TryParse(Convert.ToString(v, Invariant), out value);
        }

        /// <summary>Both numeric: compared as decimals, or as doubles when either is floating or too large.</summary>
        static int CompareNumbers(object a, object b)
        {
            if (!IsFloating(a) && !IsFloating(b)) return Convert.ToDecimal(a, Invariant).CompareTo(Convert.ToDecimal(b, Invariant));
            return Convert.ToDouble(a, Invariant).CompareTo(Convert.ToDouble(b, Invariant));
        }

        static int CompareText(string a, string b) => string.Compare(a, b, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);

        /// <summary>Orders two values, converting one to the other's type (numbers, dates, booleans, times parsed from
        /// text); text compares case-insensitively. False when either is Null.</summary>
        internal static bool TryCompare(object a, object b, out int result)
        {
            a = Normalize(a);
            b = Normalize(b);
            result = 0;
            if (a == null || b == null) return false;
            if (a is Enum ea) a = b is string sb0 && Enum.IsDefined(ea.GetType(), sb0.Trim()) ? (object)sb0.Trim() : Convert.ToInt64(ea, Invariant);
            if (a is Enum) a = Convert.ToInt64(a, Invariant);
            if (b is Enum eb) b = a is string sa0 && Enum.IsDefined(eb.GetType(), sa0.Trim()) ? (object)sa0.Trim() : Convert.ToInt64(eb, Invariant);

            if (a is string s1 && b is string s2) { result = CompareText(s1, s2); return true; }
            if (IsNumeric(a) && IsNumeric(b)) { result = CompareNumbers(a, b); return true; }
            if (a is bool || b is bool)
            {
                if (TryToBoolean(a, out bool x) && TryToBoolean(b, out bool y)) { result = x.CompareTo(y); return true; }
                return CompareAsText(a, b, out result);
            }
            if (a is DateTime || b is DateTime || a is DateTimeOffset || b is DateTimeOffset)
            {
                if (TryToDateTime(a, out DateTime x) && TryToDateTime(b, out DateTime y)) { result = x.CompareTo(y); return true; }
                return CompareAsText(a, b, out result);
            }
            if (a is TimeSpan || b is TimeSpan)
            {
                if (TryToTimeSpan(a, out TimeSpan x) && TryToTimeSpan(b, out TimeSpan y)) { result = x.CompareTo(y); return true; }
                return CompareAsText(a, b, out result);
            }
            if (IsNumeric(a) && b is string nb)
            {
                if (TryParseNumber(nb, out object n)) { result = CompareNumbers(a, n); return true; }
                return CompareAsText(a, b, out result);
            }
            if (a is string na && IsNumeric(b))
            {
                if (TryParseNumber(na, out object n)) { result = CompareNumbers(n, b); return true; }
                return CompareAsText(a, b, out result);
            }
            if (a is Guid || b is Guid)
            {
                if (TryToGuid(a, out Guid x) && TryToGuid(b, out Guid y)) { result = x.CompareTo(y); return true; }
                return CompareAsText(a, b, out result);
            }
            if (a.GetType() == b.GetType() && a is IComparable c) { result = c.CompareTo(b); return true; }
            return CompareAsText(a, b, out result);
        }

        static bool CompareAsText(object a, object b, out int result)
        {
            result = CompareText(ToText(a), ToText(b));
            return true;
        }

        /// <summary>Equality: Null equals Null only; otherwise as TryCompare.</summary>
        internal static bool AreEqual(object a, object b)
        {
            a = Normalize(a);
            b = Normalize(b);
            if (a == null || b == null) return a == null && b == null;
            return TryCompare(a, b, out int r) && r == 0;
        }

        static readonly Dictionary<string, Regex> likeCache = new Dictionary<string, Regex>();

        /// <summary>Like: % matches any run of characters, _ one character; case-insensitive; false for Null.</summary>
        internal static bool Like(object value, object pattern)
        {
            value = Normalize(value);
            pattern = Normalize(pattern);
            if (value == null || pattern == null) return false;
            string p = ToText(pattern);
            Regex regex;
            lock (likeCache)
            {
                if (!likeCache.TryGetValue(p, out regex))
                {
                    var sb = new StringBuilder("^");
                    foreach (char ch in p)
                        sb.Append(ch == '%' ? ".*" : ch == '_' ? "." : Regex.Escape(ch.ToString()));
                    sb.Append('$');
                    likeCache[p] = regex = new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
                }
            }
            return regex.IsMatch(ToText(value));
        }

        internal static object Negate(object value)
        {
            switch (Normalize(value))
            {
                case null: return null;
                case int i: return -(long)i >= int.MinValue && -(long)i <= int.MaxValue ? (object)(-i) : -(long)i;
                case long l: return -l;
                case decimal m: return -m;
                case double d: return -d;
                case float f: return -f;
                case TimeSpan t: return t.Negate();
                case string s: return TryParseNumber(s, out object n) ? Negate(n) : null;
                case object o when IsNumeric(o):
                    decimal r = -Convert.ToDecimal(o, Invariant);   // the remaining numeric types are all integral
                    return r >= long.MinValue && r <= long.MaxValue ? NarrowInteger((long)r) : (object)r;
                default: return null;
            }
        }

        static object NarrowInteger(long value) => value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;

        static bool IsSmallInteger(object v) => v is int || v is short || v is byte || v is sbyte || v is ushort;

        /// <summary>+ - * / % on numbers (decimal stays decimal, int stays int when it fits), dates and times; + joins text.
        /// Null when an operand is Null, not a number, or when dividing by zero.</summary>
        internal static object Arithmetic(BinaryKind kind, object a, object b)
        {
            a = Normalize(a);
            b = Normalize(b);
            if (a == null || b == null) return null;
            if (kind == BinaryKind.Plus)
            {
                if (a is DateTime da && b is TimeSpan tb) return da + tb;
                if (a is TimeSpan ta && b is DateTime db) return db + ta;
                if (a is TimeSpan t1 && b is TimeSpan t2) return t1 + t2;
                if (a is string || b is string) return ToText(a) + ToText(b);
            }
            if (kind == BinaryKind.Minus)
            {
                if (a is DateTime d1 && b is DateTime d2) return d1 - d2;
                if (a is DateTime d3 && b is TimeSpan t3) return d3 - t3;
                if (a is TimeSpan t4 && b is TimeSpan t5) return t4 - t5;
            }
            if (a is bool ba) a = ba ? 1 : 0;
            if (b is bool bb) b = bb ? 1 : 0;
            if (a is Enum) a = Convert.ToInt64(a, Invariant);
            if (b is Enum) b = Convert.ToInt64(b, Invariant);
            if (a is string sa) { if (!TryParseNumber(sa, out a)) return null; }
            if (b is string sb) { if (!TryParseNumber(sb, out b)) return null; }
            if (!IsNumeric(a) || !IsNumeric(b)) return null;

            if (IsFloating(a) || IsFloating(b))
            {
                double x = Convert.ToDouble(a, Invariant), y = Convert.ToDouble(b, Invariant);
                switch (kind)
                {
                    case BinaryKind.Plus: return x + y;
                    case BinaryKind.Minus: return x - y;
                    case BinaryKind.Multiply: return x * y;
                    case BinaryKind.Divide: return y == 0 ? null : (object)(x / y);
                    default: return y == 0 ? null : (object)(x % y);
                }
            }
            if (a is decimal || b is decimal || a is ulong || b is ulong)
                return DecimalArithmetic(kind, Convert.ToDecimal(a, Invariant), Convert.ToDecimal(b, Invariant));

            long p = Convert.ToInt64(a, Invariant), q = Convert.ToInt64(b, Invariant);
            long result;
            try
            {
                checked
                {
                    switch (kind)
                    {
                        case BinaryKind.Plus: result = p + q; break;
                        case BinaryKind.Minus: result = p - q; break;
                        case BinaryKind.Multiply: result = p * q; break;
                        case BinaryKind.Divide: if (q == 0) return null; result = p / q; break;
                        default: if (q == 0) return null; result = p % q; break;
                    }
                }
            }
            catch (OverflowException) { return DecimalArithmetic(kind, p, q); }
            return IsSmallInteger(a) && IsSmallInteger(b) ? NarrowInteger(result) : result;
        }

        static object DecimalArithmetic(BinaryKind kind, decimal x, decimal y)
        {
            try
            {
                switch (kind)
                {
                    case BinaryKind.Plus: return x + y;
                    case BinaryKind.Minus: return x - y;
                    case BinaryKind.Multiply: return x * y;
                    case BinaryKind.Divide: return y == 0 ? null : (object)(x / y);
                    default: return y == 0 ? null : (object)(x % y);
                }
            }
            catch (OverflowException) { return null; }
        }
    }

    /// <summary>The functions of the criteria language: names, argument counts and evaluation.</summary>
    internal static class CriteriaFunctions
    {
        /// <summary>Canonical name, fewest and most arguments (-1 = any number).</summary>
        static readonly Dictionary<string, Tuple<string, int, int>> known = new Dictionary<string, Tuple<string, int, int>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Only the functions registered here exist in this stub, and ParseFunction rejects every
        /// other name while parsing; the DevExpress criteria language has many more, such as
        /// AddDays or GetHour, which fail to parse here.
        /// </summary>
        static CriteriaFunctions()
        {
            void add(string name, int min, int max) => known[name] = Tuple.Create(name, min, max);
            add("IsNull", 1, 2); add("IsNullOrEmpty", 1, 1);
            add("StartsWith", 2, 2); add("EndsWith", 2, 2); add("Contains", 2, 2);
            add("Len", 1, 1); add("Upper", 1, 1); add("Lower", 1, 1); add("Trim", 1, 1);
            add("Substring", 2, 3); add("CharIndex", 2, 3); add("Replace", 3, 3); add("Concat", 1, -1);
            add("Iif", 3, -1); add("Abs", 1, 1); add("Round", 1, 2);
            add("ToStr", 1, 1); add("ToInt", 1, 1); add("ToLong", 1, 1); add("ToDecimal", 1, 1); add("ToDouble", 1, 1);
            add("Now", 0, 0); add("Today", 0, 0); add("GetDate", 1, 1); add("GetYear", 1, 1); add("GetMonth", 1, 1); add("GetDay", 1, 1);
        }

        /// <summary>Canonical spelling of a known function, or null.</summary>
        internal static string Canonical(string name) => known.TryGetValue(name, out var f) ? f.Item1 : null;

        /// <summary>Null when the number of arguments is right, else the error text.</summary>
        internal static string CheckArguments(string name, int count)
        {
            var f = known[name];
            if (count < f.Item2 || (f.Item3 >= 0 && count > f.Item3))
                return name + " takes " + (f.Item2 == f.Item3 ? f.Item2.ToString() : f.Item3 < 0 ? "at least " + f.Item2 : f.Item2 + " to " + f.Item3) + " argument(s), not " + count;
            if (name == "Iif" && count % 2 == 0) return "Iif takes condition/value pairs and a last value (an odd number of arguments)";
            return null;
        }

        static readonly CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
        const CompareOptions IgnoreCase = CompareOptions.IgnoreCase;

        internal static object Call(FunctionNode f, Func<string, object> field)
        {
            var args = f.Arguments;
            object Arg(int i) => args[i].Evaluate(field);
            string Text(int i) => CriteriaValues.ToText(Arg(i));

            switch (f.Name)
            {
                case "IsNull":
                    if (args.Count == 1) return Arg(0) == null;
                    return Arg(0) ?? Arg(1);
                case "IsNullOrEmpty":
                    { object v = Arg(0); return v == null || (v is string s && s.Length == 0); }
                case "StartsWith":
                    { string s = Text(0), p = Text(1); return s != null && p != null && compare.IsPrefix(s, p, IgnoreCase); }
                case "EndsWith":
                    { string s = Text(0), p = Text(1); return s != null && p != null && compare.IsSuffix(s, p, IgnoreCase); }
                case "Contains":
                    { string s = Text(0), p = Text(1); return s != null && p != null && compare.IndexOf(s, p, IgnoreCase) >= 0; }
                case "Len":
                    { string s = Text(0); return s == null ? null : (object)s.Length; }
                case "Upper": return Text(0)?.ToUpper(CultureInfo.CurrentCulture);
                case "Lower": return Text(0)?.ToLower(CultureInfo.CurrentCulture);
                case "Trim": return Text(0)?.Trim();
                case "Substring":
                    {
                        string s = Text(0);
                        object start = Arg(1);
                        if (s == null || start == null) return null;
                        int from = Math.Max(0, Math.Min(s.Length, Convert.ToInt32(start, CultureInfo.InvariantCulture)));
                        if (args.Count == 2) return s.Substring(from);
                        object length = Arg(2);
                        if (length == null) return null;
                        return s.Substring(from, Math.Max(0, Math.Min(s.Length - from, Convert.ToInt32(length, CultureInfo.InvariantCulture))));
                    }
                case "CharIndex":
                    {
                        string needle = Text(0), hay = Text(1);
                        if (needle == null || hay == null) return null;
                        int from = args.Count == 3 ? Math.Max(0, Math.Min(hay.Length, Convert.ToInt32(Arg(2) ?? 0, CultureInfo.InvariantCulture))) : 0;
                        return compare.IndexOf(hay, needle, from, IgnoreCase);
                    }
                case "Replace":
                    {
                        string s = Text(0), a = Text(1), b = Text(2) ?? "";
                        if (s == null || string.IsNullOrEmpty(a)) return s;
                        return Regex.Replace(s, Regex.Escape(a), b.Replace("$", "$$"), RegexOptions.IgnoreCase);
                    }
                case "Concat":
                    {
                        var sb = new StringBuilder();
                        for (int i = 0; i < args.Count; i++) sb.Append(Text(i));
                        return sb.ToString();
                    }
                case "Iif":
                    for (int i = 0; i + 1 < args.Count; i += 2)
                        if (CriteriaValues.ToBoolean(Arg(i))) return Arg(i + 1);
                    return Arg(args.Count - 1);
                case "Abs":
                    {
                        object v = Arg(0);
                        switch (v)
                        {
                            case null: return null;
                            case int i: return i == int.MinValue ? (object)-(long)i : Math.Abs(i);
                            case long l: return Math.Abs(l);
                            case decimal m: return Math.Abs(m);
                            case double d: return Math.Abs(d);
                            case float fl: return Math.Abs(fl);
                            default: return CriteriaValues.IsNumeric(v) || v is string ? Math.Abs(ToDecimalOrNull(v) ?? 0m) : (object)null;
                        }
                    }
                case "Round":
                    {
                        object v = Arg(0);
                        int digits = args.Count == 2 ? Convert.ToInt32(Arg(1) ?? 0, CultureInfo.InvariantCulture) : 0;
                        switch (v)
                        {
                            case null: return null;
                            case double d: return Math.Round(d, digits, MidpointRounding.AwayFromZero);
                            case float fl: return (float)Math.Round(fl, digits, MidpointRounding.AwayFromZero);
                            default:
                                decimal? m = ToDecimalOrNull(v);
                                return m == null ? null : (object)Math.Round(m.Value, digits, MidpointRounding.AwayFromZero);
                        }
                    }
                case "ToStr": return Text(0);
                case "ToInt": { decimal? m = ToDecimalOrNull(Arg(0)); return m == null ? null : (object)(int)Math.Truncate(m.Value); }
                case "ToLong": { decimal? m = ToDecimalOrNull(Arg(0)); return m == null ? null : (object)(long)Math.Truncate(m.Value); }
                case "ToDecimal": return ToDecimalOrNull(Arg(0));
                case "ToDouble": { decimal? m = ToDecimalOrNull(Arg(0)); return m == null ? null : (object)(double)m.Value; }
                case "Now": return DateTime.Now;
                case "Today": return DateTime.Today;
                case "GetDate": return ToDate(Arg(0))?.Date;
                case "GetYear": return ToDate(Arg(0))?.Year;
                case "GetMonth": return ToDate(Arg(0))?.Month;
                case "GetDay": return ToDate(Arg(0))?.Day;
                default: throw new InvalidOperationException("Unknown criteria function " + f.Name);
            }
        }

        static decimal? ToDecimalOrNull(object v)
        {
            v = CriteriaValues.Normalize(v);
            if (v == null) return null;
            if (v is string s) return CriteriaValues.TryParseNumber(s, out object n) ? Convert.ToDecimal(n, CultureInfo.InvariantCulture) : (decimal?)null;
            if (v is bool b) return b ? 1 : 0;
            try { return Convert.ToDecimal(v, CultureInfo.InvariantCulture); }
            catch (Exception e) when (e is InvalidCastException || e is OverflowException) { return null; }
        }

        static DateTime? ToDate(object v)
        {
            switch (CriteriaValues.Normalize(v))
            {
                case DateTime d: return d;
                case string s: return CriteriaValues.TryParseDate(s, out DateTime d2) ? d2 : (DateTime?)null;
                default: return null;
            }
        }
    }
}
