/*
 * Stand-in for the SQL Server that the PELTENEX and Mds30 libraries use (SQL Server is a whole
 * database engine and can't be had here): a TDS listener that Mono's System.Data.SqlClient logs
 * in to with a SQL login and no encryption, running only the stored procedures the libraries call
 * (Procedures.cs) against its own in-memory store. The facilities that the receive procedures
 * match batches to come from StandInData.xml beside it.
 *
 * Usage: mono SqlServerStandIn.exe [--address 127.0.0.1] [--port 14330] [--data StandInData.xml]
 * Connection string: Data Source=127.0.0.1,14330;Initial Catalog=SCFSData;User ID=sa;Password=x;Encrypt=False
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace SqlServerStandIn
{
    public static class Program
    {
        public const int DefaultPort = 14330;

        /// <summary>Loads the data file and starts listening; Dispose the result to stop.</summary>
        public static TdsServer Start(string address, int port, string dataFile)
        {
            TdsServer server = new TdsServer(IPAddress.Parse(address), port, new Procedures(XElement.Load(dataFile)));
            server.Start();
            return server;
        }

        public static int Main(string[] args)
        {
            string address = "127.0.0.1", data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StandInData.xml");
            int port = DefaultPort;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--address") address = args[i + 1];
                else if (args[i] == "--port") port = Int32.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else { Console.Error.WriteLine("Usage: SqlServerStandIn [--address 127.0.0.1] [--port {0}] [--data StandInData.xml]", DefaultPort); return 2; }
            }

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (TdsServer server = Start(address, port, data))
            {
                Console.WriteLine("SQL Server stand-in listening on {0},{1} (data {2})", address, server.Port, data);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
