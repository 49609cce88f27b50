// Part of the DevExpress.Data.Filtering replacement (not served by any registry here): turns criteria text into a
// CriteriaOperator tree (tokenizer + recursive descent). Own code, written from the filter strings 001_EvvaFen builds.
//
//   expression := or
//   or         := and (("Or" | "||") and)*
//   and        := not (("And" | "&&") not)*
//   not        := ("Not" | "!") not | comparison
//   comparison := additive ( compare-op additive | "Is" ["Not"] "Null" | ["Not"] "In" "(" list ")"
//                          | ["Not"] "Like" additive | ["Not"] "Between" "(" expression "," expression ")" )*
//   additive   := multiply (("+" | "-") multiply)*
//   multiply   := unary (("*" | "/" | "%") unary)*
//   unary      := ("-" | "+") unary | primary
//   primary    := literal | [field] | name | function "(" [list] ")" | "(" expression ")"
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    internal static class CriteriaParser
    {
        internal static CriteriaOperator Parse(string text)
        {
            var parser = new Parser(Tokenize(text), text);
            CriteriaOperator result = parser.ParseExpression();
            parser.ExpectEnd();
            return result;
        }

        internal enum TokenKind { Field, Name, String, Number, Date, Guid, Symbol, End }

        internal struct Token
        {
            public TokenKind Kind;
            public string Text;     // field/name/symbol text, string contents, date/guid/number text
            public object Value;    // the parsed literal (String, Number, Date, Guid)
            public int Position;
            public override string ToString() => Kind == TokenKind.End ? "end of text" : "'" + Text + "'";
        }

        static readonly string[] symbols = { "==", "<>", "!=", "<=", ">=", "&&", "||", "=", "<", ">", "!", "+", "-", "*", "/", "%", "(", ")", "," };

        internal static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (true)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
                if (i >= text.Length) { tokens.Add(new Token { Kind = TokenKind.End, Position = i, Text = "" }); return tokens; }
                int start = i;
                char c = text[i];
                if (c == '[')
                {
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= text.Length) throw new CriteriaParserException("Field name not closed with ]", start);
                        if (text[i] == '\\' && i + 1 < text.Length) { sb.Append(text[i + 1]); i += 2; continue; }
                        if (text[i] == ']') { i++; break; }
                        sb.Append(text[i++]);
                    }
                    string name = sb.ToString().Trim();
                    if (name.Length == 0) throw new CriteriaParserException("Empty field name []", start);
                    tokens.Add(new Token { Kind = TokenKind.Field, Text = name, Position = start });
                }
                else if (c == '\'')
                {
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= text.Length) throw new CriteriaParserException("Text not closed with '", start);
                        if (text[i] == '\'')
                        {
                            if (i + 1 < text.Length && text[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(text[i++]);
                    }
                    tokens.Add(new Token { Kind = TokenKind.String, Text = sb.ToString(), Value = sb.ToString(), Position = start });
                }
                else if (c == '#')
                {
                    int close = text.IndexOf('#', i + 1);
                    if (close < 0) throw new CriteriaParserException("Date not closed with #", start);
                    string inner = text.Substring(i + 1, close - i - 1);
                    if (!CriteriaValues.TryParseDate(inner, out DateTime date)) throw new CriteriaParserException("Not a date: #" + inner + "#", start);
                    tokens.Add(new Token { Kind = TokenKind.Date, Text = inner, Value = date, Position = start });
                    i = close + 1;
                }
                else if (c == '{')
                {
                    int close = text.IndexOf('}', i + 1);
                    if (close < 0) throw new CriteriaParserException("Guid not closed with }", start);
                    string inner = text.Substring(i + 1, close - i - 1);
                    if (!Guid.TryParse(inner.Trim(), out Guid guid)) throw new CriteriaParserException("Not a guid: {" + inner + "}", start);
                    tokens.Add(new Token { Kind = TokenKind.Guid, Text = inner, Value = guid, Position = start });
                    i = close + 1;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    tokens.Add(ReadNumber(text, ref i));
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.')) i++;
                    tokens.Add(new Token { Kind = TokenKind.Name, Text = text.Substring(start, i - start).TrimEnd('.'), Position = start });
                }
                else if (c == '?')
                {
                    // The DevExpress parser accepts ? placeholders and fills them from the
                    // parameters passed along with the criteria text; this stub stops parsing at
                    // any ? with this error, so the value has to be written into the text itself.
                    throw new CriteriaParserException("Parameters (?) are not supported: write the value itself", start);
                }
                else
                {
                    string symbol = null;
                    foreach (string s in symbols)
                        if (string.CompareOrdinal(text, i, s, 0, s.Length) == 0) { symbol = s; break; }
                    if (symbol == null) throw new CriteriaParserException("Unexpected character '" + c + "'", start);
                    tokens.Add(new Token { Kind = TokenKind.Symbol, Text = symbol, Position = start });
                    i += symbol.Length;
                }
            }
        }

        /// <summary>123 (int, or long when too large), 1.5 / 1e3 (double), with suffixes m (decimal), d (double),
        /// f (single), L (long).</summary>
        static Token ReadNumber(string text, ref int i)
        {
            int start = i;
            bool real = false;
            while (i < text.Length && char.IsDigit(text[i])) i++;
            if (i < text.Length && text[i] == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1]))
            {
                real = true;
                i++;
                while (i < text.Length && char.IsDigit(text[i])) i++;
            }
            if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
            {
                int save = i;
                i++;
                if (i < text.Length && (text[i] == '+' || text[i] == '-')) i++;
                if (i < text.Length && char.IsDigit(text[i])) { real = true; while (i < text.Length && char.IsDigit(text[i])) i++; }
                else i = save;
            }
            string digits = text.Substring(start, i - start);
            char suffix = i < text.Length ? char.ToLowerInvariant(text[i]) : '\0';
            bool hasSuffix = (suffix == 'm' || suffix == 'd' || suffix == 'f' || suffix == 'l')
                && (i + 1 >= text.Length || !(char.IsLetterOrDigit(text[i + 1]) || text[i + 1] == '_'));
            if (hasSuffix) i++;
            else if (i < text.Length && (char.IsLetter(text[i]) || text[i] == '_'))
                throw new CriteriaParserException("Unexpected character '" + text[i] + "' after a number", i);

            var inv = CultureInfo.InvariantCulture;
            object value;
            try
            {
                switch (hasSuffix ? suffix : '\0')
                {
                    case 'm': value = decimal.Parse(digits, NumberStyles.Float, inv); break;
                    case 'd': value = double.Parse(digits, NumberStyles.Float, inv); break;
                    case 'f': value = float.Parse(digits, NumberStyles.Float, inv); break;
                    case 'l': value = long.Parse(digits, NumberStyles.Integer, inv); break;
                    default:
                        if (real) value = double.Parse(digits, NumberStyles.Float, inv);
                        else if (int.TryParse(digits, NumberStyles.Integer, inv, out int n)) value = n;
                        else if (long.TryParse(digits, NumberStyles.Integer, inv, out long l)) value = l;
                        else value = decimal.Parse(digits, NumberStyles.Integer, inv);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                throw new CriteriaParserException("Not a number: " + digits, start);
            }
            return new Token { Kind = TokenKind.Number, Text = text.Substring(start, i - start), Value = value, Position = start };
        }

        sealed class Parser
        {
            readonly List<Token> tokens;
            readonly string text;
            int index;

            public Parser(List<Token> tokens, string text) { this.tokens = tokens; this.text = text; }

            Token Current => tokens[index];
            Token Next => tokens[Math.Min(index + 1, tokens.Count - 1)];

            bool IsSymbol(string s) => Current.Kind == TokenKind.Symbol && Current.Text == s;
            static bool IsKeyword(Token t, string word) => t.Kind == TokenKind.Name && string.Equals(t.Text, word, StringComparison.OrdinalIgnoreCase);
            bool IsKeyword(string word) => IsKeyword(Current, word);

            bool AcceptSymbol(string s) { if (!IsSymbol(s)) return false; index++; return true; }
            bool AcceptKeyword(string word) { if (!IsKeyword(word)) return false; index++; return true; }

            void ExpectSymbol(string s)
            {
                if (!AcceptSymbol(s)) throw Error("Expected '" + s + "' but found " + Current);
            }

            CriteriaParserException Error(string message) => new CriteriaParserException(message + " in \"" + text + "\"", Current.Position);

            public void ExpectEnd()
            {
                if (Current.Kind != TokenKind.End) throw Error("Unexpected " + Current);
            }

            public CriteriaOperator ParseExpression() => ParseOr();

            CriteriaOperator ParseOr()
            {
                CriteriaOperator first = ParseAnd();
                if (!(IsKeyword("Or") || IsSymbol("||"))) return first;
                var operands = new List<CriteriaOperator>();
                AddFlattened(operands, first, GroupKind.Or);
                while (AcceptKeyword("Or") || AcceptSymbol("||")) AddFlattened(operands, ParseAnd(), GroupKind.Or);
                return new GroupNode(GroupKind.Or, operands);
            }

            CriteriaOperator ParseAnd()
            {
                CriteriaOperator first = ParseNot();
                if (!(IsKeyword("And") || IsSymbol("&&"))) return first;
                var operands = new List<CriteriaOperator>();
                AddFlattened(operands, first, GroupKind.And);
                while (AcceptKeyword("And") || AcceptSymbol("&&")) AddFlattened(operands, ParseNot(), GroupKind.And);
                return new GroupNode(GroupKind.And, operands);
            }

            static void AddFlattened(List<CriteriaOperator> operands, CriteriaOperator operand, GroupKind kind)
            {
                if (operand is GroupNode g && g.Kind == kind) operands.AddRange(g.Operands);
                else operands.Add(operand);
            }

            CriteriaOperator ParseNot()
            {
                if (AcceptKeyword("Not") || AcceptSymbol("!")) return new NotNode(ParseNot());
                return ParseComparison();
            }

            CriteriaOperator ParseComparison()
            {
                CriteriaOperator left = ParseAdditive();
                while (true)
                {
                    BinaryKind? kind = null;
                    if (Current.Kind == TokenKind.Symbol)
                        switch (Current.Text)
                        {
                            case "=": case "==": kind = BinaryKind.Equal; break;
                            case "<>": case "!=": kind = BinaryKind.NotEqual; break;
                            case "<": kind = BinaryKind.Less; break;
                            case "<=": kind = BinaryKind.LessOrEqual; break;
                            case ">": kind = BinaryKind.Greater; break;
                            case ">=": kind = BinaryKind.GreaterOrEqual; break;
                        }
                    if (kind != null)
                    {
                        index++;
                        left = new BinaryNode(kind.Value, left, ParseAdditive());
                        continue;
                    }
                    if (AcceptKeyword("Is"))
                    {
                        bool negated = AcceptKeyword("Not");
                        if (!AcceptKeyword("Null")) throw Error("Expected Null after Is" + (negated ? " Not" : ""));
                        left = new IsNullNode(left, negated);
                        continue;
                    }
                    bool not = false;
                    if (IsKeyword("Not") && (IsKeyword(Next, "In") || IsKeyword(Next, "Like") || IsKeyword(Next, "Between")))
                    {
                        index++;
                        not = true;
                    }
                    CriteriaOperator match = null;
                    if (AcceptKeyword("In"))
                    {
                        ExpectSymbol("(");
                        var values = new List<CriteriaOperator>();
                        if (!IsSymbol(")"))
                            do values.Add(ParseExpression()); while (AcceptSymbol(","));
                        ExpectSymbol(")");
                        match = new InNode(left, values);
                    }
                    else if (AcceptKeyword("Like"))
                    {
                        match = new BinaryNode(BinaryKind.Like, left, ParseAdditive());
                    }
                    else if (AcceptKeyword("Between"))
                    {
                        ExpectSymbol("(");
                        CriteriaOperator low = ParseExpression();
                        ExpectSymbol(",");
                        CriteriaOperator high = ParseExpression();
                        ExpectSymbol(")");
                        match = new BetweenNode(left, low, high);
                    }
                    if (match == null) return left;
                    left = not ? new NotNode(match) : match;
                }
            }

            CriteriaOperator ParseAdditive()
            {
                CriteriaOperator left = ParseMultiplicative();
                while (true)
                {
                    if (AcceptSymbol("+")) left = new BinaryNode(BinaryKind.Plus, left, ParseMultiplicative());
                    else if (AcceptSymbol("-")) left = new BinaryNode(BinaryKind.Minus, left, ParseMultiplicative());
                    else return left;
                }
            }

            CriteriaOperator ParseMultiplicative()
            {
                CriteriaOperator left = ParseUnary();
                while (true)
                {
                    if (AcceptSymbol("*")) left = new BinaryNode(BinaryKind.Multiply, left, ParseUnary());
                    else if (AcceptSymbol("/")) left = new BinaryNode(BinaryKind.Divide, left, ParseUnary());
                    else if (AcceptSymbol("%")) left = new BinaryNode(BinaryKind.Modulo, left, ParseUnary());
                    else return left;
                }
            }

            CriteriaOperator ParseUnary()
            {
                if (AcceptSymbol("+")) return ParseUnary();
                if (AcceptSymbol("-"))
                {
                    CriteriaOperator operand = ParseUnary();
                    // "-1" is the literal -1 (as in "[Amount] * -1"), not a negation of 1.
                    if (operand is ValueNode v && CriteriaValues.IsNumeric(v.Value))
                    {
                        object negated = CriteriaValues.Negate(v.Value);
                        // -2147483648: the digits alone only fit a long, the negative number fits an int.
                        if (negated is long l && l >= int.MinValue && l <= int.MaxValue) negated = (int)l;
                        return new ValueNode(negated);
                    }
                    return new NegateNode(operand);
                }
                return ParsePrimary();
            }

            CriteriaOperator ParsePrimary()
            {
                Token t = Current;
                switch (t.Kind)
                {
                    case TokenKind.Field: index++; return new FieldNode(t.Text);
                    case TokenKind.String:
                    case TokenKind.Number:
                    case TokenKind.Date:
                    case TokenKind.Guid: index++; return new ValueNode(t.Value);
                    case TokenKind.Symbol:
                        if (AcceptSymbol("("))
                        {
                            CriteriaOperator inner = ParseExpression();
                            ExpectSymbol(")");
                            return inner;
                        }
                        throw Error("Unexpected " + t);
                    case TokenKind.Name:
                        if (IsKeyword("True")) { index++; return new ValueNode(true); }
                        if (IsKeyword("False")) { index++; return new ValueNode(false); }
                        if (IsKeyword("Null")) { index++; return new ValueNode(null); }
                        if (Next.Kind == TokenKind.Symbol && Next.Text == "(") return ParseFunction();
                        foreach (string word in new[] { "And", "Or", "Not", "Is", "In", "Like", "Between" })
                            if (IsKeyword(word)) throw Error("Unexpected " + t + ": a value or field is missing");
                        index++;
                        return new FieldNode(t.Text);
                    default:
                        throw Error("Unexpected end of text: a value or field is missing");
                }
            }

            CriteriaOperator ParseFunction()
            {
                Token nameToken = Current;
                string name = CriteriaFunctions.Canonical(nameToken.Text);
                if (name == null) throw Error("Unknown function " + nameToken.Text);
                index++;
                ExpectSymbol("(");
                var args = new List<CriteriaOperator>();
                if (!IsSymbol(")"))
                    do args.Add(ParseExpression()); while (AcceptSymbol(","));
                ExpectSymbol(")");
                string problem = CriteriaFunctions.CheckArguments(name, args.Count);
                if (problem != null) throw new CriteriaParserException(problem + " in \"" + text + "\"", nameToken.Position);
                return new FunctionNode(name, args);
            }
        }
    }
}
