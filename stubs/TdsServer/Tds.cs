// Stand-in for SQL Server for this project's tests and runs (a TDS front for PostgreSQL); not part of the product.
// Tds: reading request payloads, building response tokens, and the TDS type encodings the client uses.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Numerics;
using System.Text;

namespace TdsServer
{
    /// <summary>Little-endian reader over one request payload.</summary>
    sealed class Reader
    {
        readonly byte[] b;
        public int Pos;
        public Reader(byte[] data, int pos = 0) { b = data; Pos = pos; }
        public bool More => Pos < b.Length;
        public byte U8() => b[Pos++];
        public ushort U16() { var v = BinaryPrimitives.ReadUInt16LittleEndian(b.AsSpan(Pos)); Pos += 2; return v; }
        public int I32() { var v = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(Pos)); Pos += 4; return v; }
        public uint U32() => (uint)I32();
        public long I64() { var v = BinaryPrimitives.ReadInt64LittleEndian(b.AsSpan(Pos)); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = b.AsSpan(Pos, n).ToArray(); Pos += n; return r; }
        public string Ucs2(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
        public string BVarChar() => Ucs2(U8());
        public void SkipAllHeaders() { int len = I32(); Pos += len - 4; }

        public byte[] Plp()
        {
            ulong total = (ulong)I64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (int n = I32(); n != 0; n = I32()) ms.Write(Bytes(n));
            return ms.ToArray();
        }
    }

    /// <summary>Growing buffer of response tokens.</summary>
    sealed class TdsBuf
    {
        public MemoryStream Ms = new MemoryStream();
        int lastDone = -1;
        public int Length => (int)Ms.Length;
        public void Truncate(int len) { Ms.SetLength(len); Ms.Position = len; if (lastDone >= len) lastDone = -1; }
        public void U8(int v) => Ms.WriteByte((byte)v);
        public void U16(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)v); Ms.Write(s); }
        public void I32(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); Ms.Write(s); }
        public void I64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); Ms.Write(s); }
        public void Bytes(byte[] v) => Ms.Write(v);
        public void Ucs2(string s) => Ms.Write(Encoding.Unicode.GetBytes(s));
        public void BVarChar(string s) { U8(s.Length); Ucs2(s); }
        public void UsVarChar(string s) { U16(s.Length); Ucs2(s); }

        /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF). MORE (0x01) is cleared on the last one by Finish.</summary>
        public void Done(byte token, int status, int curCmd, long rows)
        {
            if (token != 0xFE) { lastDone = Length; status |= 0x01; }
            U8(token); U16(status); U16(curCmd); I64(rows);
        }

        public void Finish()
        {
            if (lastDone < 0) return;
            var buf = Ms.GetBuffer();
            // the last DONE of a batch (DONEPROC never gets MORE here) ends the response
            if (buf[lastDone] == 0xFD && lastDone + 13 == Length) buf[lastDone + 1] &= 0xFE;
        }

        public void Message(byte token, int number, byte cls, string msg, int state = 1)
        {
            if (msg.Length > 4000) msg = msg.Substring(0, 4000);
            // The server name is fixed, the procedure name is empty and the line number is always
            // 1. SQL Server instead sends its own instance name and the line of the statement that
            // raised the message.
            const string server = "TdsServer";
            U8(token);
            U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + 4);
            I32(number); U8(state); U8(cls); UsVarChar(msg); BVarChar(server); BVarChar(""); I32(1);
        }

        public void EnvChange(int type, string nv, string ov)
        {
            U8(0xE3); U16(1 + 1 + nv.Length * 2 + 1 + ov.Length * 2); U8(type); BVarChar(nv); BVarChar(ov);
        }

        public void EnvChange(int type, byte[] nv, byte[] ov)
        {
            U8(0xE3); U16(1 + 1 + nv.Length + 1 + ov.Length); U8(type); U8(nv.Length); Bytes(nv); U8(ov.Length); Bytes(ov);
        }
    }

    /// <summary>A TDS TYPE_INFO with the value encoding for it (both directions).</summary>
    sealed class TypeInfo
    {
        // Chinese_PRC_CI_AS (LCID 0x0804, cp936): the client encodes VarChar/Text parameters in this code page, so
        // Chinese text survives them (with SQL_Latin1_General_CP1_CI_AS, 09 04 D0 00 34, it became "?").
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
        public static Encoding Narrow; // code page of Collation
        static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        public byte Type;
        public int MaxLen;
        public byte Prec, Scale;
        public byte[] Coll;

        public bool Plp => (Type == 0xE7 || Type == 0xA7 || Type == 0xA5) && MaxLen == 0xFFFF;
        public bool IsString => Type is 0xE7 or 0xA7 or 0x23 or 0x63;

        public static TypeInfo Int(int len) => new TypeInfo { Type = 0x26, MaxLen = len };
        public static TypeInfo NVarChar(bool plp) => new TypeInfo { Type = 0xE7, MaxLen = plp ? 0xFFFF : 8000, Coll = Collation };

        public static TypeInfo Read(Reader r)
        {
            var t = new TypeInfo { Type = r.U8() };
            switch (t.Type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: t.MaxLen = r.U8(); break;
                case 0x6A: case 0x6C: t.MaxLen = r.U8(); t.Prec = r.U8(); t.Scale = r.U8(); break;
                case 0xE7: case 0xA7: t.MaxLen = r.U16(); t.Coll = r.Bytes(5); break;
                case 0xA5: t.MaxLen = r.U16(); break;
                case 0x23: case 0x63: t.MaxLen = r.I32(); t.Coll = r.Bytes(5); break;
                // Only the integer, bit, float, money, datetime, decimal, string and binary type
                // codes above are read, and any other type throws here. SQL Server accepts
                // parameters of further types, such as uniqueidentifier, date or datetime2.
                default: throw new NotSupportedException($"TDS parameter type 0x{t.Type:X2} is not supported by this stand-in");
            }
            return t;
        }

        public void Write(TdsBuf w)
        {
            w.U8(Type);
            switch (Type)
            {
                case 0x6A: case 0x6C: w.U8(MaxLen); w.U8(Prec); w.U8(Scale); break;
                case 0xE7: case 0xA7: w.U16(MaxLen); w.Bytes(Coll ?? Collation); break;
                case 0xA5: w.U16(MaxLen); break;
                case 0x23: case 0x63: w.I32(MaxLen); w.Bytes(Coll ?? Collation); break;
                default: w.U8(MaxLen); break;
            }
        }

        public object ReadValue(Reader r)
        {
            switch (Type)
            {
                case 0x26:
                    {
                        int n = r.U8();
                        return n switch { 0 => null, 1 => (int)r.U8(), 2 => (int)(short)r.U16(), 4 => r.I32(), _ => (object)r.I64() };
                    }
                case 0x68: return r.U8() == 0 ? null : r.U8() != 0;
                case 0x6D:
                    {
                        int n = r.U8();
                        return n == 0 ? null : n == 4 ? BitConverter.Int32BitsToSingle(r.I32()) : BitConverter.Int64BitsToDouble(r.I64());
                    }
                case 0x6E:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        long hi = r.I32(); long lo = r.U32();
                        return ((hi << 32) | lo) / 10000m;
                    }
                case 0x6F:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        int days = r.I32(); long ticks = r.U32();
                        return Epoch.AddDays(days).AddTicks((long)Math.Round(ticks * 100000.0 / 3));
                    }
                case 0x6A: case 0x6C:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        bool neg = r.U8() == 0;
                        var m = new byte[16];
                        r.Bytes(n - 1).CopyTo(m, 0);
                        return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), neg, Scale);
                    }
                case 0xE7:
                    {
                        var bytes = Plp ? r.Plp() : ReadShort(r);
                        return bytes == null ? null : Encoding.Unicode.GetString(bytes);
                    }
                case 0xA7:
                    {
                        var bytes = Plp ? r.Plp() : ReadShort(r);
                        return bytes == null ? null : Narrow.GetString(bytes);
                    }
                case 0xA5: return Plp ? r.Plp() : ReadShort(r);
                case 0x23: case 0x63:
                    {
                        int n = r.I32();
                        if (n < 0) return null;
                        var bytes = r.Bytes(n);
                        return Type == 0x63 ? Encoding.Unicode.GetString(bytes) : Narrow.GetString(bytes);
                    }
                default: throw new NotSupportedException($"TDS type 0x{Type:X2}");
            }
        }

        static byte[] ReadShort(Reader r)
        {
            int n = r.U16();
            return n == 0xFFFF ? null : r.Bytes(n);
        }

        public void WriteValue(TdsBuf w, object v)
        {
            if (v is DBNull) v = null;
            switch (Type)
            {
                case 0x26:
                    if (v == null) { w.U8(0); break; }
                    w.U8(MaxLen);
                    if (MaxLen == 8) w.I64(Convert.ToInt64(v));
                    else if (MaxLen == 4) w.I32(Convert.ToInt32(v));
                    else if (MaxLen == 2) w.U16(Convert.ToInt16(v));
                    else w.U8(Convert.ToByte(v));
                    break;
                case 0x68:
                    if (v == null) { w.U8(0); break; }
                    w.U8(1); w.U8(Convert.ToBoolean(v) ? 1 : 0);
                    break;
                case 0x6D:
                    if (v == null) { w.U8(0); break; }
                    if (MaxLen == 4) { w.U8(4); w.I32(BitConverter.SingleToInt32Bits(Convert.ToSingle(v))); }
                    else { w.U8(8); w.I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); }
                    break;
                case 0x6E:
                    {
                        if (v == null) { w.U8(0); break; }
                        long x = (long)Math.Round(Convert.ToDecimal(v) * 10000m);
                        w.U8(8); w.I32((int)(x >> 32)); w.I32((int)x);
                        break;
                    }
                case 0x6F:
                    {
                        if (v == null) { w.U8(0); break; }
                        var dt = v is DateTimeOffset o ? o.LocalDateTime : Convert.ToDateTime(v);
                        if (dt.Kind == DateTimeKind.Utc) dt = dt.ToLocalTime();
                        int days = (dt.Date - Epoch).Days;
                        long t = (long)Math.Round(dt.TimeOfDay.Ticks * 3 / 100000.0);
                        if (t >= 300L * 86400) { days++; t -= 300L * 86400; }
                        w.U8(8); w.I32(days); w.I32((int)t);
                        break;
                    }
                case 0x6A: case 0x6C:
                    {
                        if (v == null) { w.U8(0); break; }
                        var d = Math.Round(Convert.ToDecimal(v), Math.Min((int)Scale, 28));
                        int[] bits = decimal.GetBits(d);
                        var mag = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                        mag *= BigInteger.Pow(10, Scale - ((bits[3] >> 16) & 0xFF));
                        var m = new byte[16];
                        mag.ToByteArray(isUnsigned: true).CopyTo(m, 0);
                        w.U8(17); w.U8(d < 0 ? 0 : 1); w.Bytes(m);
                        break;
                    }
                case 0xE7: case 0xA7:
                    {
                        bool wide = Type == 0xE7;
                        if (v == null) { if (Plp) w.I64(-1); else w.U16(0xFFFF); break; }
                        string s = Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                        if (!Plp && s.Length > (wide ? MaxLen / 2 : MaxLen)) s = s.Substring(0, wide ? MaxLen / 2 : MaxLen);
                        var bytes = wide ? Encoding.Unicode.GetBytes(s) : Narrow.GetBytes(s);
                        if (!Plp) { w.U16(bytes.Length); w.Bytes(bytes); break; }
                        w.I64(bytes.Length);
                        if (bytes.Length > 0) { w.I32(bytes.Length); w.Bytes(bytes); }
                        w.I32(0);
                        break;
                    }
                default: throw new NotSupportedException($"cannot send TDS type 0x{Type:X2}");
            }
        }
    }
}
