// Stand-in for SQL Server for this project's tests and runs (a TDS front for PostgreSQL); not part of the product.
// Session: one TDS client connection, served by one NpgsqlConnection (Database = the login's Initial Catalog).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace TdsServer
{
    sealed class Param
    {
        public int Ordinal;
        public string Name;   // as sent, with '@' (empty for sp_executesql's own arguments)
        public byte Status;   // 0x01 = output
        public TypeInfo TI;
        public object Value;
        public string PgName => Name.TrimStart('@').ToLowerInvariant();
    }

    /// <summary>Holds the single row a CALL returns (its INOUT values).</summary>
    sealed class Capture
    {
        public string[] Names;
        public object[] Row;
    }

    sealed class Session
    {
        static readonly Dictionary<string, int> ErrorNumbers = new Dictionary<string, int>
        {
            ["42P01"] = 208, ["42703"] = 207, ["42601"] = 102, ["23505"] = 2627, ["23503"] = 547,
            ["23502"] = 515, ["22012"] = 8134, ["40P01"] = 1205, ["42883"] = 2812, ["57014"] = 3621
        };

        readonly TcpClient client;
        readonly Stream stream;
        readonly string pgConnString;
        string connString;
        NpgsqlConnection conn;
        NpgsqlTransaction tx;
        long txId;
        byte[] txDescriptor = new byte[8];
        int packetSize = 4096;
        TdsBuf buf = new TdsBuf();

        public Session(TcpClient client, string pgConnString)
        {
            this.client = client;
            stream = client.GetStream();
            this.pgConnString = pgConnString;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var (type, status, payload) = ReadMessage();
                    if (payload == null) break;
                    buf = new TdsBuf();
                    bool close = false;
                    try
                    {
                        if ((status & 0x08) != 0) ResetSession();
                        switch (type)
                        {
                            case 0x12: PreLogin(); break;
                            case 0x10: close = !Login(payload); break;
                            case 0x01: Batch(payload); break;
                            case 0x03: Rpc(payload); break;
                            case 0x0E: TransactionRequest(payload); break;
                            case 0x06: buf.Done(0xFD, 0x20, 0, 0); break;
                            default: throw new NotSupportedException($"TDS packet type 0x{type:X2} is not supported by this stand-in");
                        }
                    }
                    catch (Exception ex)
                    {
                        buf.Truncate(0);
                        WriteError(ex);
                        buf.Done(0xFD, 0x02, 0, 0);
                    }
                    Send(0x04);
                    if (close) break;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException) { }
            finally
            {
                try { tx?.Rollback(); } catch { }
                try { conn?.Dispose(); } catch { }
                client.Dispose();
            }
        }

        // ---- packets ----

        (byte, byte, byte[]) ReadMessage()
        {
            var ms = new MemoryStream();
            var h = new byte[8];
            byte type = 0, status = 0;
            for (bool first = true; ; first = false)
            {
                if (!ReadFull(h)) return (0, 0, null);
                var body = new byte[((h[2] << 8) | h[3]) - 8];
                if (!ReadFull(body)) return (0, 0, null);
                if (first) { type = h[0]; status = h[1]; }
                ms.Write(body);
                if ((h[1] & 0x01) != 0) return (type, status, ms.ToArray());
            }
        }

        bool ReadFull(byte[] b)
        {
            for (int got = 0; got < b.Length;)
            {
                int n = stream.Read(b, got, b.Length - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }

        void Send(byte type)
        {
            buf.Finish();
            var data = buf.Ms.GetBuffer();
            int total = buf.Length, chunk = packetSize - 8, pos = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(chunk, total - pos);
                bool last = pos + n >= total;
                var pkt = new byte[n + 8];
                pkt[0] = type; pkt[1] = (byte)(last ? 1 : 0);
                pkt[2] = (byte)((n + 8) >> 8); pkt[3] = (byte)(n + 8);
                pkt[5] = 0x33; pkt[6] = id++;
                Array.Copy(data, pos, pkt, 8, n);
                stream.Write(pkt);
                pos += n;
            } while (pos < total);
            stream.Flush();
        }

        // ---- login ----

        void PreLogin()
        {
            // options: VERSION, ENCRYPTION = NOT_SUP, INSTOPT, THREADID (empty), MARS; then the data
            byte[][] opts = { new byte[] { 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[0], new byte[] { 0x00 } };
            int off = opts.Length * 5 + 1;
            for (int i = 0; i < opts.Length; i++)
            {
                buf.U8(i); buf.U8(off >> 8); buf.U8(off); buf.U8(0); buf.U8(opts[i].Length);
                off += opts[i].Length;
            }
            buf.U8(0xFF);
            foreach (var o in opts) buf.Bytes(o);
        }

        /// <summary>
        /// Any login name and password are accepted here. Only the Initial Catalog is read, and the
        /// login fails only when the PostgreSQL connection cannot open. SQL Server authenticates
        /// the login.
        /// </summary>
        bool Login(byte[] p)
        {
            int size = BitConverter.ToInt32(p, 8);
            packetSize = Math.Clamp(size, 512, 32767);
            int off = BitConverter.ToUInt16(p, 68), len = BitConverter.ToUInt16(p, 70);
            string db = Encoding.Unicode.GetString(p, off, len * 2);
            var csb = new NpgsqlConnectionStringBuilder(pgConnString);
            if (db.Length > 0) csb.Database = db;
            connString = csb.ConnectionString;
            try
            {
                conn = new NpgsqlConnection(connString);
                conn.Open();
            }
            catch (Exception ex)
            {
                buf.Message(0xAA, 4060, 16, $"Cannot open database \"{db}\" requested by the login. {ex.Message}");
                buf.Done(0xFD, 0x02, 0, 0);
                return false;
            }
            db = conn.Database;
            buf.EnvChange(1, db, "master");
            buf.Message(0xAB, 5701, 0, $"Changed database context to '{db}'.", 2);
            buf.EnvChange(7, TypeInfo.Collation, new byte[0]);
            buf.EnvChange(2, "us_english", "");
            buf.Message(0xAB, 5703, 0, "Changed language setting to us_english.", 2);
            const string prog = "Microsoft SQL Server";
            buf.U8(0xAD); buf.U16(1 + 4 + 1 + prog.Length * 2 + 4);
            buf.U8(1); buf.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); buf.BVarChar(prog); buf.Bytes(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
            buf.EnvChange(4, packetSize.ToString(), size.ToString());
            buf.Done(0xFD, 0, 0, 0);
            return true;
        }

        /// <summary>
        /// The reset flag only rolls back an open transaction here. SQL Server's connection reset
        /// also clears temp tables, SET options and the database context, and none of these is
        /// touched.
        /// </summary>
        void ResetSession()
        {
            if (tx == null) return;
            try { tx.Rollback(); } catch { }
            tx = null;
        }

        void EnsureOpen()
        {
            if (conn == null) throw new InvalidOperationException("not logged in");
            if (conn.State == ConnectionState.Open) return;
            tx = null;
            conn.Dispose();
            conn = new NpgsqlConnection(connString);
            conn.Open();
        }

        // ---- requests ----

        void Batch(byte[] p)
        {
            var r = new Reader(p);
            r.SkipAllHeaders();
            string sql = Encoding.Unicode.GetString(p, r.Pos, p.Length - r.Pos);
            int start = buf.Length;
            if (!RunStatements(sql, null, 0xFD)) buf.Done(0xFD, 0x02, 0, 0);
            else if (buf.Length == start) buf.Done(0xFD, 0, 0, 0);
        }

        void Rpc(byte[] p)
        {
            var r = new Reader(p);
            r.SkipAllHeaders();
            int nameLen = r.U16();
            int procId = 0;
            string name = null;
            if (nameLen == 0xFFFF) procId = r.U16(); else name = r.Ucs2(nameLen);
            r.U16(); // option flags
            var ps = new List<Param>();
            while (r.More)
            {
                var prm = new Param { Ordinal = ps.Count, Name = r.BVarChar(), Status = r.U8() };
                prm.TI = TypeInfo.Read(r);
                prm.Value = prm.TI.ReadValue(r);
                ps.Add(prm);
            }
            if (name != null) { Procedure(name, ps); return; }
            if (procId != 10) throw new NotSupportedException($"RPC procedure id {procId} is not supported by this stand-in (only sp_executesql)");
            if (ps.Count == 0 || ps[0].Value is not string stmt) throw new InvalidOperationException("sp_executesql without a statement");
            bool ok = RunStatements(stmt, ps.Skip(2).ToList(), 0xFF);
            if (ok) { buf.U8(0x79); buf.I32(0); }
            buf.Done(0xFE, ok ? 0 : 0x02, 0, 0);
        }

        /// <summary>CALL name(p1 => @p1, ...) of the PostgreSQL procedure of the same name; its INOUT values
        /// answer the output parameters, and an INOUT return_value gives the return status.</summary>
        void Procedure(string name, List<Param> ps)
        {
            name = name.Replace("[", "").Replace("]", "").ToLowerInvariant();
            if (name.StartsWith("dbo.")) name = name.Substring(4);
            if (!Regex.IsMatch(name, "^[a-z_][a-z0-9_$.]*$")) throw new NotSupportedException($"procedure name '{name}' is not supported");
            string sql = "CALL " + name + "(" + string.Join(", ", ps.Select(x => "\"" + x.PgName + "\" => @" + x.PgName)) + ")";
            var cap = new Capture();
            if (!RunStatement(sql, 0, ps, 0xFF, cap)) { buf.Done(0xFE, 0x02, 0, 0); return; }
            object Out(string col)
            {
                int i = cap.Row == null ? -1 : Array.FindIndex(cap.Names, n => n.Equals(col, StringComparison.OrdinalIgnoreCase));
                return i < 0 ? null : cap.Row[i];
            }
            var rv = Out("return_value");
            buf.U8(0x79); buf.I32(rv == null || rv is DBNull ? 0 : Convert.ToInt32(rv));
            foreach (var prm in ps.Where(x => (x.Status & 0x01) != 0))
            {
                buf.U8(0xAC); buf.U16(prm.Ordinal); buf.BVarChar(prm.Name); buf.U8(1); buf.I32(0); buf.U16(0x0009);
                prm.TI.Write(buf);
                prm.TI.WriteValue(buf, Out(prm.PgName) ?? prm.Value);
            }
            buf.Done(0xFE, 0, 0, 0);
        }

        void TransactionRequest(byte[] p)
        {
            var r = new Reader(p);
            r.SkipAllHeaders();
            int type = r.U16();
            EnsureOpen();
            switch (type)
            {
                case 5: // BEGIN
                    // A BEGIN inside an open transaction reuses it, and one COMMIT or ROLLBACK
                    // ends all of it. In SQL Server, nested BEGINs raise the transaction count and
                    // only the outermost COMMIT commits.
                    if (tx == null) tx = conn.BeginTransaction();
                    txDescriptor = BitConverter.GetBytes(++txId);
                    buf.EnvChange(8, txDescriptor, new byte[0]);
                    break;
                case 7: // COMMIT
                case 8: // ROLLBACK
                    if (tx != null)
                    {
                        var t = tx;
                        tx = null;
                        if (type == 7) t.Commit(); else t.Rollback();
                        t.Dispose();
                    }
                    buf.EnvChange(type == 7 ? 9 : 10, new byte[0], txDescriptor);
                    break;
                default: throw new NotSupportedException($"transaction request {type} is not supported by this stand-in");
            }
            buf.Done(0xFD, 0, 0, 0);
        }

        // ---- running SQL ----

        bool RunStatements(string text, List<Param> ps, byte doneToken)
        {
            foreach (var (sql, cmd) in TSql.Translate(text))
                if (!RunStatement(sql, cmd, ps, doneToken, null)) return false;
            return true;
        }

        /// <summary>Runs one statement; inside a transaction under a savepoint, so that a failing statement
        /// leaves the transaction usable. Writes ERROR and returns false on failure.</summary>
        bool RunStatement(string sql, byte curCmd, List<Param> ps, byte doneToken, Capture cap)
        {
            int mark = buf.Length;
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    EnsureOpen();
                    tx?.Save("tds_stmt");
                    Exec(sql, curCmd, ps, attempt > 0, doneToken, cap);
                    tx?.Release("tds_stmt");
                    return true;
                }
                catch (Exception ex)
                {
                    if (tx != null && conn.State == ConnectionState.Open) try { tx.Rollback("tds_stmt"); } catch { }
                    buf.Truncate(mark);
                    // strings go out as 'unknown' so citext compares case-insensitively; where PG cannot infer a type, retry as text
                    if (attempt == 0 && ex is PostgresException pe && (pe.SqlState == "42P08" || pe.SqlState == "42P18")
                        && ps != null && ps.Any(x => x.TI.IsString)) continue;
                    WriteError(ex);
                    return false;
                }
            }
        }

        void Exec(string sql, byte curCmd, List<Param> ps, bool stringsAsText, byte doneToken, Capture cap)
        {
            using var cmd = new NpgsqlCommand(sql, conn, tx);
            if (ps != null)
                foreach (var p in ps) cmd.Parameters.Add(ToNpgsql(p, stringsAsText));
            long rows = 0;
            bool hadRows = false;
            using (var rd = cmd.ExecuteReader())
            {
                do
                {
                    if (rd.FieldCount == 0) continue;
                    hadRows = true;
                    var data = new List<object[]>();
                    while (rd.Read())
                    {
                        var row = new object[rd.FieldCount];
                        rd.GetValues(row);
                        data.Add(row);
                    }
                    rows += data.Count;
                    if (cap != null)
                    {
                        cap.Names = Enumerable.Range(0, rd.FieldCount).Select(rd.GetName).ToArray();
                        cap.Row = data.FirstOrDefault();
                    }
                    else WriteResultSet(rd, data);
                } while (rd.NextResult());
                rd.Close();
                if (cap != null) return;
                if (hadRows) buf.Done(doneToken, 0x10, curCmd == 0 ? TSql.CmdSelect : curCmd, rows);
                else buf.Done(doneToken, curCmd != 0 ? 0x10 : 0, curCmd, Math.Max(0, rd.RecordsAffected));
            }
        }

        static NpgsqlParameter ToNpgsql(Param p, bool stringsAsText)
        {
            var t = p.TI.IsString ? (stringsAsText ? NpgsqlDbType.Text : NpgsqlDbType.Unknown) : p.TI.Type switch
            {
                0x26 => p.TI.MaxLen == 8 ? NpgsqlDbType.Bigint : NpgsqlDbType.Integer,
                0x68 => NpgsqlDbType.Boolean,
                0x6D => p.TI.MaxLen == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double,
                0x6E or 0x6A or 0x6C => NpgsqlDbType.Numeric,
                0x6F => NpgsqlDbType.Timestamp,
                _ => NpgsqlDbType.Bytea
            };
            return new NpgsqlParameter(p.PgName, t) { Value = p.Value ?? DBNull.Value };
        }

        void WriteResultSet(NpgsqlDataReader rd, List<object[]> data)
        {
            int n = rd.FieldCount;
            var types = new TypeInfo[n];
            buf.U8(0x81); buf.U16(n);
            for (int i = 0; i < n; i++)
            {
                types[i] = ColumnType(rd, i, data);
                buf.I32(0); buf.U16(0x0009);
                types[i].Write(buf);
                string name = rd.GetName(i);
                buf.BVarChar(name == "?column?" ? "" : name);
            }
            foreach (var row in data)
            {
                buf.U8(0xD1);
                for (int i = 0; i < n; i++) types[i].WriteValue(buf, row[i]);
            }
        }

        static TypeInfo ColumnType(NpgsqlDataReader rd, int i, List<object[]> data)
        {
            Type ft;
            try { ft = rd.GetFieldType(i); } catch { ft = typeof(string); }
            if (ft == typeof(int)) return TypeInfo.Int(4);
            if (ft == typeof(short)) return TypeInfo.Int(2);
            if (ft == typeof(long)) return TypeInfo.Int(8);
            if (ft == typeof(byte)) return TypeInfo.Int(1);
            if (ft == typeof(bool)) return new TypeInfo { Type = 0x68, MaxLen = 1 };
            if (ft == typeof(double)) return new TypeInfo { Type = 0x6D, MaxLen = 8 };
            if (ft == typeof(float)) return new TypeInfo { Type = 0x6D, MaxLen = 4 };
            if (ft == typeof(DateTime) || ft == typeof(DateTimeOffset)) return new TypeInfo { Type = 0x6F, MaxLen = 8 };
            if (ft == typeof(decimal))
            {
                // numeric(p, s) as declared; an unconstrained numeric gets the largest scale among the values
                var m = Regex.Match(rd.GetDataTypeName(i), @"numeric\((\d+)(?:,\s*(\d+))?\)");
                int prec = 38, scale = 0;
                if (m.Success)
                {
                    prec = int.Parse(m.Groups[1].Value);
                    scale = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
                }
                else
                    foreach (var row in data)
                        if (row[i] is decimal d) scale = Math.Max(scale, (decimal.GetBits(d)[3] >> 16) & 0xFF);
                prec = Math.Min(prec, 38);
                // Scale is capped at 28, the most a .NET decimal holds. SQL Server allows any
                // scale up to the precision, which is at most 38.
                scale = Math.Min(scale, Math.Min(prec, 28));
                return new TypeInfo { Type = 0x6A, MaxLen = 17, Prec = (byte)prec, Scale = (byte)scale };
            }
            bool plp = data.Any(row => !(row[i] is DBNull) && Convert.ToString(row[i]).Length > 4000);
            return TypeInfo.NVarChar(plp);
        }

        void WriteError(Exception ex)
        {
            // PostgreSQL errors with no entry in ErrorNumbers, and all other exceptions, report
            // 50000. SQL Server gives that number to RAISERROR messages, not to the failure it
            // would raise itself.
            int number = 50000;
            string msg = ex.Message;
            if (ex is PostgresException pe)
            {
                msg = pe.MessageText;
                if (ErrorNumbers.TryGetValue(pe.SqlState, out var n)) number = n;
            }
            Console.Error.WriteLine($"error {number}: {msg}");
            buf.Message(0xAA, number, 16, msg);
        }
    }
}
