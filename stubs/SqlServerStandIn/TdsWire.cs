/*
 * Part of the SQL Server stand-in: the MS-TDS wire format. Splits and joins packets (8-byte
 * header), reads request payloads and writes token streams, and converts parameter and column
 * values between their TDS encodings and the typed values the stored procedures work with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>The value kinds the stand-in stores and returns.</summary>
    public enum SqlKind { Int, BigInt, Bit, Float, DateTime, String, Binary }

    /// <summary>A failure reported to the client as an ERROR token (a SqlException there).</summary>
    public class SqlError : Exception
    {
        public readonly int Number;
        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    /// <summary>One RPC parameter: name with '@', kind, value (null for SQL NULL), direction.</summary>
    public class Param
    {
        public string Name;
        public SqlKind Kind;
        public object Value;
        public bool IsOutput;
        public int Ordinal;
    }

    /// <summary>A column of a result set.</summary>
    public class Column
    {
        public string Name;
        public SqlKind Kind;
        public Column(string name, SqlKind kind) { Name = name; Kind = kind; }
    }

    /// <summary>A result set sent back as COLMETADATA, ROW tokens and DONEINPROC.</summary>
    public class ResultSet
    {
        public readonly List<Column> Columns = new List<Column>();
        public readonly List<object[]> Rows = new List<object[]>();
    }

    static class Tds
    {
        public const byte SqlBatch = 0x01, Rpc = 0x03, TabularResult = 0x04, Attention = 0x06,
            Login7 = 0x10, PreLogin = 0x12;

        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case/kana/width insensitive, sort id 52 (code page 1252).
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly Encoding Ansi = Encoding.GetEncoding(1252);
        static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        /// <summary>Reads one whole message (all packets up to end-of-message); false at end of stream.</summary>
        public static bool ReadMessage(Stream s, out byte type, out byte status, out byte[] payload)
        {
            type = 0; status = 0; payload = null;
            MemoryStream body = new MemoryStream();
            byte[] header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadExact(s, header, 8)) return false;
                if (first) { type = header[0]; status = header[1]; first = false; }
                int length = (header[2] << 8) | header[3];
                byte[] part = new byte[length - 8];
                if (!ReadExact(s, part, part.Length)) return false;
                body.Write(part, 0, part.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            payload = body.ToArray();
            return true;
        }

        static bool ReadExact(Stream s, byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = s.Read(buffer, done, count - done);
                if (n <= 0) return false;
                done += n;
            }
            return true;
        }

        /// <summary>Sends a payload as packets no longer than packetSize, the last one marked end-of-message.</summary>
        public static void WriteMessage(Stream s, byte type, byte[] payload, int packetSize, int spid)
        {
            int chunk = packetSize - 8, offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(chunk, payload.Length - offset);
                bool last = offset + n >= payload.Length;
                byte[] packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[4] = (byte)(spid >> 8);
                packet[5] = (byte)spid;
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, n);
                s.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < payload.Length);
            s.Flush();
        }

        public static int DateToDays(DateTime d, out uint ticks)
        {
            TimeSpan span = d - BaseDate;
            int days = (int)Math.Floor(span.TotalDays);
            ticks = (uint)Math.Round((span - TimeSpan.FromDays(days)).TotalMilliseconds * 0.3);
            if (ticks >= 300u * 86400u) { days++; ticks = 0; }
            return days;
        }

        public static DateTime DaysToDate(int days, uint ticks)
        {
            return BaseDate.AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3));
        }
    }

    /// <summary>Reads little-endian values from a request payload.</summary>
    class TdsReader
    {
        readonly byte[] data;
        public int Pos;
        public TdsReader(byte[] data) { this.data = data; }
        public bool AtEnd { get { return Pos >= data.Length; } }
        public byte Byte() { return data[Pos++]; }
        public ushort UShort() { ushort v = BitConverter.ToUInt16(data, Pos); Pos += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(data, Pos); Pos += 4; return v; }
        public uint UInt() { uint v = BitConverter.ToUInt32(data, Pos); Pos += 4; return v; }
        public long Long() { long v = BitConverter.ToInt64(data, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { byte[] v = new byte[n]; Buffer.BlockCopy(data, Pos, v, 0, n); Pos += n; return v; }
        public string Unicode(int chars) { string v = Encoding.Unicode.GetString(data, Pos, chars * 2); Pos += chars * 2; return v; }
        public string BVarChar() { return Unicode(Byte()); }

        /// <summary>Reads TYPE_INFO and the value of one RPC parameter (MS-TDS 2.2.5.4 and 2.2.5.5).</summary>
        public void TypedValue(Param p)
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26: // INTN
                    {
                        int maxLen = Byte(), len = Byte();
                        p.Kind = maxLen == 8 ? SqlKind.BigInt : SqlKind.Int;
                        if (len == 1) p.Value = (int)Byte();
                        else if (len == 2) p.Value = (int)(short)UShort();
                        else if (len == 4) p.Value = Int();
                        else if (len == 8) p.Value = Long();
                        return;
                    }
                case 0x68: // BITN
                    Byte();
                    p.Kind = SqlKind.Bit;
                    if (Byte() == 1) p.Value = Byte() != 0;
                    return;
                case 0x6D: // FLTN
                    {
                        Byte();
                        p.Kind = SqlKind.Float;
                        int len = Byte();
                        if (len == 4) p.Value = (double)BitConverter.ToSingle(Bytes(4), 0);
                        else if (len == 8) p.Value = BitConverter.Int64BitsToDouble(Long());
                        return;
                    }
                case 0x6F: // DATETIMN
                    {
                        Byte();
                        p.Kind = SqlKind.DateTime;
                        int len = Byte();
                        if (len == 4) { ushort days = UShort(); ushort minutes = UShort(); p.Value = new DateTime(1900, 1, 1).AddDays(days).AddMinutes(minutes); }
                        else if (len == 8) { int days = Int(); uint ticks = UInt(); p.Value = Tds.DaysToDate(days, ticks); }
                        return;
                    }
                case 0xA7: case 0xAF: // BIGVARCHAR, BIGCHAR
                case 0xE7: case 0xEF: // NVARCHAR, NCHAR
                case 0xA5: case 0xAD: // BIGVARBINARY, BIGBINARY
                    {
                        ushort maxLen = UShort();
                        bool chars = type != 0xA5 && type != 0xAD;
                        if (chars) Bytes(5); // collation
                        byte[] raw = maxLen == 0xFFFF ? Plp() : ShortLenBytes();
                        p.Kind = chars ? SqlKind.String : SqlKind.Binary;
                        if (raw == null) return;
                        if (!chars) p.Value = raw;
                        else p.Value = (type == 0xE7 || type == 0xEF ? Encoding.Unicode : Tds.Ansi).GetString(raw);
                        return;
                    }
                default:
                    throw new SqlError(8016, String.Format("The stand-in does not take parameter {0} of TDS type 0x{1:X2}.", p.Name, type));
            }
        }

        byte[] ShortLenBytes()
        {
            ushort len = UShort();
            return len == 0xFFFF ? null : Bytes(len);
        }

        byte[] Plp()
        {
            ulong total = (ulong)Long();
            if (total == 0xFFFFFFFFFFFFFFFF) return null;
            MemoryStream m = new MemoryStream();
            for (uint len = UInt(); len != 0; len = UInt())
                m.Write(Bytes((int)len), 0, (int)len);
            return m.ToArray();
        }
    }

    /// <summary>Writes a token stream (little-endian) for one response message.</summary>
    class TdsWriter
    {
        readonly MemoryStream m = new MemoryStream();
        public byte[] ToArray() { return m.ToArray(); }
        public void Byte(int v) { m.WriteByte((byte)v); }
        public void Bytes(byte[] v) { m.Write(v, 0, v.Length); }
        public void UShort(int v) { Bytes(BitConverter.GetBytes((ushort)v)); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void UInt(uint v) { Bytes(BitConverter.GetBytes(v)); }
        public void Long(long v) { Bytes(BitConverter.GetBytes(v)); }
        public void BVarChar(string v) { Byte(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
        public void UsVarChar(string v) { UShort(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }

        public void EnvChange(int type, string newValue, string oldValue)
        {
            byte[] nv = Encoding.Unicode.GetBytes(newValue), ov = Encoding.Unicode.GetBytes(oldValue);
            Byte(0xE3); UShort(3 + nv.Length + ov.Length); Byte(type);
            Byte(newValue.Length); Bytes(nv); Byte(oldValue.Length); Bytes(ov);
        }

        public void EnvChangeBytes(int type, byte[] newValue)
        {
            Byte(0xE3); UShort(3 + newValue.Length); Byte(type);
            Byte(newValue.Length); Bytes(newValue); Byte(0);
        }

        public void Done(int token, int status, int curCmd, long rowCount)
        {
            Byte(token); UShort(status); UShort(curCmd); Long(rowCount);
        }

        public void Error(int number, string message, string procName)
        {
            byte[] msg = Encoding.Unicode.GetBytes(message), server = Encoding.Unicode.GetBytes(Environment.MachineName), proc = Encoding.Unicode.GetBytes(procName ?? "");
            Byte(0xAA);
            UShort(4 + 1 + 1 + 2 + msg.Length + 1 + server.Length + 1 + proc.Length + 4);
            // Every error is sent with state 1, severity class 16 and a LineNumber field of 1,
            // whatever failed; SQL Server sends the state, severity and statement line of the
            // actual failure.
            Int(number); Byte(1); Byte(16);
            UShort(message.Length); Bytes(msg);
            Byte(Environment.MachineName.Length); Bytes(server);
            Byte((procName ?? "").Length); Bytes(proc);
            Int(1);
        }

        /// <summary>TYPE_INFO for a kind; long strings and binaries go as MAX types (PLP values).</summary>
        public void TypeInfo(SqlKind kind, bool max)
        {
            switch (kind)
            {
                case SqlKind.Int: Byte(0x26); Byte(4); break;
                case SqlKind.BigInt: Byte(0x26); Byte(8); break;
                case SqlKind.Bit: Byte(0x68); Byte(1); break;
                case SqlKind.Float: Byte(0x6D); Byte(8); break;
                case SqlKind.DateTime: Byte(0x6F); Byte(8); break;
                case SqlKind.String: Byte(0xE7); UShort(max ? 0xFFFF : 8000); Bytes(Tds.Collation); break;
                case SqlKind.Binary: Byte(0xA5); UShort(max ? 0xFFFF : 8000); break;
            }
        }

        public void Value(SqlKind kind, bool max, object value)
        {
            if (kind == SqlKind.String || kind == SqlKind.Binary)
            {
                byte[] raw = value == null ? null : kind == SqlKind.String ? Encoding.Unicode.GetBytes(Convert.ToString(value)) : (byte[])value;
                if (!max) { if (raw == null) UShort(0xFFFF); else { UShort(raw.Length); Bytes(raw); } return; }
                if (raw == null) { Long(-1); return; }
                Long(raw.Length);
                if (raw.Length > 0) { UInt((uint)raw.Length); Bytes(raw); }
                UInt(0);
                return;
            }
            if (value == null) { Byte(0); return; }
            switch (kind)
            {
                case SqlKind.Int: Byte(4); Int(Convert.ToInt32(value)); break;
                case SqlKind.BigInt: Byte(8); Long(Convert.ToInt64(value)); break;
                case SqlKind.Bit: Byte(1); Byte(Convert.ToBoolean(value) ? 1 : 0); break;
                case SqlKind.Float: Byte(8); Long(BitConverter.DoubleToInt64Bits(Convert.ToDouble(value))); break;
                case SqlKind.DateTime:
                    uint ticks;
                    int days = Tds.DateToDays(Convert.ToDateTime(value), out ticks);
                    Byte(8); Int(days); UInt(ticks);
                    break;
            }
        }

        /// <summary>Whether a string or binary value needs a MAX type (more than 8000 bytes).</summary>
        public static bool NeedsMax(SqlKind kind, object value)
        {
            if (value == null) return false;
            if (kind == SqlKind.String) return Convert.ToString(value).Length * 2 > 8000;
            if (kind == SqlKind.Binary) return ((byte[])value).Length > 8000;
            return false;
        }

        public void ResultSet(ResultSet rs)
        {
            // A column is declared as a MAX type only when some row holds a value over 8000 bytes,
            // so the declared type follows the rows being sent; SQL Server declares each column
            // from the result's own types, whatever the values are.
            bool[] max = new bool[rs.Columns.Count];
            for (int c = 0; c < max.Length; c++)
                foreach (object[] row in rs.Rows)
                    max[c] |= NeedsMax(rs.Columns[c].Kind, row[c]);
            Byte(0x81); UShort(rs.Columns.Count);
            for (int c = 0; c < max.Length; c++)
            {
                // Every column gets these same flags here; SQL Server sets them from each column's
                // own nullability and updatability.
                UInt(0); UShort(0x0009); // user type; nullable, updateable
                TypeInfo(rs.Columns[c].Kind, max[c]);
                BVarChar(rs.Columns[c].Name);
            }
            foreach (object[] row in rs.Rows)
            {
                Byte(0xD1);
                for (int c = 0; c < max.Length; c++) Value(rs.Columns[c].Kind, max[c], row[c]);
            }
            Done(0xFF, 0x0011, 0xC1, rs.Rows.Count); // DONEINPROC: more, count; SELECT
        }

        public void ReturnValue(Param p)
        {
            bool max = NeedsMax(p.Kind, p.Value);
            Byte(0xAC); UShort(p.Ordinal); BVarChar(p.Name); Byte(0x01);
            UInt(0); UShort(0x0009);
            TypeInfo(p.Kind, max);
            Value(p.Kind, max, p.Value);
        }
    }
}
