// A stand-in for Microsoft SQL Server for this project: TDS 7.4 packets, tokens and value encoding.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>TDS type codes and the few constants the stand-in uses.</summary>
    static class TdsType
    {
        public const byte Null = 0x1F, Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, DateTim4 = 0x3A, Flt4 = 0x3B,
            Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A, Int8 = 0x7F, Guid = 0x24, IntN = 0x26,
            Decimal = 0x37, Numeric = 0x3F, BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E,
            DateTimN = 0x6F, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, DateTimeOffsetN = 0x2B, Char = 0x2F,
            VarChar = 0x27, Binary = 0x2D, VarBinary = 0x25, BigVarBin = 0xA5, BigVarChr = 0xA7, BigBinary = 0xAD,
            BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF, Xml = 0xF1, Udt = 0xF0, Text = 0x23, Image = 0x22,
            NText = 0x63, SsVariant = 0x62;
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    }

    /// <summary>Type information of a column or parameter as TDS describes it.</summary>
    class TypeInfo
    {
        public byte Type; public int Length; public byte Precision, Scale; public byte[] Collation;
        public bool Plp => (Type == TdsType.NVarChar || Type == TdsType.BigVarChr || Type == TdsType.BigVarBin) && Length == 0xFFFF || Type == TdsType.Xml || Type == TdsType.Udt;
        /// <summary>
        /// Type names here are coarser than SQL Server's own. The 4-byte datetime and datetime2
        /// both come back as datetime, and the 4-byte money comes back as money. Varchar, char and
        /// every other unlisted type fall through to nvarchar. SQL Server keeps smalldatetime,
        /// datetime2, smallmoney and varchar distinct.
        /// </summary>
        public string SqlName => Type switch
        {
            TdsType.IntN => Length switch { 1 => "tinyint", 2 => "smallint", 8 => "bigint", _ => "int" },
            TdsType.Int1 => "tinyint", TdsType.Int2 => "smallint", TdsType.Int4 => "int", TdsType.Int8 => "bigint",
            TdsType.Bit or TdsType.BitN => "bit",
            TdsType.DecimalN or TdsType.NumericN or TdsType.Decimal or TdsType.Numeric => $"decimal({Precision},{Scale})",
            TdsType.FltN => Length == 4 ? "real" : "float", TdsType.Flt4 => "real", TdsType.Flt8 => "float",
            TdsType.MoneyN or TdsType.Money or TdsType.Money4 => "money",
            TdsType.DateTimN or TdsType.DateTime or TdsType.DateTim4 or TdsType.DateTime2N => "datetime",
            TdsType.DateN => "date", TdsType.TimeN => "time", TdsType.DateTimeOffsetN => "datetimeoffset",
            TdsType.Guid => "uniqueidentifier",
            TdsType.BigVarBin or TdsType.BigBinary or TdsType.VarBinary or TdsType.Binary or TdsType.Image => "varbinary",
            _ => "nvarchar",
        };
    }

    /// <summary>Reads and writes TDS packets on one connection.</summary>
    class TdsStream
    {
        readonly Stream s;
        public int PacketSize = 4096;
        public TdsStream(Stream s) { this.s = s; }

        /// <summary>Reads one whole message (all packets up to end-of-message); returns its type, or -1 at end of stream.</summary>
        public int ReadMessage(out byte[] data, out byte status)
        {
            var ms = new MemoryStream(); int type = -1; status = 0; var hdr = new byte[8];
            while (true)
            {
                if (!ReadFull(hdr, 8)) { data = null; return -1; }
                type = hdr[0]; if (ms.Length == 0) status = hdr[1];
                int len = (hdr[2] << 8) | hdr[3];
                var body = new byte[len - 8];
                if (!ReadFull(body, body.Length)) { data = null; return -1; }
                ms.Write(body, 0, body.Length);
                if ((hdr[1] & 1) != 0) break;
            }
            data = ms.ToArray(); return type;
        }

        bool ReadFull(byte[] b, int n)
        {
            int o = 0;
            while (o < n) { int r = s.Read(b, o, n - o); if (r <= 0) return false; o += r; }
            return true;
        }

        readonly object writeLock = new object();
        /// <summary>Sends a message, split into packets of the negotiated size.</summary>
        public void WriteMessage(byte type, byte[] data, int count, bool last)
        {
            lock (writeLock)
            {
                int max = PacketSize - 8, off = 0; byte id = 1;
                do
                {
                    int n = Math.Min(max, count - off);
                    bool eom = last && off + n >= count;
                    // The SPID bytes and the window byte are always zero here, whereas SQL Server
                    // puts the session's process id in the SPID field of the packets it sends.
                    var hdr = new byte[] { type, (byte)(eom ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 };
                    s.Write(hdr, 0, 8); s.Write(data, off, n); off += n;
                } while (off < count);
                s.Flush();
            }
        }
    }

    /// <summary>Builds the tokens of a server response and sends them in packets as they fill up.</summary>
    class TdsWriter
    {
        readonly TdsStream ts; // null: results are discarded (schema loading)
        MemoryStream buf = new MemoryStream();
        public TdsWriter(TdsStream ts) { this.ts = ts; }
        public bool Discard => ts == null;

        public void B(byte b) => buf.WriteByte(b);
        public void Bytes(byte[] b) => buf.Write(b, 0, b.Length);
        public void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
        public void I32(int v) { U16(v & 0xFFFF); U16((v >> 16) & 0xFFFF); }
        public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        public void BVarChar(string v) { B((byte)v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
        public void UsVarChar(string v) { U16(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }

        /// <summary>Sends whole packets when the buffer holds enough; Flush(true) ends the message.</summary>
        public void Flush(bool end)
        {
            if (ts == null) { buf.SetLength(0); return; }
            int max = ts.PacketSize - 8;
            if (!end && buf.Length < max) return;
            var data = buf.ToArray();
            int send = end ? data.Length : data.Length / max * max;
            ts.WriteMessage(0x04, data, send, end);
            buf = new MemoryStream(); buf.Write(data, send, data.Length - send);
        }

        /// <summary>A token whose body is prefixed with its length (USHORT).</summary>
        void Sized(byte token, Action body)
        {
            B(token); long at = buf.Position; U16(0); body();
            long end = buf.Position; buf.Position = at; U16((int)(end - at - 2)); buf.Position = end;
        }

        public void EnvChange(byte type, string nv, string ov) => Sized(0xE3, () => { B(type); BVarChar(nv); BVarChar(ov); });
        public void EnvChangeBin(byte type, byte[] nv, byte[] ov) => Sized(0xE3, () => { B(type); B((byte)nv.Length); Bytes(nv); B((byte)ov.Length); Bytes(ov); });

        public void Message(bool error, int number, byte cls, string msg, int line = 1) => Sized(error ? (byte)0xAA : (byte)0xAB, () =>
        {
            // The state byte is always 1 and the procedure name is always empty here, whereas SQL
            // Server sends the error's own state and, for errors raised inside a procedure, that
            // procedure's name.
            I32(number); B(1); B(cls); UsVarChar(msg.Length > 4000 ? msg.Substring(0, 4000) : msg); BVarChar("EVVAFEN-STANDIN"); BVarChar(""); I32(line);
        });

        public void LoginAck() => Sized(0xAD, () =>
        {
            // The TDS version in this acknowledgement is always 7.4 and the program version is a
            // fixed value, whatever the client's login asked for, whereas SQL Server answers with
            // the version it agrees to for that client.
            B(1); Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVarChar("Microsoft SQL Server");
            Bytes(new byte[] { 13, 0, 0x0F, 0xA0 });
        });

        public const int DoneMore = 1, DoneError = 2, DoneInXact = 4, DoneCount = 0x10, DoneAttn = 0x20;
        public void Done(byte token, int status, int curCmd, long rows)
        {
            B(token); U16(status); U16(curCmd); I64(rows); Flush(false);
        }

        public void ReturnStatus(int v) { B(0x79); I32(v); }

        public void ColMetadata(IList<Column> cols)
        {
            B(0x81); U16(cols.Count);
            foreach (var c in cols)
            {
                // The user type is always written as zero here, whereas SQL Server reports each
                // column's own user type.
                I32(0); U16(c.Flags); WriteTypeInfo(c.Info); BVarChar(c.Name.Length > 128 ? c.Name.Substring(0, 128) : c.Name);
            }
        }

        /// <summary>
        /// Only IntN, BitN, FltN, DateTimN, Guid, the N decimal types, NVarChar and BigVarBin get
        /// their length, precision and scale, or collation written. Any other type code goes out as
        /// the bare type byte, whereas SQL Server writes the full TYPE_INFO for every type it
        /// returns.
        /// </summary>
        void WriteTypeInfo(TypeInfo t)
        {
            B(t.Type);
            switch (t.Type)
            {
                case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.DateTimN: case TdsType.Guid: B((byte)t.Length); break;
                case TdsType.DecimalN: case TdsType.NumericN: B((byte)t.Length); B(t.Precision); B(t.Scale); break;
                case TdsType.NVarChar: U16(t.Length); Bytes(TdsType.Collation); break;
                case TdsType.BigVarBin: U16(t.Length); break;
            }
        }

        public void Row(IList<Column> cols, object[] vals)
        {
            B(0xD1);
            for (int i = 0; i < cols.Count; i++) WriteValue(cols[i].Info, vals[i]);
            Flush(false);
        }

        /// <summary>
        /// Only the type codes handled below can be sent and any other throws, so result columns
        /// here are limited to these. SQL Server can return every type that TYPE_INFO describes.
        /// </summary>
        void WriteValue(TypeInfo t, object v)
        {
            bool isNull = v == null || v is DBNull;
            switch (t.Type)
            {
                case TdsType.IntN:
                    if (isNull) { B(0); break; }
                    B((byte)t.Length);
                    long l = Convert.ToInt64(v);
                    if (t.Length == 1) B((byte)l); else if (t.Length == 2) U16((int)l); else if (t.Length == 4) I32((int)l); else I64(l);
                    break;
                case TdsType.BitN:
                    if (isNull) { B(0); break; }
                    B(1); B(Convert.ToBoolean(v) ? (byte)1 : (byte)0); break;
                case TdsType.FltN:
                    if (isNull) { B(0); break; }
                    B((byte)t.Length);
                    if (t.Length == 4) Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); else Bytes(BitConverter.GetBytes(Convert.ToDouble(v)));
                    break;
                case TdsType.DecimalN: case TdsType.NumericN:
                    if (isNull) { B(0); break; }
                    WriteDecimal(Convert.ToDecimal(v), t); break;
                case TdsType.DateTimN:
                    if (isNull) { B(0); break; }
                    B(8); var dt = (DateTime)v; var b = new DateTime(1900, 1, 1);
                    int days = (int)Math.Floor((dt - b).TotalDays);
                    long ticks = (dt - b.AddDays(days)).Ticks;
                    long t300 = (long)Math.Round(ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (t300 >= 300L * 86400) { days++; t300 = 0; }
                    I32(days); I32((int)t300); break;
                case TdsType.Guid:
                    if (isNull) { B(0); break; }
                    B(16); Bytes(((Guid)v).ToByteArray()); break;
                case TdsType.NVarChar:
                    {
                        byte[] data = isNull ? null : Encoding.Unicode.GetBytes(v is string s ? s : Text(v));
                        if (t.Length == 0xFFFF) Plp(data);
                        else if (data == null) U16(0xFFFF);
                        else { if (data.Length > t.Length) Array.Resize(ref data, t.Length); U16(data.Length); Bytes(data); }
                        break;
                    }
                case TdsType.BigVarBin:
                    {
                        byte[] data = isNull ? null : (byte[])v;
                        if (t.Length == 0xFFFF) Plp(data); else if (data == null) U16(0xFFFF); else { U16(data.Length); Bytes(data); }
                        break;
                    }
                default: throw new InvalidOperationException("type " + t.Type);
            }
        }

        static string Text(object v) => v switch
        {
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff"),
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            Array a => string.Join(",", System.Linq.Enumerable.Cast<object>(a)),
            _ => v.ToString(),
        };

        void Plp(byte[] data)
        {
            if (data == null) { I64(-1); return; }
            I64(data.Length);
            for (int o = 0; o < data.Length; o += 8000)
            {
                int n = Math.Min(8000, data.Length - o); I32(n); buf.Write(data, o, n); Flush(false);
            }
            I32(0);
        }

        void WriteDecimal(decimal d, TypeInfo t)
        {
            d = Math.Round(d, t.Scale, MidpointRounding.AwayFromZero);
            int[] bits = decimal.GetBits(d);
            int scale = (bits[3] >> 16) & 0xFF;
            var mag = new System.Numerics.BigInteger(new byte[] {
                (byte)bits[0], (byte)(bits[0] >> 8), (byte)(bits[0] >> 16), (byte)(bits[0] >> 24),
                (byte)bits[1], (byte)(bits[1] >> 8), (byte)(bits[1] >> 16), (byte)(bits[1] >> 24),
                (byte)bits[2], (byte)(bits[2] >> 8), (byte)(bits[2] >> 16), (byte)(bits[2] >> 24), 0 });
            mag *= System.Numerics.BigInteger.Pow(10, t.Scale - scale);
            int n = t.Length - 1;
            B((byte)t.Length); B(d < 0 ? (byte)0 : (byte)1);
            var mb = mag.ToByteArray(); var outb = new byte[n];
            Array.Copy(mb, outb, Math.Min(n, mb.Length)); Bytes(outb);
        }
    }

    /// <summary>One result column: its name, flags and type.</summary>
    class Column
    {
        public string Name; public TypeInfo Info; public int Flags = 0x09; // nullable, read/write
    }

    /// <summary>Reads the client's data: ALL_HEADERS, TYPE_INFO and values in RPC parameters and bulk-load rows.</summary>
    class TdsReader
    {
        public readonly byte[] D; public int P;
        public TdsReader(byte[] d, int p = 0) { D = d; P = p; }
        public bool More => P < D.Length;
        public byte U8() => D[P++];
        public int U16() { int v = D[P] | (D[P + 1] << 8); P += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(D, P); P += 4; return v; }
        public long I64() { long v = BitConverter.ToInt64(D, P); P += 8; return v; }
        public byte[] Take(int n) { var b = new byte[n]; Array.Copy(D, P, b, 0, n); P += n; return b; }
        public string UStr(int chars) { var s = Encoding.Unicode.GetString(D, P, chars * 2); P += chars * 2; return s; }
        public string BVarChar() => UStr(U8());
        public void SkipAllHeaders() { if (D.Length >= 4) { int n = BitConverter.ToInt32(D, 0); if (n >= 4 && n <= D.Length) P = n; } }

        public TypeInfo ReadTypeInfo()
        {
            var t = new TypeInfo { Type = U8() };
            switch (t.Type)
            {
                case TdsType.Int1: t.Length = 1; break;
                case TdsType.Bit: t.Length = 1; break;
                case TdsType.Int2: t.Length = 2; break;
                case TdsType.Int4: case TdsType.Flt4: case TdsType.DateTim4: case TdsType.Money4: t.Length = 4; break;
                case TdsType.Int8: case TdsType.Flt8: case TdsType.DateTime: case TdsType.Money: t.Length = 8; break;
                case TdsType.Null: break;
                case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.MoneyN: case TdsType.DateTimN: case TdsType.Guid:
                    t.Length = U8(); break;
                case TdsType.DecimalN: case TdsType.NumericN: case TdsType.Decimal: case TdsType.Numeric:
                    t.Length = U8(); t.Precision = U8(); t.Scale = U8(); break;
                case TdsType.DateN: t.Length = 3; break;
                case TdsType.TimeN: case TdsType.DateTime2N: case TdsType.DateTimeOffsetN: t.Scale = U8(); break;
                case TdsType.BigVarChr: case TdsType.BigChar: case TdsType.NVarChar: case TdsType.NChar:
                    t.Length = U16(); t.Collation = Take(5); break;
                case TdsType.BigVarBin: case TdsType.BigBinary: t.Length = U16(); break;
                case TdsType.VarChar: case TdsType.Char: case TdsType.VarBinary: case TdsType.Binary: t.Length = U8(); break;
                case TdsType.Text: case TdsType.NText: t.Length = I32(); t.Collation = Take(5); break;
                case TdsType.Image: t.Length = I32(); break;
                case TdsType.Xml: if (U8() != 0) { BVarChar(); BVarChar(); UStr(U16()); } break;
                default: throw new NotSupportedException("TDS type 0x" + t.Type.ToString("X2"));
            }
            return t;
        }

        /// <summary>Reads one value of the given type; text and binary long types in bulk rows carry a text pointer first.</summary>
        public object ReadValue(TypeInfo t, bool bulkRow = false)
        {
            switch (t.Type)
            {
                case TdsType.Null: return null;
                case TdsType.Int1: return (int)U8();
                case TdsType.Bit: return U8() != 0;
                case TdsType.Int2: return (short)U16();
                case TdsType.Int4: return I32();
                case TdsType.Int8: return I64();
                case TdsType.Flt4: return (double)BitConverter.ToSingle(Take(4), 0);
                case TdsType.Flt8: return BitConverter.ToDouble(Take(8), 0);
                case TdsType.DateTime: return DateTimeValue(8);
                case TdsType.DateTim4: return DateTimeValue(4);
                case TdsType.Money: return MoneyValue(8);
                case TdsType.Money4: return MoneyValue(4);
            }
            if (t.Plp) return ReadPlp(t);
            if (t.Type == TdsType.Text || t.Type == TdsType.NText || t.Type == TdsType.Image)
            {
                int n;
                if (bulkRow) { int tp = U8(); if (tp == 0) return null; P += tp + 8; n = I32(); }
                else { n = I32(); if (n == -1) return null; } // RPC parameters carry no text pointer
                var raw = Take(n);
                return t.Type == TdsType.NText ? Encoding.Unicode.GetString(raw) : t.Type == TdsType.Text ? Encoding.Latin1.GetString(raw) : raw;
            }
            int len;
            if (t.Type == TdsType.BigVarChr || t.Type == TdsType.BigChar || t.Type == TdsType.NVarChar || t.Type == TdsType.NChar
                || t.Type == TdsType.BigVarBin || t.Type == TdsType.BigBinary)
            { len = U16(); if (len == 0xFFFF) return null; }
            else { len = U8(); if (len == 0) return t.Type == TdsType.VarChar || t.Type == TdsType.Char ? null : null; }
            switch (t.Type)
            {
                case TdsType.IntN:
                    return len switch { 1 => (object)(int)U8(), 2 => (short)U16(), 4 => I32(), _ => I64() };
                case TdsType.BitN: return U8() != 0;
                case TdsType.FltN: return len == 4 ? (double)BitConverter.ToSingle(Take(4), 0) : BitConverter.ToDouble(Take(8), 0);
                case TdsType.MoneyN: return MoneyValue(len);
                case TdsType.DateTimN: return DateTimeValue(len);
                case TdsType.Guid: return new Guid(Take(16));
                case TdsType.DecimalN: case TdsType.NumericN: case TdsType.Decimal: case TdsType.Numeric:
                    {
                        // Mono's SqlBulkCopy writes all 16 bytes of the value whatever length it announces
                        bool pos = U8() == 1; var mag = Take(bulkRow ? 16 : len - 1);
                        var bi = new System.Numerics.BigInteger(mag, isUnsigned: true);
                        decimal d = decimal.Divide((decimal)bi, Pow10(t.Scale));
                        return pos ? d : -d;
                    }
                case TdsType.DateN: return DateFromDays(Take(3));
                case TdsType.TimeN: return TimeValue(len - 0, t.Scale);
                case TdsType.DateTime2N:
                    {
                        var tm = TimeValue(len - 3, t.Scale); var date = DateFromDays(Take(3)); return date + tm;
                    }
                case TdsType.DateTimeOffsetN:
                    {
                        var tm = TimeValue(len - 5, t.Scale); var date = DateFromDays(Take(3)); int off = (short)U16();
                        return new DateTimeOffset(date + tm, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes(off));
                    }
                case TdsType.NVarChar: case TdsType.NChar: return Encoding.Unicode.GetString(Take(len));
                case TdsType.BigVarChr: case TdsType.BigChar: case TdsType.VarChar: case TdsType.Char: return Encoding.Latin1.GetString(Take(len));
                default: return Take(len);
            }
        }

        static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n; i++) r *= 10; return r; }
        DateTime DateTimeValue(int len)
        {
            if (len == 4) { int days = U16(), mins = U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins); }
            int d = I32(); uint t = (uint)I32();
            return new DateTime(1900, 1, 1).AddDays(d).AddTicks((long)Math.Round(t * (double)TimeSpan.TicksPerSecond / 300));
        }
        decimal MoneyValue(int len)
        {
            long v = len == 4 ? I32() : ((long)I32() << 32) | (uint)I32();
            return v / 10000m;
        }
        DateTime DateFromDays(byte[] b) => new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
        TimeSpan TimeValue(int len, int scale)
        {
            long v = 0; for (int i = 0; i < len; i++) v |= (long)U8() << (8 * i);
            for (int i = scale; i < 7; i++) v *= 10;
            return TimeSpan.FromTicks(v);
        }

        object ReadPlp(TypeInfo t)
        {
            long total = I64(); if (total == -1) return null;
            var ms = new MemoryStream();
            while (true) { int n = I32(); if (n == 0) break; ms.Write(D, P, n); P += n; }
            var b = ms.ToArray();
            if (t.Type == TdsType.BigVarBin) return b;
            if (t.Type == TdsType.BigVarChr) return Encoding.Latin1.GetString(b);
            return Encoding.Unicode.GetString(b);
        }
    }
}
