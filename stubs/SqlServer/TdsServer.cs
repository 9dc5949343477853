// Stand-in for SQL Server: the network side. Listens on 127.0.0.1 and speaks enough TDS 7.4
// (PRELOGIN, LOGIN7, SQL batches, RPC calls, attention) for System.Data.SqlClient to run
// commands against the Engine. Not SQL Server; see README.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SqlServerStandIn
{
    public sealed class TdsServer : IDisposable
    {
        const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, Reply = 0x04;

        readonly Engine _engine;
        readonly int _port;
        readonly ConcurrentDictionary<TcpClient, bool> _clients = new ConcurrentDictionary<TcpClient, bool>();
        TcpListener _listener;
        bool _ownsEngine, _stopped;
        int _nextSpid = 51;

        public TdsServer(Engine engine, int port)
        {
            _engine = engine;
            _port = port;
        }

        /// <summary>The port listened on (useful when 0 was asked for).</summary>
        public int Port => _listener == null ? _port : ((IPEndPoint)_listener.LocalEndpoint).Port;

        /// <summary>Loads the database from sqlDirectory and starts listening.</summary>
        public static TdsServer Start(string sqlDirectory, int port)
        {
            var server = new TdsServer(new Engine(sqlDirectory), port) { _ownsEngine = true };
            try { server.Start(); }
            catch { server.Dispose(); throw; }
            return server;
        }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, _port);
            _listener.Start();
            Task.Run(AcceptLoop);
        }

        public void Dispose()
        {
            _stopped = true;
            try { _listener?.Stop(); } catch { }
            foreach (var c in _clients.Keys) c.Dispose();
            _clients.Clear();
            if (_ownsEngine) lock (_engine) _engine.Dispose();
        }

        async Task AcceptLoop()
        {
            while (!_stopped)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch { if (_stopped) return; continue; }
                client.NoDelay = true;
                _clients[client] = true;
                _ = Task.Run(() => Serve(client));
            }
        }

        async Task Serve(TcpClient client)
        {
            var session = new Session { Spid = Interlocked.Increment(ref _nextSpid) };
            try
            {
                var stream = client.GetStream();
                while (!_stopped)
                {
                    var (type, payload) = await ReadMessage(stream);
                    if (payload == null) break;
                    byte[] reply;
                    switch (type)
                    {
                        case PreLogin: reply = PreLoginReply(); break;
                        case Login7: reply = LoginReply(payload, session); break;
                        case SqlBatch: reply = BatchReply(payload); break;
                        case Rpc: reply = RpcReply(payload); break;
                        // Attention gets only a DONE with the attention bit. The previous request
                        // has already been answered before this message is read, so nothing is
                        // cancelled; SQL Server stops the running request.
                        case Attention:
                            var w = new TdsWriter();
                            w.Done(TdsWriter.DoneToken, TdsWriter.DoneAttn, 0, 0);
                            reply = w.ToArray();
                            break;
                        default: return; // the client sends no other message type
                    }
                    await SendMessage(stream, reply, session);
                }
            }
            catch { }
            finally
            {
                _clients.TryRemove(client, out _);
                client.Dispose();
            }
        }

        sealed class Session
        {
            public int Spid;
            public int PacketSize = 4096;
        }

        /// <summary>Reads packets up to the one marked end-of-message; null payload at end of stream.</summary>
        static async Task<(byte, byte[])> ReadMessage(NetworkStream stream)
        {
            var header = new byte[8];
            var body = new MemoryStream();
            byte type = 0;
            while (true)
            {
                if (!await ReadExactly(stream, header, 8)) return (0, null);
                type = header[0];
                int length = (header[2] << 8) | header[3];
                if (length < 8) throw new IOException("bad TDS packet length");
                var part = new byte[length - 8];
                if (!await ReadExactly(stream, part, part.Length)) return (0, null);
                body.Write(part, 0, part.Length);
                if ((header[1] & 0x01) != 0) return (type, body.ToArray());
            }
        }

        static async Task<bool> ReadExactly(NetworkStream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = await stream.ReadAsync(buffer, read, count - read);
                if (n == 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>Sends a reply (packet type 4), split into packets of the negotiated size.</summary>
        static async Task SendMessage(NetworkStream stream, byte[] data, Session session)
        {
            int chunk = session.PacketSize - 8;
            int packets = Math.Max(1, (data.Length + chunk - 1) / chunk);
            var output = new byte[data.Length + packets * 8];
            int o = 0;
            for (int i = 0; i < packets; i++)
            {
                int start = i * chunk, len = Math.Min(chunk, data.Length - start), total = len + 8;
                output[o++] = Reply;
                output[o++] = (byte)(i == packets - 1 ? 0x01 : 0x00);
                output[o++] = (byte)(total >> 8);
                output[o++] = (byte)total;
                output[o++] = (byte)(session.Spid >> 8);
                output[o++] = (byte)session.Spid;
                output[o++] = (byte)(i + 1);
                output[o++] = 0;
                Buffer.BlockCopy(data, start, output, o, len);
                o += len;
            }
            await stream.WriteAsync(output, 0, o);
        }

        static byte[] PreLoginReply()
        {
            // Options VERSION, ENCRYPTION, INSTOPT, THREADID, MARS: 5-byte entries, then 0xFF.
            var data = new byte[] { 15, 0, 0x07, 0xD0, 0, 0, /*encryption not supported*/ 2, /*instopt*/ 0, 0, 0, 0, 0, /*mars*/ 0 };
            // The ENCRYPTION entry is answered with 2, encryption not supported, so a client that
            // requires encryption cannot connect; SQL Server can negotiate TLS instead.
            int[] lengths = { 6, 1, 1, 4, 1 };
            var w = new TdsWriter();
            int offset = 5 * 5 + 1;
            for (int i = 0; i < 5; i++)
            {
                w.U8((byte)i);
                w.U16BE((ushort)offset);
                w.U16BE((ushort)lengths[i]);
                offset += lengths[i];
            }
            w.U8(0xFF);
            w.Bytes(data);
            return w.ToArray();
        }

        static byte[] LoginReply(byte[] login, Session session)
        {
            // The login is never authenticated, and the requested database is echoed back without
            // any check that it exists; SQL Server rejects a bad login or an unknown database with
            // an error.
            session.PacketSize = BitConverter.ToInt32(login, 8);
            string database = "master";
            int ib = BitConverter.ToUInt16(login, 68), cch = BitConverter.ToUInt16(login, 70);
            if (cch > 0) database = Encoding.Unicode.GetString(login, ib, cch * 2);

            var w = new TdsWriter();
            w.EnvChange(1, database, "master");
            w.U8(0xE3); w.U16(8); w.U8(7); w.U8(5); w.Bytes(TdsWriter.Collation); w.U8(0);
            const string prog = "Microsoft SQL Server";
            w.U8(0xAD);
            w.U16((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
            w.U8(1);
            w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.BVarChar(prog);
            w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.EnvChange(4, session.PacketSize.ToString(), "4096");
            w.Done(TdsWriter.DoneToken, 0, 0, 0);
            return w.ToArray();
        }

        byte[] BatchReply(byte[] payload)
        {
            var w = new TdsWriter();
            bool failed = false;
            try
            {
                var r = new TdsReader(payload);
                r.SkipAllHeaders();
                string sql = r.Utf16((payload.Length - r.Position) / 2);
                failed = Run(w, false, "", sink => _engine.ExecuteBatch(sql, new List<Parameter>(), sink));
            }
            catch (Exception e)
            {
                w.Error(e, "");
                failed = true;
            }
            w.Done(TdsWriter.DoneToken, failed ? TdsWriter.DoneError : (ushort)0, 0, 0);
            return w.ToArray();
        }

        byte[] RpcReply(byte[] payload)
        {
            var w = new TdsWriter();
            TdsReader.RpcCall call;
            try { call = new TdsReader(payload).ReadRpcCall(); }
            catch (Exception e)
            {
                w.Error(e, "");
                w.Done(TdsWriter.DoneToken, TdsWriter.DoneError, 0, 0);
                return w.ToArray();
            }
            bool failed;
            if (call.Name == null)
            {
                // sp_executesql: @stmt, @params, then the values of the declared parameters.
                var args = call.Parameters;
                string sql = (string)args[0].Value;
                var values = args.GetRange(2, args.Count - 2);
                failed = Run(w, true, "sp_executesql", sink => _engine.ExecuteBatch(sql, values, sink));
            }
            else
                failed = Run(w, true, call.Name, sink => _engine.ExecuteProcedure(call.Name, call.Parameters, sink));
            if (!failed)
            {
                // The RETURNSTATUS token always carries 0 here, whereas SQL Server sends the value
                // the procedure returned.
                w.U8(0x79);
                w.I32(0);
            }
            w.Done(TdsWriter.DoneProcToken, failed ? TdsWriter.DoneError : (ushort)0, 0, 0);
            return w.ToArray();
        }

        /// <summary>Runs one engine call under the engine lock; errors become ERROR tokens.</summary>
        bool Run(TdsWriter w, bool inProc, string proc, Action<IResultSink> call)
        {
            var sink = new TdsSink(w, inProc);
            try
            {
                // One lock on the engine runs a single call at a time across all connections,
                // whereas SQL Server runs requests from different sessions concurrently.
                lock (_engine) call(sink);
                return false;
            }
            catch (Exception e)
            {
                w.Error(e, proc);
                return true;
            }
        }
    }
}
