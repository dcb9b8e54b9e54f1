/*
 * The app as the stand-in host starts it: the splash screen and then the login page, the login
 * page's check of empty fields, and its links to the register and forgot-password pages.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using GARVETEC.Host;
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.Views;
using GARVETEC.Views.User;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    /// <summary>
    /// Runs the app on a PhoneHost with no backend started, each test with its own temporary folder
    /// and database file, and checks what happens before any login succeeds: the splash screen
    /// giving way to the login page, a stored user still landing on the login page, the
    /// empty-password check, and the Register and Forgot Password links. Every test starts a fresh
    /// host through Start, directly or through StartAtLogin, which also waits for the login page.
    /// Dispose stops that host before deleting the folder, since the database file handed to the
    /// host lies inside it.
    /// </summary>
    public sealed class AppStartTests : IDisposable
    {
        /// <summary>
        /// Upper bound for every wait here; a wait that runs out gives false, which the surrounding
        /// Assert.True turns into a failure.
        /// </summary>
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(15);
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and no
        /// database file carries over between tests.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("garvetec-app-").FullName;
        PhoneHost host;

        string Database => Path.Combine(folder, "app.db3");

        /// <summary>
        /// Keeps the started host in the field so Dispose can stop it even when an assertion fails
        /// first; TextWriter.Null keeps the host's output out of the test output.
        /// </summary>
        PhoneHost Start() => host = PhoneHost.Start("http://127.0.0.1:9/", Database, TextWriter.Null);

        async Task<PhoneHost> StartAtLogin()
        {
            Start();
            Assert.True(await host.WaitForAsync(() => host.ShownPage is LoginPage, Patience));
            return host;
        }

        public void Dispose()
        {
            host?.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public async Task FirstStartShowsTheSplashScreenThenTheLoginPageAfterThreeSeconds()
        {
            // The clock starts before Start, so the measured time covers host startup as well as
            // the splash delay.
            var clock = Stopwatch.StartNew();
            Start();

            // Read on the host's Loop straight after Start, with no wait, so the first page shown
            // must be the splash screen.
            Assert.IsType<SplashScreen>(await host.Loop.InvokeAsync(() => host.ShownPage));
            Assert.True(await host.WaitForAsync(() => host.ShownPage is LoginPage, Patience));
            // The lower bound of 2.9 seconds accepts a switch up to a tenth of a second short of
            // three; the upper bound is the same 15 seconds the wait allowed.
            Assert.InRange(clock.Elapsed.TotalSeconds, 2.9, Patience.TotalSeconds);
        }

        [Fact]
        public async Task AStoredUserStartsAtTheLoginPage()
        {
            // SqliteService.DatabasePath is set to this test's file before the insert, so the
            // stored user lands in the database the host then opens.
            SqliteService.DatabasePath = Database;
            var user = new UserModel { token = "t", name = "Stored User" };
            SqliteService.Insert(ref user);

            Start();

            // No wait here: with a user already stored, the login page must be the page shown at
            // once.
            Assert.IsType<LoginPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
        }

        [Fact]
        public async Task LoginWithAnEmptyPasswordAsksForCredentials()
        {
            await StartAtLogin();

            await host.ExecuteAsync("type Username someone");
            await host.ExecuteAsync("tap Login");

            // Only the username was typed, so the empty password alone must raise the credentials
            // toast.
            Assert.True(host.HasPrinted("[toast] Enter Your Credentials"));
            Assert.IsType<LoginPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
        }

        [Fact]
        public async Task RegisterAndForgotPasswordOpenTheirPagesAndComeBack()
        {
            await StartAtLogin();

            await host.ExecuteAsync("tap Register");
            Assert.IsType<RegisterPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
            // arrow.png is tapped to leave both the register and the forgot-password page, and
            // each time the login page must come back.
            await host.ExecuteAsync("tap arrow.png");
            Assert.IsType<LoginPage>(await host.Loop.InvokeAsync(() => host.ShownPage));

            await host.ExecuteAsync("tap Forgot Password?");
            Assert.IsType<ForgetPasswordPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
            await host.ExecuteAsync("tap arrow.png");
            Assert.IsType<LoginPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
        }
    }
}
