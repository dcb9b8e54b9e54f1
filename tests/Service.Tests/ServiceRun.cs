// Runs the built SimpleMDS AutoUploader service the way an operator does: mono-service with its
// own config, working folder and event log, against the BatchReceiver stand-in. Used by
// ServiceTests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Service.Tests
{
    /// <summary>A BatchReceiver stand-in with an empty store; it accepts user 1 only.</summary>
    public sealed class Receiver : IDisposable
    {
        /// <summary>
        /// Endpoint address on the port chosen in the constructor.
        /// </summary>
        public readonly string Url;
        private readonly Process process;
        /// <summary>
        /// Filled on the process's output event thread and read through Output, so both sides take
        /// its lock.
        /// </summary>
        private readonly StringBuilder output = new StringBuilder();

        public Receiver()
        {
            int port = FreePort();
            // Needs the BatchReceiver project already built in Debug for net10.0 under RepoRoot.
            string dll = Path.Combine(ServiceRun.RepoRoot, "stubs", "BatchReceiver", "bin", "Debug", "net10.0", "BatchReceiver.dll");
            // Each receiver gets a new store folder named with a GUID, so it starts empty.
            string store = Path.Combine(Path.GetTempPath(), "receiver-" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", string.Format("\"{0}\" --port {1} --providers 1 --store \"{2}\"", dll, port, store));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            process = Process.Start(psi);
            // The handler has to be attached before BeginOutputReadLine starts the asynchronous
            // reads.
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            Url = string.Format("http://127.0.0.1:{0}/BatchReceiver.asmx", port);
            // Blocks until the receiver prints "listening", so nothing talks to it before it is
            // ready. After 30 seconds WaitFor throws TimeoutException.
            ServiceRun.WaitFor(() => Output.Contains("listening"), 30, "receiver start");
        }

        public string Output { get { lock (output) return output.ToString(); } }

        public void Dispose()
        {
            // Kill throws InvalidOperationException once the process is gone, and that is ignored,
            // so Dispose can run twice: once from a test and again from ServiceRun.Dispose.
            try { process.Kill(); } catch (InvalidOperationException) { }
        }

        public static int FreePort()
        {
            // Binding to port 0 lets the OS pick a free loopback port, which is read back and then
            // released for the receiver to use.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }

    /// <summary>A service installation in a folder of its own: app/, inbox/, eventlog/.</summary>
    public sealed class ServiceRun : IDisposable
    {
        /// <summary>
        /// Each installation gets its own temp root, so runs share no files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
        public string App { get { return Path.Combine(Root, "app"); } }
        public string Inbox { get { return Path.Combine(Root, "inbox"); } }
        public string ConfigPath { get { return Path.Combine(App, "SimpleMDS_AutoUploader.exe.config"); } }
        /// <summary>
        /// The name is built from the current local date each time it is read.
        /// </summary>
        public string LogFile { get { return Path.Combine(App, "Logs", string.Format("log_{0:yyyyMMdd}.txt", DateTime.Now)); } }
        /// <summary>
        /// The field initializer starts the receiver before the constructor body runs.
        /// </summary>
        public readonly Receiver Receiver = new Receiver();
        private Process process;

        public ServiceRun()
        {
            Directory.CreateDirectory(App);
            Directory.CreateDirectory(Inbox);
            string bin = Path.GetDirectoryName(typeof(ServiceRun).Assembly.Location);
            // Copies every dll and exe beside the test assembly into app/, except xunit's files
            // and the test assembly itself, so the service runs from that copy.
            foreach (string f in Directory.GetFiles(bin).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe")))
                if (!Path.GetFileName(f).StartsWith("xunit") && !Path.GetFileName(f).StartsWith("Service.Tests"))
                    File.Copy(f, Path.Combine(App, Path.GetFileName(f)));
        }

        public static string RepoRoot
        {
            get
            {
                string dir = Path.GetDirectoryName(typeof(ServiceRun).Assembly.Location);
                // Walks up from the test assembly's folder until it finds one holding
                // src/SimpleMDS_AutoUploader.
                while (!Directory.Exists(Path.Combine(dir, "src", "SimpleMDS_AutoUploader")))
                    dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        /// <summary>Writes the service's config file from the given appSettings.</summary>
        public void Configure(params string[] keyValues)
        {
            // A key given twice keeps its last value.
            List<string> keys = new List<string>();
            Dictionary<string, string> values = new Dictionary<string, string>();
            // keyValues is read in pairs. Keys keep the order in which they first appear, and
            // values take the last one given.
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                if (!values.ContainsKey(keyValues[i])) keys.Add(keyValues[i]);
                values[keyValues[i]] = keyValues[i + 1];
            }
            StringBuilder settings = new StringBuilder();
            foreach (string key in keys)
                settings.AppendFormat("    <add key=\"{0}\" value=\"{1}\" />\n", key, SecurityElementEscape(values[key]));
            string template = File.ReadAllText(Path.Combine(RepoRoot, "src", "SimpleMDS_AutoUploader", "App.config"));
            // The repo's App.config is the template: only the text between <appSettings> and
            // </appSettings> is replaced, and the rest is kept.
            int start = template.IndexOf("<appSettings>") + "<appSettings>".Length;
            int end = template.IndexOf("</appSettings>");
            string config = template.Substring(0, start) + "\n" + settings + "  " + template.Substring(end);
            // Points the template's receiver address at this run's receiver.
            config = config.Replace("http://127.0.0.1:8731/BatchReceiver.asmx", Receiver.Url);
            // Writing to .tmp and moving it into place means a running service never sees a
            // half-written config.
            File.WriteAllText(ConfigPath + ".tmp", config);
            if (File.Exists(ConfigPath)) File.Delete(ConfigPath);
            File.Move(ConfigPath + ".tmp", ConfigPath);
        }

        private static string SecurityElementEscape(string s)
        {
            return System.Security.SecurityElement.Escape(s);
        }

        public void Start()
        {
            // --no-daemon keeps mono-service in the foreground as this child process. The lock
            // file and working directory both sit in Root.
            ProcessStartInfo psi = new ProcessStartInfo("mono-service", string.Format("--no-daemon -l:\"{0}\" -d:\"{1}\" \"{2}\"",
                Path.Combine(Root, "service.lock"), Root, Path.Combine(App, "SimpleMDS_AutoUploader.exe")));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Makes event log writes land as files under eventlog/, where EventLog reads them.
            psi.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(Root, "eventlog");
            process = Process.Start(psi);
            // Both streams are read asynchronously with no handler, so the pipes are drained
            // without being kept.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        /// <summary>Ends the service as `kill` does, so its OnStop runs.</summary>
        public void Stop()
        {
            if (process == null || process.HasExited) return;
            // OnStop runs on the signal; the worker thread keeps the process alive after it.
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            if (!process.WaitForExit(3000)) process.Kill();
            // Cleared so a second Stop or Dispose does nothing, and Start can run again.
            process = null;
        }

        /// <summary>
        /// ReadShared lets the log be read while the service still holds it open for writing.
        /// </summary>
        public string Log { get { return File.Exists(LogFile) ? ReadShared(LogFile) : ""; } }

        /// <summary>All messages written to the service's event log.</summary>
        public string EventLog
        {
            get
            {
                string dir = Path.Combine(Root, "eventlog");
                if (!Directory.Exists(dir)) return "";
                // Joins every file under eventlog/, at any depth, with newlines.
                return string.Join("\n", Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(ReadShared));
            }
        }

        /// <summary>Waits until the log has shown `count` ends of a scan.</summary>
        public void WaitForPasses(int count, int seconds = 60)
        {
            // Each scan ends with a "Going to Sleep" line, so the count covers every pass since
            // the log began, including passes from an earlier Start. The timeout message carries
            // the log.
            WaitFor(() => CountOf(Log, "Going to Sleep") >= count, seconds, "scan pass " + count + "\n" + Log);
        }

        public static int CountOf(string text, string part)
        {
            int n = 0;
            // The search restarts one character after each hit, so overlapping matches count too.
            for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) n++;
            return n;
        }

        public string[] InboxFiles()
        {
            // Names are sorted so they can be compared with fixed arrays.
            return Directory.GetFiles(Inbox).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        public static void WaitFor(Func<bool> condition, int seconds, string what)
        {
            // Polls every 200 ms and throws TimeoutException naming what was awaited once the
            // deadline passes.
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > until) throw new TimeoutException("Timed out waiting for " + what);
                Thread.Sleep(200);
            }
        }

        private static string ReadShared(string path)
        {
            // Sharing ReadWrite and Delete allows opening a file that the service still has open,
            // even while it is being renamed or deleted.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (StreamReader r = new StreamReader(fs))
                return r.ReadToEnd();
        }

        public void Dispose()
        {
            // Stops the service before its receiver.
            Stop();
            Receiver.Dispose();
        }
    }
}
