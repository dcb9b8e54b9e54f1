/*
 * The event screens through the stand-in host, against the web service stand-in started for each
 * test: the event list with its pins, search and refresh, the event details with their speakers
 * and sessions, reserving and cancelling a session from the details and from the agenda, and the
 * agenda's lists; then the codes the details page branches on (0, 20, 21, 22, 23), requests that
 * fail once the stand-in has stopped, the notification sound and today's sessions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using GARVETEC;
using GARVETEC.Models;
using GARVETEC.Renders;
using GARVETEC.Services;
using GARVETEC.Views.Events;
using GARVETEC.Views.User;
using Rg.Plugins.Popup.Services;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Drives the event screens through a PhoneHost logged in against a Backend started for each
    /// test from data.json, which StartAs can edit first. Tests act on the app only through the
    /// host: commands run by Do, conditions polled by Holds, and element values read on the host's
    /// Loop through Read and Named. Call posts to the backend directly, beside the app, to set up
    /// state or to check what the app sent. Several tests stop the backend with backend.Dispose
    /// mid-test and then expect the failure toast with no app error. Toast counts run over all text
    /// printed so far, so a repeated toast is checked with a growing times argument.
    /// </summary>
    public sealed class EventTests : AppSession
    {
        public EventTests() : base("events") { }

        /// <summary>Starts the stand-in with data.json, changed by edit, and the app, and logs in.</summary>
        async Task StartAs(string userName, string password, Action<JsonNode> edit = null)
        {
            // Without edit the shared data.json is used as it is; with edit, the text is parsed,
            // changed as a JsonNode tree and written by DataFile to a copy in the test folder.
            StartBackend(DataFile(edit == null ? null : (Func<string, string>)(text =>
            {
                // CommentHandling.Skip lets the parse accept comments in data.json; ToJsonString
                // then writes the edited tree without them.
                JsonNode store = JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
                edit(store);
                return store.ToJsonString();
            })), TextWriter.Null);
            await StartAtLogin();
            await LogIn(userName, password);
            // Every test goes on only once the events tab is the page shown after login.
            Assert.True(await Shows<AllEventsPage>());
        }

        /// <summary>
        /// All waits in this class share Patience; a timeout gives false rather than throwing, so
        /// each call sits inside Assert.True.
        /// </summary>
        Task<bool> Holds(Func<bool> condition) => host.WaitForAsync(condition, Patience);

        /// <summary>How many printed lines start with line.</summary>
        int Printed(string line) => Regex.Matches(screen.ToString(), "^" + Regex.Escape(line), RegexOptions.Multiline).Count;

        /// <summary>Like the shared Toast, but counts only toasts that start a printed line.</summary>
        new Task<bool> Toast(string message, int times = 1) => Holds(() => Printed("[toast] " + message + Environment.NewLine) >= times);

        /// <summary>Calls the web service stand-in directly, beside the app.</summary>
        async Task<JsonNode> Call(string name, object body)
        {
            // A separate HttpClient, so these requests carry nothing of the app's own session.
            using var http = new HttpClient();
            var answer = await http.PostAsync(backend.BaseAddress + "webservice/" + name + ".php",
                new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json"));
            // Returns the whole answer as JSON; callers read fields such as code and data from it.
            return JsonNode.Parse(await answer.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// The token the app stored at login, used so that Call acts as the logged-in user.
        /// </summary>
        string Token => SqliteService.GetOneObject<UserModel>().token;

        /// <summary>
        /// Snapshots the list view's ItemsSource as a list of Event, so the order the page shows
        /// can be compared.
        /// </summary>
        List<Event> ListedEvents() => ((IEnumerable<Event>)Named<ListView>("EventListView").ItemsSource).ToList();

        async Task TapEvent(string title)
        {
            // Waits until the list is shown and filled, so the tap has an item with that title to
            // hit.
            Assert.True(await Holds(() => Named<View>("ContentStack").IsVisible && Named<ListView>("EventListView").ItemsSource != null));
            await Do("tap " + title);
        }

        async Task OpenEvent(string title)
        {
            await TapEvent(title);
            Assert.True(await Shows<Event_DetailsPage>());
        }

        [Fact]
        public async Task TheEventListShowsComingEventsWithPinsFiltersRefreshesAndOpensThem()
        {
            await StartAs("sam", "sam123");

            // The wait covers loading after login; the asserts below then check that the map's two
            // pins and the two listed events agree, in the same order.
            Assert.True(await Holds(() => Named<Map>("Map").Pins.Count == 2));
            List<Event> listed = await Read(ListedEvents);
            Assert.Equal(new[] { "Engineering Week", "Science Fair" }, listed.Select(e => e.title));
            Assert.Equal(new[] { "#1D2D52", "#b16518" }, listed.Select(e => e.color));
            Assert.Equal(new[] { "Engineering Week", "Science Fair" }, await Read(() => Named<Map>("Map").Pins.Select(p => p.Label).ToArray()));

            // The search text fair keeps only Science Fair, so the match ignores case and looks
            // inside the title; typing an empty text afterwards brings the full list back.
            await Do("type searchEntry fair");
            Assert.Equal("Science Fair", Assert.Single(await Read(ListedEvents)).title);
            await Do("type searchEntry ");

            // Reserves session 1 for sam outside the app, so the refresh below must fetch the new
            // attendee count of 2 from the service.
            await Call("going_notgoing_session", new { token = Token, session_id = "1" });
            // SendRefreshing starts the pull-to-refresh as a user pull would; it runs on the Loop
            // because it touches the view, and returns true only because Read needs a value.
            await Read(() => { ((IListViewController)Named<ListView>("EventListView")).SendRefreshing(); return true; });
            Assert.True(await Holds(() => !Named<ListView>("EventListView").IsRefreshing && ListedEvents()[0].num_attendees == 2));
            Assert.Equal(2, await Read(() => Named<Map>("Map").Pins.Count));

            // Keeps the current ItemsSource so the tab round trip can be shown to load the list
            // again: a different object, not the same one, must appear.
            object shown = await Read(() => Named<ListView>("EventListView").ItemsSource);
            await Do("tap AllAgendaPage", "tap AllEventsPage");
            Assert.True(await Holds(() => Named<ListView>("EventListView").ItemsSource != shown));
            Assert.Equal(2, await Read(() => Named<Map>("Map").Pins.Count));

            // menu.png opens the slide-over menu, checked through IsMenuShown; its profile image
            // leads to ProfilePage, and back returns to the events tab.
            await Do("tap menu.png");
            Assert.True(await Read(() => ((MenuContainerPage)host.ShownPage).IsMenuShown));
            await Do("tap profileImage");
            Assert.True(await Shows<ProfilePage>());
            await Do("back");
            Assert.True(await Shows<AllEventsPage>());

            await OpenEvent("Engineering Week");
        }

        [Fact]
        public async Task WithNoComingEventsTheEmptyImageShows()
        {
            // Empties the events array before the backend starts, so the page gets no coming
            // events and shows the image instead of the content.
            await StartAs("sam", "sam123", data => data["events"].AsArray().Clear());

            Assert.True(await Holds(() => Named<Image>("image").IsVisible));
            Assert.False(await Read(() => Named<StackLayout>("ContentStack").IsVisible));
        }

        [Fact]
        public async Task TheDetailsShowTheEventAndOpenAndCloseSpeakersAndSessions()
        {
            await StartAs("sam", "sam123");
            await OpenEvent("Engineering Week");

            Assert.True(await Holds(() => Named<StackLayout>("ContentStacklayout").IsVisible));
            // The label texts the details page shows for Engineering Week, read in the order of
            // the names below, with the texts kept exactly as the page writes them.
            Assert.Equal(new[] { "Engineering Week", "2", "1", "2", "A week of talks and workshops on engineering.",
                    "Strat Time 2035-05-01 09:00:00", "End Time 2035-05-07 17:00:00", "Main Hall, Faculty of Engineering" },
                await Read(() => new[] { "eventName", "numSpeakers", "numAttendees", "numSessions", "descr", "starttime", "endtime", "location" }
                    .Select(name => Named<Label>(name).Text).ToArray()));
            // The page builds the image URL by putting ApiService.ImageUrl before the file name
            // the service returns.
            Assert.Equal(ApiService.ImageUrl + "event.png", await Read(() => ((UriImageSource)Named<Image>("eventImage").Source).Uri.ToString()));
            Assert.Equal(1, await Read(() => Named<Map>("map").Pins.Count));

            // Gives the speaker photos joined by commas while the speakers list is visible, else
            // the word closed, so one value checks both visibility and content.
            Func<string> speakers = () => Named<View>("SpeakersListView").IsVisible
                ? string.Join(",", ((IEnumerable<Speaker>)Named<HorizontalViewNative>("SpeakersListView").ItemsSource).Select(s => s.photo)) : "closed";
            string photos = ApiService.ImageUrl + "speaker.png," + ApiService.ImageUrl + "speaker.png";
            // downarrow.png opens the speakers, uparrow.png closes them, and opening again shows
            // the same two photos.
            await Do("tap downarrow.png");
            Assert.Equal(photos, await Read(speakers));
            await Do("tap uparrow.png");
            Assert.Equal("closed", await Read(speakers));
            await Do("tap downarrow.png");
            Assert.Equal(photos, await Read(speakers));

            // With the speakers open, another downarrow.png opens the sessions as well; two
            // uparrow.png taps then close both lists.
            await Do("tap downarrow.png");
            Assert.Equal(new[] { "Opening Talk", "Robot Building Workshop" },
                await Read(() => ((IEnumerable<Session>)Named<HorizontalViewNative>("SessionsListView").ItemsSource).Select(s => s.title).ToArray()));
            Assert.True(await Read(() => Named<View>("SessionsListView").IsVisible));
            await Do("tap uparrow.png", "tap uparrow.png");
            Assert.False(await Read(() => Named<View>("SessionsListView").IsVisible || Named<View>("SpeakersListView").IsVisible));

            // arrow.png leaves the details and returns to the main tabs with the events tab shown.
            await Do("tap arrow.png");
            Assert.True(await Read(() => host.App.MainPage is MainPage));
            Assert.True(await Shows<AllEventsPage>());
        }

        [Fact]
        public async Task ASessionIsReservedAndCancelledFromTheDetails()
        {
            await StartAs("sam", "sam123");
            await OpenEvent("Engineering Week");
            Assert.True(await Holds(() => Named<StackLayout>("ContentStacklayout").IsVisible));
            // Two down-arrow taps open speakers and then sessions, so the session circles can be
            // tapped.
            await Do("tap downarrow.png", "tap downarrow.png");

            // The first white circle reserves the first session, whose circle then turns dark; the
            // next white circle reserves the second, raising the toast count to 2; the dark circle
            // then cancels the first, so my_agenda holds only Robot Building Workshop.
            await Do("tap white_circle.png");
            Assert.True(await Toast("Reserved Successfully"));
            await Do("tap white_circle.png");
            Assert.True(await Toast("Reserved Successfully", 2));
            await Do("tap dark_circle.png");
            Assert.True(await Toast("Cancelled Successfully"));

            JsonNode mine = await Call("my_agenda", new { token = Token });
            Assert.Equal("Robot Building Workshop", Assert.Single(mine["data"].AsArray())["title"].ToString());
        }

        [Fact]
        public async Task APaidSessionThatIsNotPaidSendsNothing()
        {
            await StartAs("alex", "alex123");
            await OpenEvent("Engineering Week");
            Assert.True(await Holds(() => Named<StackLayout>("ContentStacklayout").IsVisible));
            await Do("tap downarrow.png", "tap downarrow.png");
            // Counts the toasts so far, so the check below can show the tap added none.
            int toasts = Printed("[toast]");

            await Do("tap white_circle.png");
            // Nothing from the app can be awaited here, so a fixed one-second pause gives any
            // request or toast time to appear before the checks that nothing did.
            await Task.Delay(1000);

            Assert.False(host.HasPrinted("[host]"));
            Assert.Equal(toasts, Printed("[toast]"));
            JsonNode mine = await Call("my_agenda", new { token = Token });
            // Alex's agenda still holds only Opening Talk, so the tap sent no reservation.
            Assert.Equal("Opening Talk", Assert.Single(mine["data"].AsArray())["title"].ToString());
        }

        [Fact]
        public async Task TheAgendaListsComingSessionsAndMyReservedOnesAndOpensTheirEvent()
        {
            await StartAs("sam", "sam123");
            await Do("tap AllAgendaPage");

            // The ?. gives null instead of throwing while a list has no ItemsSource yet.
            Func<string, string[]> titles = list => ((IEnumerable<AgendaSession>)Named<ListView>(list).ItemsSource)?.Select(s => s.title).ToArray();
            Assert.True(await Holds(() => Named<View>("AllAgendaContent").IsVisible));
            Assert.Equal(new[] { "Opening Talk", "Robot Building Workshop", "Project Tour" }, await Read(() => titles("allAgendaListView")));

            // With nothing reserved, My Agenda shows the label No Data Found instead of a list.
            await Do("tap My Agenda");
            Assert.True(await Holds(() => Named<Label>("label").IsVisible));
            Assert.Equal("No Data Found", await Read(() => Named<Label>("label").Text));

            await Do("tap All Agenda");
            Assert.True(await Holds(() => Named<View>("AllAgendaContent").IsVisible));
            // Reserves Opening Talk, the first coming session, from the agenda; My Agenda then
            // lists it, and cancelling it brings the empty label back.
            await Do("tap white_circle.png");
            Assert.True(await Toast("Reserved Successfully"));
            await Do("tap My Agenda");
            Assert.True(await Holds(() => Named<View>("MyAgendaContent").IsVisible));
            Assert.Equal(new[] { "Opening Talk" }, await Read(() => titles("myAgendaListView")));

            await Do("tap dark_circle.png");
            Assert.True(await Toast("Cancelled Successfully"));
            await Do("tap My Agenda");
            Assert.True(await Holds(() => Named<Label>("label").IsVisible));

            await Do("tap All Agenda");
            Assert.True(await Holds(() => Named<View>("AllAgendaContent").IsVisible));
            // Show Details opens the event of the first session in the agenda, Engineering Week.
            await Do("tap Show Details");
            Assert.True(await Shows<Event_DetailsPage>());
            Assert.True(await Holds(() => Named<Label>("eventName").Text == "Engineering Week"));
        }

        [Fact]
        public async Task AnEventWithPromoCodesAsksForOneAndTakesOnlyAnUnusedRightOne()
        {
            await StartAs("sam", "sam123");
            // Alex uses FAIR-2035-A first through the service, where code 0 means accepted, so for
            // sam that code is already used.
            JsonNode alex = await Call("login", new { user_name = "alex", password = "alex123" });
            Assert.Equal(0, (int)(await Call("enter_promocode", new { token = alex["data"]["token"].ToString(), code = "FAIR-2035-A", event_id = "2" }))["code"]);
            await OpenEvent("Science Fair");

            // An event with promo codes shows the code entry first and keeps the event content
            // hidden.
            Assert.True(await Holds(() => Named<Entry>("code").IsVisible));
            Assert.Equal("Promo Code", await Read(() => Named<Label>("label").Text));
            Assert.False(await Read(() => Named<View>("ContentStacklayout").IsVisible));

            await Do("tap Send");
            Assert.True(await Toast("Enter Code Please"));
            await Do("type code FAIR-WRONG", "tap Send");
            Assert.True(await Toast("Wrong Promo Code or Used before"));
            // A used code gets the same toast as a wrong one, so the count must reach 2; the
            // unused FAIR-2035-B then opens the content and hides the code form.
            await Do("type code FAIR-2035-A", "tap Send");
            Assert.True(await Toast("Wrong Promo Code or Used before", 2));
            await Do("type code FAIR-2035-B", "tap Send");

            Assert.True(await Holds(() => Named<View>("ContentStacklayout").IsVisible));
            Assert.False(await Read(() => Named<View>("stackContent").IsVisible));
            Assert.Equal(new[] { "Science Fair", "Science Building", "1" },
                await Read(() => new[] { "eventName", "location", "numSessions" }.Select(name => Named<Label>(name).Text).ToArray()));
        }

        [Fact]
        public async Task AnUnknownTokenIsRefusedAndABlockedUsersTokenReturnsToTheLoginPage()
        {
            await StartAs("sam", "sam123");
            // Logs sam in again outside the app; the details page then answers Un Authorized User,
            // so the token the app stored is no longer accepted.
            await Call("login", new { user_name = "sam", password = "sam123" });

            await OpenEvent("Engineering Week");
            Assert.True(await Holds(() => Named<Label>("label").IsVisible));
            Assert.Equal("Un Authorized User", await Read(() => Named<Label>("label").Text));
            Assert.False(await Read(() => Named<View>("ContentStacklayout").IsVisible));
            await Do("tap black_arrow.png");
            Assert.True(await Shows<AllEventsPage>());

            // Runs on the Loop and leaves one stored user row, holding a token the service treats
            // as blocked, for GetOneObject to return.
            await Read(() =>
            {
                SqliteService.DropTable<UserModel>();
                var blocked = new UserModel { token = "robin-blocked-token", name = "Robin Hale" };
                SqliteService.Insert(ref blocked);
                return true;
            });
            // With the blocked token, opening the event sends the app back to the login page.
            await TapEvent("Engineering Week");
            Assert.True(await Shows<LoginPage>());
        }

        /// <summary>Waits for the failure alert, the times-th one, with the loading dialog hidden and no error reaching the host.</summary>
        async Task SaysSomethingWentWrong(int times = 1)
        {
            // Counts over all printed text, so a second failure in the same test needs times 2.
            Assert.True(await Toast("Something Went Wrong, Try Again", times));
            // The loading dialog must have been hidden on the failure path as well.
            Assert.False(((UserDialogs)UserDialogs.Instance).IsLoading);
            Assert.False(host.HasPrinted("[app error]"));
        }

        [Fact]
        public async Task WithTheServiceGoneTheAgendaReservationAndTheDetailsSaySo()
        {
            await StartAs("sam", "sam123");
            await Do("tap AllAgendaPage");
            Assert.True(await Holds(() => Named<View>("AllAgendaContent").IsVisible));
            // Stops the backend after the agenda has loaded, so the following requests fail.
            backend.Dispose();

            await Do("tap white_circle.png");
            await SaysSomethingWentWrong();
            await Do("tap Show Details");
            Assert.True(await Shows<Event_DetailsPage>());
            await SaysSomethingWentWrong(2);
        }

        [Fact]
        public async Task WithTheServiceGoneASessionReservationAndAPromoCodeSaySo()
        {
            await StartAs("sam", "sam123");
            await OpenEvent("Engineering Week");
            Assert.True(await Holds(() => Named<StackLayout>("ContentStacklayout").IsVisible));
            await Do("tap downarrow.png", "tap downarrow.png");
            backend.Dispose();

            await Do("tap white_circle.png");
            await SaysSomethingWentWrong();
            // Pushes the session promo code popup for session 1 on the Loop, so its Send path runs
            // with the service stopped.
            await Read(() => PopupNavigation.Instance.PushAsync(new SessionPromCodePage(1)));
            Assert.True(await Shows<SessionPromCodePage>());
            await Do("type promoCode WEEK-2035", "tap Send");
            await SaysSomethingWentWrong(2);
        }

        [Fact]
        public async Task WithTheServiceGoneTheDetailsPromoCodeSaysSo()
        {
            await StartAs("sam", "sam123");
            await OpenEvent("Science Fair");
            Assert.True(await Holds(() => Named<Entry>("code").IsVisible));
            backend.Dispose();

            await Do("type code FAIR-2035-B", "tap Send");
            await SaysSomethingWentWrong();
        }

        [Fact]
        public async Task WithTheServiceGoneALikeSaysSo()
        {
            await StartAs("sam", "sam123");
            await Do("tap AllEvents");
            // Waits until the AllEvents list holds at least one entry before tapping Engineering
            // Week in it.
            Assert.True(await Holds(() => host.ShownPage is GARVETEC.Views.Posts.AllEvents page && page.allEventsList.Count > 0));
            await Do("tap Engineering Week");
            Assert.True(await Shows<GARVETEC.Views.Posts.NewFeedPage>());
            Assert.True(await Holds(() => Named<ListView>("newsFeedListView").ItemsSource != null));
            backend.Dispose();

            await Do("tap 6");
            await SaysSomethingWentWrong();
        }

        [Fact]
        public async Task APushPlaysTheSoundAsOftenAfterTheTabsAppearedAgain()
        {
            await StartAs("sam", "sam123");
            // Counts the sound lines printed by a single push.
            Func<Task<int>> sounds = async () =>
            {
                int before = Printed("[sound]");
                await Do("push news");
                return Printed("[sound]") - before;
            };
            int once = await sounds();

            // Brings the events tab back into view twice; a push must then play the sound the same
            // number of times as before, not more with each appearance.
            await Do("tap AllAgendaPage", "tap AllEvents", "tap AllEventsPage", "tap AllAgendaPage", "tap AllEvents", "tap AllEventsPage");
            Assert.Equal(once, await sounds());
        }

        [Fact]
        public async Task TheAgendaListsTodaysSessions()
        {
            // Today's date in the format the data uses, so the first session of the first event
            // can be moved to today.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            await StartAs("sam", "sam123", data =>
            {
                data["events"][0]["sessions"][0]["start"] = today + " 09:00:00";
                data["events"][0]["sessions"][0]["end"] = today + " 10:30:00";
            });
            string[] titles = { "Opening Talk", "Robot Building Workshop", "Project Tour" };
            Func<string[]> listed = () => ((IEnumerable<AgendaSession>)Named<ListView>("allAgendaListView").ItemsSource).Select(s => s.title).ToArray();

            await Do("tap AllAgendaPage");
            Assert.True(await Holds(() => Named<View>("AllAgendaContent").IsVisible));
            // The same three titles must appear before and after switching to My Agenda and back,
            // with today's session among them.
            Assert.Equal(titles, await Read(listed));
            await Do("tap My Agenda");
            Assert.True(await Holds(() => Named<Label>("label").IsVisible));
            await Do("tap All Agenda");
            Assert.True(await Holds(() => Named<View>("AllAgendaContent").IsVisible));
            Assert.Equal(titles, await Read(listed));
        }
    }
}
