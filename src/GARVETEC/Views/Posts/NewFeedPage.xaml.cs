/*
 * Shows the posts of one event, with the signed-in user's profile picture. The constructor stores
 * the event id and sets an AllEventsViewModel as the binding context. OnAppearing subscribes to
 * push notifications, loads the stored user's image and, when online, fetches the event's posts,
 * rewrites their image fields and binds them to the list or shows the empty label. Pull-to-refresh
 * repeats that fetch. OnDisappearing removes the notification handler that OnAppearing adds, so
 * the two must stay paired.
 */
using GARVETEC.Models;
using GARVETEC.ViewModels;
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using GARVETEC.Services;
using Plugin.Share;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;

namespace GARVETEC.Views.Posts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewFeedPage : ContentPage
    {
        /// <summary>
        /// Any exception during setup is caught and its message discarded, so constructing the page
        /// never throws.
        /// </summary>
        public NewFeedPage(int eventId)
        {

            try
            {
                InitializeComponent();
                // OnAppearing, the refresh handler and ShowPostStack all read EventId to choose
                // which event's posts to load or post to.
                EventId = eventId;
                // Both loaders cast BindingContext back to AllEventsViewModel, so it must stay
                // that type.
                BindingContext = new AllEventsViewModel(Navigation);

            }
            catch (Exception b)
            {

                _ = b.Message;
            }
        }
        /// <summary>
        /// Only TempData assigns this field.
        /// </summary>
        List<NewsFeedModel> newsList;
        public string ImageBase64 { get; set; }
        public int EventId { get; set; }
        UserModel loggedUser = new UserModel();
        /// <summary>
        /// Plays a sound through the platform ISound service for each push received while this page
        /// is subscribed.
        /// </summary>
        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            DependencyService.Get<ISound>().MakeSound();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Every appearance adds the handler once, so removing it here keeps one subscription
            // at a time instead of stacking repeated sounds.
            CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                try
                {
                    CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                    // This inner try swallows failures reading the stored user or setting the
                    // picture, so the post load below still runs.
                    UserModel currentUser = SqliteService.GetOneObject<UserModel>();
                    // For example, an img of "a.jpg" becomes ApiService.ImageUrl + "a.jpg". An
                    // empty or null img falls back to the bundled user.png.
                    if (!string.IsNullOrEmpty(currentUser.img))
                    { profileImage.Source = ApiService.ImageUrl + currentUser.img; }
                    else
                    {
                        profileImage.Source = "user.png";

                    }
                }
                catch (Exception)
                {

                }

                // When offline, no request is made and only a short toast is shown.
                if (CrossConnectivity.Current.IsConnected)
                {
                    // If GetEventPosts throws, the outer catch hides this dialog.
                    UserDialogs.Instance.ShowLoading("Please Wait ...");
                    var list = await ((AllEventsViewModel)BindingContext).GetEventPosts(EventId);
                    UserDialogs.Instance.HideLoading();
                    if (list != null && list.Count > 0)
                    {
                        newsFeedListView.IsVisible = true;
                        label.IsVisible = false;
                        // Items are changed in place before ItemsSource is set, so the list shows
                        // the final image values. An img equal to the fixed address below is
                        // replaced by a bundled default. A relative first_image such as "p.jpg"
                        // gets ApiService.ImageUrl prepended.
                        foreach (var item in list)
                        {

                            if (item.img.Equals("https://uploads.example/admin/uploads/"))
                            {
                                item.img = "default_user.png";

                            }
                            if (!string.IsNullOrEmpty(item.first_image))
                                item.first_image = ApiService.ImageUrl + item.first_image;
                        }
                        newsFeedListView.ItemsSource = list;
                    }
                    else
                    {
                        // A null or empty result hides the list and shows the label instead.
                        newsFeedListView.IsVisible = false;
                        label.IsVisible = true;
                    }
                }
                else
                {

                    DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                }

            }
            catch (Exception)
            {
                // This closes a loading dialog left open by an exception between ShowLoading and
                // HideLoading.
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }



        }

        /// <summary>
        /// Builds a fixed ten-item sample list in which odd entries carry a first_image and even
        /// ones do not. It stores the list in newsList and returns it.
        /// </summary>
        public List<NewsFeedModel> TempData() {
            newsList = new List<NewsFeedModel>() {
                new NewsFeedModel(){text="Hello, back to school" , time=" 5 min" , img="user" , name="Sam Carter" , first_image="logo" , has_images=true,liked="yes"},
                new NewsFeedModel(){text="Hi, can we paly footbal" , time=" 10 min" , img="user" , name="Alex Morgan"  , has_images=false, liked="no"},
                new NewsFeedModel(){text="How will attend the meeting ?" , time=" 20 min" , img="user" , name="Jordan Lee" , first_image="logo" , has_images=true,liked="yes"},
                new NewsFeedModel(){text="going to Air Port :) " , time=" 15 min" , name="Chris Tan" , has_images=false, liked="no"},
                new NewsFeedModel(){text="Hello  no Body Here!!" , time=" 8 min" , img="user" , name="Robin Hale" , first_image="logo" , has_images=true, liked="yes"},
                new NewsFeedModel(){text="Hello , back to school" , time=" 7 min" , img="user" , name="Sam Carter" , has_images=false, liked="no"},
                new NewsFeedModel(){text="Hi , paly can we footbal" , time=" 6 min" , img="user" , name="Alex Morgan"  , first_image="logo" ,has_images=true, liked="no"},
                new NewsFeedModel(){text="How will meet the meeting ?" , time=" 25 min" , img="user" , name="Jordan Lee" , has_images=false, liked="yes"},
                new NewsFeedModel(){text="going to Air Port" , time=" 30 min" , img="user" , name="Chris Tan" , first_image="logo" , has_images=true, liked="no"},
                new NewsFeedModel(){text="Hello , no Body Here!!" , time=" 17 min" , img="user" , name="Robin Hale" , has_images=false, liked="yes"}
            };

            return newsList;

        }
        /// <summary>
        /// Opens AddPostPage for this event as a popup. Any error is ignored.
        /// </summary>
        private async void ShowPostStack(object sender, EventArgs e)
        {
            try
            {
                var page = new AddPostPage(EventId);
                await PopupNavigation.Instance.PushAsync(page);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Swaps the tapped image between liked.png and notliked.png and changes only the on-screen
        /// icon. A source with any other file name is left as it is. A sender that is not an Image,
        /// or a source that is not a file image, throws inside the try and is ignored.
        /// </summary>
        private void LikePost(object sender, EventArgs e)
        {
            try
            {
                var image = sender as Image;
                var previousSource = image.Source as FileImageSource;
                // The implicit conversion yields the file name of the FileImageSource.
                var check = (string)previousSource;
                if (string.Equals(check, "liked.png"))
                {
                    image.Source = "notliked.png";
                }
                else if (string.Equals(check, "notliked.png"))
                {
                    image.Source = "liked.png";

                }
            }
            catch
            {

            }
        }
        private async void GoBack(object sender, EventArgs e)
        {
            try
            {
                // Assumes the page was pushed modally. Any exception is rethrown.
                await Navigation.PopModalAsync();
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Repeats the loading done in OnAppearing, but shows the list's refresh indicator instead
        /// of a loading dialog. Exceptions are silently ignored.
        /// </summary>
        private async void newsFeedListView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    newsFeedListView.IsRefreshing = true;
                    var list = await ((AllEventsViewModel)BindingContext).GetEventPosts(EventId);
                    // The spinner is cleared as soon as the fetch returns, before the items are
                    // rewritten.
                    newsFeedListView.IsRefreshing = false;
                    foreach (var item in list)
                    {
                        if (item.img.Equals("https://uploads.example/admin/uploads/"))
                            item.img = "default_user.png";
                        if (!string.IsNullOrEmpty(item.first_image))
                            item.first_image = ApiService.ImageUrl + item.first_image;

                    }
                    UserDialogs.Instance.HideLoading();
                    if (list.Count > 0 && list != null)
                    {
                        newsFeedListView.IsVisible = true;
                        label.IsVisible = false;
                        newsFeedListView.ItemsSource = list;
                    }
                    else
                    {
                        newsFeedListView.IsVisible = false;
                        label.IsVisible = true;
                    }
                }
                else
                {
                    DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                }

            }
            catch (Exception)
            {


            }
        }
    }
}
