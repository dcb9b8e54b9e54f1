/*
 * The notifications and More tabs, the about pages, the contact page and the side menu through the
 * stand-in host, against the web service stand-in started for each test with its own data file;
 * then the empty states these screens branch on, the download on iOS, the sound over repeated
 * visits and the screens that nothing opens.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GARVETEC.Host;
using GARVETEC.Models;
using GARVETEC.Views;
using GARVETEC.Views.Events;
using GARVETEC.Views.User;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Drives the app through its host with text commands and checks named controls, printed output
    /// and toasts. Most tests first start the web service on data.json and log sam in through
    /// LogInAsSam. LogInAsSam can rewrite that data file with a regular expression, which is how
    /// the empty-state tests empty the notifications or works lists. Sounds are compared by
    /// counting "[sound]" markers in the screen text before and after a push. One test swaps the
    /// static Device.PlatformServices for a proxy and puts the original back in a finally block,
    /// because later tests use the same static.
    /// </summary>
    public sealed class MoreTests : AppSession
    {
        public MoreTests() : base("more") { }

        /// <summary>Starts the web service on data.json with the pattern's match replaced, then the app, and logs sam in.</summary>
        async Task LogInAsSam(string pattern = "^$", string replacement = "")
        {
            // Regex.Replace changes every match in the whole file, and Singleline lets a dot cross
            // line breaks. The default pattern ^$ matches only an empty text and is replaced with
            // nothing, so by default the file is served as it is. The service's output goes to
            // TextWriter.Null.
            StartBackend(DataFile(data => Regex.Replace(data, pattern, replacement, RegexOptions.Singleline)), TextWriter.Null);
            await StartAtLogin();
            await LogIn("sam", "sam123");
            // Every test that calls this starts on the events tab with sam logged in.
            Assert.True(await Shows<AllEventsPage>());
        }

        /// <summary>
        /// Polls the host's printed output until the text appears or Patience runs out, and gives a
        /// bool for Assert.True.
        /// </summary>
        Task<bool> Printed(string text) => host.WaitForAsync(() => host.HasPrinted(text), Patience);

        /// <summary>
        /// Counts the markers in the whole screen text, so the difference between two calls is the
        /// number of sounds played in between.
        /// </summary>
        int Sounds() => Regex.Matches(screen.ToString(), @"\[sound\]").Count;


        [Fact]
        public async Task NotificationsListTheUsersNotificationsAndAPushPlaysTheSound()
        {
            await LogInAsSam();
            // The first push comes before the notifications page opens, so before holds the
            // markers of one push and whatever came earlier.
            await Do("push first");
            int before = Sounds();

            await Do("tap NotificationsPage");

            // Waits for the list to get its source, because the notifications are filled after the
            // page is shown.
            Assert.True(await host.WaitForAsync(() => Named<ListView>("notificationList").ItemsSource != null, Patience));
            // Each row is time, a space, then message, and the expected order has the later
            // notification first.
            Assert.Equal(new[] { "2035-04-19 12:00:00 Your seat in Robot Building Workshop is paid.", "2035-04-18 09:00:00 Engineering Week opens on May 1st." },
                await Read(() => ((System.Collections.IEnumerable)Named<ListView>("notificationList").ItemsSource).Cast<NotificationModel>().Select(n => n.time + " " + n.msg).ToArray()));
            // With notifications present, the empty-state label stays hidden.
            Assert.False(await Read(() => Named<Label>("notificationLabel").IsVisible));
            await Do("push second");
            // The second push must bring the count to twice the value taken after the first push.
            Assert.True(await host.WaitForAsync(() => Sounds() == 2 * before, Patience));
        }

        [Fact]
        public async Task NotificationsSayNoneYetWhenTheUserHasNone()
        {
            // The lazy .*? stops at the first closing bracket, and every notifications array in
            // the file is replaced by an empty one, so sam has none.
            await LogInAsSam("\"notifications\": \\[.*?\\]", "\"notifications\": []");

            await Do("tap NotificationsPage");

            // The empty case is the reverse of the test above: the label shows and the list is
            // hidden.
            Assert.True(await host.WaitForAsync(() => Named<Label>("notificationLabel").IsVisible, Patience));
            Assert.False(await Read(() => Named<ListView>("notificationList").IsVisible));
        }

        [Fact]
        public async Task AboutUsShowsTheAboutText()
        {
            await LogInAsSam();

            // Do runs its commands in order: open the More tab, then its About us entry.
            await Do("tap MorePage", "tap About us");

            Assert.True(await Shows<AboutUsPage>());
            // The check waits for both visibility and text, because the text can arrive after the
            // page is shown.
            Assert.True(await host.WaitForAsync(() => Named<Label>("aboutUs").IsVisible && Named<Label>("aboutUs").Text != null, Patience));
            Assert.StartsWith("GARVETEC brings the faculty's events", await Read(() => Named<Label>("aboutUs").Text));
        }

        [Fact]
        public async Task AboutDeveloperShowsTheRecordAndAWorksDownloadOpensItsLink()
        {
            await LogInAsSam();

            await Do("tap MorePage", "tap About Developer");

            Assert.True(await Shows<AboutDeveloperPage>());
            Assert.True(await host.WaitForAsync(() => Named<StackLayout>("stackContents").IsVisible, Patience));
            // Uploaded images are expected under admin/uploads/ of the service's base address.
            Assert.Equal(backend.BaseAddress + "admin/uploads/developer.png",
                await Read(() => ((UriImageSource)Named<Image>("companyImage").Source).Uri.ToString()));
            // Five labels are read by name into one array, so the order of the names must match
            // the order of the expected values.
            Assert.Equal(new[] { "Example Apps Studio", "https://apps.example", "info@apps.example", "+20 100 000 0000", "https://social.example/appsstudio" },
                await Read(() => new[] { "companyName", "website", "email", "phone", "facebook" }.Select(name => Named<Label>(name).Text).ToArray()));
            // A work's row prints its name and details joined by " | ".
            Assert.True(await Printed("row ourWorkListView \"Study Planner | Plans your study week.\""));

            await Do("tap Campus Guide");

            Assert.True(await Shows<AppDetailsPage>());
            Assert.Equal("Campus Guide", await Read(() => Named<Label>("appName").Text));
            Assert.Equal("Finds your way around the campus.", await Read(() => Named<Label>("appDetails").Text));
            Assert.Equal(backend.BaseAddress + "admin/uploads/event.png", await Read(() => ((UriImageSource)Named<Image>("appImage").Source).Uri.ToString()));
            // Download App passes the work's store link to the open-link call, which the host
            // prints.
            await Do("tap Download App");
            Assert.True(await Printed("[open link] https://store.example/apps/campus-guide"));
        }

        [Fact]
        public async Task AboutDeveloperWithoutWorksSaysThereIsNoInformation()
        {
            // Every Work array is replaced by an empty one, so the developer record has no works.
            await LogInAsSam("\"Work\": \\[.*?\\]", "\"Work\": []");

            await Do("tap MorePage", "tap About Developer");

            Assert.True(await Shows<AboutDeveloperPage>());
            // With no works, the page shows stackLabel and hides the whole of stackContents, not
            // only the works list.
            Assert.True(await host.WaitForAsync(() => Named<StackLayout>("stackLabel").IsVisible, Patience));
            Assert.False(await Read(() => Named<StackLayout>("stackContents").IsVisible));
        }

        [Fact]
        public async Task TheSideMenuOpensFromEachTabsMenuIconAndTheCloseArrowHidesIt()
        {
            await LogInAsSam();

            // These are the five tab names as the tap command knows them, and the menu is opened
            // from each tab's own icon.
            foreach (string tab in new[] { "AllEventsPage", "AllAgendaPage", "AllEvents", "NotificationsPage", "MorePage" })
            {
                await Do("tap " + tab, "tap menu.png");
                // ShownPage must be a MenuContainerPage on every tab for the cast to work. The tab
                // name is the failure message, so a failure names its tab.
                Assert.True(await Read(() => ((MenuContainerPage)host.ShownPage).IsMenuShown), tab);
                // Closing the menu here means each pass starts with the menu hidden.
                await Do("tap black_arrow");
                Assert.False(await Read(() => ((MenuContainerPage)host.ShownPage).IsMenuShown), tab);
            }
        }

        [Fact]
        public async Task TheSideMenuOpensTheProfileAndTheContactPageSharesTheAppAndOpensTheStore()
        {
            await LogInAsSam();
            await Do("tap MorePage");

            // Each menu entry is reached by opening the menu again from the More tab, after back
            // returns there.
            await Do("tap menu.png", "tap My Account");
            Assert.True(await Shows<ProfilePage>());
            await Do("back");
            Assert.True(await Shows<MorePage>());

            await Do("tap menu.png", "tap Contact Us");
            Assert.True(await Shows<ContactUsPage>());
            MapSpan region = await Read(() => Named<Map>("Map").VisibleRegion);
            // The last argument is a precision: both values are rounded to six decimal places
            // before they are compared.
            Assert.Equal(30.0201635, region.Center.Latitude, 6);
            Assert.Equal(31.49963, region.Center.Longitude, 6);
            await Do("back");
            Assert.True(await Shows<MorePage>());

            await Do("tap menu.png", "tap Share App");
            // Share App and Rate App use the same store link. The first prints it through the
            // share call and the second through open-link.
            Assert.True(await Printed("[share] GARVETEC-BRILALIN App https://play.google.com/store/apps/details?id=com.GarvetecBrilalin"));
            await Do("tap Rate App");
            Assert.True(await Printed("[open link] https://play.google.com/store/apps/details?id=com.GarvetecBrilalin"));
        }

        /// <summary>The host's platform, but reporting iOS as its RuntimePlatform.</summary>
        public class IosPlatform : DispatchProxy
        {
            /// <summary>
            /// Receives every call except the RuntimePlatform getter, so it must be set before the
            /// proxy is used.
            /// </summary>
            public IPlatformServices Phone;

            /// <summary>
            /// get_RuntimePlatform is the compiled name of the RuntimePlatform getter. Matching it
            /// by name makes the proxy answer Device.iOS, while every other member runs on Phone.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == "get_RuntimePlatform" ? Device.iOS : method.Invoke(Phone, args);
        }

        [Fact]
        public async Task OnIosTheDownloadButtonOpensTheAppsLinkToo()
        {
            await LogInAsSam();
            // The host's real services are kept so that the finally block can put them back.
            IPlatformServices phone = Device.PlatformServices;
            // DispatchProxy.Create builds a type that implements IPlatformServices and derives
            // from IosPlatform, so the result can be cast to reach Phone.
            IPlatformServices ios = DispatchProxy.Create<IPlatformServices, IosPlatform>();
            ((IosPlatform)(object)ios).Phone = phone;
            // Device.PlatformServices is static, so the swap affects every page until it is
            // restored.
            Device.PlatformServices = ios;
            try
            {
                await Do("tap MorePage", "tap About Developer");
                Assert.True(await host.WaitForAsync(() => Named<StackLayout>("stackContents").IsVisible, Patience));
                await Do("tap Campus Guide");
                Assert.True(await Shows<AppDetailsPage>());
                await Do("tap Download App");
                Assert.True(await Printed("[open link] https://store.example/apps/campus-guide"));
            }
            finally
            {
                // The platform is restored even when an assertion fails, so tests that run later
                // see the real platform.
                Device.PlatformServices = phone;
            }
        }

        /// <summary>How many sounds a push makes on the page that the commands open; then goes back.</summary>
        async Task<int> SoundsOnAVisit<T>(params string[] open)
        {
            await Do(open);
            Assert.True(await Shows<T>());
            // The count is taken with T already shown, so the difference holds only the push's
            // sounds.
            int before = Sounds();
            await Do("push news");
            int heard = Sounds() - before;
            await Do("back");
            // Waits until a page other than T shows, so the next call starts from the page that
            // opened T.
            Assert.True(await host.WaitForAsync(() => !(host.ShownPage is T), Patience));
            return heard;
        }

        [Fact]
        public async Task TheContactAndAppDetailsPagesSoundOncePerPushHoweverOftenTheyAppear()
        {
            await LogInAsSam();
            await Do("tap MorePage");

            // The two visits run left to right. Equal counts mean a return visit plays no extra
            // sound per push.
            Assert.Equal(await SoundsOnAVisit<ContactUsPage>("tap menu.png", "tap Contact Us"), await SoundsOnAVisit<ContactUsPage>("tap menu.png", "tap Contact Us"));
            // Back from the contact page lands on the More tab, where About Developer is tapped
            // directly.
            await Do("tap About Developer");
            // The works list must be visible before a work can be tapped.
            Assert.True(await host.WaitForAsync(() => Named<StackLayout>("stackContents").IsVisible, Patience));
            Assert.Equal(await SoundsOnAVisit<AppDetailsPage>("tap Campus Guide"), await SoundsOnAVisit<AppDetailsPage>("tap Campus Guide"));
        }

        [Fact]
        public async Task TheScreensThatNothingOpensConstruct()
        {
            // Nobody logs in here and the web service is never started; the test starts its own
            // host on a database file in the test folder.
            host = PhoneHost.Start("http://127.0.0.1:9/", Path.Combine(folder, "app.db3"), TextWriter.Null);

            // The three constructors run inside one Read call, and the test passes if none of them
            // throws.
            Page[] pages = await Read(() => new Page[] { new TermsPage(), new SessionPromCodePage(1), new LoadingPage() });

            // NotNull holds for any constructed object, so the real check is that the constructors
            // returned.
            Assert.All(pages, Assert.NotNull);
        }
    }
}
