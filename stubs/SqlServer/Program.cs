// A stand-in for Microsoft SQL Server for this project: the listener, the TDS conversation of one client
// (prelogin, login, requests, attention) and the --load mode that runs a T-SQL script file through the translator.
//
//   SqlServer [--port 1433] [--pg "Host=...;Username=...;Password=..."] [--trace]
//   SqlServer --load <database> <file.sql> [--pg ...]      (creates the database when it is missing)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    static class Program
    {
        public static bool Trace;

        static int Main(string[] args)
        {
            int port = 1433; string load = null, loadFile = null;
            for (int i = 0; i < args.Length; i++)
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--pg": PgSetup.BaseConnectionString = args[++i]; break;
                    case "--trace": Trace = true; break;
                    case "--load": load = args[++i]; loadFile = args[++i]; break;
                    default: if (int.TryParse(args[i], out var p)) port = p; break;
                }
            if (Environment.GetEnvironmentVariable("SQLSTUB_TRACE") == "1") Trace = true;
            if (load != null) return Load(load, loadFile);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Runs a script (GO-separated batches) into a database, creating the database when it is missing.</summary>
        static int Load(string db, string file)
        {
            try
            {
                PgSetup.CreateDatabase(db, true);
                var ses = new Session { W = new TdsWriter(null), LoadMode = true };
                ses.Open(db);
                var script = new TSql170Parser(true).Parse(new StringReader(File.ReadAllText(file)), out var errors) as TSqlScript;
                if (errors.Count > 0) { Console.Error.WriteLine($"{file}:{errors[0].Line}: {errors[0].Message}"); return 1; }
                int n = 0;
                foreach (var b in script.Batches)
                {
                    string text = string.Concat(Enumerable.Range(b.FirstTokenIndex, b.LastTokenIndex - b.FirstTokenIndex + 1).Select(i => b.ScriptTokenStream[i].Text));
                    try { ses.RunBatch(text, false); n++; }
                    catch (Exception e) { Console.Error.WriteLine($"{file}:{b.StartLine}: {e.Message}"); return 1; }
                }
                using (var c = new Npgsql.NpgsqlCommand("INSERT INTO tds.loaded (file) VALUES (@f)", ses.Pg))
                { c.Parameters.AddWithValue("f", Path.GetFileName(file)); c.ExecuteNonQuery(); }
                Console.WriteLine($"loaded {n} batches of {file} into {db}");
                return 0;
            }
            catch (Exception e) { Console.Error.WriteLine(e.Message); return 1; }
        }

        const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, BulkLoad = 0x07, TransMgr = 0x0E;

        static void Serve(TcpClient client)
        {
            var ts = new TdsStream(client.GetStream());
            var ses = new Session();
            try
            {
                int type = ts.ReadMessage(out var data, out _);
                if (type != PreLogin) return;
                SendPreLogin(ts);
                type = ts.ReadMessage(out data, out _);
                if (type != Login7) return;
                if (!DoLogin(ts, ses, data)) return;

                Task<(int, byte[], byte)> pending = null;
                while (true)
                {
                    var (t, d, status) = pending != null ? pending.Result : ReadMsg(ts);
                    pending = null;
                    if (t < 0) break;
                    if (t == Attention) { Ack(ts); continue; }
                    var work = Task.Run(() => Handle(ts, ses, t, d, status));
                    pending = Task.Run(() => ReadMsg(ts));
                    bool attn = false;
                    while (true)
                    {
                        int i = Task.WaitAny(work, pending);
                        if (i == 0) break;
                        var m = pending.Result;
                        if (Trace) Console.Error.WriteLine($"message 0x{m.Item1:X2} while busy");
                        if (m.Item1 == Attention) { attn = true; ses.Cancel(); pending = Task.Run(() => ReadMsg(ts)); }
                        else if (m.Item1 < 0) { ses.Cancel(); work.Wait(); break; } // the client went away: stop its query
                        else { work.Wait(); break; } // the next request; it runs once this one is done
                    }
                    work.Wait();
                    if (attn) { Ack(ts); if (Trace) Console.Error.WriteLine("attention acknowledged"); }
                    if (pending != null && pending.IsCompleted && pending.Result.Item1 < 0) break;
                }
            }
            catch (Exception e) { if (Trace) Console.Error.WriteLine("connection: " + e); }
            finally
            {
                try { ses.Pg?.Dispose(); } catch { }   // an open transaction is rolled back by PostgreSQL
                client.Close();
            }
        }

        static (int, byte[], byte) ReadMsg(TdsStream ts)
        {
            try { int t = ts.ReadMessage(out var d, out var s); return (t, d, s); } catch { return (-1, null, 0); }
        }

        static void Ack(TdsStream ts)
        {
            var w = new TdsWriter(ts); w.Done(0xFD, TdsWriter.DoneAttn, 0, 0); w.Flush(true);
        }

        static void Handle(TdsStream ts, Session ses, int type, byte[] data, byte status)
        {
            ses.W = new TdsWriter(ts);
            try
            {
                if ((status & 0x18) != 0)
                {
                    ses.Reset((status & 0x10) != 0);
                    ses.W.EnvChangeBin(18, new byte[0], new byte[0]);
                }
                switch (type)
                {
                    case SqlBatch:
                        {
                            var rd = new TdsReader(data); rd.SkipAllHeaders();
                            string sql = Encoding.Unicode.GetString(data, rd.P, data.Length - rd.P);
                            if (Trace) Console.Error.WriteLine("SQL> " + sql);
                            ses.RunBatch(sql, false); break;
                        }
                    case Rpc: RunRpc(ses, data); break;
                    case TransMgr: ses.TransactionRequest(data); break;
                    case BulkLoad: ses.BulkLoad(data); break;
                    default:
                        ses.W.Message(true, 50000, 16, $"Unsupported TDS message type 0x{type:X2}");
                        ses.W.Done(0xFD, TdsWriter.DoneError, 0, 0); ses.W.Flush(true); break;
                }
            }
            catch (Exception e)
            {
                if (Trace) Console.Error.WriteLine(e);
                try { ses.WriteError(e); ses.W.Done(0xFD, TdsWriter.DoneError, 0, 0); ses.W.Flush(true); } catch { }
            }
        }

        /// <summary>An RPC request: sp_executesql with its statement and parameters (other procedures run as EXEC).</summary>
        static void RunRpc(Session ses, byte[] data)
        {
            var rd = new TdsReader(data); rd.SkipAllHeaders();
            int len = rd.U16(); string proc;
            if (len == 0xFFFF)
            {
                int id = rd.U16();
                // These prepared-statement procedures are turned into EXEC of that name below,
                // which Session.Execute answers with error 2812, whereas SQL Server runs
                // sp_prepare, sp_execute, sp_prepexec and sp_unprepare.
                proc = id switch { 10 => "sp_executesql", 13 => "sp_prepexec", 12 => "sp_execute", 11 => "sp_prepare", 15 => "sp_unprepare", _ => "sp_" + id };
            }
            else proc = rd.UStr(len);
            rd.U16();
            var names = new System.Collections.Generic.List<string>(); var values = new System.Collections.Generic.List<object>();
            while (rd.More && rd.D[rd.P] != 0xFF && rd.D[rd.P] != 0x80)
            {
                string name = rd.BVarChar(); rd.U8();
                var ti = rd.ReadTypeInfo();
                names.Add(name); values.Add(rd.ReadValue(ti));
            }
            ses.ClearParameters();
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                string sql = values.Count > 0 ? values[0] as string ?? "" : "";
                for (int i = 2; i < values.Count; i++) ses.SetParameter(names[i], values[i], null);
                if (Trace) Console.Error.WriteLine("RPC> " + sql + "  [" + string.Join(", ", Enumerable.Range(2, Math.Max(0, values.Count - 2)).Select(i => names[i] + "=" + values[i])) + "]");
                ses.RunBatch(sql, true);
            }
            else
            {
                var sb = new StringBuilder("EXEC " + proc);
                for (int i = 0; i < values.Count; i++)
                {
                    string n = string.IsNullOrEmpty(names[i]) ? "@p" + i : names[i];
                    ses.SetParameter(n, values[i], null);
                    sb.Append(i == 0 ? " " : ", ").Append(n);
                }
                ses.RunBatch(sb.ToString(), true);
            }
        }

        static void SendPreLogin(TdsStream ts)
        {
            // options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS; then the terminator
            var opts = new (byte tok, byte[] val)[]
            {
                (0, new byte[] { 13, 0, 0x0F, 0xA1, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }),
                (3, new byte[] { 0, 0, 0, 0 }), (4, new byte[] { 0 }),
            };
            var ms = new MemoryStream(); int off = opts.Length * 5 + 1;
            foreach (var (tok, val) in opts) { ms.WriteByte(tok); ms.WriteByte((byte)(off >> 8)); ms.WriteByte((byte)off); ms.WriteByte(0); ms.WriteByte((byte)val.Length); off += val.Length; }
            ms.WriteByte(0xFF);
            foreach (var (_, val) in opts) ms.Write(val, 0, val.Length);
            var b = ms.ToArray(); ts.WriteMessage(0x04, b, b.Length, true);
        }

        /// <summary>
        /// Only the database name and the packet size are read from the LOGIN7 data; the user name
        /// and password are never checked, so every login succeeds unless the database can't be
        /// opened, unlike SQL Server, which authenticates the login.
        /// </summary>
        static bool DoLogin(TdsStream ts, Session ses, byte[] d)
        {
            var rd = new TdsReader(d);
            int packetSize = BitConverter.ToInt32(d, 8);
            bool ext = (d[27] & 0x10) != 0;
            string Field(int at) { int o = d[at] | (d[at + 1] << 8), n = d[at + 2] | (d[at + 3] << 8); rd.P = o; return rd.UStr(n); }
            string db = Field(68); if (string.IsNullOrEmpty(db)) db = "master";
            var w = new TdsWriter(ts); ses.W = w;
            try { ses.Open(db); }
            catch (Exception e)
            {
                ses.WriteError(e is SqlError ? e : new SqlError(18456, "Login failed: " + e.Message, 14));
                w.Done(0xFD, TdsWriter.DoneError, 0, 0); w.Flush(true); return false;
            }
            w.EnvChange(1, db, "master");
            w.Message(false, 5701, 0, $"Changed database context to '{db}'.");
            // The collation and the language sent back are fixed, whatever the login asked for,
            // whereas SQL Server reports the ones in effect for the session.
            w.EnvChangeBin(7, TdsType.Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            w.LoginAck();
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
            w.EnvChange(4, packetSize.ToString(), "4096");
            if (ext) { w.B(0xAE); w.B(0xFF); } // FEATUREEXTACK with no features
            w.Done(0xFD, 0, 0, 0); w.Flush(true);
            ts.PacketSize = packetSize;
            return true;
        }
    }
}
