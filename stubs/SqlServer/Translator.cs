// A stand-in for Microsoft SQL Server for this project: translates one parsed T-SQL statement into PostgreSQL.
// The T-SQL is parsed by ScriptDom; the PostgreSQL text is the statement's own token stream, with the parts
// that differ replaced, guided by the syntax tree (functions, TOP, table hints, OUTPUT, UPDATE/DELETE ... FROM, types).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    /// <summary>What a translated leaf statement needs at run time.</summary>
    class PgStatement
    {
        public string Sql; public string Post; public int CurCmd = 0xC2; public string IdentityTable; public List<string> InsertColumns;
    }

    class Translator
    {
        readonly Session ses;
        readonly IList<TSqlParserToken> toks;
        readonly Dictionary<int, List<Repl>> repl = new Dictionary<int, List<Repl>>();
        readonly Dictionary<int, Func<string>> after = new Dictionary<int, Func<string>>();
        readonly HashSet<int> afterDone = new HashSet<int>();
        readonly HashSet<Repl> active = new HashSet<Repl>();
        readonly HashSet<int> plainNames = new HashSet<int>();   // identifier tokens written as they are (function names)
        /// <summary>Identifier spellings seen in this statement, lower-case name to spelling.</summary>
        public readonly Dictionary<string, string> Spell = new Dictionary<string, string>();

        class Repl { public int S, E; public Func<string> F; }
        readonly Walker walker;

        public Translator(Session ses, TSqlFragment root)
        {
            this.ses = ses; toks = root.ScriptTokenStream;
            walker = new Walker(this);
            root.Accept(walker);
        }

        void Put(int s, int e, Func<string> f)
        {
            if (s < 0 || e < s) return;
            if (!repl.TryGetValue(s, out var l)) repl[s] = l = new List<Repl>();
            l.Add(new Repl { S = s, E = e, F = f });
        }
        void Put(TSqlFragment f, Func<string> g) => Put(f.FirstTokenIndex, f.LastTokenIndex, g);

        // ---------------------------------------------------------------- rendering
        public string R(TSqlFragment f) => f == null ? "" : Render(f.FirstTokenIndex, f.LastTokenIndex);

        string Render(int from, int to)
        {
            var sb = new StringBuilder();
            for (int i = from; i <= to;)
            {
                Repl best = null;
                if (repl.TryGetValue(i, out var l))
                    foreach (var r in l)
                        if (r.E <= to && !active.Contains(r) && (best == null || r.E > best.E)) best = r;
                int end = i;
                if (best != null) { active.Add(best); sb.Append(best.F()); active.Remove(best); end = best.E; }
                else sb.Append(Token(i));
                for (int k = i; k <= end; k++)
                    if (after.TryGetValue(k, out var a) && afterDone.Add(k)) sb.Append(a());
                i = end + 1;
            }
            return sb.ToString();
        }

        string Token(int i)
        {
            var t = toks[i];
            switch (t.TokenType)
            {
                case TSqlTokenType.Identifier:
                    return plainNames.Contains(i) ? t.Text.ToLowerInvariant() : Q(t.Text);
                case TSqlTokenType.QuotedIdentifier: return Q(Unquote(t.Text));
                case TSqlTokenType.Variable: return ses.VarSql(t.Text);
                case TSqlTokenType.AsciiStringLiteral: case TSqlTokenType.UnicodeStringLiteral:
                    {
                        string s = t.Text; if (s.StartsWith("N", StringComparison.OrdinalIgnoreCase)) s = s.Substring(1);
                        return Lit(s.Substring(1, s.Length - 2).Replace("''", "'"));
                    }
                case TSqlTokenType.HexLiteral: return "'\\x" + t.Text.Substring(2) + "'::bytea";
                case TSqlTokenType.Semicolon: return "";
                case TSqlTokenType.SingleLineComment: return t.Text + "\n";
                default: return t.Text;
            }
        }

        public static string Unquote(string s)
        {
            if (s.Length >= 2 && s[0] == '[') return s.Substring(1, s.Length - 2).Replace("]]", "]");
            if (s.Length >= 2 && s[0] == '"') return s.Substring(1, s.Length - 2).Replace("\"\"", "\"");
            return s;
        }

        /// <summary>A quoted lower-case PostgreSQL identifier; the spelling is remembered for result column names.</summary>
        public string Q(string name)
        {
            var low = name.ToLowerInvariant();
            if (!Spell.ContainsKey(low) || name != low) Spell[low] = name;
            return "\"" + low.Replace("\"", "\"\"") + "\"";
        }

        static readonly System.Text.RegularExpressions.Regex OddDate =
            new System.Text.RegularExpressions.Regex(@"^(\d{4}-\d\d-\d\d \d\d:\d\d:\d\d):(\d{1,3})$");
        /// <summary>A string literal; the 'yyyy-MM-dd HH:mm:ss:fff' date form SQL Server reads gets a dot before the milliseconds.</summary>
        public static string Lit(string s)
        {
            var m = OddDate.Match(s);
            if (m.Success) s = m.Groups[1].Value + "." + m.Groups[2].Value;
            // NUL characters are dropped from every string literal, while SQL Server keeps them in
            // the value.
            return "'" + s.Replace("\0", "").Replace("'", "''") + "'";
        }

        // ---------------------------------------------------------------- names and types
        /// <summary>The PostgreSQL name of a table: dbo -> "dbo", #temp -> "#temp", INFORMATION_SCHEMA/sys -> the tds views.</summary>
        public string Table(SchemaObjectName n)
        {
            string b = n.BaseIdentifier.Value, sch = n.SchemaIdentifier?.Value;
            if (b.StartsWith("#") || b.StartsWith("@")) return Q(b);
            if (sch != null && (sch.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) || sch.Equals("sys", StringComparison.OrdinalIgnoreCase)))
                return "\"tds\"." + Q(sch.ToLowerInvariant() == "sys" ? "sys_" + b : b);
            return sch == null ? Q(b) : Q(sch) + "." + Q(b);
        }

        /// <summary>The PostgreSQL type for a T-SQL type; string columns of tables compare case-insensitively.</summary>
        public static string PgType(DataTypeReference dt, bool column = false)
        {
            string name = (dt.Name?.BaseIdentifier?.Value ?? "nvarchar").ToLowerInvariant();
            var ps = (dt as ParameterizedDataTypeReference)?.Parameters;
            string p0 = ps != null && ps.Count > 0 ? ps[0].Value : null, p1 = ps != null && ps.Count > 1 ? ps[1].Value : null;
            bool max = ps != null && ps.Count > 0 && ps[0] is MaxLiteral;
            return PgType(name, p0, p1, max, column);
        }

        public static string PgType(string name, string p0, string p1, bool max, bool column)
        {
            string ci = column ? " COLLATE tds.ci" : "";
            switch (name)
            {
                case "int": case "integer": return "integer";
                case "bigint": return "bigint";
                // tinyint becomes smallint, which also accepts negatives and values above 255 that
                // SQL Server's tinyint rejects.
                case "smallint": case "tinyint": return "smallint";
                case "bit": return "boolean";
                case "decimal": case "numeric": case "dec":
                    return p0 == null ? "numeric(18,0)" : "numeric(" + p0 + "," + (p1 ?? "0") + ")";
                case "money": return "numeric(19,4)";
                case "smallmoney": return "numeric(10,4)";
                case "float": return p0 != null && int.Parse(p0) <= 24 ? "real" : "double precision";
                case "real": return "real";
                // SQL Server rounds datetime to steps of about 3 ms and smalldatetime to the
                // minute; timestamp(3) keeps any millisecond for both.
                case "datetime": case "smalldatetime": return "timestamp(3)";
                case "datetime2": return "timestamp";
                case "date": return "date";
                case "time": return "time";
                // timestamptz stores only the instant, so the offset written in a SQL Server
                // datetimeoffset value is not kept.
                case "datetimeoffset": return "timestamptz";
                case "uniqueidentifier": return "uuid";
                // timestamp and rowversion become a plain bytea column that nothing fills or
                // changes on update, unlike SQL Server's row version.
                case "varbinary": case "binary": case "image": case "timestamp": case "rowversion": return "bytea";
                case "char": case "nchar": case "varchar": case "nvarchar": case "sysname":
                    if (name == "sysname") p0 = "128";
                    // A length-less string column is unbounded text here and any other length-less
                    // string is varchar(30); SQL Server gives length 1 to columns and DECLARE, and
                    // 30 only in CAST and CONVERT.
                    return (max || p0 == null && column ? "text" : p0 == null ? "varchar(30)" : "varchar(" + p0 + ")") + ci;
                default: return "text" + ci; // text, ntext, xml, sql_variant
            }
        }

        // ---------------------------------------------------------------- expressions
        public string Expr(TSqlFragment e) => R(e);

        static string Up(Identifier i) => i?.Value.ToUpperInvariant();

        void OnFunction(FunctionCall f)
        {
            if (f.CallTarget is ExpressionCallTarget ect0) ect0.Expression.Accept(walker); // ScriptDom does not walk into a call target
            if (f.CallTarget is ExpressionCallTarget ect && f.FunctionName.Value.Equals("value", StringComparison.OrdinalIgnoreCase) && f.Parameters.Count == 2)
            {
                // CAST(x AS XML).value('xpath', 'type') -> the value through PostgreSQL's XMLTABLE
                var src = ect.Expression is CastCall cc ? "CAST(" + R(cc.Parameter) + " AS text)" : "CAST(" + R(ect.Expression) + " AS text)";
                string type = ((StringLiteral)f.Parameters[1]).Value;
                var tp = new TSql170Parser(true).ParseScalarDataType(new System.IO.StringReader(type), out _);
                string pt = tp != null ? PgType(tp) : "text";
                Put(f, () => $"CAST(tds.xmlvalue({src}, {R(f.Parameters[0])}) AS {pt})");
                return;
            }
            if (f.CallTarget != null) return;
            plainNames.Add(f.FunctionName.FirstTokenIndex);
            var a = f.Parameters;
            string A(int i) => R(a[i]);
            string Part(int i) => (a[i] as ColumnReferenceExpression)?.MultiPartIdentifier.Identifiers.Last().Value.ToLowerInvariant() ?? Unquote(toks[a[i].FirstTokenIndex].Text).ToLowerInvariant().Trim('\'');
            switch (Up(f.FunctionName))
            {
                // COALESCE takes the wider type of its arguments, while SQL Server's ISNULL
                // returns the first argument's type and may truncate the second.
                case "ISNULL": Put(f, () => $"COALESCE({A(0)}, {A(1)})"); break;
                // SYSDATETIME and SYSUTCDATETIME give datetime2(7) in SQL Server; here they are
                // cut to milliseconds like GETDATE.
                case "GETDATE": case "SYSDATETIME": Put(f, () => "CAST(clock_timestamp() AS timestamp(3))"); break;
                case "GETUTCDATE": case "SYSUTCDATETIME": Put(f, () => "CAST(clock_timestamp() AT TIME ZONE 'UTC' AS timestamp(3))"); break;
                case "DATEADD": Put(f, () => $"tds.dateadd('{Part(0)}', {A(1)}, {A(2)})"); break;
                case "DATEDIFF": Put(f, () => $"tds.datediff('{Part(0)}', {A(1)}, {A(2)})"); break;
                case "DATEPART": Put(f, () => $"CAST(date_part('{Part(0)}', CAST({A(1)} AS timestamp)) AS integer)"); break;
                case "YEAR": case "MONTH": case "DAY":
                    Put(f, () => $"CAST(date_part('{f.FunctionName.Value.ToLowerInvariant()}', CAST({A(0)} AS timestamp)) AS integer)"); break;
                case "LEN": Put(f, () => $"length(rtrim(CAST({A(0)} AS text)))"); break;
                // octet_length counts bytes of the text in the database encoding, while SQL Server
                // counts two bytes per character for nvarchar.
                case "DATALENGTH": Put(f, () => $"octet_length({A(0)})"); break;
                // CHARINDEX's optional third argument, the start position, is ignored.
                case "CHARINDEX": Put(f, () => $"strpos({A(1)}, {A(0)})"); break;
                case "SCOPE_IDENTITY": Put(f, () => "tds.scope_identity()"); break;
                case "NEWID": Put(f, () => "gen_random_uuid()"); break;
                case "COUNT": Put(f, () => "CAST(" + R(f) + " AS integer)"); break;
                case "COUNT_BIG": Put(f.FunctionName, () => "count"); break;
                case "REPLICATE": Put(f.FunctionName, () => "repeat"); break;
                case "SPACE": Put(f, () => $"repeat(' ', {A(0)})"); break;
                // A database id given to DB_NAME is ignored, and the user and login functions give
                // the fixed name 'dbo' rather than the connected user.
                case "DB_NAME": Put(f, () => "current_database()"); break;
                case "USER_NAME": case "SUSER_SNAME": case "SUSER_NAME": Put(f, () => "'dbo'"); break;
                case "OBJECT_ID":
                    // SQL Server's OBJECT_ID returns an int id; here the result is a PostgreSQL
                    // regclass, or null when no such relation exists.
                    Put(f, () => a[0] is StringLiteral sl ? $"to_regclass({Lit(ObjectName(sl.Value))})" : $"to_regclass(lower({A(0)}))"); break;
                case "SERVERPROPERTY":
                    Put(f, () => Session.ServerProperty(a[0] is StringLiteral s ? s.Value : "")); break;
                // @@IDENTITY is treated as SCOPE_IDENTITY, so values generated in other scopes
                // such as triggers are not seen as in SQL Server.
                case "@@IDENTITY": Put(f, () => "tds.scope_identity()"); break;
            }
        }

        /// <summary>'tempdb..#t' or 'dbo.X' as a PostgreSQL regclass text.</summary>
        string ObjectName(string s)
        {
            var parts = s.Split('.').Select(Unquote).ToList();
            string b = parts.Last();
            if (b.StartsWith("#")) return Q(b);
            string sch = parts.Count >= 2 && parts[parts.Count - 2] != "" ? parts[parts.Count - 2] : null;
            return sch == null ? Q(b) : Q(sch) + "." + Q(b);
        }

        static readonly Dictionary<int, string> Styles = new Dictionary<int, string>
        {
            [20] = "YYYY-MM-DD HH24:MI:SS", [120] = "YYYY-MM-DD HH24:MI:SS", [21] = "YYYY-MM-DD HH24:MI:SS.MS", [121] = "YYYY-MM-DD HH24:MI:SS.MS",
            [126] = "YYYY-MM-DD\"T\"HH24:MI:SS.MS", [23] = "YYYY-MM-DD", [101] = "MM/DD/YYYY", [102] = "YYYY.MM.DD", [103] = "DD/MM/YYYY",
            [104] = "DD.MM.YYYY", [105] = "DD-MM-YYYY", [108] = "HH24:MI:SS", [111] = "YYYY/MM/DD", [112] = "YYYYMMDD",
        };

        void OnConvert(ConvertCall c)
        {
            string type = PgType(c.DataType);
            bool str = type == "text" || type.StartsWith("varchar");
            // A style applies only to a string target with a listed number; other styles,
            // including those that guide parsing a string into a date, are ignored, and without a
            // style PostgreSQL's text form replaces SQL Server's default one.
            if (c.Style is IntegerLiteral il && Styles.TryGetValue(int.Parse(il.Value), out var fmt) && str)
                Put(c, () => $"CAST(to_char({R(c.Parameter)}, '{fmt}') AS {type})");
            else Put(c, () => $"CAST({R(c.Parameter)} AS {type})");
        }

        // ---------------------------------------------------------------- statements
        /// <summary>Translates a statement that PostgreSQL runs as one command; null when it needs nothing there.</summary>
        public PgStatement Leaf(TSqlStatement st)
        {
            switch (st)
            {
                case SelectStatement s:
                    if (s.Into != null)
                    {
                        int into = s.Into.FirstTokenIndex - 1;
                        while (into > 0 && toks[into].TokenType != TSqlTokenType.Into) into--;
                        bool temp = s.Into.BaseIdentifier.Value.StartsWith("#");
                        Put(into, s.Into.LastTokenIndex, () => "INTO " + (temp ? "TEMP " : "") + Table(s.Into));
                    }
                    return new PgStatement { Sql = R(s), CurCmd = s.Into != null ? 0xC2 : 0xC1 };
                case InsertStatement i: return Insert(i.InsertSpecification);
                case UpdateStatement u: return Update(u.UpdateSpecification);
                case DeleteStatement d: return Delete(d.DeleteSpecification);
                case CreateTableStatement c: return new PgStatement { Sql = CreateTable(c) };
                case AlterTableAddTableElementStatement a: return new PgStatement { Sql = AlterAdd(a) };
                // Statements that enable or disable constraint checking are accepted and do
                // nothing.
                case AlterTableConstraintModificationStatement: return null;
                case CreateIndexStatement ci:
                    // The index name, sort directions, INCLUDE columns, filter and clustering
                    // options are dropped; PostgreSQL names the index itself.
                    return new PgStatement
                    {
                        Sql = $"CREATE {(ci.Unique ? "UNIQUE " : "")}INDEX ON {Table(ci.OnName)} ({string.Join(", ", ci.Columns.Select(x => Q(x.Column.MultiPartIdentifier.Identifiers.Last().Value)))})"
                    };
                case DropTableStatement dt:
                    return new PgStatement { Sql = "DROP TABLE " + (dt.IsIfExists ? "IF EXISTS " : "") + string.Join(", ", dt.Objects.Select(Table)) };
                default: return new PgStatement { Sql = R(st) };
            }
        }

        string Outputs(OutputClause o) => o == null ? "" : " RETURNING " + string.Join(", ", o.SelectColumns.Select(R));
        string OutputsInto(OutputIntoClause o) => o == null ? "" : " RETURNING " + string.Join(", ", o.SelectColumns.Select(R));
        string WrapInto(string dml, OutputIntoClause o)
        {
            if (o == null) return dml;
            string target = o.IntoTable is VariableTableReference v ? Q(v.Variable.Name) : R(o.IntoTable);
            string cols = o.IntoTableColumns.Count > 0 ? " (" + string.Join(", ", o.IntoTableColumns.Select(Col)) + ")" : "";
            return $"WITH tds_out AS ({dml}) INSERT INTO {target}{cols} SELECT * FROM tds_out";
        }
        string Col(ColumnReferenceExpression c) => Q(c.MultiPartIdentifier.Identifiers.Last().Value);
        string Target(TableReference t) => t is VariableTableReference v ? Q(v.Variable.Name) : R(t);

        PgStatement Insert(InsertSpecification sp)
        {
            var cols = sp.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList();
            string sql = "INSERT INTO " + Target(sp.Target) + (cols.Count > 0 ? " (" + string.Join(", ", cols.Select(Q)) + ")" : "");
            if (sp.InsertSource is ValuesInsertSource vs && vs.IsDefaultValues) sql += " DEFAULT VALUES";
            else if (sp.InsertSource is SelectInsertSource ss) sql += " " + R(ss.Select);
            else sql += " " + R(sp.InsertSource);
            sql += Outputs(sp.OutputClause) + OutputsInto(sp.OutputIntoClause);
            var r = new PgStatement { Sql = WrapInto(sql, sp.OutputIntoClause), CurCmd = sp.OutputClause != null ? 0xC1 : 0xC3, InsertColumns = cols };
            if (sp.Target is NamedTableReference nt && !nt.SchemaObject.BaseIdentifier.Value.StartsWith("#")) r.IdentityTable = Table(nt.SchemaObject);
            return r;
        }

        /// <summary>The FROM item that an UPDATE/DELETE target names (by alias or table name), if any.</summary>
        static NamedTableReference FindTarget(IEnumerable<TableReference> from, string name)
        {
            foreach (var t in from)
                switch (t)
                {
                    case NamedTableReference n when (n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value).Equals(name, StringComparison.OrdinalIgnoreCase): return n;
                    case JoinTableReference j:
                        var r = FindTarget(new[] { j.FirstTableReference, j.SecondTableReference }, name); if (r != null) return r; break;
                    case JoinParenthesisTableReference p:
                        var q = FindTarget(new[] { p.Join }, name); if (q != null) return q; break;
                }
            return null;
        }

        /// <summary>UPDATE/DELETE ... FROM: the target becomes a second instance joined by ctid; unqualified columns of the
        /// target table (outside subqueries) are qualified with the FROM item's name so that they stay unambiguous.</summary>
        string SelfJoin(TSqlFragment stmt, NamedTableReference f, FromClause from, out string exposed)
        {
            string ex = f.Alias?.Value ?? f.SchemaObject.BaseIdentifier.Value; exposed = ex;
            var cols = ses.TableColumns(Table(f.SchemaObject));
            var inner = new HashSet<ColumnReferenceExpression>(); var all = new List<ColumnReferenceExpression>();
            stmt.Accept(new Collector(all, inner));
            foreach (var c in all)
                if (!inner.Contains(c) && c.MultiPartIdentifier?.Count == 1 && c.ColumnType == ColumnType.Regular && cols.Contains(c.MultiPartIdentifier.Identifiers[0].Value.ToLowerInvariant()))
                    { var cc = c; Put(cc, () => Q(ex) + "." + Q(cc.MultiPartIdentifier.Identifiers[0].Value)); }
            return string.Join(", ", from.TableReferences.Select(R));
        }

        class Collector : TSqlFragmentVisitor
        {
            readonly List<ColumnReferenceExpression> all; readonly HashSet<ColumnReferenceExpression> inner; int depth;
            public Collector(List<ColumnReferenceExpression> a, HashSet<ColumnReferenceExpression> i) { all = a; inner = i; }
            public override void ExplicitVisit(QuerySpecification node) { depth++; base.ExplicitVisit(node); depth--; }
            public override void Visit(ColumnReferenceExpression node) { all.Add(node); if (depth > 0) inner.Add(node); }
        }

        string SetList(IList<SetClause> sets) => string.Join(", ", sets.Select(s =>
        {
            if (s is AssignmentSetClause a && a.Column != null)
            {
                string col = Col(a.Column), v = R(a.NewValue);
                return a.AssignmentKind switch
                {
                    AssignmentKind.AddEquals => $"{col} = {col} + {v}", AssignmentKind.SubtractEquals => $"{col} = {col} - {v}",
                    _ => $"{col} = {v}",
                };
            }
            // Any SET item other than a column assignment, such as SET @v = col, throws here,
            // while SQL Server accepts it.
            throw new NotSupportedException("SET clause " + R(s));
        }));

        PgStatement Update(UpdateSpecification sp)
        {
            string where = sp.WhereClause?.SearchCondition != null ? R(sp.WhereClause.SearchCondition) : null, sql;
            var nt = sp.Target as NamedTableReference;
            var f = sp.FromClause != null && nt != null && nt.SchemaObject.SchemaIdentifier == null ? FindTarget(sp.FromClause.TableReferences, nt.SchemaObject.BaseIdentifier.Value) : null;
            if (f == null && sp.FromClause != null && nt != null) f = FindTarget(sp.FromClause.TableReferences, nt.SchemaObject.BaseIdentifier.Value);
            if (f != null)
            {
                string from = SelfJoin(sp, f, sp.FromClause, out var ex);
                sql = $"UPDATE {Table(f.SchemaObject)} AS tds_t SET {SetList(sp.SetClauses)} FROM {from} WHERE tds_t.ctid = {Q(ex)}.ctid" + (where != null ? $" AND ({where})" : "");
            }
            else
            {
                string target = Target(sp.Target);
                sql = $"UPDATE {target} SET {SetList(sp.SetClauses)}" + (sp.FromClause != null ? " FROM " + string.Join(", ", sp.FromClause.TableReferences.Select(R)) : "");
                if (sp.TopRowFilter != null)
                    sql += $" WHERE ctid IN (SELECT ctid FROM {target}{(where != null ? " WHERE " + where : "")} LIMIT {R(sp.TopRowFilter.Expression)})";
                else if (where != null) sql += " WHERE " + where;
            }
            sql += Outputs(sp.OutputClause) + OutputsInto(sp.OutputIntoClause);
            return new PgStatement { Sql = WrapInto(sql, sp.OutputIntoClause), CurCmd = sp.OutputClause != null ? 0xC1 : 0xC5 };
        }

        PgStatement Delete(DeleteSpecification sp)
        {
            string where = sp.WhereClause?.SearchCondition != null ? R(sp.WhereClause.SearchCondition) : null, sql;
            var nt = sp.Target as NamedTableReference;
            var f = sp.FromClause != null && nt != null ? FindTarget(sp.FromClause.TableReferences, nt.SchemaObject.BaseIdentifier.Value) : null;
            if (f != null)
            {
                string from = SelfJoin(sp, f, sp.FromClause, out var ex);
                sql = $"DELETE FROM {Table(f.SchemaObject)} AS tds_t USING {from} WHERE tds_t.ctid = {Q(ex)}.ctid" + (where != null ? $" AND ({where})" : "");
            }
            else
            {
                string target = Target(sp.Target);
                sql = $"DELETE FROM {target}" + (sp.FromClause != null ? " USING " + string.Join(", ", sp.FromClause.TableReferences.Select(R)) : "");
                if (sp.TopRowFilter != null)
                    sql += $" WHERE ctid IN (SELECT ctid FROM {target}{(where != null ? " WHERE " + where : "")} LIMIT {R(sp.TopRowFilter.Expression)})";
                else if (where != null) sql += " WHERE " + where;
            }
            sql += Outputs(sp.OutputClause) + OutputsInto(sp.OutputIntoClause);
            return new PgStatement { Sql = WrapInto(sql, sp.OutputIntoClause), CurCmd = sp.OutputClause != null ? 0xC1 : 0xC4 };
        }

        // ---------------------------------------------------------------- DDL
        /// <summary>Names of tables and columns created, with their spelling, for the catalog of spellings.</summary>
        public readonly List<string> Created = new List<string>();

        string ColumnDef(ColumnDefinition c)
        {
            Created.Add(c.ColumnIdentifier.Value);
            var sb = new StringBuilder(Q(c.ColumnIdentifier.Value) + " ");
            // A computed column becomes a plain text column; its expression is neither stored nor
            // evaluated as in SQL Server.
            sb.Append(c.ComputedColumnExpression != null ? "text" : PgType(c.DataType, true));
            if (c.IdentityOptions != null)
            {
                // BY DEFAULT accepts explicit values in the identity column without SET
                // IDENTITY_INSERT, which SQL Server requires.
                sb.Append(" GENERATED BY DEFAULT AS IDENTITY");
                if (c.IdentityOptions.IdentitySeed != null)
                    sb.Append($" (START WITH {R(c.IdentityOptions.IdentitySeed)} INCREMENT BY {R(c.IdentityOptions.IdentityIncrement)})");
            }
            if (c.DefaultConstraint != null) sb.Append(" DEFAULT " + R(c.DefaultConstraint.Expression));
            foreach (var k in c.Constraints)
                switch (k)
                {
                    case NullableConstraintDefinition n: sb.Append(n.Nullable ? " NULL" : " NOT NULL"); break;
                    case UniqueConstraintDefinition u: sb.Append(u.IsPrimaryKey ? " PRIMARY KEY" : " UNIQUE"); break;
                    case DefaultConstraintDefinition d: sb.Append(" DEFAULT " + R(d.Expression)); break;
                    case CheckConstraintDefinition ck: sb.Append(" CHECK (" + R(ck.CheckCondition) + ")"); break;
                    case ForeignKeyConstraintDefinition fk: sb.Append(" " + ForeignKey(fk, false)); break;
                }
            return sb.ToString();
        }

        string ForeignKey(ForeignKeyConstraintDefinition fk, bool table)
        {
            string s = (table ? "FOREIGN KEY (" + string.Join(", ", fk.Columns.Select(x => Q(x.Value))) + ") " : "")
                + "REFERENCES " + Table(fk.ReferenceTableName)
                + (fk.ReferencedTableColumns.Count > 0 ? " (" + string.Join(", ", fk.ReferencedTableColumns.Select(x => Q(x.Value))) + ")" : "");
            string Act(DeleteUpdateAction a) => a switch
            {
                DeleteUpdateAction.Cascade => "CASCADE", DeleteUpdateAction.SetNull => "SET NULL", DeleteUpdateAction.SetDefault => "SET DEFAULT", _ => "NO ACTION"
            };
            return s + " ON DELETE " + Act(fk.DeleteAction) + " ON UPDATE " + Act(fk.UpdateAction);
        }

        string TableConstraint(ConstraintDefinition k) => k switch
        {
            UniqueConstraintDefinition u => (u.IsPrimaryKey ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", u.Columns.Select(x => Q(x.Column.MultiPartIdentifier.Identifiers.Last().Value))) + ")",
            ForeignKeyConstraintDefinition fk => ForeignKey(fk, true),
            CheckConstraintDefinition ck => "CHECK (" + R(ck.CheckCondition) + ")",
            _ => null,
        };

        public string TableBody(TableDefinition d)
        {
            var parts = d.ColumnDefinitions.Select(ColumnDef).Concat(d.TableConstraints.Select(TableConstraint).Where(x => x != null));
            return "(" + string.Join(", ", parts) + ")";
        }

        string CreateTable(CreateTableStatement c)
        {
            // Names with ## also become session-local TEMP tables, whereas SQL Server shares
            // global temporary tables across sessions.
            bool temp = c.SchemaObjectName.BaseIdentifier.Value.StartsWith("#");
            if (!temp) Created.Add(c.SchemaObjectName.BaseIdentifier.Value);
            string body = TableBody(c.Definition);
            if (temp) Created.Clear();
            return $"CREATE {(temp ? "TEMP " : "")}TABLE {Table(c.SchemaObjectName)} {body}";
        }

        string AlterAdd(AlterTableAddTableElementStatement a)
        {
            var t = Table(a.SchemaObjectName); var parts = new List<string>();
            foreach (var c in a.Definition.ColumnDefinitions) parts.Add("ADD COLUMN " + ColumnDef(c));
            foreach (var k in a.Definition.TableConstraints)
                if (k is DefaultConstraintDefinition d) parts.Add($"ALTER COLUMN {Q(d.Column.Value)} SET DEFAULT {R(d.Expression)}");
                else if (TableConstraint(k) is string s) parts.Add("ADD " + s);
            if (parts.Count == 0) return null;
            if (a.Definition.ColumnDefinitions.Count > 0) Created.Insert(0, a.SchemaObjectName.BaseIdentifier.Value);
            return $"ALTER TABLE {t} " + string.Join(", ", parts);
        }

        // ---------------------------------------------------------------- the walk that registers replacements
        class Walker : TSqlFragmentVisitor
        {
            readonly Translator t;
            public Walker(Translator t) { this.t = t; }

            public override void Visit(FunctionCall node) => t.OnFunction(node);
            public override void Visit(ConvertCall node) => t.OnConvert(node);
            public override void Visit(CastCall node)
            {
                t.plainNames.Add(node.FirstTokenIndex);
                if (node.DataType is XmlDataTypeReference || Up(node.DataType.Name?.BaseIdentifier) == "XML")
                    t.Put(node, () => "tds.toxml(CAST(" + t.R(node.Parameter) + " AS text))");
            }
            public override void Visit(SqlDataTypeReference node) => t.Put(node, () => PgType(node));
            public override void Visit(UserDataTypeReference node) => t.Put(node, () => PgType(node));
            public override void Visit(XmlDataTypeReference node) => t.Put(node, () => "text");
            public override void Visit(ParameterlessCall node) => t.Put(node, () => node.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp
                ? "CAST(clock_timestamp() AS timestamp(3))" : "'dbo'");
            public override void Visit(IIfCall node) => t.Put(node, () => $"CASE WHEN {t.R(node.Predicate)} THEN {t.R(node.ThenExpression)} ELSE {t.R(node.ElseExpression)} END");
            /// <summary>
            /// ILIKE treats [ ] as plain characters, so SQL Server's bracket character classes in
            /// LIKE patterns do not work here, and matching is case-insensitive whatever the
            /// collation.
            /// </summary>
            public override void Visit(LikePredicate node) => t.Put(node, () =>
                $"(CAST({t.R(node.FirstExpression)} AS text) COLLATE \"und-x-icu\" {(node.NotDefined ? "NOT " : "")}ILIKE {t.R(node.SecondExpression)}"
                + (node.EscapeExpression != null ? " ESCAPE " + t.R(node.EscapeExpression) : "") + ")");
            public override void Visit(IdentifierOrValueExpression node)
            {
                if (node.ValueExpression is StringLiteral s) t.Put(node, () => t.Q(s.Value));
            }
            public override void Visit(SchemaObjectName node) => t.Put(node, () => t.Table(node));
            public override void Visit(VariableTableReference node) =>
                t.Put(node, () => t.Q(node.Variable.Name) + (node.Alias != null ? " " + t.Q(node.Alias.Value) : ""));
            public override void Visit(NamedTableReference node)
            {
                // Table hints such as NOLOCK are removed with their WITH keyword and parentheses,
                // so they have no effect.
                if (node.TableHints.Count == 0) return;
                int s = node.TableHints[0].FirstTokenIndex - 1, e = node.TableHints.Last().LastTokenIndex + 1;
                while (s > 0 && t.toks[s].TokenType != TSqlTokenType.LeftParenthesis) s--;
                int w = s - 1; while (w > 0 && t.toks[w].TokenType == TSqlTokenType.WhiteSpace) w--;
                if (t.toks[w].TokenType == TSqlTokenType.With) s = w;
                while (e < t.toks.Count && t.toks[e].TokenType != TSqlTokenType.RightParenthesis) e++;
                t.Put(s, e, () => "");
            }
            /// <summary>
            /// In an UPDATE's OUTPUT, deleted.col becomes the bare column, which RETURNING gives
            /// with the new value; SQL Server gives the old one.
            /// </summary>
            public override void Visit(ColumnReferenceExpression node)
            {
                var ids = node.MultiPartIdentifier?.Identifiers;
                if (ids == null) return;
                // Of a column name with three or more parts only the table and column remain;
                // schema, database and server parts are dropped.
                if (ids.Count >= 3) t.Put(node, () => t.Q(ids[ids.Count - 2].Value) + "." + t.Q(ids[ids.Count - 1].Value));
                else if (ids.Count == 2 && (Up(ids[0]) == "INSERTED" || Up(ids[0]) == "DELETED")) t.Put(node, () => t.Q(ids[1].Value));
            }
            public override void Visit(SelectStarExpression node)
            {
                var ids = node.Qualifier?.Identifiers;
                if (ids != null && ids.Count == 1 && (Up(ids[0]) == "INSERTED" || Up(ids[0]) == "DELETED")) t.Put(node, () => "*");
            }
            public override void Visit(QuerySpecification node)
            {
                // TOP becomes LIMIT; PERCENT and WITH TIES are not honoured.
                if (node.TopRowFilter == null) return;
                t.Put(node.TopRowFilter, () => "");
                t.after[node.LastTokenIndex] = () => " LIMIT " + t.R(node.TopRowFilter.Expression);
            }
            public override void Visit(BooleanComparisonExpression node)
            {   // SQL Server converts '' to the other side's type (1900-01-01 for a date); PostgreSQL refuses '' as a date
                foreach (var (v, other) in new[] { (node.FirstExpression, node.SecondExpression), (node.SecondExpression, node.FirstExpression) })
                    if (v is VariableReference r && other is ColumnReferenceExpression && t.ses.IsEmptyString(r.Name))
                        t.Put(v, () => "tds.emptyas(" + t.R(other) + ")");
            }
            public override void Visit(ExistsPredicate node) => t.Put(node, () => "EXISTS " + t.R(node.Subquery));
            public override void Visit(GlobalVariableExpression node) => t.Put(node, () => t.ses.VarSql(node.Name));
        }
    }
}
