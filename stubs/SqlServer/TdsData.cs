// Stand-in for SQL Server: TDS 7.4 encoding for the network side. TdsReader decodes an RPC call
// and its typed parameters (table-valued ones included); TdsWriter and TdsSink encode tokens and
// result sets. Not SQL Server; see README.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    sealed class TdsReader
    {
        readonly byte[] _b;
        int _p;

        public TdsReader(byte[] buffer) { _b = buffer; }

        public int Position => _p;
        bool End => _p >= _b.Length;

        public byte U8() => _b[_p++];
        public ushort U16() { var v = BitConverter.ToUInt16(_b, _p); _p += 2; return v; }
        uint U32() { var v = BitConverter.ToUInt32(_b, _p); _p += 4; return v; }
        ulong U64() { var v = BitConverter.ToUInt64(_b, _p); _p += 8; return v; }
        byte[] Bytes(int n)
        {
            if (n < 0 || _p + n > _b.Length) throw new FormatException("TDS message ends too early.");
            var v = new byte[n];
            Buffer.BlockCopy(_b, _p, v, 0, n);
            _p += n;
            return v;
        }
        public string Utf16(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
        string BVarChar() => Utf16(U8());

        /// <summary>
        /// The ALL_HEADERS block is jumped over by its total length without being read, so
        /// transaction descriptors and other headers have no effect here, unlike SQL Server, which
        /// acts on them.
        /// </summary>
        public void SkipAllHeaders()
        {
            uint total = BitConverter.ToUInt32(_b, _p);
            _p += (int)total;
        }

        public sealed class RpcCall
        {
            /// <summary>The procedure's name; null for sp_executesql, the one system procedure sent.</summary>
            public string Name;
            public List<Parameter> Parameters = new List<Parameter>();
        }

        /// <summary>The client sends one call per request.</summary>
        public RpcCall ReadRpcCall()
        {
            SkipAllHeaders();
            var call = new RpcCall();
            ushort nameLength = U16();
            // Any procedure ID is read as sp_executesql, unlike SQL Server, which dispatches on
            // the ID to its matching system procedure.
            if (nameLength == 0xFFFF) U16(); // ProcID 10, sp_executesql
            else call.Name = Utf16(nameLength);
            U16(); // option flags
            while (!End)
            {
                string name = BVarChar();
                byte status = U8();
                object value;
                if (_b[_p] == 0xF3)
                {
                    _p++;
                    value = ReadTableValue();
                }
                else
                {
                    var type = ReadTypeInfo();
                    value = ReadValue(type);
                    if ((status & 0x02) != 0) value = null; // DEFAULT: the procedure's own default
                }
                call.Parameters.Add(new Parameter { Name = name, Value = value });
            }
            return call;
        }

        sealed class TypeInfo
        {
            public byte Id;
            public byte Scale;
            public bool Plp;
        }

        TypeInfo ReadTypeInfo()
        {
            var t = new TypeInfo { Id = U8() };
            switch (t.Id)
            {
                case 0x26: case 0x68: case 0x6F: U8(); break; // the length comes with each value
                case 0x6C: U8(); U8(); t.Scale = U8(); break;
                case 0xE7: t.Plp = U16() == 0xFFFF; Bytes(5); break;
                // Only these five TDS type IDs are accepted for parameters; any other type throws
                // here, unlike SQL Server, which accepts the full range of TDS types.
                default: throw new NotSupportedException("The SQL Server stand-in cannot read parameters of TDS type 0x" + t.Id.ToString("X2") + ".");
            }
            return t;
        }

        object ReadValue(TypeInfo t)
        {
            byte[] data;
            if (t.Plp)
            {
                ulong total = U64();
                if (total == ulong.MaxValue) return DBNull.Value;
                var all = new List<byte>();
                for (uint n = U32(); n != 0; n = U32()) all.AddRange(Bytes((int)n));
                data = all.ToArray();
            }
            else if (t.Id == 0xE7)
            {
                ushort n = U16();
                if (n == 0xFFFF) return DBNull.Value;
                data = Bytes(n);
            }
            else
            {
                byte n = U8();
                if (n == 0) return DBNull.Value;
                data = Bytes(n);
            }
            return Decode(t, data);
        }

        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        static object Decode(TypeInfo t, byte[] d)
        {
            switch (t.Id)
            {
                case 0x26: return d.Length == 8 ? BitConverter.ToInt64(d, 0) : (object)BitConverter.ToInt32(d, 0);
                case 0x68: return d[0] != 0;
                case 0x6F:
                    return Base1900.AddDays(BitConverter.ToInt32(d, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(d, 4) * (TimeSpan.TicksPerSecond / 300.0)));
                case 0x6C:
                    return new decimal(BitConverter.ToInt32(d, 1), BitConverter.ToInt32(d, 5), BitConverter.ToInt32(d, 9), d[0] == 0, t.Scale);
                default: return Encoding.Unicode.GetString(d);
            }
        }

        /// <summary>
        /// A table-valued parameter: type name (unused: the procedure declares the type), column
        /// metadata (the client sends no column names), rows. A table without rows still comes with
        /// its column metadata.
        /// </summary>
        DataTable ReadTableValue()
        {
            BVarChar(); BVarChar(); BVarChar();
            var table = new DataTable();
            var columns = new List<TypeInfo>();
            ushort count = U16();
            for (int i = 0; i < count; i++)
            {
                U32();
                U16(); // flags
                var t = ReadTypeInfo();
                BVarChar();
                table.Columns.Add("Column" + (i + 1), ClrType(t));
                columns.Add(t);
            }
            U8(); // end of the optional metadata
            while (U8() == 0x01)
            {
                var row = new object[columns.Count];
                for (int i = 0; i < row.Length; i++) row[i] = ReadValue(columns[i]);
                table.Rows.Add(row);
            }
            return table;
        }

        static Type ClrType(TypeInfo t)
        {
            switch (t.Id)
            {
                case 0x26: return typeof(int);
                case 0x68: return typeof(bool);
                default: return typeof(string);
            }
        }
    }

    sealed class TdsWriter
    {
        public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        /// <summary>Latin1_General_CI_AS.</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        byte[] _buf = new byte[1024];
        int _len;

        public byte[] ToArray() => _buf.AsSpan(0, _len).ToArray();

        void Room(int n)
        {
            if (_len + n > _buf.Length) Array.Resize(ref _buf, Math.Max(_buf.Length * 2, _len + n));
        }

        public void U8(byte v) { Room(1); _buf[_len++] = v; }
        public void U16(ushort v) { Room(2); BitConverter.TryWriteBytes(_buf.AsSpan(_len), v); _len += 2; }
        public void U16BE(ushort v) { U8((byte)(v >> 8)); U8((byte)v); }
        public void I32(int v) { Room(4); BitConverter.TryWriteBytes(_buf.AsSpan(_len), v); _len += 4; }
        public void I64(long v) { Room(8); BitConverter.TryWriteBytes(_buf.AsSpan(_len), v); _len += 8; }
        public void Bytes(ReadOnlySpan<byte> v) { Room(v.Length); v.CopyTo(_buf.AsSpan(_len)); _len += v.Length; }
        public void Text(string s) => Bytes(Encoding.Unicode.GetBytes(s));
        public void BVarChar(string s) { U8((byte)s.Length); Text(s); }

        public void EnvChange(byte type, string now, string before)
        {
            U8(0xE3);
            U16((ushort)(3 + 2 * (now.Length + before.Length)));
            U8(type);
            BVarChar(now);
            BVarChar(before);
        }

        public void Done(byte token, ushort status, ushort command, long count)
        {
            U8(token);
            U16(status);
            U16(command);
            I64(count);
        }

        public void Error(Exception e, string proc) =>
            Error(e is SqlError s ? s.Number : 50000, string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message, proc, 1);

        public void Error(int number, string message, string proc, int line)
        {
            if (message.Length > 4000) message = message.Substring(0, 4000);
            // The reported server name is fixed and the state and class are always 1 and 16,
            // unlike SQL Server, which sends its own name and the severity and state of the actual
            // error.
            const string server = "127.0.0.1";
            U8(0xAA);
            U16((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 2 * proc.Length + 4));
            I32(number);
            U8(1);
            U8(16);
            U16((ushort)message.Length);
            Text(message);
            BVarChar(server);
            BVarChar(proc);
            I32(line);
        }
    }

    /// <summary>Writes what the engine produces as COLMETADATA, ROW and DONE tokens.</summary>
    sealed class TdsSink : IResultSink
    {
        const ushort SelectCommand = 0xC1, InsertCommand = 0xC3;
        readonly TdsWriter _w;
        readonly byte _done;

        public TdsSink(TdsWriter writer, bool inProcedure)
        {
            _w = writer;
            _done = inProcedure ? TdsWriter.DoneInProcToken : TdsWriter.DoneToken;
        }

        /// <summary>
        /// Every row count is reported with the INSERT command code, whatever statement changed the
        /// rows, unlike SQL Server, which sends the code of the statement that ran.
        /// </summary>
        public void RowCount(int count) => _w.Done(_done, TdsWriter.DoneMore | TdsWriter.DoneCount, InsertCommand, count);

        public void Rows(ResultSet resultSet)
        {
            var columns = resultSet.Columns;
            if (columns.Count == 0) return;
            var rows = new List<object[]>(resultSet.Rows.Count);
            var isMax = new bool[columns.Count];
            foreach (var source in resultSet.Rows)
            {
                var row = new object[columns.Count];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = Coerce(i < source.Length ? source[i] : null, columns[i].Type);
                    if (row[i] is string s && s.Length > 4000) isMax[i] = true;
                }
                rows.Add(row);
            }

            _w.U8(0x81);
            _w.U16((ushort)columns.Count);
            for (int i = 0; i < columns.Count; i++)
            {
                _w.I32(0);
                _w.U16(0x0009); // nullable, updatability unknown
                switch (columns[i].Type)
                {
                    case SqlType.Int: _w.U8(0x26); _w.U8(4); break;
                    case SqlType.BigInt: _w.U8(0x26); _w.U8(8); break;
                    case SqlType.Bit: _w.U8(0x68); _w.U8(1); break;
                    // Decimal columns are always described with precision 38, whatever precision
                    // the column was declared with, unlike SQL Server.
                    case SqlType.Decimal: _w.U8(0x6A); _w.U8(17); _w.U8(38); _w.U8(columns[i].Scale); break;
                    case SqlType.Float: _w.U8(0x6D); _w.U8(8); break;
                    case SqlType.DateTime: _w.U8(0x6F); _w.U8(8); break;
                    // Character columns always carry this fixed collation and a length of 8000
                    // bytes or max, unlike SQL Server, which sends the column's own collation and
                    // declared length.
                    default: _w.U8(0xE7); _w.U16(isMax[i] ? (ushort)0xFFFF : (ushort)8000); _w.Bytes(TdsWriter.Collation); break;
                }
                _w.BVarChar(columns[i].Name ?? "");
            }

            foreach (var row in rows)
            {
                _w.U8(0xD1);
                for (int i = 0; i < row.Length; i++) WriteValue(row[i], columns[i], isMax[i]);
            }
            _w.Done(_done, TdsWriter.DoneMore | TdsWriter.DoneCount, SelectCommand, rows.Count);
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>The cell as the column's .NET type, or null for NULL.</summary>
        static object Coerce(object v, SqlType type)
        {
            if (v == null || v is DBNull) return null;
            switch (type)
            {
                case SqlType.Int: return v is int ? v : Convert.ToInt32(v, Inv);
                case SqlType.BigInt: return v is long ? v : Convert.ToInt64(v, Inv);
                case SqlType.Bit:
                    if (v is string s) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
                    return v is bool ? v : Convert.ToDecimal(v, Inv) != 0;
                case SqlType.Decimal: return v is decimal ? v : Convert.ToDecimal(v, Inv);
                case SqlType.Float: return v is double ? v : Convert.ToDouble(v, Inv);
                case SqlType.DateTime: return v is DateTime ? v : DateTime.Parse(Convert.ToString(v, Inv), Inv);
                default:
                    if (v is DateTime d) return d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
                    if (v is bool b) return b ? "1" : "0";
                    return Convert.ToString(v, Inv);
            }
        }

        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        void WriteValue(object v, Column column, bool isMax)
        {
            switch (column.Type)
            {
                case SqlType.NVarChar:
                    if (isMax)
                    {
                        if (v == null) { _w.I64(-1); return; }
                        var bytes = Encoding.Unicode.GetBytes((string)v);
                        _w.I64(bytes.Length);
                        if (bytes.Length > 0) { _w.I32(bytes.Length); _w.Bytes(bytes); }
                        _w.I32(0);
                    }
                    else if (v == null) _w.U16(0xFFFF);
                    else { _w.U16((ushort)(((string)v).Length * 2)); _w.Text((string)v); }
                    return;
            }
            if (v == null) { _w.U8(0); return; }
            switch (column.Type)
            {
                case SqlType.Int: _w.U8(4); _w.I32((int)v); break;
                case SqlType.BigInt: _w.U8(8); _w.I64((long)v); break;
                case SqlType.Bit: _w.U8(1); _w.U8((bool)v ? (byte)1 : (byte)0); break;
                case SqlType.Float: _w.U8(8); _w.I64(BitConverter.DoubleToInt64Bits((double)v)); break;
                case SqlType.DateTime:
                    var d = (DateTime)v;
                    int days = (d.Date - Base1900).Days;
                    long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 300L * 86400) { days++; ticks -= 300L * 86400; }
                    _w.U8(8); _w.I32(days); _w.I32((int)ticks);
                    break;
                case SqlType.Decimal:
                    int scale = column.Scale;
                    var m = Math.Round((decimal)v, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
                    int[] bits = decimal.GetBits(m);
                    var mantissa = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    mantissa *= BigInteger.Pow(10, scale - ((bits[3] >> 16) & 0xFF));
                    var raw = new byte[16];
                    mantissa.TryWriteBytes(raw, out _, isUnsigned: true);
                    _w.U8(17); _w.U8(bits[3] < 0 ? (byte)0 : (byte)1); _w.Bytes(raw);
                    break;
            }
        }
    }
}
