/*
 * What every app test shares: a temporary folder, the web service stand-in on a free port, the
 * stand-in host running the app against it, and the waits and commands the tests drive it with.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GarvetecBackend;
using GARVETEC;
using GARVETEC.Host;
using GARVETEC.Views.User;
using Xunit;

namespace App.Tests
{
    public abstract class AppSession : IDisposable
    {
        protected static readonly TimeSpan Patience = TimeSpan.FromSeconds(15);
        protected readonly string folder;
        protected readonly StringWriter screen = new StringWriter();
        protected Backend backend;
        protected PhoneHost host;

        protected AppSession(string name)
        {
            folder = Directory.CreateTempSubdirectory("garvetec-" + name + "-").FullName;
        }

        public virtual void Dispose()
        {
            host?.Dispose();
            backend?.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>The data.json beside the tests, or a copy in the folder with edit applied.</summary>
        protected string DataFile(Func<string, string> edit = null)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data.json");
            if (edit == null) return data;
            string copy = Path.Combine(folder, "data.json");
            File.WriteAllText(copy, edit(File.ReadAllText(data)));
            return copy;
        }

        /// <summary>Starts the web service stand-in on a free port with that data file.</summary>
        protected void StartBackend(string dataFile, TextWriter console)
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            int number = ((IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            backend = Backend.Start(number, dataFile, console);
        }

        /// <summary>Starts the app on the host and waits for the login page.</summary>
        protected async Task StartAtLogin()
        {
            host = PhoneHost.Start(backend.BaseAddress, Path.Combine(folder, "app.db3"), TextWriter.Synchronized(screen));
            Assert.True(await Shows<LoginPage>());
        }

        /// <summary>Logs in from the login page and waits for the main tabs.</summary>
        protected async Task LogIn(string userName, string password)
        {
            await Do("type Username " + userName, "type Password " + password, "tap Login");
            Assert.True(await host.WaitForAsync(() => host.App.MainPage is MainPage, Patience));
        }

        protected Task<bool> Shows<T>() => host.WaitForAsync(() => host.ShownPage is T, Patience);

        /// <summary>Waits until the toast has been shown times times.</summary>
        protected Task<bool> Toast(string message, int times = 1) =>
            host.WaitForAsync(() => Regex.Matches(screen.ToString(), Regex.Escape("[toast] " + message) + "\\r?\\n").Count >= times, Patience);

        protected async Task Do(params string[] commands)
        {
            foreach (string command in commands)
                await host.ExecuteAsync(command);
        }

        /// <summary>The shown page's element of that x:Name; read it on the Loop.</summary>
        protected T Named<T>(string name) => (T)host.ShownPage.FindByName(name);

        protected Task<T> Read<T>(Func<T> read) => host.Loop.InvokeAsync(read);
    }
}
