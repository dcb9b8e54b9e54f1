/*
 * Stand-in for the phone: starts the app through PhoneHost and reads the user's commands from the
 * console. The web service's address comes from --backend or GARVETEC_BACKEND, the local database
 * from --db or GARVETEC_DB.
 */
using System;
using System.Threading;

namespace GARVETEC.Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            string backend = Environment.GetEnvironmentVariable("GARVETEC_BACKEND") ?? "http://127.0.0.1:8080/";
            string database = Environment.GetEnvironmentVariable("GARVETEC_DB");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--backend")
                    backend = args[i + 1];
                else if (args[i] == "--db")
                    database = args[i + 1];
                else
                {
                    Console.Error.WriteLine("usage: GARVETEC.Host [--backend URL] [--db FILE]");
                    return 2;
                }
            }

            Console.WriteLine("[host] web service at " + backend);
            Console.WriteLine(PhoneHost.Help);
            using (PhoneHost host = PhoneHost.Start(backend, database))
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string command = line.Trim();
                    if (command == "quit" || command == "exit")
                        break;
                    if (command.StartsWith("wait"))
                    {
                        double.TryParse(command.Substring(4).Trim(), out double seconds);
                        Thread.Sleep(TimeSpan.FromSeconds(seconds));
                        continue;
                    }
                    host.ExecuteAsync(command).Wait();
                }
            }
            return 0;
        }
    }
}
