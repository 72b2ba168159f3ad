// Stand-in for Microsoft SQL Server: one client connection. Speaks the part of TDS 7.4 that
// SqlClient uses (PRELOGIN without encryption, LOGIN7, SQL batches, RPC sp_executesql, transaction
// manager requests, attention) and answers from SQLite with COLMETADATA/ROW/DONE tokens.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using ObraTra.Account;
using ObraTra.BelsaNixReport;

namespace SqlServerStandIn
{
    enum Kind { Int, BigInt, Bit, Float, NVarChar, DateTime, VarBinary }

    class RpcParam
    {
        public string Name;
        public bool Output;
        public Kind Kind;
        public object Value;
    }

    class TdsSession
    {
        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case/kana/width insensitive, sort id 52.
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF" };
        const RegexOptions IS = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        readonly TcpClient client;
        readonly Stream net;
        readonly SqliteConnection db;
        readonly int port;
        readonly MemoryStream outBuf = new MemoryStream();
        readonly BinaryWriter w;
        int packetSize = 4096;
        byte packetId;
        string database = "master";
        long transactionId;

        public TdsSession(TcpClient client, string databaseFile, int port)
        {
            this.client = client;
            this.port = port;
            net = client.GetStream();
            w = new BinaryWriter(outBuf);
            db = new SqliteConnection("Data Source=" + databaseFile + ";Default Timeout=30");
        }

        public void Run()
        {
            try
            {
                db.Open();
                byte type;
                byte[] msg;
                while ((msg = ReadMessage(out type)) != null)
                {
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(msg); break;
                        case 0x01: Batch(msg); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: TransactionRequest(msg); break;
                        case 0x06: Done(0xFD, 0x20, 0, 0); break; // attention: nothing runs in the background
                        default: Error(50000, "Unsupported TDS message type " + type); Done(0xFD, 0x02, 0, 0); break;
                    }
                    Flush();
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            finally
            {
                db.Dispose();
                client.Close();
            }
        }

        // ---- packets ----

        byte[] ReadMessage(out byte type)
        {
            type = 0;
            var body = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                if (!ReadFully(header, 8)) return null;
                type = header[0];
                var payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(payload, payload.Length)) return null;
                body.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0) return body.ToArray();
            }
        }

        bool ReadFully(byte[] buffer, int count)
        {
            for (int done = 0, n; done < count; done += n)
                if ((n = net.Read(buffer, done, count - done)) <= 0) return false;
            return true;
        }

        void Flush()
        {
            byte[] data = outBuf.ToArray();
            outBuf.SetLength(0);
            if (data.Length == 0) return;
            int off = 0;
            do
            {
                int n = Math.Min(packetSize - 8, data.Length - off);
                bool last = off + n == data.Length;
                // The SPID bytes of the packet header are always 0 here, where SQL Server puts the
                // session's id.
                byte[] header = { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)((n + 8) & 0xFF), 0, 0, ++packetId, 0 };
                net.Write(header, 0, 8);
                net.Write(data, off, n);
                off += n;
            } while (off < data.Length);
        }

        // ---- login ----

        void PreLogin()
        {
            // VERSION (11.0.2100), ENCRYPTION = not supported, INSTOPT = 0 (instance ok), MARS = off.
            w.Write(new byte[] { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
                                 11, 0, 0x08, 0x34, 0, 0, 0x02, 0x00, 0x00 });
        }

        /// <summary>
        /// Any login name and password is accepted here and no credentials are checked, unlike SQL
        /// Server, which refuses an unknown login with error 18456. The requested database name is
        /// also taken as given, without checking that it exists.
        /// </summary>
        void Login(byte[] msg)
        {
            int requested = BitConverter.ToInt32(msg, 8);
            int dbOffset = BitConverter.ToUInt16(msg, 68), dbLength = BitConverter.ToUInt16(msg, 70);
            if (dbLength > 0) database = Encoding.Unicode.GetString(msg, dbOffset, dbLength * 2);
            EnvString(1, database, "master");
            EnvBytes(7, Collation, new byte[0]);
            int size = requested >= 512 && requested <= 32767 ? requested : 4096;
            EnvString(4, size.ToString(Inv), "4096");
            const string name = "SqlServerStandIn";
            w.Write((byte)0xAD);
            w.Write((ushort)(10 + name.Length * 2));
            w.Write((byte)1);                                  // interface: T-SQL
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });    // TDS 7.4, high byte first
            BVar(name);
            w.Write(new byte[] { 11, 0, 0x08, 0x34 });         // server version 11.0.2100
            Done(0xFD, 0, 0, 0);
            Flush();
            packetSize = size;
        }

        // ---- requests ----

        void Batch(byte[] msg)
        {
            int headers = BitConverter.ToInt32(msg, 0);
            string sql = Encoding.Unicode.GetString(msg, headers, msg.Length - headers);
            bool ok = Execute(sql, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), 0xFD);
            Done(0xFD, (ushort)(ok ? 0 : 0x02), 0, 0);
        }

        void Rpc(byte[] msg)
        {
            var rd = new BinaryReader(new MemoryStream(msg));
            rd.BaseStream.Position = rd.ReadInt32();
            ushort nameLength = rd.ReadUInt16();
            string proc = nameLength == 0xFFFF ? ProcName(rd.ReadUInt16()) : Ucs2(rd, nameLength);
            rd.ReadUInt16(); // option flags
            string report;
            // Only sp_executesql and the five names in Reports run here. Any other procedure gets
            // error 2812 as if it did not exist, including a system procedure that SQL Server
            // would run or a procedure called by any id other than 10.
            if (!Reports.TryGetValue(proc, out report) && !proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                Error(2812, "Could not find stored procedure '" + proc + "'.");
                Done(0xFE, 0x02, 0, 0);
                return;
            }
            var ps = new List<RpcParam>();
            try
            {
                while (rd.BaseStream.Position < msg.Length && msg[rd.BaseStream.Position] != 0x80 && msg[rd.BaseStream.Position] != 0xFF)
                    ps.Add(ReadParam(rd));
            }
            catch (Exception e)
            {
                Error(50000, e.Message);
                Done(0xFE, 0x02, 0, 0);
                return;
            }
            if (report != null)
            {
                Report(report, ps);
                return;
            }
            // @stmt, @params (the definitions "@a int, @b nvarchar(10)"), then the values in that order.
            var definitions = ps.Count > 1 ? Regex.Matches((string)ps[1].Value ?? "", @"@\w+") : null;
            var vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < ps.Count; i++)
            {
                if (string.IsNullOrEmpty(ps[i].Name) && i - 2 < definitions.Count) ps[i].Name = definitions[i - 2].Value;
                vars[ps[i].Name] = ps[i].Value;
            }
            bool ok = Execute((string)ps[0].Value, vars, 0xFF);
            if (ok)
            {
                w.Write((byte)0x79);
                w.Write(0); // RETURNSTATUS
                for (int i = 2; i < ps.Count; i++)
                {
                    if (!ps[i].Output) continue;
                    w.Write((byte)0xAC); // RETURNVALUE
                    w.Write((ushort)i);
                    BVar(ps[i].Name);
                    w.Write((byte)0x01);
                    w.Write(0);
                    w.Write((ushort)0x0001);
                    TypeInfo(ps[i].Kind);
                    WriteValue(ps[i].Kind, vars[ps[i].Name]);
                }
            }
            Done(0xFE, (ushort)(ok ? 0 : 0x02), 0, 0);
        }

        // The report procedures that 004's ReportClass calls on SQL Server, and the methods of 004's
        // StoredProcedures that build the same reports; a procedure's parameters come in the method's order.
        static readonly Dictionary<string, string> Reports = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "SP_GenerateLateReport", "GetReportLateBySearchOptionsGeneric" },
            { "SP_GenerateFILOReport", "GetReportFILOBySearchOptionsGeneric" },
            { "SP_GenerateInOutDetailReport", "GetReportInOutDetailBySearchOptionsGeneric" },
            { "SP_GenerateAbsentPresentReport", "GetReportAbsentPresentBySearchOptionsGeneric" },
            { "SP_GenerateRolLCallReport", "GetReportRollCallBySearchOptionsGeneric" },
        };

        /// <summary>Runs a report procedure: the StoredProcedures method for SQL Server, over a connection to this
        /// stand-in; its table is the procedure's result set, an error it reports is the procedure's error.</summary>
        void Report(string method, List<RpcParam> ps)
        {
            var m = typeof(StoredProcedures).GetMethod(method);
            var formal = m.GetParameters();
            var args = new object[formal.Length];
            args[0] = "Data Source=127.0.0.1," + port + ";Initial Catalog=" + database + ";User ID=sa;Password=standin";
            for (int i = 1; i < formal.Length - 1 && i <= ps.Count; i++)
                args[i] = ps[i - 1].Value == null ? null : Convert.ChangeType(ps[i - 1].Value, Nullable.GetUnderlyingType(formal[i].ParameterType) ?? formal[i].ParameterType, Inv);
            var error = new AccessError();
            args[formal.Length - 1] = error;
            var result = (DataSet)m.Invoke(new StoredProcedures(StoredProcedures.DatabaseType.SQLSERVER), args);
            if (!error.NoErrorStatus)
            {
                Error(50000, error.ErrorMessage);
                Done(0xFE, 0x02, 0, 0);
                return;
            }
            using (var reader = result.Tables[0].CreateDataReader()) Done(0xFF, 0x11, 0xC1, WriteResult(reader));
            w.Write((byte)0x79);
            w.Write(0); // RETURNSTATUS
            Done(0xFE, 0, 0, 0);
        }

        static string ProcName(int id)
        {
            return id == 10 ? "sp_executesql" : "procedure id " + id;
        }

        void TransactionRequest(byte[] msg)
        {
            var rd = new BinaryReader(new MemoryStream(msg));
            rd.BaseStream.Position = rd.ReadInt32();
            ushort request = rd.ReadUInt16();
            try
            {
                byte[] id = BitConverter.GetBytes(transactionId);
                switch (request)
                {
                    case 5: // begin
                        // The requested isolation level is read and ignored. SQL Server applies it
                        // to the new transaction, while here every transaction is a plain SQLite
                        // BEGIN.
                        rd.ReadByte(); // isolation level
                        NonQuery("BEGIN");
                        id = BitConverter.GetBytes(++transactionId);
                        EnvBytes(8, id, new byte[0]);
                        break;
                    case 7: // commit
                        NonQuery("COMMIT");
                        EnvBytes(9, new byte[0], id);
                        break;
                    case 8: // rollback
                        try { NonQuery("ROLLBACK"); } catch (SqliteException) { } // already ended by an error
                        EnvBytes(10, new byte[0], id);
                        break;
                    default:
                        // Only begin, commit and rollback are handled. Other transaction manager
                        // requests that SQL Server carries out, such as saving a savepoint, end in
                        // an error here.
                        throw new NotSupportedException("Unsupported transaction request " + request);
                }
                Done(0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                Error(50000, e.Message);
                Done(0xFD, 0x02, 0, 0);
            }
        }

        RpcParam ReadParam(BinaryReader rd)
        {
            var p = new RpcParam { Name = Ucs2(rd, rd.ReadByte()), Output = (rd.ReadByte() & 0x01) != 0 };
            byte type = rd.ReadByte();
            int length;
            switch (type)
            {
                case 0x26: // INTN
                    p.Kind = rd.ReadByte() == 8 ? Kind.BigInt : Kind.Int;
                    length = rd.ReadByte();
                    p.Value = length == 0 ? null : (object)(length == 1 ? rd.ReadByte() : length == 2 ? rd.ReadInt16() : length == 4 ? rd.ReadInt32() : rd.ReadInt64());
                    break;
                case 0x68: // BITN
                    rd.ReadByte();
                    p.Kind = Kind.Bit;
                    p.Value = rd.ReadByte() == 0 ? null : (object)(long)rd.ReadByte();
                    break;
                case 0x6D: // FLTN
                    rd.ReadByte();
                    p.Kind = Kind.Float;
                    length = rd.ReadByte();
                    p.Value = length == 0 ? null : (object)(length == 4 ? rd.ReadSingle() : rd.ReadDouble());
                    break;
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                    rd.ReadByte(); rd.ReadByte();
                    int scale = rd.ReadByte();
                    // DECIMAL and NUMERIC values become doubles here, so digits beyond a double's
                    // precision are lost, where SQL Server keeps the exact decimal value.
                    p.Kind = Kind.Float;
                    length = rd.ReadByte();
                    if (length == 0) break;
                    bool positive = rd.ReadByte() == 1;
                    double magnitude = 0, factor = 1;
                    for (int i = 1; i < length; i++, factor *= 256) magnitude += rd.ReadByte() * factor;
                    p.Value = (positive ? 1 : -1) * magnitude / Math.Pow(10, scale);
                    break;
                case 0x6F: // DATETIMN
                    rd.ReadByte();
                    p.Kind = Kind.DateTime;
                    length = rd.ReadByte();
                    if (length == 4) p.Value = DateText(SqlEpoch.AddDays(rd.ReadUInt16()).AddMinutes(rd.ReadUInt16()));
                    else if (length == 8) p.Value = DateText(SqlEpoch.AddDays(rd.ReadInt32()).AddMilliseconds(rd.ReadUInt32() * 10 / 3.0));
                    break;
                case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD: // (n)(var)char, (var)binary
                    bool text = type != 0xA5 && type != 0xAD;
                    ushort max = rd.ReadUInt16();
                    if (text) rd.ReadBytes(5);
                    byte[] bytes = max == 0xFFFF ? ReadPlp(rd) : (length = rd.ReadUInt16()) == 0xFFFF ? null : rd.ReadBytes(length);
                    p.Kind = text ? Kind.NVarChar : Kind.VarBinary;
                    p.Value = bytes == null || !text ? bytes : (object)Decode(type, bytes);
                    // A date sent as text in the caller's culture ("2024-03-04 12:00:00 AM") is kept as
                    // SQL Server reads it into a datetime column.
                    DateTime shown;
                    if (p.Value is string && DateTime.TryParseExact((string)p.Value, "yyyy-MM-dd h:mm:ss tt", Inv, DateTimeStyles.None, out shown)) p.Value = DateText(shown);
                    break;
                case 0x63: case 0x23: case 0x22: // ntext, text, image
                    rd.ReadInt32();
                    if (type != 0x22) rd.ReadBytes(5);
                    length = rd.ReadInt32();
                    byte[] data = length < 0 ? null : rd.ReadBytes(length);
                    p.Kind = type == 0x22 ? Kind.VarBinary : Kind.NVarChar;
                    p.Value = data == null || type == 0x22 ? data : (object)Decode(type, data);
                    break;
                default:
                    throw new NotSupportedException("Unsupported parameter type 0x" + type.ToString("X2"));
            }
            return p;
        }

        static string Decode(byte type, byte[] bytes)
        {
            return (type == 0xE7 || type == 0xEF || type == 0x63 ? Encoding.Unicode : Encoding.GetEncoding(28591)).GetString(bytes);
        }

        static byte[] ReadPlp(BinaryReader rd)
        {
            if (rd.ReadUInt64() == ulong.MaxValue) return null;
            var data = new MemoryStream();
            for (int chunk; (chunk = rd.ReadInt32()) != 0;) data.Write(rd.ReadBytes(chunk), 0, chunk);
            return data.ToArray();
        }

        static string Ucs2(BinaryReader rd, int chars)
        {
            return Encoding.Unicode.GetString(rd.ReadBytes(chars * 2));
        }

        // ---- running SQL ----

        /// <summary>Runs each statement of the batch; false (after an ERROR token) when one failed.</summary>
        bool Execute(string sql, Dictionary<string, object> vars, byte doneToken)
        {
            string current = sql;
            try
            {
                foreach (string statement in TSqlRewriter.Rewrite(sql))
                {
                    current = statement;
                    RunStatement(statement, vars, doneToken);
                }
                return true;
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                string message = e.Message.Substring(e.Message.LastIndexOf('\n') + 1); // "SQLite error\n<reason>"
                Console.Error.WriteLine("SqlServerStandIn: " + message + " in: " + current);
                // Every SQLite failure is reported as error 50000 with SQLite's own text, not with
                // the number SQL Server would give, such as 2627 for a duplicate key.
                Error(50000, message);
                return false;
            }
        }

        void RunStatement(string sql, Dictionary<string, object> vars, byte doneToken)
        {
            Match m;
            if ((m = Regex.Match(sql, @"^\s*SET\s+(@\w+)\s*=\s*(.+)$", IS)).Success)
            {
                object value = Scalar("SELECT " + m.Groups[2].Value, vars);
                vars[m.Groups[1].Value] = value is DBNull ? null : value;
                Done(doneToken, 0x01, 0, 0);
                return;
            }
            if ((m = Regex.Match(sql, @"^\s*DECLARE\s+(@\w+)\s+[\w(), ]+$", IS)).Success)
            {
                vars[m.Groups[1].Value] = null;
                return;
            }
            // SET options such as NOCOUNT or XACT_ABORT are acknowledged and have no effect here.
            // In SQL Server, SET NOCOUNT ON drops the row counts and SET XACT_ABORT ON changes how
            // errors end a transaction.
            if (Regex.IsMatch(sql, @"^\s*SET\s+\w+\s+(ON|OFF)\s*$", IS))
            {
                Done(doneToken, 0x01, 0, 0);
                return;
            }
            // USE only changes the database name that the ENVCHANGE token reports. Every name
            // reaches the same SQLite file, and a name with no such database is accepted where SQL
            // Server fails.
            if ((m = Regex.Match(sql, @"^\s*USE\s+\[?([^\]]+?)\]?\s*$", IS)).Success)
            {
                EnvString(1, m.Groups[1].Value, database);
                database = m.Groups[1].Value;
                Done(doneToken, 0x01, 0, 0);
                return;
            }
            using (var cmd = Command(sql, vars))
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.FieldCount > 0)
                {
                    Done(doneToken, 0x11, 0xC1, WriteResult(reader));
                    return;
                }
                string verb = sql.TrimStart().Split(' ', '\t', '\r', '\n')[0].ToUpperInvariant();
                ushort cmdCode = (ushort)(verb == "INSERT" ? 0xC3 : verb == "DELETE" ? 0xC4 : verb == "UPDATE" ? 0xC5 : 0);
                Done(doneToken, (ushort)(cmdCode != 0 ? 0x11 : 0x01), cmdCode, cmdCode != 0 ? reader.RecordsAffected : 0);
            }
        }

        SqliteCommand Command(string sql, Dictionary<string, object> vars)
        {
            var cmd = new SqliteCommand(sql, db);
            if (vars != null)
                foreach (var v in vars) cmd.Parameters.Add(new SqliteParameter(v.Key, v.Value ?? DBNull.Value));
            return cmd;
        }

        object Scalar(string sql, Dictionary<string, object> vars)
        {
            using (var cmd = Command(sql, vars)) return cmd.ExecuteScalar();
        }

        void NonQuery(string sql)
        {
            using (var cmd = Command(sql, null)) cmd.ExecuteNonQuery();
        }

        int WriteResult(DbDataReader reader)
        {
            int n = reader.FieldCount;
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) row[i] = Raw(reader, i);
                rows.Add(row);
            }
            var kinds = new Kind[n];
            w.Write((byte)0x81); // COLMETADATA
            w.Write((ushort)n);
            for (int i = 0; i < n; i++)
            {
                kinds[i] = ColumnKind(reader.GetDataTypeName(i), rows, i);
                w.Write(0);               // user type
                w.Write((ushort)0x0001);  // nullable
                TypeInfo(kinds[i]);
                BVar(reader.GetName(i));
            }
            foreach (var row in rows)
            {
                w.Write((byte)0xD1); // ROW
                for (int i = 0; i < n; i++) WriteValue(kinds[i], row[i]);
            }
            return rows.Count;
        }

        // Mono.Data.Sqlite converts by the declared column type and throws when a value doesn't fit it.
        static object Raw(DbDataReader r, int i)
        {
            try { return r.GetValue(i); }
            catch (Exception) { }
            try { return r.GetInt64(i); }
            catch (Exception) { }
            try { return r.GetDouble(i); }
            catch (Exception) { return r.GetString(i); }
        }

        /// <summary>The declared type when every value fits it, else the type the values share.</summary>
        static Kind ColumnKind(string declared, List<object[]> rows, int column)
        {
            Kind? byDeclaration = DeclaredKind(declared), byValues = null;
            bool fits = byDeclaration != null;
            foreach (var row in rows)
            {
                object v = row[column];
                if (v == null || v is DBNull) continue;
                fits &= byDeclaration != null && Fits(byDeclaration.Value, v);
                Kind k = ValueKind(v, byDeclaration == null);
                byValues = byValues == null || byValues == k ? k
                    : IsNumber(byValues.Value) && IsNumber(k) ? (byValues == Kind.Float || k == Kind.Float ? Kind.Float : Kind.BigInt)
                    : Kind.NVarChar;
            }
            return fits ? byDeclaration.Value : byValues ?? Kind.NVarChar;
        }

        static Kind? DeclaredKind(string declared)
        {
            if (string.IsNullOrEmpty(declared)) return null;
            string d = declared.ToUpperInvariant();
            if (d.Contains("BIGINT")) return Kind.BigInt;
            if (d.Contains("INT")) return Kind.Int;
            if (d.Contains("BIT") || d.Contains("BOOL")) return Kind.Bit;
            if (d.Contains("DATE") || d.Contains("TIME")) return Kind.DateTime;
            if (d.Contains("REAL") || d.Contains("FLOA") || d.Contains("DOUB") || d.Contains("DEC") || d.Contains("NUM") || d.Contains("MONEY")) return Kind.Float;
            if (d.Contains("BLOB") || d.Contains("BINARY") || d.Contains("IMAGE")) return Kind.VarBinary;
            return Kind.NVarChar;
        }

        static bool IsNumber(Kind k) { return k == Kind.Int || k == Kind.BigInt || k == Kind.Float; }

        static bool IsInteger(object v) { return v is int || v is long || v is short || v is byte; }

        static Kind ValueKind(object v, bool textMayBeDate)
        {
            if (v is bool) return Kind.Bit;
            if (IsInteger(v)) return Fits(Kind.Int, v) ? Kind.Int : Kind.BigInt;
            if (v is double || v is decimal || v is float) return Kind.Float;
            if (v is DateTime) return Kind.DateTime;
            if (v is byte[]) return Kind.VarBinary;
            DateTime dt;
            return textMayBeDate && v is string && TryDate((string)v, out dt) ? Kind.DateTime : Kind.NVarChar;
        }

        static bool Fits(Kind k, object v)
        {
            DateTime dt;
            switch (k)
            {
                case Kind.Int: return IsInteger(v) && Convert.ToInt64(v) >= int.MinValue && Convert.ToInt64(v) <= int.MaxValue;
                case Kind.BigInt: return IsInteger(v);
                case Kind.Bit: return v is bool || IsInteger(v) && (Convert.ToInt64(v) == 0 || Convert.ToInt64(v) == 1);
                case Kind.Float: return IsInteger(v) || v is double || v is decimal || v is float;
                case Kind.DateTime: return v is DateTime || v is string && TryDate((string)v, out dt);
                case Kind.VarBinary: return v is byte[];
                default: return true;
            }
        }

        static bool TryDate(string s, out DateTime dt)
        {
            return DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.None, out dt);
        }

        static string DateText(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd HH:mm:ss", Inv);
        }

        // ---- tokens ----

        void TypeInfo(Kind k)
        {
            // Columns are described by the kind chosen from their values rather than by a declared
            // SQL Server type: all text as nvarchar(max), all binary as varbinary(max), every
            // decimal as float and every date as datetime. A client reading the column metadata
            // therefore sees other types and sizes than SQL Server would report.
            switch (k)
            {
                case Kind.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                case Kind.BigInt: w.Write((byte)0x26); w.Write((byte)8); break;
                case Kind.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case Kind.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                case Kind.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                case Kind.NVarChar: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); break;
                case Kind.VarBinary: w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
            }
        }

        void WriteValue(Kind k, object v)
        {
            if (v == null || v is DBNull)
            {
                if (k == Kind.NVarChar || k == Kind.VarBinary) w.Write(ulong.MaxValue);
                else w.Write((byte)0);
                return;
            }
            switch (k)
            {
                case Kind.Int: w.Write((byte)4); w.Write(Convert.ToInt32(v, Inv)); break;
                case Kind.BigInt: w.Write((byte)8); w.Write(Convert.ToInt64(v, Inv)); break;
                case Kind.Bit: w.Write((byte)1); w.Write((byte)(Convert.ToBoolean(v, Inv) ? 1 : 0)); break;
                case Kind.Float: w.Write((byte)8); w.Write(Convert.ToDouble(v, Inv)); break;
                case Kind.DateTime:
                    DateTime dt;
                    if (!(v is DateTime)) TryDate(Convert.ToString(v, Inv), out dt); else dt = (DateTime)v;
                    long ticks300 = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    w.Write((byte)8);
                    w.Write((int)(dt.Date - SqlEpoch).TotalDays);
                    w.Write((uint)ticks300);
                    break;
                default:
                    byte[] bytes = v as byte[] ?? Encoding.Unicode.GetBytes(v is DateTime ? DateText((DateTime)v) : Convert.ToString(v, Inv));
                    w.Write((ulong)bytes.Length); // PLP: total length, one chunk, terminator
                    if (bytes.Length > 0) { w.Write(bytes.Length); w.Write(bytes); }
                    w.Write(0);
                    break;
            }
        }

        void Done(byte token, ushort status, ushort command, long rows)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(rows);
        }

        void Error(int number, string message)
        {
            const string server = "SqlServerStandIn";
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            w.Write(number);
            w.Write((byte)1);   // state
            w.Write((byte)16);  // class: a user-correctable error, raised as SqlException
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            BVar(server);
            w.Write((byte)0);   // procedure name
            w.Write(1);         // line
        }

        void EnvString(byte type, string newValue, string oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            w.Write(type);
            BVar(newValue);
            BVar(oldValue);
        }

        void EnvBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + newValue.Length + oldValue.Length));
            w.Write(type);
            w.Write((byte)newValue.Length);
            w.Write(newValue);
            w.Write((byte)oldValue.Length);
            w.Write(oldValue);
        }

        void BVar(string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}
