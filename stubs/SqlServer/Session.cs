// A stand-in for Microsoft SQL Server for this project: one client connection. It runs T-SQL batches statement by
// statement on its PostgreSQL connection (variables, IF/WHILE, cursors, table variables and transactions are kept
// here) and writes the results back as TDS tokens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>An error that goes back to the client as an ERROR token.</summary>
    class SqlError : Exception
    {
        public int Number; public byte Class;
        public SqlError(int number, string msg, byte cls = 16) : base(msg) { Number = number; Class = cls; }
    }

    class Session
    {
        public NpgsqlConnection Pg;
        public string Database;
        public TdsWriter W;
        public volatile bool Cancelled;
        NpgsqlCommand current;
        readonly int spid;
        static int nextSpid = 51;

        class Var { public object Value; public string Type; }
        readonly Dictionary<string, Var> vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        class Cursor { public SelectStatement Select; public List<object[]> Rows; public int Pos; }
        readonly Dictionary<string, Cursor> cursors = new Dictionary<string, Cursor>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> tableVars = new List<string>(); // table variables, and #temp tables of an sp_executesql call: dropped at its end
        readonly Dictionary<string, string> spell = new Dictionary<string, string>();
        Dictionary<string, string> dbNames = new Dictionary<string, string>();
        readonly Dictionary<string, HashSet<string>> columnsCache = new Dictionary<string, HashSet<string>>();
        long rowCount; int fetchStatus = -1; bool noCount, fmtOnly, rpc;
        public long TranId; public bool InTran => TranId != 0;
        static long nextTran = 1;
        int tranCount;
        readonly HashSet<string> savepoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public (string Table, List<string> Columns)? PendingBulk;
        /// <summary>Loading a schema script into a given database: USE and CREATE/DROP DATABASE in it are skipped.</summary>
        public bool LoadMode;

        /// <summary>
        /// Session ids count up across the whole process and are never handed out again, whereas
        /// SQL Server reuses the ids of closed sessions.
        /// </summary>
        public Session() { spid = System.Threading.Interlocked.Increment(ref nextSpid); }

        // ------------------------------------------------------------ connection and database
        public void Open(string db)
        {
            var c = new NpgsqlConnection(PgSetup.ConnectionString(db.Equals("master", StringComparison.OrdinalIgnoreCase) ? "postgres" : db));
            try { c.Open(); }
            catch (PostgresException e) when (e.SqlState == "3D000")
            {
                c.Dispose();
                throw new SqlError(4060, $"Cannot open database \"{db}\" requested by the login. The login failed.", 11);
            }
            PgSetup.Ensure(c);
            Pg?.Dispose(); Pg = c; Database = db; TranId = 0; tranCount = 0;
            LoadNames();
        }

        void LoadNames()
        {
            var d = new Dictionary<string, string>();
            using (var cmd = new NpgsqlCommand("SELECT lname, name FROM tds.names", Pg))
            using (var r = cmd.ExecuteReader()) while (r.Read()) d[r.GetString(0)] = r.GetString(1);
            dbNames = d; columnsCache.Clear();
        }

        /// <summary>Clears what a pooled connection carries over (sp_reset_connection).</summary>
        public void Reset(bool keepTran)
        {
            if (!keepTran && InTran) { Raw("ROLLBACK"); TranId = 0; tranCount = 0; savepoints.Clear(); }
            if (!InTran) Raw("DISCARD TEMP");
            vars.Clear(); cursors.Clear(); spell.Clear(); noCount = false; fmtOnly = false; columnsCache.Clear();
            rowCount = 0; fetchStatus = -1; PendingBulk = null;
        }

        void Raw(string sql) { using (var c = new NpgsqlCommand(sql, Pg)) c.ExecuteNonQuery(); }

        object Scalar(string sql)
        {
            if (Program.Trace) Console.Error.WriteLine("PG= " + sql);
            using (var c = new NpgsqlCommand(sql, Pg)) { current = c; try { var v = c.ExecuteScalar(); return v is DBNull ? null : v; } finally { current = null; } }
        }

        /// <summary>Attention: stops the running PostgreSQL statement (pg_cancel_backend from a second connection).</summary>
        public void Cancel()
        {
            Cancelled = true;
            try
            {
                int pid = Pg.ProcessID;
                using (var c = new NpgsqlConnection(PgSetup.ConnectionString("postgres")))
                {
                    c.Open();
                    using (var cmd = new NpgsqlCommand($"SELECT pg_cancel_backend({pid})", c)) cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e) { if (Program.Trace) Console.Error.WriteLine("cancel: " + e.Message); }
        }

        public HashSet<string> TableColumns(string table)
        {
            if (columnsCache.TryGetValue(table, out var s)) return s;
            s = new HashSet<string>();
            using (var c = new NpgsqlCommand("SELECT attname FROM pg_attribute WHERE attrelid = to_regclass(@t) AND attnum > 0 AND NOT attisdropped", Pg))
            {
                c.Parameters.AddWithValue("t", table);
                using (var r = c.ExecuteReader()) while (r.Read()) s.Add(r.GetString(0));
            }
            return columnsCache[table] = s;
        }

        string IdentityColumn(string table)
        {
            using (var c = new NpgsqlCommand("SELECT attname FROM pg_attribute WHERE attrelid = to_regclass(@t) AND attidentity <> ''", Pg))
            { c.Parameters.AddWithValue("t", table); return c.ExecuteScalar() as string; }
        }

        /// <summary>After rows were inserted with explicit identity values, moves the identity past them.</summary>
        void SyncIdentity(string table, IEnumerable<string> cols)
        {
            var id = IdentityColumn(table);
            if (id == null || !cols.Any(c => c.Equals(id, StringComparison.OrdinalIgnoreCase))) return;
            string q = "\"" + id + "\"";
            Raw($"SELECT setval(pg_get_serial_sequence('{table.Replace("'", "''")}', '{id}'), coalesce((SELECT max({q}) FROM {table}), 0) + 1, false)");
        }

        // ------------------------------------------------------------ variables
        public void SetParameter(string name, object value, string type)
        {
            if (!name.StartsWith("@")) name = "@" + name;
            vars[name] = new Var { Value = value, Type = null };
        }
        public void ClearParameters() { vars.Clear(); }
        public bool IsEmptyString(string name) => vars.TryGetValue(name, out var v) && v.Value is string s && s.Length == 0;

        /// <summary>
        /// Each property gives a fixed value, the same for every database and connection, unlike
        /// SQL Server, which reports the real instance; a property not listed gives NULL.
        /// </summary>
        public static string ServerProperty(string name) => name.ToLowerInvariant() switch
        {
            "productversion" => "'13.0.4001.0'", "productlevel" => "'SP1'", "edition" => "'Developer Edition (64-bit)'",
            "engineedition" => "3", "servername" or "machinename" => "'EVVAFEN'", "collation" => "'SQL_Latin1_General_CP1_CI_AS'",
            "isclustered" or "isfulltextinstalled" or "isintegratedsecurityonly" or "ishadrenabled" => "0",
            _ => "NULL",
        };

        public const string Version = "Microsoft SQL Server 2016 (SP1) - 13.0.4001.0 (X64) (EvvaFen stand-in on PostgreSQL)";

        /// <summary>The SQL text of a variable's current value (T-SQL variables and parameters become literals).</summary>
        public string VarSql(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@ROWCOUNT": return rowCount.ToString(CultureInfo.InvariantCulture);
                case "@@FETCH_STATUS": return fetchStatus.ToString(CultureInfo.InvariantCulture);
                case "@@TRANCOUNT": return InTran ? Math.Max(1, tranCount).ToString() : "0";
                case "@@VERSION": return Translator.Lit(Version);
                case "@@SPID": return spid.ToString();
                case "@@IDENTITY": return "tds.scope_identity()";
                // @@ERROR and @@OPTIONS are always 0 here, whereas SQL Server gives the number of
                // the last statement's error and the bits of the session's SET options; @@IDENTITY
                // goes through the same lastval() call as SCOPE_IDENTITY, so it is not limited to
                // identity columns.
                case "@@ERROR": return "0";
                case "@@SERVERNAME": return "'EVVAFEN'";
                case "@@LANGUAGE": return "'us_english'";
                case "@@MAX_PRECISION": return "38";
                case "@@OPTIONS": return "0";
            }
            if (!vars.TryGetValue(name, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
            return Literal(v.Value, v.Type);
        }

        public static string Literal(object v, string type)
        {
            var ci = CultureInfo.InvariantCulture;
            switch (v)
            {
                case null: case DBNull _: return type == null ? "NULL" : $"CAST(NULL AS {type})";
                case string s: return Translator.Lit(s);
                case bool b: return b ? "true" : "false";
                case short sh: return $"CAST({sh} AS smallint)";
                case long lg: return $"CAST({lg} AS bigint)";
                case int or byte or sbyte or ushort or uint or ulong:
                    { var t = Convert.ToString(v, ci); return t.StartsWith("-") ? "(" + t + ")" : t; }
                case decimal d: { var t = d.ToString(ci); return d < 0 ? "(" + t + ")" : t; }
                case double f: return $"CAST({f.ToString("R", ci)} AS double precision)";
                case float f: return $"CAST({f.ToString("R", ci)} AS real)";
                case DateTime dt: return $"CAST('{dt.ToString("yyyy-MM-dd HH:mm:ss.fff", ci)}' AS {(type == "date" ? "date" : "timestamp(3)")})";
                case DateTimeOffset o: return $"CAST('{o.ToString("yyyy-MM-dd HH:mm:ss.fffffffzzz", ci)}' AS timestamptz)";
                case TimeSpan ts: return $"CAST('{ts.ToString("c", ci)}' AS time)";
                case Guid g: return $"CAST('{g}' AS uuid)";
                case byte[] bytes: return "'\\x" + Convert.ToHexString(bytes) + "'::bytea";
                case char c: return Translator.Lit(c.ToString());
                default: return Translator.Lit(Convert.ToString(v, ci));
            }
        }

        // ------------------------------------------------------------ batches
        class Break : Exception { }
        class Continue : Exception { }
        class Return : Exception { }

        /// <summary>Runs a T-SQL batch (SQLBatch, or the statement of sp_executesql when rpc is set) and writes the tokens.</summary>
        public void RunBatch(string sql, bool rpc)
        {
            this.rpc = rpc; Cancelled = false;
            byte doneTok = rpc ? (byte)0xFF : (byte)0xFD;
            bool failed = false;
            try
            {
                var parser = new TSql170Parser(true);
                var script = parser.Parse(new StringReader(sql), out var errors) as TSqlScript;
                if (errors.Count > 0)
                {
                    var e = errors[0];
                    throw new SqlError(102, $"Incorrect syntax near line {e.Line}: {e.Message}", 15);
                }
                // An error in any statement ends the whole batch here, including errors such as a
                // constraint violation that SQL Server treats as ending only that statement before
                // it runs the rest of the batch.
                foreach (var b in script.Batches)
                    foreach (var st in b.Statements) Exec(st);
            }
            catch (Return) { }
            catch (Exception e) { failed = true; WriteError(e); }
            finally { DropTableVars(); }
            if (rpc) { W.Done(doneTok, DoneFlags(failed ? TdsWriter.DoneError : 0), 0, 0); W.ReturnStatus(0); W.Done(0xFE, DoneFlags(failed ? TdsWriter.DoneError : 0), 0, 0); }
            else W.Done(0xFD, DoneFlags(failed ? TdsWriter.DoneError : 0), 0, 0);
            W.Flush(true);
        }

        int DoneFlags(int f) => f | (InTran ? TdsWriter.DoneInXact : 0);

        public void WriteError(Exception e)
        {
            if (W.Discard) throw e is SqlError || e is PostgresException ? e : new SqlError(50000, e.Message);
            switch (e)
            {
                case SqlError s: W.Message(true, s.Number, s.Class, s.Message); break;
                case PostgresException p:
                    int num = p.SqlState switch
                    {
                        "23505" => 2627, "23503" => 547, "23502" => 515, "42P01" => 208, "42703" => 207, "40P01" => 1205,
                        "57014" => 3621, "22P02" => 245, "22003" => 8115, "42601" => 102, "22001" => 8152, _ => 50000
                    };
                    // PostgreSQL errors keep PostgreSQL's message text and are all sent with class
                    // 16, whereas SQL Server uses its own texts and other classes for some of
                    // these numbers, such as 14 for 2627 and 13 for 1205.
                    W.Message(true, num, 16, p.MessageText + (p.Detail != null && p.SqlState.StartsWith("23") ? " " + p.Detail : "")); break;
                default: W.Message(true, 50000, 16, e.Message); Console.Error.WriteLine(e); break;
            }
        }

        void DropTableVars()
        {
            foreach (var t in tableVars) try { Raw($"DROP TABLE IF EXISTS {t}"); } catch { }
            tableVars.Clear();
        }

        void Done(int curCmd, long count, bool withCount)
        {
            W.Done(rpc ? (byte)0xFF : (byte)0xFD, DoneFlags(TdsWriter.DoneMore | (withCount && !noCount ? TdsWriter.DoneCount : 0)), curCmd, count);
        }

        Translator T(TSqlFragment f) => new Translator(this, f);

        bool Cond(BooleanExpression p)
        {
            var t = T(p); var v = Scalar($"SELECT CASE WHEN {t.R(p)} THEN 1 ELSE 0 END");
            return Convert.ToInt32(v) == 1;
        }

        object Eval(ScalarExpression e, string type)
        {
            var t = T(e); return Scalar($"SELECT CAST(({t.R(e)}) AS {type ?? "text"})");
        }

        void Assign(string name, object value)
        {
            if (!vars.TryGetValue(name, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
            v.Value = value;
        }

        void Exec(TSqlStatement st)
        {
            if (Cancelled) throw new SqlError(3621, "The statement has been terminated (attention).", 10);
            switch (st)
            {
                case BeginEndBlockStatement b: foreach (var s in b.StatementList.Statements) Exec(s); break;
                case IfStatement i:
                    if (Cond(i.Predicate)) Exec(i.ThenStatement); else if (i.ElseStatement != null) Exec(i.ElseStatement);
                    break;
                case WhileStatement w:
                    while (Cond(w.Predicate))
                    {
                        try { Exec(w.Statement); } catch (Break) { break; } catch (Continue) { }
                    }
                    break;
                case BreakStatement: throw new Break();
                case ContinueStatement: throw new Continue();
                case ReturnStatement: throw new Return();
                case DeclareVariableStatement d:
                    foreach (var v in d.Declarations)
                    {
                        string type = v.DataType is SqlDataTypeReference || v.DataType is UserDataTypeReference ? Translator.PgType(v.DataType) : "text";
                        vars[v.VariableName.Value] = new Var { Type = type, Value = v.Value != null ? Eval(v.Value, type) : null };
                    }
                    break;
                case DeclareTableVariableStatement dt:
                    {
                        var t = T(dt); string name = t.Q(dt.Body.VariableName.Value);
                        Raw($"DROP TABLE IF EXISTS {name}");
                        // The table variable becomes a temporary table, so its creation and its
                        // rows are undone by a transaction rollback, whereas a SQL Server table
                        // variable keeps its rows when the transaction is rolled back.
                        Raw($"CREATE TEMP TABLE {name} {t.TableBody(dt.Body.Definition)}");
                        MergeSpell(t); tableVars.Add(name); columnsCache.Clear();
                        break;
                    }
                case SetVariableStatement sv:
                    {
                        var name = sv.Variable.Name;
                        if (!vars.TryGetValue(name, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
                        if (sv.Expression == null) break;
                        var val = Eval(sv.Expression, v.Type);
                        if (sv.AssignmentKind == AssignmentKind.AddEquals && v.Value != null && val != null) val = Eval(sv.Expression, v.Type) is object o ? Add(v.Value, o) : null;
                        v.Value = val; rowCount = 1;
                        break;
                    }
                case SelectStatement s when s.QueryExpression is QuerySpecification q && q.SelectElements.Any(e => e is SelectSetVariable):
                    SelectAssign(s, q); break;
                case DeclareCursorStatement dc: cursors[dc.Name.Value] = new Cursor { Select = dc.CursorDefinition.Select }; break;
                case OpenCursorStatement oc:
                    {
                        var c = CursorOf(oc.Cursor);
                        var t = T(c.Select); var sql = t.Leaf(c.Select).Sql;
                        c.Rows = new List<object[]>(); c.Pos = 0;
                        using (var cmd = new NpgsqlCommand(sql, Pg))
                        using (var r = cmd.ExecuteReader())
                            while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); c.Rows.Add(row); }
                        break;
                    }
                case FetchCursorStatement fc:
                    {
                        // The fetch orientation is never read: FETCH PRIOR, FIRST, LAST, ABSOLUTE
                        // and RELATIVE all take the next row, whereas SQL Server moves as asked on
                        // a scrollable cursor.
                        var c = CursorOf(fc.Cursor);
                        if (c.Rows == null) throw new SqlError(16917, "Cursor is not open.");
                        if (c.Pos < c.Rows.Count)
                        {
                            var row = c.Rows[c.Pos++];
                            for (int i = 0; i < fc.IntoVariables.Count && i < row.Length; i++) Assign(fc.IntoVariables[i].Name, row[i] is DBNull ? null : row[i]);
                            fetchStatus = 0;
                        }
                        else fetchStatus = -1;
                        break;
                    }
                case CloseCursorStatement cc: CursorOf(cc.Cursor).Rows = null; break;
                case DeallocateCursorStatement dc: cursors.Remove(dc.Cursor.Name.Value ?? dc.Cursor.Name.Identifier?.Value ?? ""); break;
                case PredicateSetStatement ps:
                    if ((ps.Options & SetOptions.NoCount) != 0) noCount = ps.IsOn;
                    if ((ps.Options & SetOptions.FmtOnly) != 0) fmtOnly = ps.IsOn;
                    break;
                // These SET statements and PRINT are accepted and change nothing: SET ROWCOUNT
                // limits no rows, SET TRANSACTION ISOLATION LEVEL leaves PostgreSQL's level as it
                // is, and PRINT sends no message, whereas SQL Server applies each of them.
                case SetTransactionIsolationLevelStatement: case SetIdentityInsertStatement: case SetOnOffStatement: case SetCommandStatement:
                case SetRowCountStatement: case PrintStatement: case SetErrorLevelStatement:
                    break;
                case UseStatement when LoadMode: case CreateDatabaseStatement when LoadMode: case DropDatabaseStatement when LoadMode: break;
                // USE opens a new PostgreSQL connection and disposes of the old one, so an open
                // transaction is rolled back and @@TRANCOUNT drops to 0, whereas in SQL Server a
                // transaction stays open across USE.
                case UseStatement u: Open(u.DatabaseName.Value); W.EnvChange(1, u.DatabaseName.Value, Database); break;
                case BeginTransactionStatement: Begin(null); break;
                case CommitTransactionStatement: Commit(); break;
                case RollbackTransactionStatement rb: Rollback(rb.Name?.Value ?? rb.Name?.Identifier?.Value); break;
                case SaveTransactionStatement sv2: Save(sv2.Name?.Value ?? sv2.Name?.Identifier?.Value); break;
                case CreateDatabaseStatement cd: PgSetup.CreateDatabase(cd.DatabaseName.Value, false); Done(0xC2, 0, false); break;
                case DropDatabaseStatement dd: foreach (var n in dd.Databases) PgSetup.DropDatabase(n.Value); Done(0xC2, 0, false); break;
                case InsertBulkStatement ib:
                    {
                        var t = T(ib.To);
                        PendingBulk = (t.Table(ib.To), ib.ColumnDefinitions.Select(c => c.Column.ColumnIdentifier.Value).ToList());
                        Done(0xC2, 0, false); break;
                    }
                case ExecuteStatement ex: Execute(ex); break;
                default: Leaf(st); break;
            }
        }

        static object Add(object a, object b) => a is string s ? s + b : (object)(Convert.ToDecimal(a) + Convert.ToDecimal(b));

        Cursor CursorOf(CursorId id)
        {
            string n = id.Name.Value ?? id.Name.Identifier?.Value;
            if (!cursors.TryGetValue(n, out var c)) throw new SqlError(16916, $"A cursor with the name '{n}' does not exist.");
            return c;
        }

        /// <summary>SELECT @a = x, @b = y FROM ...: the last row's values are assigned.</summary>
        void SelectAssign(SelectStatement s, QuerySpecification q)
        {
            var t = T(s);
            var targets = q.SelectElements.OfType<SelectSetVariable>().Select(e => e.Variable.Name).ToList();
            var sql = "SELECT " + string.Join(", ", q.SelectElements.OfType<SelectSetVariable>().Select(e =>
            {
                string type = vars.TryGetValue(e.Variable.Name, out var v) ? v.Type : null;
                return type != null ? $"CAST(({t.R(e.Expression)}) AS {type})" : t.R(e.Expression);
            }));
            var rest = new StringBuilder();
            if (q.FromClause != null) rest.Append(" " + t.R(q.FromClause));
            if (q.WhereClause != null) rest.Append(" " + t.R(q.WhereClause));
            if (q.GroupByClause != null) rest.Append(" " + t.R(q.GroupByClause));
            if (q.HavingClause != null) rest.Append(" " + t.R(q.HavingClause));
            if (q.OrderByClause != null) rest.Append(" " + t.R(q.OrderByClause));
            object[] last = null; long n = 0;
            using (var cmd = new NpgsqlCommand(sql + rest, Pg))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) { last = new object[r.FieldCount]; r.GetValues(last); n++; }
            if (last != null) for (int i = 0; i < targets.Count; i++) Assign(targets[i], last[i] is DBNull ? null : last[i]);
            rowCount = n;
        }

        void MergeSpell(Translator t)
        {
            foreach (var kv in t.Spell) spell[kv.Key] = kv.Value;
        }

        /// <summary>The spelling of a result column: as this statement, then this connection, then the schema spells it.</summary>
        string Spelled(string pgName, Translator t)
        {
            if (pgName == "?column?") return "";
            if (t != null && t.Spell.TryGetValue(pgName, out var s)) return s;
            if (spell.TryGetValue(pgName, out s)) return s;
            if (dbNames.TryGetValue(pgName, out s)) return s;
            return pgName;
        }

        // ------------------------------------------------------------ leaf statements
        void Leaf(TSqlStatement st)
        {
            var t = T(st);
            var ps = t.Leaf(st);
            MergeSpell(t);
            if (ps == null || ps.Sql == null) return;
            string sql = ps.Sql;
            if (fmtOnly && st is SelectStatement) sql = $"SELECT * FROM ({sql}) AS tds_fmt LIMIT 0";
            Run(sql, t, ps.CurCmd, st is SelectStatement sel && sel.Into == null || ps.CurCmd == 0xC1);
            if (ps.IdentityTable != null && ps.InsertColumns?.Count > 0) SyncIdentity(ps.IdentityTable, ps.InsertColumns);
            if (t.Created.Count > 0) RecordNames(t.Created);
            var temp = st is SelectStatement si && si.Into != null ? si.Into : (st as CreateTableStatement)?.SchemaObjectName;
            if (rpc && temp != null && temp.BaseIdentifier.Value.StartsWith("#")) tableVars.Add(t.Table(temp));
            if (st is CreateTableStatement || st is DropTableStatement || st is AlterTableStatement || st is SelectStatement s2 && s2.Into != null) columnsCache.Clear();
        }

        void RecordNames(List<string> names)
        {
            foreach (var n in names)
            {
                using (var c = new NpgsqlCommand("INSERT INTO tds.names VALUES (@l, @n) ON CONFLICT (lname) DO UPDATE SET name = excluded.name", Pg))
                {
                    c.Parameters.AddWithValue("l", n.ToLowerInvariant()); c.Parameters.AddWithValue("n", n); c.ExecuteNonQuery();
                }
                dbNames[n.ToLowerInvariant()] = n;
            }
        }

        /// <summary>Runs one PostgreSQL command: rows go to the client as a result set, affected rows as a DONE count.
        /// Inside a transaction a savepoint keeps a failed statement from aborting the whole transaction.</summary>
        void Run(string sql, Translator t, int curCmd, bool rowsExpected)
        {
            if (Program.Trace) Console.Error.WriteLine("PG> " + sql);
            if (InTran) Raw("SAVEPOINT tds_stmt");
            try
            {
                using (var cmd = new NpgsqlCommand(sql, Pg))
                {
                    current = cmd;
                    using (var r = cmd.ExecuteReader())
                    {
                        long n = 0;
                        if (r.FieldCount > 0) { n = SendRows(r, t); Done(0xC1, n, true); }
                        else { n = Math.Max(0, r.RecordsAffected); Done(curCmd, n, curCmd != 0xC2 || n > 0); }
                        rowCount = n;
                    }
                }
                if (InTran) Raw("RELEASE SAVEPOINT tds_stmt");
            }
            catch
            {
                if (InTran) try { Raw("ROLLBACK TO SAVEPOINT tds_stmt"); } catch { }
                throw;
            }
            finally { current = null; }
        }

        /// <summary>Writes COLMETADATA and ROW tokens for a PostgreSQL result.</summary>
        long SendRows(NpgsqlDataReader r, Translator t)
        {
            var cols = new List<Column>(); bool buffer = false;
            var schema = fmtOnly ? r.GetColumnSchema() : null;
            for (int i = 0; i < r.FieldCount; i++)
            {
                var col = new Column { Name = Spelled(r.GetName(i), t), Info = MapType(r.GetDataTypeName(i)) };
                if (col.Info == null) { buffer = true; col.Info = new TypeInfo { Type = TdsType.DecimalN, Length = 17, Precision = 38, Scale = 0 }; }
                if (schema != null)
                {
                    col.Flags = (schema[i].AllowDBNull == false ? 0 : 1) | 0x08 | (schema[i].IsIdentity == true ? 0x10 : 0);
                    if (schema[i].BaseColumnName != null) col.Name = Spelled(schema[i].BaseColumnName, t);
                }
                cols.Add(col);
            }
            long n = 0;
            if (buffer)
            {
                var rows = new List<object[]>();
                while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
                for (int i = 0; i < cols.Count; i++)
                    if (cols[i].Info.Type == TdsType.DecimalN && cols[i].Info.Precision == 38 && MapType(r.GetDataTypeName(i)) == null)
                        cols[i].Info.Scale = (byte)Math.Min(20, rows.Select(x => x[i] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max());
                W.ColMetadata(cols);
                foreach (var row in rows) { W.Row(cols, row); n++; }
                return n;
            }
            W.ColMetadata(cols);
            var vals = new object[r.FieldCount];
            while (r.Read())
            {
                if (Cancelled) break;
                for (int i = 0; i < vals.Length; i++) vals[i] = ReadValue(r, i);
                W.Row(cols, vals); n++;
            }
            return n;
        }

        static object ReadValue(NpgsqlDataReader r, int i)
        {
            if (r.IsDBNull(i)) return null;
            try { return r.GetValue(i); }
            catch (InvalidCastException) { return r.GetFieldValue<string>(i); }
        }

        /// <summary>The TDS type for a PostgreSQL type name (as Npgsql reports it, with its modifiers); null for unconstrained numeric.</summary>
        public static TypeInfo MapType(string pg)
        {
            if (pg.StartsWith("timestamp") || pg.StartsWith("time ")) pg = System.Text.RegularExpressions.Regex.Replace(pg, @"\(\d+\)", "");
            string name = pg, args = null;
            int p = pg.IndexOf('(');
            if (p > 0) { name = pg.Substring(0, p).Trim(); args = pg.Substring(p + 1).TrimEnd(')', ' '); int q = args.IndexOf(')'); if (q >= 0) args = args.Substring(0, q); }
            if (p > 0 && pg.EndsWith("]")) name = pg;
            switch (name)
            {
                case "integer": return new TypeInfo { Type = TdsType.IntN, Length = 4 };
                case "bigint": case "oid": return new TypeInfo { Type = TdsType.IntN, Length = 8 };
                case "smallint": return new TypeInfo { Type = TdsType.IntN, Length = 2 };
                case "boolean": return new TypeInfo { Type = TdsType.BitN, Length = 1 };
                case "real": return new TypeInfo { Type = TdsType.FltN, Length = 4 };
                case "double precision": return new TypeInfo { Type = TdsType.FltN, Length = 8 };
                case "numeric":
                    {
                        if (args == null) return null;
                        var a = args.Split(',');
                        byte prec = byte.Parse(a[0].Trim()), scale = a.Length > 1 ? byte.Parse(a[1].Trim()) : (byte)0;
                        if (prec > 38) prec = 38;
                        return new TypeInfo { Type = TdsType.DecimalN, Precision = prec, Scale = scale, Length = prec <= 9 ? 5 : prec <= 19 ? 9 : prec <= 28 ? 13 : 17 };
                    }
                // date and both timestamp types are sent as the 8-byte datetime type, not as SQL
                // Server's own date, datetime2 and datetimeoffset types.
                case "timestamp without time zone": case "timestamp with time zone": case "date":
                    return new TypeInfo { Type = TdsType.DateTimN, Length = 8 };
                case "bytea": return new TypeInfo { Type = TdsType.BigVarBin, Length = 0xFFFF };
                case "uuid": return new TypeInfo { Type = TdsType.Guid, Length = 16 };
                case "character varying": case "character":
                    {
                        int n = args != null && int.TryParse(args, out var k) ? k : 0;
                        return new TypeInfo { Type = TdsType.NVarChar, Length = n > 0 && n <= 4000 ? n * 2 : 0xFFFF };
                    }
                case "name": return new TypeInfo { Type = TdsType.NVarChar, Length = 256 };
                default: return new TypeInfo { Type = TdsType.NVarChar, Length = 0xFFFF };
            }
        }

        // ------------------------------------------------------------ transactions
        static byte[] Desc(long id) => BitConverter.GetBytes(id);

        public void Begin(string name)
        {
            if (InTran) { tranCount++; return; }
            Raw("BEGIN"); TranId = System.Threading.Interlocked.Increment(ref nextTran); tranCount = 1;
            if (!W.Discard) W.EnvChangeBin(8, Desc(TranId), new byte[0]);
        }

        public void Commit()
        {
            if (!InTran) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--tranCount > 0) return;
            long id = TranId; TranId = 0; savepoints.Clear();
            Raw("COMMIT");
            if (!W.Discard) W.EnvChangeBin(9, new byte[0], Desc(id));
        }

        public void Rollback(string name)
        {
            // The name given to BEGIN TRANSACTION is not kept, so ROLLBACK with any name that is
            // not a savepoint rolls back the whole transaction, where SQL Server raises an error
            // when the name is not that of the outermost transaction.
            if (name != null && savepoints.Contains(name)) { Raw($"ROLLBACK TO SAVEPOINT \"sp_{name.ToLowerInvariant()}\""); return; }
            if (!InTran) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            long id = TranId; TranId = 0; tranCount = 0; savepoints.Clear();
            Raw("ROLLBACK");
            if (!W.Discard) W.EnvChangeBin(10, new byte[0], Desc(id));
        }

        public void Save(string name)
        {
            if (!InTran) throw new SqlError(628, "Cannot issue SAVE TRANSACTION when there is no active transaction.");
            Raw($"SAVEPOINT \"sp_{name.ToLowerInvariant()}\""); savepoints.Add(name);
        }

        static string TmName(TdsReader rd) { int n = rd.U8(); return rd.UStr(n / 2); } // its length counts bytes

        /// <summary>A transaction-manager request (begin, commit, rollback, save).</summary>
        public void TransactionRequest(byte[] data)
        {
            var rd = new TdsReader(data); rd.SkipAllHeaders();
            if (Program.Trace) Console.Error.WriteLine("TM> " + BitConverter.ToString(data, rd.P));
            int type = rd.U16(); bool failed = false;
            try
            {
                switch (type)
                {
                    case 5: rd.U8(); Begin(rd.More ? TmName(rd) : null); break;
                    case 7: Commit(); if (rd.More) { TmName(rd); if (rd.More && (rd.U8() & 1) != 0) Begin(null); } break;
                    case 8:
                        {
                            string name = rd.More ? TmName(rd) : null;
                            Rollback(string.IsNullOrEmpty(name) ? null : name);
                            if (rd.More && (rd.U8() & 1) != 0) Begin(null);
                            break;
                        }
                    case 9: Save(TmName(rd)); break;
                    default: break; // DTC requests: accepted and ignored
                }
            }
            catch (Exception e) { failed = true; WriteError(e); }
            W.Done(0xFD, DoneFlags(failed ? TdsWriter.DoneError : 0), 0, 0);
            W.Flush(true);
        }

        // ------------------------------------------------------------ EXEC and the procedures SqlClient itself calls
        void Execute(ExecuteStatement ex)
        {
            var pr = ex.ExecuteSpecification.ExecutableEntity as ExecutableProcedureReference;
            string name = pr?.ProcedureReference?.ProcedureReference?.Name?.BaseIdentifier?.Value ?? "";
            var args = pr.Parameters.Select(p => p.ParameterValue is StringLiteral s ? s.Value : p.ParameterValue is VariableReference v && vars.TryGetValue(v.Name, out var x) ? x.Value?.ToString() : null).ToList();
            // Only sp_tablecollations and sp_executesql are known here; every other procedure name
            // gets error 2812, while SQL Server runs any system or user procedure.
            switch (name.ToLowerInvariant())
            {
                case "sp_tablecollations_100": case "sp_tablecollations_90": case "sp_tablecollations":
                    {
                        var son = new TSql170Parser(true).ParseSchemaObjectName(new StringReader(args[0]), out _);
                        string table = T(son).Table(son);
                        var cols = new List<Column>
                        {
                            new Column { Name = "colid", Info = new TypeInfo { Type = TdsType.IntN, Length = 4 } },
                            new Column { Name = "name", Info = new TypeInfo { Type = TdsType.NVarChar, Length = 256 } },
                            new Column { Name = "tds_collation_100", Info = new TypeInfo { Type = TdsType.BigVarBin, Length = 5 } },
                            new Column { Name = "collation_name", Info = new TypeInfo { Type = TdsType.NVarChar, Length = 256 } },
                        };
                        var rows = new List<object[]>();
                        using (var c = new NpgsqlCommand("SELECT attnum, attname, format_type(atttypid, atttypmod) FROM pg_attribute WHERE attrelid = to_regclass(@t) AND attnum > 0 AND NOT attisdropped ORDER BY attnum", Pg))
                        {
                            c.Parameters.AddWithValue("t", table);
                            using (var r = c.ExecuteReader())
                                while (r.Read())
                                {
                                    bool text = MapType(r.GetString(2))?.Type == TdsType.NVarChar;
                                    // Every text column is reported with the same fixed collation,
                                    // whatever collation PostgreSQL uses for it, whereas SQL
                                    // Server reports each column's own collation.
                                    rows.Add(new object[] { (int)r.GetInt16(0), Spelled(r.GetString(1), null), text ? TdsType.Collation : null, text ? "SQL_Latin1_General_CP1_CI_AS" : null });
                                }
                        }
                        W.ColMetadata(cols); foreach (var row in rows) W.Row(cols, row);
                        Done(0xC1, rows.Count, true); break;
                    }
                case "sp_executesql":
                    // Only the statement text is passed on; the parameter definitions and values
                    // given to EXEC sp_executesql are ignored, whereas SQL Server binds them as
                    // parameters of the statement.
                    RunNested(args[0]); break;
                default:
                    throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
            }
        }

        void RunNested(string sql)
        {
            var script = new TSql170Parser(true).Parse(new StringReader(sql), out var errors) as TSqlScript;
            if (errors.Count > 0) throw new SqlError(102, "Incorrect syntax: " + errors[0].Message, 15);
            foreach (var b in script.Batches) foreach (var st in b.Statements) Exec(st);
        }

        // ------------------------------------------------------------ bulk load
        /// <summary>The rows of a BULK LOAD message (COLMETADATA + ROW tokens) after an INSERT BULK statement.</summary>
        public void BulkLoad(byte[] data)
        {
            bool failed = false; long total = 0;
            try
            {
                if (PendingBulk == null) throw new SqlError(4804, "BULK LOAD without INSERT BULK.");
                var (table, _) = PendingBulk.Value; PendingBulk = null;
                var rd = new TdsReader(data);
                if (Program.Trace) Console.Error.WriteLine("BULK> " + BitConverter.ToString(data, 0, Math.Min(400, data.Length)));
                var infos = new List<TypeInfo>(); var names = new List<string>();
                var batch = new List<string>();
                while (rd.More)
                {
                    byte tok = rd.U8();
                    if (tok == 0x81)
                    {
                        int n = rd.U16(); if (n == 0xFFFF) n = 0;
                        for (int i = 0; i < n; i++)
                        {
                            rd.I32(); rd.U16(); var ti = rd.ReadTypeInfo();
                            if (ti.Type == TdsType.Text || ti.Type == TdsType.NText || ti.Type == TdsType.Image)
                            { int parts = rd.U8(); for (int k = 0; k < parts; k++) rd.UStr(rd.U16()); }
                            infos.Add(ti); names.Add(rd.BVarChar());
                        }
                    }
                    else if (tok == 0xD1)
                    {
                        var vals = infos.Select(ti => Literal(rd.ReadValue(ti, true), null));
                        batch.Add("(" + string.Join(", ", vals) + ")"); total++;
                        if (batch.Count >= 500) { InsertRows(table, names, batch); batch.Clear(); }
                    }
                    else if (tok == 0xFD) break;
                    else throw new SqlError(4804, $"Unexpected token 0x{tok:X2} in bulk load.");
                }
                if (batch.Count > 0) InsertRows(table, names, batch);
                SyncIdentity(table, names);
            }
            catch (Exception e) { failed = true; WriteError(e); }
            W.Done(0xFD, DoneFlags(failed ? TdsWriter.DoneError : TdsWriter.DoneCount), 0, total);
            W.Flush(true);
        }

        void InsertRows(string table, List<string> names, List<string> rows)
        {
            var t = new Translator(this, new TSql170Parser(true).ParseExpression(new StringReader("1"), out _));
            string sql = $"INSERT INTO {table} ({string.Join(", ", names.Select(t.Q))}) VALUES {string.Join(", ", rows)}";
            if (InTran) Raw("SAVEPOINT tds_stmt");
            try { Raw(sql); if (InTran) Raw("RELEASE SAVEPOINT tds_stmt"); }
            catch { if (InTran) try { Raw("ROLLBACK TO SAVEPOINT tds_stmt"); } catch { } throw; }
        }
    }
}
