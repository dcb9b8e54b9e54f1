/*
 * Stand-in for the GARVETEC app's web service (the real one can't be had): starts Backend on
 * 127.0.0.1 and runs until stopped. Codes of forgotten passwords are printed here, for the mail
 * they would be sent in.
 *
 * Usage: dotnet run --project stubs/GarvetecBackend -- [--port 8080] [--data data.json]
 */
using System;
using System.IO;
using System.Threading;

namespace GarvetecBackend
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 8080;
            string data = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port" && int.TryParse(args[i + 1], out int p))
                    port = p;
                else if (args[i] == "--data")
                    data = args[i + 1];
                else
                {
                    Console.Error.WriteLine("usage: GarvetecBackend [--port 8080] [--data data.json]");
                    return 2;
                }
            }

            using (Backend backend = Backend.Start(port, data, Console.Out))
            {
                Console.WriteLine("[backend] listening at " + backend.BaseAddress + " with " + Path.GetFullPath(data));
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.Wait();
            }
            return 0;
        }
    }
}
