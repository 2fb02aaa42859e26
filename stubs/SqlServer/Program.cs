// Stand-in for Microsoft SQL Server written for this project: listens on 127.0.0.1, speaks TDS
// to System.Data.SqlClient and stores each database in its own SQLite file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>Command line: --port N (default 1433), --data FOLDER (default ./data).</summary>
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 1433;
            string data = "data";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
            }
            data = Path.GetFullPath(data);
            Directory.CreateDirectory(data);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", data in " + data);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => new Session(client, data).Run()) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection: PRELOGIN, LOGIN7, then SQL batches, RPCs and transaction requests.</summary>
    sealed class Session
    {
        readonly TcpClient _client;
        readonly TdsStream _tds;
        readonly Engine _engine;
        string _loginDb = "master";

        public Session(TcpClient c, string dataDir)
        {
            _client = c;
            _tds = new TdsStream(c.GetStream());
            _engine = new Engine(dataDir);
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var msg = _tds.ReadMessage(out byte type, out byte status);
                    if (msg == null) break;
                    var w = new TokenWriter();
                    bool close = false;
                    try
                    {
                        if ((status & 0x18) != 0 && type != 18 && type != 16) Reset((status & 0x10) != 0);
                        switch (type)
                        {
                            case 18: _tds.WriteMessage(4, PreLogin()); continue;
                            case 16: close = !Login(msg, w); break;
                            case 1:
                                {
                                    var r = new PayloadReader(msg);
                                    r.SkipAllHeaders();
                                    _engine.Run(Encoding.Unicode.GetString(msg, r.Pos, msg.Length - r.Pos), null, w, false);
                                    break;
                                }
                            case 3: Rpc(msg, w); break;
                            case 14: Transaction(msg, w); break;
                            // The attention is only acknowledged: each request runs to completion
                            // before the next message is read, so there is nothing left to cancel.
                            case 6: w.Done(0xFD, 0x20, 0, 0); break;
                            default: throw new SqlError(4002, "The incoming tabular data stream (TDS) protocol stream is incorrect.");
                        }
                    }
                    catch (Exception e)
                    {
                        var err = e as SqlError ?? new SqlError(50000, e.Message);
                        w = new TokenWriter();
                        w.Message(true, err.Number, err.Class, err.Message);
                        w.Done(0xFD, 0x02, 0, 0);
                    }
                    _tds.WriteMessage(4, w.ToArray());
                    if (close) break;
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                _engine.Dispose();
                _client.Close();
            }
        }

        /// <summary>RESETCONNECTION from a pooled client: roll back, NOCOUNT off, login database.</summary>
        void Reset(bool keepTransaction)
        {
            // Only the transaction, NOCOUNT and the database are reset here.
            if (!keepTransaction) _engine.Rollback(null);
            _engine.NoCount = false;
            if (!keepTransaction && !string.Equals(_engine.Database, _loginDb, StringComparison.OrdinalIgnoreCase))
                _engine.Open(_loginDb);
        }

        #region Login

        /// <summary>PRELOGIN answer: version 15.0.2000, encryption not supported, no MARS.</summary>
        static byte[] PreLogin()
        {
            var opts = new (byte tok, byte[] data)[] {
                (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (4, new byte[] { 0 }) };
            var m = new MemoryStream();
            int off = opts.Length * 5 + 1;
            foreach (var o in opts)
            {
                m.WriteByte(o.tok); m.WriteByte((byte)(off >> 8)); m.WriteByte((byte)off);
                m.WriteByte(0); m.WriteByte((byte)o.data.Length);
                off += o.data.Length;
            }
            m.WriteByte(0xFF);
            foreach (var o in opts) m.Write(o.data, 0, o.data.Length);
            return m.ToArray();
        }

        /// <summary>LOGIN7: any user and password; the requested database must exist.</summary>
        bool Login(byte[] msg, TokenWriter w)
        {
            var r = new PayloadReader(msg);
            uint tdsVersion = BitConverter.ToUInt32(msg, 4);
            int packetSize = BitConverter.ToInt32(msg, 8);
            string Field(int at) => Encoding.Unicode.GetString(msg, BitConverter.ToUInt16(msg, at), BitConverter.ToUInt16(msg, at + 2) * 2);
            string user = Field(40), db = Field(68);
            if (string.IsNullOrEmpty(db)) db = "master";
            if (!_engine.Open(db))
            {
                w.Message(true, 4060, 11, "Cannot open database \"" + db + "\" requested by the login. The login failed.");
                w.Message(true, 18456, 14, "Login failed for user '" + user + "'.");
                w.Done(0xFD, 0x02, 0, 0);
                return false;
            }
            _loginDb = _engine.Database;
            w.EnvChange(1, _engine.Database, "master");
            w.Message(false, 5701, 0, "Changed database context to '" + _engine.Database + "'.");
            w.EnvChange(7, TdsTypes.Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            var ack = new TokenWriter();
            ack.U8(1);
            ack.Raw(new[] { (byte)(tdsVersion >> 24), (byte)(tdsVersion >> 16), (byte)(tdsVersion >> 8), (byte)tdsVersion });
            ack.BVarChar("Microsoft SQL Server");
            ack.Raw(new byte[] { 15, 0, 0x07, 0xD0 });
            var a = ack.ToArray();
            w.U8(0xAD); w.U16(a.Length); w.Raw(a);
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Done(0xFD, 0, 0, 0);
            _tds.PacketSize = packetSize;
            return true;
        }

        #endregion

        #region Requests

        /// <summary>RPC: sp_executesql (statement, declarations, values); sp_reset_connection.</summary>
        void Rpc(byte[] msg, TokenWriter w)
        {
            var r = new PayloadReader(msg);
            r.SkipAllHeaders();
            while (!r.Eof)
            {
                ushort nameLen = r.U16();
                // A procedure sent by ID is recognised only for ID 10, and any name other than
                // sp_executesql or sp_reset_connection ends in error 2812, where SQL Server would
                // run it.
                string proc = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Ucs2(nameLen);
                r.U16(); // option flags
                var values = new List<(string name, object value)>();
                while (!r.Eof && r.B[r.Pos] != 0x80 && r.B[r.Pos] != 0xFF)
                {
                    string name = r.BVarChar();
                    r.U8(); // status flags
                    values.Add((name, TdsParams.ReadValue(r)));
                }
                if (!r.Eof) r.Pos++;
                proc = proc.ToLowerInvariant();
                if (proc.EndsWith("sp_reset_connection")) { Reset(false); w.U8(0x79); w.I32(0); w.Done(0xFE, 0, 0, 0); continue; }
                if (!proc.EndsWith("sp_executesql")) throw new SqlError(2812, "Could not find stored procedure '" + proc + "'.");
                if (values.Count == 0 || !(values[0].value is string sql)) throw new SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
                var pars = new Dictionary<string, object>();
                // The declarations in the second value are skipped, so parameters take the types
                // of the values sent, and a value with no matching declaration is not rejected as
                // SQL Server would reject it.
                for (int i = 2; i < values.Count; i++) pars[values[i].name.ToLowerInvariant()] = values[i].value;
                _engine.Run(sql, pars, w, true);
            }
        }

        /// <summary>Transaction manager requests behind BeginTransaction, Commit and Rollback.</summary>
        void Transaction(byte[] msg, TokenWriter w)
        {
            var r = new PayloadReader(msg);
            r.SkipAllHeaders();
            ushort kind = r.U16();
            switch (kind)
            {
                case 5: r.U8(); r.BVarChar(); _engine.Begin(w); break;
                case 7:
                case 8:
                    {
                        if (!r.Eof && r.BVarChar().Length > 0) throw new SqlError(8525, "Named transactions and savepoints are not supported by this server.");
                        bool beginNew = !r.Eof && (r.U8() & 1) != 0;
                        if (kind == 7) _engine.Commit(w); else _engine.Rollback(w);
                        if (beginNew) _engine.Begin(w);
                        break;
                    }
                default: throw new SqlError(8525, "Distributed transactions are not supported by this server.");
            }
            w.Done(0xFD, 0, 0, 0);
        }

        #endregion
    }
}
