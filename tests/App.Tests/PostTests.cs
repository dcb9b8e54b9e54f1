/*
 * The news feed screens through the stand-in host, against the web service stand-in started for
 * each test: the third tab's events, an event's news feed, adding a post, comments, likes, sharing
 * and a post's images; then the feed's answers to a refused token, a refresh, a feed answered
 * without posts, a photo that is no image and a post that can't be sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.Views.Events;
using GARVETEC.Views.Posts;
using Xamarin.Forms;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Drives the news feed through the app host and checks the results on screen and directly
    /// against the web service over HttpClient. LogInToTheNewsFeedTab starts the service,
    /// optionally with a smaller upload limit, then logs in a user whose password is the user name
    /// plus 123 and opens the third tab. OpenFeed then taps an event and waits until its feed has
    /// loaded or reports that it has no posts. PostsOnTheServer asks the service for an event's
    /// posts with the token the app stored, so tests can see what a like, a comment or a refused
    /// upload left there. To force failures, some tests dispose the backend or replace it with an
    /// HttpListener that answers one call.
    /// </summary>
    public sealed class PostTests : AppSession
    {
        /// <summary>
        /// Base64 text that the upload tests decode into the photo file the app then picks.
        /// </summary>
        const string Photo = "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR4nGPQ6LHBihiGlgQAbSE8AfLwIOoAAAAASUVORK5CYII=";
        /// <summary>
        /// One client per test instance talks to the service without going through the app, and it
        /// is disposed with the session.
        /// </summary>
        readonly HttpClient http = new HttpClient();

        public PostTests() : base("posts") { }

        public override void Dispose()
        {
            // The base session is torn down first, then the client.
            base.Dispose();
            http.Dispose();
        }

        /// <summary>Starts the stand-in with data.json, its upload limit replaced when one is given,
        /// logs userName in and opens the third tab.</summary>
        async Task LogInToTheNewsFeedTab(string userName, int? uploadLimit = null)
        {
            // With no limit, DataFile gets null; otherwise the number after upload_limit_bytes is
            // replaced. The cast gives the conditional a delegate type, because a lambda on its
            // own has none here.
            StartBackend(DataFile(uploadLimit == null ? null : (Func<string, string>)(data =>
                Regex.Replace(data, "\"upload_limit_bytes\": \\d+", "\"upload_limit_bytes\": " + uploadLimit))), TextWriter.Null);
            await StartAtLogin();
            await LogIn(userName, userName + "123");
            await Do("tap AllEvents");
            // Waits until the tab's own event list has entries, not only until the page is shown.
            Assert.True(await host.WaitForAsync(() => host.ShownPage is GARVETEC.Views.Posts.AllEvents page && page.allEventsList.Count > 0, Patience));
        }

        /// <summary>Opens the event's news feed from the third tab and waits for its posts.</summary>
        async Task OpenFeed(string userName, string eventTitle, int? uploadLimit = null)
        {
            await LogInToTheNewsFeedTab(userName, uploadLimit);
            await Do("tap " + eventTitle);
            Assert.True(await Shows<NewFeedPage>());
            // Either outcome ends the wait: posts set as the list source, or the no-posts label
            // shown.
            Assert.True(await host.WaitForAsync(() => Named<ListView>("newsFeedListView").ItemsSource != null || Named<Label>("label").IsVisible, Patience));
        }

        Task<bool> Printed(string text) => host.WaitForAsync(() => host.HasPrinted(text), Patience);

        /// <summary>
        /// Reads the list source on the host's loop, where it is expected to be a
        /// List&lt;NewsFeedModel&gt;.
        /// </summary>
        Task<List<NewsFeedModel>> Feed() => host.Loop.InvokeAsync(() => (List<NewsFeedModel>)Named<ListView>("newsFeedListView").ItemsSource);

        /// <summary>The event's posts as the stand-in answers them to the logged-in user.</summary>
        async Task<JsonArray> PostsOnTheServer(int eventId)
        {
            // The token comes from the user row the app saved in its SQLite store at login, so the
            // request is made as that user.
            string body = "{\"token\":\"" + SqliteService.GetOneObject<UserModel>().token + "\",\"event_id\":" + eventId + "}";
            HttpResponseMessage answer = await http.PostAsync(backend.BaseAddress + "webservice/get_all_posts.php", new StringContent(body, Encoding.UTF8, "application/json"));
            // Only the data array of the JSON answer is returned.
            return (JsonArray)JsonNode.Parse(await answer.Content.ReadAsStringAsync())["data"];
        }

        [Fact]
        public async Task TheThirdTabListsTheEventsSearchesByTitleAndOpensAnEventsFeed()
        {
            await LogInToTheNewsFeedTab("sam");

            // Each event row prints its title, start, end and attend count. The later rows follow
            // on indented lines that begin with a bracketed number.
            Assert.True(await Printed("row EventListView \"Engineering Week | Start | 2035-05-01 09:00:00 | End | 2035-05-07 17:00:00 | 1 attend\"\n" +
                "  [11] row EventListView \"Science Fair | Start | 2035-06-10 10:00:00 | End | 2035-06-10 18:00:00 | 0 attend\"\n" +
                "  [12] row EventListView \"Open Day 2020 | Start | 2020-03-01 09:00:00 | End | 2020-03-01 15:00:00 | 0 attend\""));
            // The lower-case query still finds "Science Fair", and the list source is replaced by
            // the matching events only.
            await Do("type searchEntry fair");
            Assert.Equal(new[] { "Science Fair" },
                await host.Loop.InvokeAsync(() => ((List<Event>)Named<ListView>("EventListView").ItemsSource).Select(e => e.title).ToArray()));

            await Do("tap Science Fair");

            Assert.True(await Shows<NewFeedPage>());
            // Science Fair's feed is opened for event id 2.
            Assert.Equal(2, await host.Loop.InvokeAsync(() => ((NewFeedPage)host.ShownPage).EventId));
        }

        [Fact]
        public async Task TheFeedShowsTheEventsPostsRefreshesAndSaysWhenThereAreNone()
        {
            await OpenFeed("sam", "Engineering Week");

            List<NewsFeedModel> feed = await Feed();
            // Posts are expected newest first, so Sam's later post comes before Alex's.
            Assert.Equal(new[] { "Sam Carter", "Alex Morgan" }, feed.Select(p => p.name));
            Assert.Equal(backend.BaseAddress + "admin/uploads/sam.png", feed[0].img);
            // A user with no picture keeps default_user.png with no base address added, while a
            // picture name gets the uploads address.
            Assert.Equal("default_user.png", feed[1].img);
            // liked holds "yes" or "no" for each post, as seen by the logged-in user.
            Assert.Equal(new[] { "no", "yes" }, feed.Select(p => p.liked));
            Assert.Equal("I am!", feed[1].comments.Single().text);
            Assert.True(await Printed("row newsFeedListView \"Alex Morgan | 2035-04-20 10:15:00 | Who is coming to the opening talk? | Click on attachment to see all images | like | comments | share\""));
            Assert.True(await Printed("row newsFeedListView \"Sam Carter | 2035-04-21 08:30:00 | See you all at the main hall. | like | comments | share\""));

            // The post is added straight through the service as sam, outside the app, so only a
            // refresh can bring it into the feed.
            string body = "{\"token\":\"" + SqliteService.GetOneObject<UserModel>().token + "\",\"event_id\":\"1\",\"post_text\":\"Doors open at nine.\"}";
            await http.PostAsync(backend.BaseAddress + "webservice/add_new_post.php", new StringContent(body, Encoding.UTF8, "application/json"));
            await Do("pull newsFeedListView");
            // The refresh replaces the list source, and the count grows from two to three.
            Assert.True(await host.WaitForAsync(() => ((List<NewsFeedModel>)Named<ListView>("newsFeedListView").ItemsSource).Count == 3, Patience));
            Assert.Equal("Doors open at nine.", (await Feed())[0].text);
            // The pull must end with the refresh indicator turned off.
            Assert.False(await host.Loop.InvokeAsync(() => Named<ListView>("newsFeedListView").IsRefreshing));

            await Do("tap black_arrow.png", "tap Open Day 2020");
            // Open Day 2020 is event 3, which has no posts, so the label shows.
            Assert.True(await host.WaitForAsync(() => host.ShownPage is NewFeedPage page && page.EventId == 3 && Named<Label>("label").IsVisible, Patience));
            Assert.False(await host.Loop.InvokeAsync(() => Named<ListView>("newsFeedListView").IsVisible));
            Assert.True(await Printed("label label \"No Posts Found\""));
        }

        [Fact]
        public async Task ARefreshReadsThePostsImagesAsTheFirstLoadDoes()
        {
            await OpenFeed("sam", "Engineering Week");
            List<NewsFeedModel> first = await Feed();

            await Do("pull newsFeedListView");

            // The first list is kept by reference, and the wait ends when the refresh sets a
            // different list object.
            Assert.True(await host.WaitForAsync(() => Named<ListView>("newsFeedListView").ItemsSource != first, Patience));
            // img and first_image are joined with " |". The first post has no post image, so its
            // text after the bar is empty. The second has the default user picture and a post
            // image under ApiService.ImageUrl.
            Assert.Equal(new[] { ApiService.ImageUrl + "sam.png |", "default_user.png |" + ApiService.ImageUrl + "post_sample.png" },
                first.Select(p => p.img + " |" + p.first_image));
            // The refreshed list must build the same picture and image addresses as the first load
            // did.
            Assert.Equal(first.Select(p => p.img + " |" + p.first_image), (await Feed()).Select(p => p.img + " |" + p.first_image));
        }

        [Fact]
        public async Task AFeedTheServerAnswersWithoutPostsSaysThereAreNoneWithoutACrash()
        {
            await LogInToTheNewsFeedTab("sam");
            // The backend is disposed so that the HttpListener can take its base address.
            backend.Dispose();
            using var server = new HttpListener();
            server.Prefixes.Add(backend.BaseAddress);
            server.Start();
            // Answers exactly one request with a code and no data, then stops. The task is not
            // awaited.
            _ = Task.Run(async () =>
            {
                HttpListenerContext call = await server.GetContextAsync();
                await call.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes("{\"code\":0}"));
                call.Response.Close();
            });

            await Do("tap Engineering Week");

            // The app must treat the missing data as no posts and show the label, with no "[app
            // error]" line printed.
            Assert.True(await host.WaitForAsync(() => host.ShownPage is NewFeedPage && Named<Label>("label").IsVisible, Patience));
            Assert.False(host.HasPrinted("[app error]"));
        }

        [Fact]
        public async Task APhotoThatIsNoImageAndAPostThatCantBeSentAreAlertedWithoutACrash()
        {
            string photo = Path.Combine(folder, "notes.png");
            // A text file with a .png name, so reading it as a picture fails.
            File.WriteAllText(photo, "not an image");
            await OpenFeed("alex", "Science Fair");

            // postText gets the text, the photo command supplies the file, and add.png attaches
            // it.
            await Do("tap Write your post", "type postText Our stand", "photo " + photo, "tap add.png");
            Assert.True(await Toast("Something Went Wrong, Try Again"));
            // With the backend gone, sending the post fails at the request.
            backend.Dispose();
            await Do("tap Send");

            // This is the second toast with the same text; the first was for the photo.
            Assert.True(await Toast("Something Went Wrong, Try Again", 2));
            // The dialog instance is cast to its concrete type to read IsLoading, which must be
            // off after the failed send.
            Assert.False(((Acr.UserDialogs.UserDialogs)Acr.UserDialogs.UserDialogs.Instance).IsLoading);
            Assert.False(host.HasPrinted("[app error]"));
        }

        [Fact]
        public async Task APostOfTextAloneAndOneWithAPhotoAreInTheFeed()
        {
            string photo = Path.Combine(folder, "photo.png");
            File.WriteAllBytes(photo, Convert.FromBase64String(Photo));
            await OpenFeed("alex", "Science Fair");
            // Science Fair starts with no posts, so the label is visible.
            Assert.True(await host.Loop.InvokeAsync(() => Named<Label>("label").IsVisible));

            // Sending with an empty text is refused with a toast.
            await Do("tap Write your post", "tap Send");
            Assert.True(await Toast("Write your Post"));
            await Do("type postText Who brings the posters?", "tap Send");
            Assert.True(await Toast("Post Added Successfully"));
            Assert.True(await Shows<NewFeedPage>());
            await Do("tap Write your post", "type postText Our stand", "photo " + photo, "tap add.png");
            // Send is tapped only after the page holds the photo as base64, so the post carries
            // it.
            Assert.True(await host.WaitForAsync(() => host.ShownPage is AddPostPage page && page.ImageBase64 != null, Patience));
            await Do("tap Send");
            // This is the second success toast, for the post with the photo.
            Assert.True(await Toast("Post Added Successfully", 2));
            Assert.True(await Shows<NewFeedPage>());
            await Do("pull newsFeedListView");

            // The null-conditional covers a source that is not yet set, and the wait ends at two
            // posts.
            Assert.True(await host.WaitForAsync(() => ((List<NewsFeedModel>)Named<ListView>("newsFeedListView").ItemsSource)?.Count == 2, Patience));
            List<NewsFeedModel> feed = await Feed();
            Assert.Equal(new[] { "Our stand", "Who brings the posters?" }, feed.Select(p => p.text));
            Assert.Equal(new[] { true, false }, feed.Select(p => p.has_images));
            // The image is downloaded from the address the feed gives for the post's only
            // attachment.
            byte[] uploaded = await http.GetByteArrayAsync(feed[0].images_video.Single().img);
            // FF D8 is the JPEG start-of-image marker, so the stored upload is a JPEG.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, uploaded.Take(2));
            Assert.True(await Printed("row newsFeedListView \"Alex Morgan | "));
        }

        [Fact]
        public async Task APhotoOverTheServersLimitIsRefused()
        {
            string photo = Path.Combine(folder, "photo.png");
            File.WriteAllBytes(photo, Convert.FromBase64String(Photo));
            // The service's upload limit is set to 100 bytes.
            await OpenFeed("alex", "Science Fair", uploadLimit: 100);

            await Do("tap Write your post", "type postText Our stand", "photo " + photo, "tap add.png");
            Assert.True(await host.WaitForAsync(() => host.ShownPage is AddPostPage page && page.ImageBase64 != null, Patience));
            // The decoded photo is larger than 100 bytes, so the refusal comes from the limit.
            Assert.True(Convert.FromBase64String(await host.Loop.InvokeAsync(() => ((AddPostPage)host.ShownPage).ImageBase64)).Length > 100);
            await Do("tap Send");

            Assert.True(await Toast("image or video too big more than 4 mb"));
            // The page stays open for another try.
            Assert.IsType<AddPostPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
            // Event 2 still has no posts on the service.
            Assert.Empty(await PostsOnTheServer(2));
        }

        [Fact]
        public async Task CommentsAreListedAddedAndAnEmptyOneIsAlerted()
        {
            await OpenFeed("sam", "Engineering Week");

            await Do("tap 14");
            Assert.True(await Shows<PostCommentsPage>());
            Assert.True(await Printed("row commentsListView \"Sam Carter | 2035-04-20 11:00:00 | I am!\""));
            await Do("tap black_arrow");
            Assert.True(await Shows<NewFeedPage>());
            // The tap on 8 opens a post with no comments, so the label shows.
            await Do("tap 8");
            Assert.True(await Shows<PostCommentsPage>());
            Assert.True(await host.Loop.InvokeAsync(() => Named<Label>("label").IsVisible));

            // An empty entry and an entry of only a space get different toasts: "Enter comment"
            // for no text, "Write your Post" for blank text.
            await Do("tap Send");
            Assert.True(await Toast("Enter comment"));
            await Do("type commentText  ", "tap Send");
            Assert.True(await Toast("Write your Post"));
            await Do("type commentText Front row, please.", "tap Send");

            Assert.True(await Toast("Comment Added Successfully"));
            // After the comment is added, the list appears and the no-comments label hides.
            Assert.True(await host.WaitForAsync(() => Named<ListView>("commentsListView").IsVisible && !Named<Label>("label").IsVisible, Patience));
            Assert.True(await Printed("row commentsListView \"Sam Carter | "));
            // The comment is checked on the service under the first post of event 1.
            Assert.Equal("Front row, please.", (string)(await PostsOnTheServer(1))[0]["comments"][0]["text"]);
        }

        [Fact]
        public async Task ALikeAndAnUnlikeReachTheServerAndTheFeedAfterARefresh()
        {
            await OpenFeed("sam", "Engineering Week");
            Assert.Equal("no", (await Feed())[0].liked);

            // Each tap on 6 toggles the like, so the first pass expects yes and the second no.
            foreach (string state in new[] { "yes", "no" })
            {
                await Do("tap 6");
                // Polls the service every 50 ms until its liked value matches or Patience runs
                // out. If it never matches, the wait after the refresh fails.
                DateTime end = DateTime.UtcNow + Patience;
                while ((string)(await PostsOnTheServer(1))[0]["liked"] != state && DateTime.UtcNow < end)
                    await Task.Delay(50);
                await Do("pull newsFeedListView");
                // After the refresh, the first post in the app shows the same state.
                Assert.True(await host.WaitForAsync(() => ((List<NewsFeedModel>)Named<ListView>("newsFeedListView").ItemsSource)[0].liked == state, Patience));
            }
        }

        [Fact]
        public async Task SharingAPostPrintsItsText()
        {
            await OpenFeed("sam", "Engineering Week");

            // The tap on 15 shares Alex's post, and the share call prints the post's text.
            await Do("tap 15");

            Assert.True(await Printed("[share] Who is coming to the opening talk?"));
        }

        [Fact]
        public async Task APostsImagesOpenInThePopupAndCloseAgain()
        {
            await OpenFeed("sam", "Engineering Week");

            await Do("tap attach.png");

            Assert.True(await Shows<NewsFeedImagesPage>());
            // The popup lists the post's image from the uploads address.
            Assert.True(await Printed("row AllImages \"" + backend.BaseAddress + "admin/uploads/post_sample.png\""));
            await Do("tap close.png");
            Assert.True(await Shows<NewFeedPage>());
            // Closing must also leave the popup stack empty.
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task ARefusedTokenIsAlertedForAPostACommentAndALike()
        {
            await OpenFeed("sam", "Engineering Week");
            // A new login for sam made outside the app. The test expects the token the app holds
            // to be refused after it.
            await http.PostAsync(backend.BaseAddress + "webservice/login.php",
                new StringContent("{\"user_name\":\"sam\",\"password\":\"sam123\"}", Encoding.UTF8, "application/json"));

            await Do("tap 6");
            // Each path is checked by its own toast text.
            Assert.True(await Toast("An Authorized User"));
            await Do("tap 8");
            Assert.True(await Shows<PostCommentsPage>());
            await Do("type commentText Hello", "tap Send");
            Assert.True(await Toast("Un Authorized User"));
            // From the comments page the test goes back to the feed, then writes and sends a new
            // post.
            await Do("tap black_arrow", "tap Write your post", "type postText Lost?", "tap Send");
            // This is the second "Un Authorized User" toast, this time for the post; afterwards
            // the feed is shown.
            Assert.True(await Toast("Un Authorized User", 2));
            Assert.True(await Shows<NewFeedPage>());
        }
    }
}
