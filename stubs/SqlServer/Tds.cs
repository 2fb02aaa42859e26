// Stand-in for Microsoft SQL Server written for this project: the TDS wire protocol (MS-TDS 7.x)
// as far as System.Data.SqlClient uses it. Packets, tokens, and the SQL Server data types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    #region Packets

    /// <summary>
    /// Reads whole TDS messages (all packets up to the one marked end-of-message) and writes
    /// responses cut into packets of the negotiated size.
    /// </summary>
    sealed class TdsStream
    {
        readonly Stream _s;
        byte _packetId;

        /// <summary>Packet size agreed in LOGIN7 (header included).</summary>
        public int PacketSize = 4096;

        public TdsStream(Stream s) { _s = s; }

        /// <summary>
        /// Returns the next message, or null when the client closed the connection. Status is the
        /// status byte of the first packet (RESETCONNECTION is 0x08, RESETCONNECTIONSKIPTRAN 0x10).
        /// </summary>
        public byte[] ReadMessage(out byte type, out byte status)
        {
            type = 0; status = 0;
            var ms = new MemoryStream();
            var hdr = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadFull(hdr, 8)) return null;
                if (first) { type = hdr[0]; status = hdr[1]; first = false; }
                int len = (hdr[2] << 8) | hdr[3];
                var body = new byte[Math.Max(0, len - 8)];
                if (!ReadFull(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((hdr[1] & 0x01) != 0) return ms.ToArray();
            }
        }

        bool ReadFull(byte[] b, int n)
        {
            int off = 0;
            while (off < n)
            {
                int r = _s.Read(b, off, n - off);
                if (r <= 0) return false;
                off += r;
            }
            return true;
        }

        /// <summary>Sends a whole message as packets of the given type.</summary>
        public void WriteMessage(byte type, byte[] data)
        {
            int max = PacketSize - 8, off = 0;
            do
            {
                int n = Math.Min(max, data.Length - off);
                bool last = off + n >= data.Length;
                var p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                p[4] = 0; p[5] = 51; p[6] = ++_packetId; p[7] = 0;
                Buffer.BlockCopy(data, off, p, 8, n);
                _s.Write(p, 0, p.Length);
                off += n;
            } while (off < data.Length);
            _s.Flush();
        }
    }

    #endregion

    #region Reading requests

    /// <summary>Little-endian reader over a request payload.</summary>
    sealed class PayloadReader
    {
        public readonly byte[] B;
        public int Pos;
        public PayloadReader(byte[] b, int pos = 0) { B = b; Pos = pos; }
        public bool Eof => Pos >= B.Length;
        public byte U8() => B[Pos++];
        public ushort U16() { var v = BitConverter.ToUInt16(B, Pos); Pos += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(B, Pos); Pos += 4; return v; }
        public uint U32() { var v = BitConverter.ToUInt32(B, Pos); Pos += 4; return v; }
        public long I64() { var v = BitConverter.ToInt64(B, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Buffer.BlockCopy(B, Pos, r, 0, n); Pos += n; return r; }
        public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(B, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Ucs2(U8());

        /// <summary>Skips ALL_HEADERS (TDS 7.2+), which starts SQLBatch, RPC and TM requests.</summary>
        public void SkipAllHeaders()
        {
            if (B.Length - Pos < 4) return;
            uint total = BitConverter.ToUInt32(B, Pos);
            if (total >= 4 && total <= B.Length - Pos) Pos += (int)total;
        }

        /// <summary>Reads a PLP (partially length-prefixed) value; null for PLP NULL.</summary>
        public byte[] Plp()
        {
            ulong total = BitConverter.ToUInt64(B, Pos); Pos += 8;
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int chunk = I32();
                if (chunk == 0) break;
                ms.Write(B, Pos, chunk); Pos += chunk;
            }
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Decodes RPC parameter values (TYPE_INFO, then the value) of the types SqlClient sends for
    /// SqlDbType Int, SmallInt, BigInt, Bit, Money, Decimal, Float, DateTime, Char, VarChar and
    /// NVarChar into values SQLite binds: long, double, string or DBNull; datetimes as stored text.
    /// </summary>
    static class TdsParams
    {
        public static object ReadValue(PayloadReader r)
        {
            byte t = r.U8();
            if (t == 0x26 || t == 0x68 || t == 0x6D || t == 0x6E || t == 0x6F)    // INTN BITN FLTN MONEYN DATETIMN
            {
                r.U8(); // max length
                int len = r.U8();
                if (len == 0) return DBNull.Value;
                switch (t)
                {
                    case 0x26: return len == 1 ? r.U8() : len == 2 ? (short)r.U16() : len == 4 ? (long)r.I32() : r.I64();
                    case 0x68: return (long)r.U8();
                    case 0x6D: { double d = len == 4 ? BitConverter.ToSingle(r.B, r.Pos) : BitConverter.ToDouble(r.B, r.Pos); r.Pos += len; return d; }
                    case 0x6E: return (double)((len == 4 ? r.I32() : ((long)r.I32() << 32) | r.U32()) / 10000m);
                    default:
                        DateTime dt = len == 4 ? TdsTypes.Epoch.AddDays(r.U16()).AddMinutes(r.U16())
                            : TdsTypes.Epoch.AddDays(r.I32()).AddMilliseconds(Math.Round(r.U32() * 10 / 3.0));
                        return dt.ToString(TdsTypes.DateFormat, CultureInfo.InvariantCulture);
                }
            }
            if (t == 0x6A || t == 0x6C)                                            // DECIMALN, NUMERICN
            {
                r.U8(); r.U8(); byte scale = r.U8();
                int len = r.U8();
                if (len == 0) return DBNull.Value;
                byte sign = r.U8();
                decimal d = (decimal)new BigInteger(r.Bytes(len - 1), isUnsigned: true);
                for (int i = 0; i < scale; i++) d /= 10;
                return (double)(sign == 0 ? -d : d);
            }
            if (t == 0xA7 || t == 0xAF || t == 0xE7 || t == 0xEF)                  // (N)VARCHAR, (N)CHAR
            {
                ushort max = r.U16();
                r.Pos += 5; // collation
                byte[] data;
                if (max == 0xFFFF) data = r.Plp();
                else { int len = r.U16(); data = len == 0xFFFF ? null : r.Bytes(len); }
                if (data == null) return DBNull.Value;
                return t >= 0xE7 ? Encoding.Unicode.GetString(data) : TdsTypes.Ansi.GetString(data);
            }
            throw new SqlError(8016, "The incoming RPC has a parameter of data type 0x" + t.ToString("X2") + ", which this server does not support.");
        }
    }

    #endregion

    #region Types

    /// <summary>
    /// A result column's SQL Server type as sent in COLMETADATA: TDS type code, lengths, precision
    /// and scale, and how a SQLite value is turned into it.
    /// </summary>
    sealed class ColType
    {
        public byte Tds;          // 0x26 INTN, 0x68 BITN, 0x6D FLTN, 0x6E MONEYN, 0x6F DATETIMN, 0x6A DECIMALN, 0xA7/0xAF/0xE7/0xEF
        public int Len;           // fixed length, or max byte length for strings (-1 = max, sent as PLP)
        public byte Prec, Scale;
        public int PadTo;         // char(n): pad with spaces to n

        public bool IsString => Tds == 0xA7 || Tds == 0xAF || Tds == 0xE7 || Tds == 0xEF;
        public bool Unicode => Tds == 0xE7 || Tds == 0xEF;

        public static ColType Int(int len) => new ColType { Tds = 0x26, Len = len };
        public static ColType Decimal(int p, int s) => new ColType { Tds = 0x6A, Prec = (byte)p, Scale = (byte)s, Len = p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17 };
        public static ColType VarChar(int n) => new ColType { Tds = 0xA7, Len = n > 8000 || n < 0 ? -1 : Math.Max(1, n) };

        /// <summary>
        /// Maps a declared SQL Server type ("decimal(18, 2)", "char(9)", "money", "INTEGER" of an
        /// identity column) to its TDS form; null for an unknown name.
        /// </summary>
        public static ColType FromDecl(string decl)
        {
            if (string.IsNullOrWhiteSpace(decl)) return null;
            string d = decl.ToLowerInvariant().Replace(" ", "").Replace("[", "").Replace("]", "");
            int p = d.IndexOf('(');
            string name = p < 0 ? d : d.Substring(0, p);
            var args = new List<int>();
            if (p >= 0)
                foreach (var a in d.Substring(p + 1).TrimEnd(')').Split(','))
                    args.Add(a == "max" ? -1 : int.TryParse(a, out int v) ? v : 0);
            int a0 = args.Count > 0 ? args[0] : 1;
            switch (name)
            {
                case "int": case "integer": return Int(4);
                case "bigint": return Int(8);
                case "smallint": return Int(2);
                case "tinyint": return Int(1);
                case "bit": return new ColType { Tds = 0x68, Len = 1 };
                case "money": case "smallmoney": return new ColType { Tds = 0x6E, Len = 8 };
                case "float": case "real": case "double": return new ColType { Tds = 0x6D, Len = 8 };
                case "datetime": case "smalldatetime": case "date": case "datetime2": return new ColType { Tds = 0x6F, Len = 8 };
                case "decimal": case "numeric":
                    return Decimal(args.Count > 0 ? Math.Clamp(args[0], 1, 38) : 18, args.Count > 1 ? args[1] : 0);
                case "char": return new ColType { Tds = 0xAF, Len = Math.Max(1, a0), PadTo = Math.Max(1, a0) };
                case "varchar": case "text": return VarChar(name == "text" ? -1 : a0);
                case "nchar": return new ColType { Tds = 0xEF, Len = 2 * Math.Max(1, a0), PadTo = Math.Max(1, a0) };
                case "nvarchar": case "ntext":
                    return new ColType { Tds = 0xE7, Len = name == "ntext" || a0 < 0 || a0 > 4000 ? -1 : 2 * Math.Max(1, a0) };
            }
            return null;
        }

        /// <summary>Type of an expression column, guessed from the values it produced.</summary>
        public static ColType FromValues(List<object[]> rows, int col)
        {
            bool anyReal = false, anyText = false, anyInt = false, big = false;
            int maxLen = 1;
            foreach (var r in rows)
            {
                switch (r[col])
                {
                    case long l: anyInt = true; if (l > int.MaxValue || l < int.MinValue) big = true; break;
                    case double _: anyReal = true; break;
                    case string s: anyText = true; maxLen = Math.Max(maxLen, s.Length); break;
                    case byte[] b: anyText = true; maxLen = Math.Max(maxLen, b.Length); break;
                }
            }
            if (anyText || (!anyInt && !anyReal && rows.Count == 0)) return VarChar(maxLen > 8000 ? -1 : 8000);
            if (anyReal) return new ColType { Tds = 0x6D, Len = 8 };
            return Int(big ? 8 : 4);
        }
    }

    /// <summary>Shared constants and conversions of the SQL Server types.</summary>
    static class TdsTypes
    {
        /// <summary>Code page 1252 of the SQL_Latin1_General_CP1_CI_AS collation.</summary>
        public static readonly Encoding Ansi;
        /// <summary>SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case-insensitive, sort id 52.</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        /// <summary>How datetimes are stored in SQLite, so that text order is time order.</summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        static TdsTypes()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Ansi = Encoding.GetEncoding(1252);
        }

        static readonly string[] _dateFormats = {
            DateFormat, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "M/d/yyyy", "M/d/yyyy H:mm", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "yyyyMMdd" };

        /// <summary>Parses a stored or literal datetime text; false when it is not one.</summary>
        public static bool TryParseDate(string s, out DateTime d) =>
            DateTime.TryParseExact(s.Trim(), _dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);

        /// <summary>Converts a SQLite value to decimal; false when it is not numeric.</summary>
        public static bool ToDecimal(object v, out decimal d)
        {
            d = 0;
            try
            {
                switch (v)
                {
                    case long l: d = l; return true;
                    case double x: d = (decimal)x; return true;
                    case string s: return decimal.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                }
            }
            catch (OverflowException) { }
            return false;
        }
    }

    #endregion

    #region Writing tokens

    /// <summary>
    /// Builds a token stream (COLMETADATA, ROW, DONE, ERROR, ENVCHANGE, LOGINACK, ...) in memory;
    /// the session sends it as one TABULAR_RESULT message.
    /// </summary>
    sealed class TokenWriter
    {
        readonly MemoryStream _m = new MemoryStream();
        public byte[] ToArray() => _m.ToArray();

        public void U8(int v) => _m.WriteByte((byte)v);
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void I32(int v) => Raw(BitConverter.GetBytes(v));
        public void I64(long v) => Raw(BitConverter.GetBytes(v));
        public void Raw(byte[] b) => _m.Write(b, 0, b.Length);
        public void BVarChar(string s) { s ??= ""; if (s.Length > 255) s = s.Substring(0, 255); U8(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
        public void USVarChar(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

        /// <summary>DONE (0xFD), DONEINPROC (0xFF) or DONEPROC (0xFE).</summary>
        public void Done(byte token, int status, int curCmd, long count)
        {
            U8(token); U16(status); U16(curCmd); I64(count);
        }

        /// <summary>ERROR (0xAA) or INFO (0xAB) token.</summary>
        public void Message(bool error, int number, int cls, string text, string server = "STANDIN")
        {
            var body = new TokenWriter();
            body.I32(number); body.U8(1); body.U8(cls);
            body.USVarChar(text); body.BVarChar(server); body.BVarChar(""); body.I32(1);
            var b = body.ToArray();
            U8(error ? 0xAA : 0xAB); U16(b.Length); Raw(b);
        }

        /// <summary>ENVCHANGE with string values (database 1, language 2, packet size 4).</summary>
        public void EnvChange(int type, string newV, string oldV)
        {
            var body = new TokenWriter();
            body.U8(type); body.BVarChar(newV); body.BVarChar(oldV);
            var b = body.ToArray();
            U8(0xE3); U16(b.Length); Raw(b);
        }

        /// <summary>ENVCHANGE with binary values (collation 7, transactions 8/9/10).</summary>
        public void EnvChange(int type, byte[] newV, byte[] oldV)
        {
            U8(0xE3); U16(3 + newV.Length + oldV.Length); U8(type);
            U8(newV.Length); Raw(newV); U8(oldV.Length); Raw(oldV);
        }

        public void ColMetadata(List<string> names, List<ColType> types)
        {
            U8(0x81); U16(names.Count);
            for (int i = 0; i < names.Count; i++)
            {
                var t = types[i];
                I32(0); U16(0x0009);  // user type; flags: nullable, updatable
                U8(t.Tds);
                switch (t.Tds)
                {
                    case 0x6A: U8(t.Len); U8(t.Prec); U8(t.Scale); break;
                    case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                        U16(t.Len < 0 ? 0xFFFF : t.Len); Raw(TdsTypes.Collation); break;
                    default: U8(t.Len); break;
                }
                BVarChar(names[i]);
            }
        }

        public void Row(List<ColType> types, object[] values)
        {
            U8(0xD1);
            for (int i = 0; i < types.Count; i++) Value(types[i], values[i]);
        }

        /// <summary>Writes one SQLite value in the column's TDS form; unconvertible values go as NULL.</summary>
        void Value(ColType t, object v)
        {
            if (v == null || v is DBNull) { Null(t); return; }
            switch (t.Tds)
            {
                case 0x26:
                    if (!TdsTypes.ToDecimal(v, out decimal iv)) { Null(t); return; }
                    long l = (long)Math.Truncate(iv);
                    U8(t.Len);
                    if (t.Len == 1) U8((int)l); else if (t.Len == 2) U16((int)l); else if (t.Len == 4) I32((int)l); else I64(l);
                    return;
                case 0x68:
                    if (!TdsTypes.ToDecimal(v, out decimal bv)) { Null(t); return; }
                    U8(1); U8(bv != 0 ? 1 : 0); return;
                case 0x6D:
                    if (!TdsTypes.ToDecimal(v, out _) && !(v is double)) { Null(t); return; }
                    U8(8); Raw(BitConverter.GetBytes(v is double dd ? dd : Convert.ToDouble(v, CultureInfo.InvariantCulture))); return;
                case 0x6E:
                    {
                        if (!TdsTypes.ToDecimal(v, out decimal m)) { Null(t); return; }
                        long units = (long)Math.Round(m * 10000m);
                        U8(8); I32((int)(units >> 32)); I32((int)(units & 0xFFFFFFFF)); return;
                    }
                case 0x6F:
                    {
                        if (!(v is string s) || !TdsTypes.TryParseDate(s, out DateTime d)) { Null(t); return; }
                        int days = (d.Date - TdsTypes.Epoch).Days;
                        long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                        if (ticks >= 300L * 86400) { days++; ticks = 0; }
                        U8(8); I32(days); I32((int)ticks); return;
                    }
                case 0x6A:
                    {
                        if (!TdsTypes.ToDecimal(v, out decimal m)) { Null(t); return; }
                        m = Math.Round(m, t.Scale);
                        decimal scaled = Math.Abs(m);
                        for (int i = 0; i < t.Scale; i++) scaled *= 10;
                        var mant = new BigInteger(Math.Truncate(scaled)).ToByteArray(isUnsigned: true);
                        U8(t.Len); U8(m < 0 ? 0 : 1);
                        var buf = new byte[t.Len - 1];
                        Buffer.BlockCopy(mant, 0, buf, 0, Math.Min(mant.Length, buf.Length));
                        Raw(buf); return;
                    }
            }
            string str = v switch
            {
                string s => s,
                double x => x.ToString("R", CultureInfo.InvariantCulture),
                byte[] b => Convert.ToHexString(b),
                _ => Convert.ToString(v, CultureInfo.InvariantCulture)
            };
            if (t.PadTo > 0 && str.Length < t.PadTo) str = str.PadRight(t.PadTo);
            var bytes = t.Unicode ? Encoding.Unicode.GetBytes(str) : TdsTypes.Ansi.GetBytes(str);
            if (t.Len < 0)
            {
                I64(bytes.Length);
                if (bytes.Length > 0) { I32(bytes.Length); Raw(bytes); }
                I32(0);
            }
            else { U16(bytes.Length); Raw(bytes); }
        }

        void Null(ColType t)
        {
            if (t.IsString) { if (t.Len < 0) I64(-1); else U16(0xFFFF); }
            else U8(0);
        }
    }

    #endregion
}
