/*
 * Loads one event by id and fills the page with its details, including counts, image, description
 * and a map pin at its coordinates. The data arrives through the bound AllEventsViewModel when the
 * page appears. If the server asks for a promo code, a code-entry area is shown instead.
 * SendPromoCode posts the code and, on success, reloads the event the same way. Tap handlers
 * switch between the details scroll view and the speakers or sessions lists, and flip arrow and
 * circle images. While the page is visible, an incoming push notification plays a sound.
 */
using System;
using GARVETEC.Models;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVETEC.Services;
using GARVETEC.ViewModels;
using GARVETEC.Views.User;
using Acr.UserDialogs;
using Xamarin.Forms.Maps;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;

namespace GARVETEC.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Event_DetailsPage : ContentPage
    {
        /// <summary>
        /// Id of the event to show; it is sent to GetEvent and, as a string, in the promo-code
        /// request.
        /// </summary>
        public int EventId { get; set; }
        /// <summary>
        /// Holds the last response from GetEvent and starts as a fresh, unloaded object. The list
        /// toggle handlers read its data, so tapping them before a load may throw, and their catch
        /// blocks absorb that.
        /// </summary>
        ResponseEventDetails EventDetails = new ResponseEventDetails();
        /// <summary>
        /// Stores the id before anything else. OnAppearing later casts BindingContext to
        /// AllEventsViewModel, so the view model set here must stay of that type.
        /// </summary>
        public Event_DetailsPage(int id)
        {
            // Any exception here is swallowed. If setup fails, BindingContext may stay unset, and
            // the later cast in OnAppearing then falls into its catch and shows the generic alert.
            try
            {
                EventId = id;
                InitializeComponent();
                BindingContext = new AllEventsViewModel(Navigation);
            }
            catch { }
        }
        /// <summary>
        /// Plays a sound through the ISound dependency service for each push notification that
        /// arrives while the handler is attached.
        /// </summary>
        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            DependencyService.Get<ISound>().MakeSound();
        }

        /// <summary>
        /// Runs each time the page becomes visible, so the event is fetched again on every
        /// appearance. An exception anywhere, including a null response from GetEvent, ends in the
        /// catch, which hides the loader and shows an alert.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Attached here and detached in OnDisappearing. Keeping the two paired stops
                // repeated appearances from stacking duplicate handlers and sounds.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The loader is hidden right after the await, and again in the catch. An
                    // exception thrown during the fetch would otherwise leave it on screen.
                    UserDialogs.Instance.ShowLoading("Please Wait ...");

                    EventDetails = await ((AllEventsViewModel)BindingContext).GetEvent(EventId);
                    UserDialogs.Instance.HideLoading();
                    // Code 0 fills the details. Code 22 shows the promo-code entry. Code 21
                    // replaces the whole app with the login page. Code 20 shows an unauthorized
                    // message. Any other code changes nothing on screen.
                    if (EventDetails.code == 0)
                    {
                        label.IsVisible = false;
                        ContentStacklayout.IsVisible = true;
                        EventInformations.IsVisible = true;
                        descr.Text = EventDetails.data.descr;
                        starttime.Text = "Strat Time " + EventDetails.data.start;
                        endtime.Text = "End Time " + EventDetails.data.end;
                        // Adding "" turns the numeric count into a string. For example, 12
                        // attendees gives "Num attendance : 12".
                        attendanceNum.Text = "Num attendance : " + ((EventDetails.data.num_attendees) + "");
                        location.Text = EventDetails.data.address;
                        eventName.Text = EventDetails.data.title;
                        // The icon field is appended to ApiService.ImageUrl to form the image
                        // address, so the field is treated as a path relative to that base.
                        eventImage.Source = ApiService.ImageUrl + EventDetails.data.icon;
                        numSpeakers.Text = (EventDetails.data.num_speakers) + "";
                        numAttendees.Text = (EventDetails.data.num_attendees) + "";
                        numSessions.Text = (EventDetails.data.num_sessions) + "";
                        // With no speakers, both the list and its heading are hidden. Nothing in
                        // this page shows them again, even if a later load has speakers.
                        if (EventDetails.data.speakers == null || EventDetails.data.speakers.Count <= 0)
                        {
                            SpeakersListView.IsVisible = false;
                            speakersLabel.IsVisible = false;
                        }
                        if (EventDetails.data.sessions == null || EventDetails.data.sessions.Count <= 0)
                        {
                            SessionsListView.IsVisible = false;
                            sessionsLabel.IsVisible = false;
                        }
                        // Builds a single pin from the event's lat and lon.
                        var pin = new Pin
                        {
                            Position = new Position(EventDetails.data.lat, EventDetails.data.lon),
                            Label = "Event Location",
                            Type = PinType.Place,
                        };
                        map.IsVisible = true;
                        // Clearing first keeps one pin on the map, because OnAppearing runs again
                        // each time the page reappears.
                        map.Pins.Clear();
                        map.Pins.Add(pin);
                        // Centers the map on the event with a 50-meter radius, which gives a
                        // street-level view around the pin.
                        map.MoveToRegion(MapSpan.FromCenterAndRadius(
                                           new Position(EventDetails.data.lat, EventDetails.data.lon), Distance.FromMeters(50)));
                        map.IsShowingUser = true;
                        map.HasScrollEnabled = true;
                        map.HasZoomEnabled = true;
                        map.MapType = MapType.Street;
                    }
                    else if (EventDetails.code == 22)
                    {
                        // Hides the details and the map and shows stackContent with the code
                        // entry. SendPromoCode works from that area.
                        ContentStacklayout.IsVisible = false;
                        EventInformations.IsVisible = false;
                        map.IsVisible = false;
                        stackContent.IsVisible = true;
                        label.IsVisible = true;
                        label.Text = "Promo Code";
                        code.IsVisible = true;
                    }
                    else if (EventDetails.code == 21)
                    {
                        // Replacing MainPage drops the whole current navigation stack rather than
                        // pushing the login page on top.
                        Application.Current.MainPage = new LoginPage();
                    }
                    else if (EventDetails.code == 20)
                    {
                        ContentStacklayout.IsVisible = false;
                        ContentStacklayout.IsVisible = false;
                        EventInformations.IsVisible = false;
                        map.IsVisible = false;
                        stackContent.IsVisible = true;
                        label.IsVisible = true;
                        label.Text = "Un Authorized User";
                    }
                }
                else
                {
                    // With no connection, nothing is fetched and the page keeps whatever it showed
                    // before.
                    DependencyService.Get<ShowMessage>().LongAlert(" Check Internet Connection");
                }
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }

        }

        /// <summary>
        /// Detaches the notification handler attached in OnAppearing, so sounds play only while
        /// this page is visible.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }

        /// <summary>
        /// Goes back by replacing the app's MainPage with a new MainPage, not by popping
        /// navigation, so the current stack is discarded.
        /// </summary>
        private void GoBack(object sender, EventArgs e)
        {
            try
            {
                Application.Current.MainPage = new MainPage();
            }
            catch { }
        }

        /// <summary>
        /// Handler for submitting a promo code. It checks for a non-empty entry and a connection,
        /// then posts the code with the stored user's token and the event id. Response code 0
        /// reloads the event. Codes 23 and 20 show short alerts, and any other code does nothing.
        /// </summary>
        private async void SendPromoCode(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(code.Text))
                {

                    if (CrossConnectivity.Current.IsConnected)
                    {
                        ApiService api = new ApiService();
                        // The token comes from the UserModel stored in SQLite, so a user record
                        // from login must already be there.
                        var user = SqliteService.GetOneObject<UserModel>();
                        PromoCodeModel model = new PromoCodeModel()
                        {
                            token = user.token,
                            code = code.Text,
                            event_id = EventId+""
                        };
                        UserDialogs.Instance.ShowLoading("Please Wait ...");
                        // Generic POST: the model is sent and the reply is read as
                        // ResponseRegister, of which only code is checked.
                        ResponseRegister response = await api.GetOneWithPost<ResponseRegister, PromoCodeModel>(model, "webservice", "enter_promocode.php");
                        UserDialogs.Instance.HideLoading();
                        if (response.code == 0)
                        {
                            try
                            {
                                // Hides the code-entry area first, so an accepted code removes it
                                // before the reload decides what to show.
                                stackContent.IsVisible = false;

                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    UserDialogs.Instance.ShowLoading("Please Wait ...");
                                    // Repeats the fetch-and-fill steps of OnAppearing with the
                                    // same code handling, so the details appear at once without
                                    // leaving the page.
                                    EventDetails = await ((AllEventsViewModel)BindingContext).GetEvent(EventId);
                                    UserDialogs.Instance.HideLoading();
                                    if (EventDetails.code == 0)
                                    {
                                        label.IsVisible = false;
                                        ContentStacklayout.IsVisible = true;
                                        EventInformations.IsVisible = true;
                                        descr.Text = EventDetails.data.descr;
                                        starttime.Text = "Strat Time " + EventDetails.data.start;
                                        endtime.Text = "End Time " + EventDetails.data.end;
                                        attendanceNum.Text = "Num attendance : " + ((EventDetails.data.num_attendees) + "");
                                        location.Text = EventDetails.data.address;
                                        eventName.Text = EventDetails.data.title;
                                        eventImage.Source = ApiService.ImageUrl + EventDetails.data.icon;
                                        numSpeakers.Text = (EventDetails.data.num_speakers) + "";
                                        numAttendees.Text = (EventDetails.data.num_attendees) + "";
                                        numSessions.Text = (EventDetails.data.num_sessions) + "";
                                        if (EventDetails.data.speakers == null || EventDetails.data.speakers.Count <= 0)
                                        {
                                            SpeakersListView.IsVisible = false;
                                            speakersLabel.IsVisible = false;
                                        }
                                        if (EventDetails.data.sessions == null || EventDetails.data.sessions.Count <= 0)
                                        {
                                            SessionsListView.IsVisible = false;
                                            sessionsLabel.IsVisible = false;
                                        }
                                        var pin = new Pin
                                        {
                                            Position = new Position(EventDetails.data.lat, EventDetails.data.lon),
                                            Label = "Event Location",
                                            Type = PinType.Place
                                        };
                                        map.IsVisible = true;
                                        // Adds a pin for the event's coordinates.
                                        map.Pins.Add(pin);
                                        map.MoveToRegion(MapSpan.FromCenterAndRadius(
                                                           new Position(EventDetails.data.lat, EventDetails.data.lon), Distance.FromMeters(50)));
                                        map.IsShowingUser = true;
                                        map.HasScrollEnabled = true;
                                        map.HasZoomEnabled = true;
                                        map.MapType = MapType.Street;
                                    }
                                    else if (EventDetails.code == 22)
                                    {
                                        ContentStacklayout.IsVisible = false;
                                        EventInformations.IsVisible = false;
                                        map.IsVisible = false;
                                        stackContent.IsVisible = true;
                                        label.IsVisible = true;
                                        label.Text = "Promo Code";
                                        code.IsVisible = true;
                                    }
                                    else if (EventDetails.code == 21)
                                    {
                                        Application.Current.MainPage = new LoginPage();
                                    }
                                    else if (EventDetails.code == 20)
                                    {
                                        ContentStacklayout.IsVisible = false;
                                        EventInformations.IsVisible = false;
                                        map.IsVisible = false;
                                        stackContent.IsVisible = true;
                                        label.IsVisible = true;
                                        label.Text = "Un Authorized User";
                                    }
                                }
                                else
                                {
                                    DependencyService.Get<ShowMessage>().ShortAlert(" Check Internet Connection");
                                }
                            }
                            catch
                            {
                                UserDialogs.Instance.HideLoading();
                                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
                            }
                        }
                        else if (response.code == 23)
                        {
                            // Code 23 leaves the entry on screen so the user can try another code.
                            DependencyService.Get<ShowMessage>().ShortAlert("Wrong Promo Code or Used before");
                        }
                        else if (response.code == 20)
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("Un Authorize User");
                        }
                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                    }
                }
                else
                {
                    DependencyService.Get<ShowMessage>().ShortAlert("Enter Code Please");
                }
            }
            catch
            {
                // The outer catch also hides the loader, which covers a failure in the POST after
                // ShowLoading.
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }

        }

        /// <summary>
        /// Tapped from an arrow image. If the speakers list is showing, this returns to the details
        /// scroll view. Otherwise it shows the list in place of the scroll view, but only when
        /// there are speakers. Then the arrow image is flipped.
        /// </summary>
        private void ShowSpeakerListView(object sender, EventArgs e)
        {
            try
            {
                if (SpeakersListView.IsVisible)
                {
                    scollview.IsVisible = true;
                    SpeakersListView.IsVisible = false;
                }
                else
                {
                    try
                    {
                        if (EventDetails.data.speakers != null)
                        {
                            if (EventDetails.data.speakers.Count > 0)
                            {
                                scollview.IsVisible = false;
                                SpeakersListView.IsVisible = true;
                                // The image base URL is added to each photo only while this list
                                // is not yet the bound source. Repeated toggles on the same list
                                // therefore don't add the prefix twice. A reload brings a new
                                // list, which gets the prefix once.
                                if (SpeakersListView.ItemsSource != EventDetails.data.speakers)
                                    foreach (var item in EventDetails.data.speakers)
                                    {
                                        item.photo = ApiService.ImageUrl + item.photo;
                                    }
                                SpeakersListView.ItemsSource = EventDetails.data.speakers;
                            }
                            else { SpeakersListView.IsVisible = false; }
                        }
                        else { SpeakersListView.IsVisible = false; }

                    }
                    catch (Exception)
                    {
                    }

                }
                try
                {
                    // sender is cast to Image. If it isn't one, img is null and the catch below
                    // absorbs the error.
                    Image img = sender as Image;
                    // FileImageSource converts to its file name as a string. Any other source type
                    // gives null, which matches neither name, so the image stays unchanged.
                    string name = (img.Source as FileImageSource);
                    // Flips between downarrow.png and uparrow.png. For example, a tap that opens
                    // the list while the image is downarrow.png switches it to uparrow.png.
                    if (string.Equals(name, "downarrow.png"))
                    {
                        img.Source = "uparrow.png";
                    }
                    else if (string.Equals(name, "uparrow.png"))
                    {
                        img.Source = "downarrow.png";
                    }
                }
                catch { }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works like ShowSpeakerListView for sessions, but binds the list without changing any of
        /// its items.
        /// </summary>
        private void ShowSessionsListView(object sender, EventArgs e)
        {
            try
            {
                // Showing the list hides the scroll view, and hiding the list brings the scroll
                // view back, so only one fills the area at a time.
                if (SessionsListView.IsVisible)
                {
                    scollview.IsVisible = true;
                    SessionsListView.IsVisible = false;
                }
                else
                {
                    try
                    {
                        if (EventDetails.data.sessions != null)
                        {
                            if (EventDetails.data.sessions.Count > 0)
                            {
                                scollview.IsVisible = false;
                                SessionsListView.IsVisible = true;
                                // Assigned on every open. The items are not changed, so binding
                                // the same list again has no cumulative effect.
                                SessionsListView.ItemsSource = EventDetails.data.sessions;
                            }
                            else { SessionsListView.IsVisible = false; }
                        }
                        else { SessionsListView.IsVisible = false; }

                    }
                    catch (Exception)
                    {
                    }

                }
                try
                {
                    Image img = sender as Image;
                    string name = (img.Source as FileImageSource);
                    if (string.Equals(name, "downarrow.png"))
                    {
                        img.Source = "uparrow.png";
                    }
                    else if (string.Equals(name, "uparrow.png"))
                    {
                        img.Source = "downarrow.png";
                    }
                }
                catch { }

            }
            catch { }
        }

        /// <summary>
        /// Flips the tapped image between white_circle.png and dark_circle.png. A source with any
        /// other file name, or one that is not a file source, is left unchanged.
        /// </summary>
        private void ChangeImage(object sender, EventArgs e)
        {
            try
            {
                Image img = sender as Image;
                string name = (img.Source as FileImageSource);
                if (string.Equals(name, "white_circle.png"))
                {
                    img.Source = "dark_circle.png";
                }
                else if (string.Equals(name, "dark_circle.png"))
                {
                    img.Source = "white_circle.png";
                }
            }
            catch { }
        }
    }



}
