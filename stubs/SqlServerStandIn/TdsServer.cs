/*
 * Part of the SQL Server stand-in: the TDS listener. Accepts connections on the given address and
 * answers, per connection: PRELOGIN (encryption not supported, so no TLS), LOGIN7 (any SQL login
 * is accepted), RPC requests (stored procedure calls, run by Procedures) and attention. Ad hoc
 * SQL batches are refused: the libraries call stored procedures only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public sealed class TdsServer : IDisposable
    {
        readonly TcpListener listener;
        readonly Procedures procedures;
        readonly List<TcpClient> clients = new List<TcpClient>();
        int nextSpid = 51;

        public TdsServer(IPAddress address, int port, Procedures procedures)
        {
            listener = new TcpListener(address, port);
            this.procedures = procedures;
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>The procedures and the store they run against.</summary>
        public Procedures Procedures { get { return procedures; } }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "TDS accept" }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            lock (clients)
                foreach (TcpClient c in clients) c.Close();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; } // listener stopped
                client.NoDelay = true;
                lock (clients) clients.Add(client);
                int spid = Interlocked.Increment(ref nextSpid);
                new Thread(() => Serve(client, spid)) { IsBackground = true, Name = "TDS " + spid }.Start();
            }
        }

        void Serve(TcpClient client, int spid)
        {
            int packetSize = 4096;
            try
            {
                NetworkStream s = client.GetStream();
                byte type, status;
                byte[] payload;
                while (Tds.ReadMessage(s, out type, out status, out payload))
                {
                    TdsWriter w = new TdsWriter();
                    int nextPacketSize = packetSize;
                    switch (type)
                    {
                        case Tds.PreLogin: PreLoginResponse(w); break;
                        case Tds.Login7: nextPacketSize = Login(payload, w); break;
                        case Tds.Rpc: Rpc(payload, (status & 0x18) != 0, w); break; // reset connection (skip tran)
                        case Tds.Attention: w.Done(0xFD, 0x0020, 0, 0); break;
                        case Tds.SqlBatch:
                            w.Error(2812, "The SQL Server stand-in runs stored procedures only.", null);
                            w.Done(0xFD, 0x0002, 0, 0);
                            break;
                        default: return;
                    }
                    Tds.WriteMessage(s, Tds.TabularResult, w.ToArray(), Math.Min(packetSize, 4096), spid);
                    packetSize = nextPacketSize;
                }
            }
            catch (Exception e)
            {
                // A closed connection ends here; anything else is logged, as it would end the process.
                if (!(e is IOException || e is ObjectDisposedException)) Console.Error.WriteLine("connection {0}: {1}", spid, e);
            }
            finally
            {
                lock (clients) clients.Remove(client);
                client.Close();
            }
        }

        /// <summary>PRELOGIN answer: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS.</summary>
        static void PreLoginResponse(TdsWriter w)
        {
            byte[][] options =
            {
                new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }, // 16.0.1000
                new byte[] { 0x02 },                   // ENCRYPT_NOT_SUP
                new byte[] { 0x00 },                   // instance matches
                new byte[0],                           // no thread id
                new byte[] { 0x00 },                   // no MARS
            };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Byte(i);
                w.Byte(offset >> 8); w.Byte(offset);
                w.Byte(options[i].Length >> 8); w.Byte(options[i].Length);
                offset += options[i].Length;
            }
            w.Byte(0xFF);
            foreach (byte[] o in options) w.Bytes(o);
        }

        /// <summary>LOGIN7 answer; returns the packet size the client asked for, used from the next message on.</summary>
        static int Login(byte[] payload, TdsWriter w)
        {
            TdsReader r = new TdsReader(payload);
            r.Pos = 8;
            int packetSize = r.Int();
            // Only the database name is taken, and it is echoed back without any check that it
            // exists; SQL Server would refuse a login to an unknown database.
            r.Pos = 68; // ibDatabase, cchDatabase
            int ib = r.UShort(), cch = r.UShort();
            r.Pos = ib;
            string database = cch > 0 ? r.Unicode(cch) : "master";
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;

            w.EnvChange(1, database, "master");
            w.EnvChangeBytes(7, Tds.Collation);
            const string prog = "SQL Server stand-in";
            w.Byte(0xAD); w.UShort(1 + 4 + 1 + prog.Length * 2 + 4);
            w.Byte(1);                                     // SQL interface
            // TDS 7.4 is answered whatever version the client's LOGIN7 asked for, whereas SQL
            // Server answers with the lower of its own version and the client's.
            w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            w.BVarChar(prog);
            w.Bytes(new byte[] { 16, 0, 0x03, 0xE8 });
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Done(0xFD, 0, 0, 0);
            return packetSize;
        }

        /// <summary>Runs one RPC request: ALL_HEADERS, procedure name, option flags, parameters.</summary>
        void Rpc(byte[] payload, bool resetConnection, TdsWriter w)
        {
            if (resetConnection) w.EnvChangeBytes(18, new byte[0]);
            string procName = null;
            TdsWriter body = new TdsWriter();
            try
            {
                TdsReader r = new TdsReader(payload);
                r.Pos = (int)r.UInt();
                int nameLen = r.UShort();
                if (nameLen == 0xFFFF)
                    throw new SqlError(2812, String.Format("The stand-in has no system procedure {0}.", r.UShort()));
                procName = r.Unicode(nameLen);
                r.UShort(); // option flags
                List<Param> ps = new List<Param>();
                while (!r.AtEnd)
                {
                    Param p = new Param { Name = r.BVarChar(), Ordinal = ps.Count };
                    p.IsOutput = (r.Byte() & 0x01) != 0;
                    r.TypedValue(p);
                    ps.Add(p);
                }

                ProcCall call = new ProcCall(procName, ps);
                procedures.Execute(call);
                foreach (ResultSet rs in call.ResultSets) body.ResultSet(rs);
                body.Byte(0x79); body.Int(call.ReturnStatus);
                foreach (Param p in ps)
                    if (p.IsOutput) body.ReturnValue(p);
                body.Done(0xFE, 0, 0xE0, 0);
            }
            catch (Exception e)
            {
                SqlError err = e as SqlError ?? new SqlError(50000, e.Message);
                body = new TdsWriter();
                body.Error(err.Number, err.Message, procName);
                body.Done(0xFE, 0x0002, 0xE0, 0);
                Console.Error.WriteLine("{0}: {1}", procName, e.Message);
            }
            w.Bytes(body.ToArray());
        }
    }
}
