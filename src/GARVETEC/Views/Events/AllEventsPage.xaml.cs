/*
 * Shows the upcoming events as a searchable list and as pins on a map. OnAppearing subscribes to
 * push notifications, loads the stored user's profile picture, asks for location permission when
 * it is missing, fetches events through AllEventsViewModel and then calls RenderView. RenderView
 * keeps only events whose parsed end time is later than now, stores them in allowedEventsList, and
 * fills the list view and map from it. Pull-to-refresh fetches again and passes the result to
 * RenderRefreshedEvents, which applies the same filter. The search box filters allowedEventsList,
 * so search has nothing to work on until a render has filled that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using GARVETEC.Models;
using GARVETEC.Renders;
using GARVETEC.Services;
using GARVETEC.ViewModels;

using Acr.UserDialogs;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;

using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using SlideOverKit;

using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

using Image = Xamarin.Forms.Image;

namespace GARVETEC.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllEventsPage : MenuContainerPage
    {
        public List<Event> events;
        /// <summary>
        /// Holds the last result of GetAllEvents from OnAppearing, and RenderView reads it; it
        /// starts as an empty list, so a failed first fetch renders the empty state.
        /// </summary>
        public List<Event> allEventsList = new List<Event>();
        public Event Event_Data;
        /// <summary>
        /// Receives the pull-to-refresh result, which is kept apart from allEventsList.
        /// </summary>
        public List<Event> newAllEventsList = new List<Event>();
        /// <summary>
        /// Upcoming events only. It stays null until a render sees at least one event, and it is
        /// replaced by a new list on each render; the list view, search and pins all read it.
        /// </summary>
        public List<Event> allowedEventsList;

        /// <summary>
        /// Pins are collected here first and then copied into Map.Pins, and both are cleared before
        /// each rebuild.
        /// </summary>
        private List<Pin> pins = new List<Pin>();

        public AllEventsPage()
        {
            try
            {
                this.InitializeComponent();
                // ShowMenu and HideMenu in this page open and close this side menu.
                this.SlideMenu = new SideMenu();
                // OnAppearing and the refresh handler cast BindingContext back to
                // AllEventsViewModel, so it must stay that type.
                BindingContext = new AllEventsViewModel(this.Navigation);

                this.searchEntry.TextChanged += this.SearchEntry_TextChanged;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }

        /// <summary>
        /// Case-insensitive substring match on the title, done by lowering both sides; typing "run"
        /// matches "Fun Run". When nothing matches, the full upcoming list is shown instead of an
        /// empty one, and empty text matches every event.
        /// </summary>
        void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (this.allowedEventsList == null)
                {
                    return;
                }
                var searchEvents = this.allowedEventsList.Where(x => x.title.ToLower().Contains(this.searchEntry.Text.ToLower())).ToList();
                if (searchEvents.Count > 0 && searchEvents != null)
                {
                    this.EventListView.ItemsSource = searchEvents;
                }
                else
                {
                    this.EventListView.ItemsSource = this.allowedEventsList;
                }
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Plays a sound through the platform ISound service for each push that arrives while the
        /// page is visible. It is subscribed in OnAppearing and unsubscribed in OnDisappearing.
        /// </summary>
        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            DependencyService.Get<ISound>().MakeSound();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                try
                {
                    // This is paired with the unsubscribe in OnDisappearing so that repeated
                    // appearances do not stack handlers and play the sound several times.
                    CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                    // A non-empty img is appended to ApiService.ImageUrl (img "a.jpg" gives
                    // ImageUrl + "a.jpg"), otherwise the bundled "user.png" is shown. Any
                    // exception in this block is dropped so that loading events still goes ahead.
                    var user = SqliteService.GetOneObject<UserModel>();
                    if (!string.IsNullOrEmpty(user.img))
                    {
                        this.profileImage.Source = ApiService.ImageUrl + user.img;
                    }
                    else
                    {
                        this.profileImage.Source = "user.png";
                    }
                }
                catch (Exception ex)
                {

                }
                // When offline, only a toast is shown, and whatever the page already displays
                // stays unchanged.
                if (CrossConnectivity.Current.IsConnected)
                {
                    try
                    {
                        // Permission is requested only when it is not already granted. The
                        // returned status is not checked, so events load whether the user allows
                        // location or not.
                        if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) != PermissionStatus.Granted)
                        {

                            await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location);

                            var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);

                            var status = results[Permission.Location];

                        }
                    }
                    catch (Exception ex)
                    {
                        var msg = ex.Message;
                    }
                    try
                    {
                        // The content is hidden while loading; RenderView shows it again only when
                        // at least one upcoming event exists.
                        ContentStack.IsVisible = false;
                        UserDialogs.Instance.ShowLoading("Please Wait ...");
                        // If this throws, allEventsList keeps its previous value, and RenderView
                        // below still renders from it.
                        this.allEventsList = await ((AllEventsViewModel)BindingContext).GetAllEvents();
                        UserDialogs.Instance.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        var msg = ex.Message;
                        UserDialogs.Instance.HideLoading();
                        DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
                    }
                    // Runs after both a successful and a failed fetch.
                    RenderView();
                }
                else
                {
                    DependencyService.Get<ShowMessage>().LongAlert("Check Internet Connection");
                }


            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }

        async void EventListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {

                // The tapped item is the Event bound in the list, and only its id is passed to the
                // details page.
                var eventID = ((GARVETEC.Models.Event)e.Item).id;
                await Navigation.PushModalAsync(new Event_DetailsPage(eventID));
            }
            catch
            {

            }

        }

        /// <summary>
        /// Re-renders only when the reply is non-empty, so an empty or null reply leaves the
        /// current list and map as they are. The indicator is turned off on both success and error.
        /// </summary>
        async void EventListView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                this.EventListView.IsRefreshing = true;
                this.newAllEventsList = await ((AllEventsViewModel)BindingContext).GetAllEvents();
                this.EventListView.IsRefreshing = false;
                if (newAllEventsList != null && newAllEventsList.Count > 0)
                {
                    RenderRefreshedEvents(newAllEventsList);
                }

            }
            catch
            {
                this.EventListView.IsRefreshing = false;
            }
        }

        async void OpenProfile(object sender, EventArgs e)
        {
            try
            {
                // Opens the profile page modally, with animation.
                await Navigation.PushModalAsync(new GARVETEC.Views.User.ProfilePage(), true);
            }
            catch (Exception ex)
            {

            }
        }

        void OpenSlideMenu(object sender, EventArgs e)
        {
            try
            {
                ShowMenu();
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }
        /// <summary>
        /// Hides the side menu so that it is closed when the page comes back.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
                this.HideMenu();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Filters allEventsList down to upcoming events and shows them in the list and map. A null
        /// list, an empty list and a list with no upcoming events all lead to the same state:
        /// content, list and map hidden and the placeholder image shown. Those hide steps are
        /// posted to the main thread, while the success branch sets the views directly.
        /// </summary>
        public void RenderView()
        {
            try
            {
                if (this.allEventsList != null)
                {
                    if (this.allEventsList.Count > 0)
                    {
                        foreach (var item in this.allEventsList)
                        {
                            // Fills in a default colour for every event that has none, past events
                            // included.
                            if (string.IsNullOrEmpty(item.color))
                            {
                                item.color = "#b16518";
                            }
                        }
                        this.allowedEventsList = new List<Event>();
                        foreach (var item in this.allEventsList)
                        {
                            try
                            {
                                // The end text must match "yyyy-MM-dd HH:mm:ss" exactly, so a
                                // value with a 'T' separator or without seconds throws and that
                                // event is skipped without notice. The comparison is strict
                                // against local DateTime.Now, so an event ending at this instant
                                // is excluded.
                                item.EventEndDate = DateTime.ParseExact(item.end, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                                if (item.EventEndDate > DateTime.Now)
                                {
                                    this.allowedEventsList.Add(item);
                                }
                            }
                            catch (Exception ex)
                            {
                                var msg = ex.Message;
                            }

                        }

                        if (this.allowedEventsList.Count > 0)
                        {
                            ContentStack.IsVisible = true;
                            this.EventListView.IsVisible = true;
                            this.Map.IsVisible = true;
                            this.image.IsVisible = false;
                            this.EventListView.ItemsSource = this.allowedEventsList;
                            // Clearing both collections keeps repeated appearances from adding the
                            // same pins again.
                            this.pins.Clear();
                            this.Map.Pins.Clear();
                            foreach (var item in this.allowedEventsList)
                            {
                                this.Event_Data = item;
                                var pin = new Pin
                                {
                                    Position = new Position(Event_Data.lat, Event_Data.lon),
                                    Label = Event_Data.title,
                                    Type = PinType.Generic,
                                };
                                this.pins.Add(pin);
                                // This runs once per event, so the final view is a 400 km radius
                                // centred on the last event in allowedEventsList. The map settings
                                // below are set again on each pass with the same values.
                                this.Map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Event_Data.lat, Event_Data.lon), Distance.FromKilometers(400.0)));
                                this.Map.IsShowingUser = true;
                                this.Map.HasScrollEnabled = true;
                                this.Map.HasZoomEnabled = true;
                                this.Map.MapType = MapType.Street;
                            }
                            // Pins are added to the map only after the loop has built them all.
                            foreach (var pin in this.pins)
                            {
                                this.Map.Pins.Add(pin);
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() => { 
                            ContentStack.IsVisible = false;
                            this.EventListView.IsVisible = false;
                            this.Map.IsVisible = false;
                            this.image.IsVisible = true;
                            });
                        }

                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => { 
                        ContentStack.IsVisible = false;
                        this.EventListView.IsVisible = false;
                        this.Map.IsVisible = false;
                        this.image.IsVisible = true;
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() => { 
                    ContentStack.IsVisible = false;
                    this.EventListView.IsVisible = false;
                    this.Map.IsVisible = false;
                    this.image.IsVisible = true;
                    });
                }

            }
            catch (Exception EX)
            {


            }
        }
        /// <summary>
        /// Applies the same colour default and end-time filter as RenderView to the given list.
        /// Unlike RenderView, it never changes ContentStack, so content hidden by OnAppearing stays
        /// hidden, and it sets visibility directly rather than posting to the main thread.
        /// </summary>
        public void RenderRefreshedEvents(List<Event> events)
        {
            try
            {
                if (events != null && events.Count > 0)
                {
                    foreach (var item in events)
                    {
                        if (string.IsNullOrEmpty(item.color))
                        {
                            item.color = "#b16518";
                        }
                    }
                    this.allowedEventsList = new List<Event>();
                    foreach (var item in events)
                    {
                        try
                        {
                            item.EventEndDate = DateTime.ParseExact(item.end, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                            if (item.EventEndDate > DateTime.Now)
                            {
                                this.allowedEventsList.Add(item);
                            }
                        }
                        catch (Exception ex)
                        {
                            var msg = ex.Message;
                        }
                    }

                    if (allowedEventsList != null)
                    {
                        // When every refreshed event has already ended, the list and map are
                        // hidden and the placeholder image is shown.
                        if (allowedEventsList.Count > 0)
                        {
                            this.EventListView.IsVisible = true;
                            this.Map.IsVisible = true;
                            this.image.IsVisible = false;
                            this.EventListView.ItemsSource = this.allowedEventsList;
                        }
                        else
                        {
                            this.EventListView.IsVisible = false;
                            this.Map.IsVisible = false;
                            this.image.IsVisible = true;
                        }
                    }
                    else
                    {
                        this.EventListView.IsVisible = false;
                        this.Map.IsVisible = false;
                        this.image.IsVisible = true;
                    }
                }
                // The pin rebuild sits outside the non-empty check, so it always uses whatever
                // allowedEventsList holds at this point.
                this.pins.Clear();
                this.Map.Pins.Clear();
                foreach (var item in this.allowedEventsList)
                {
                    this.Event_Data = item;
                    var pin = new Pin
                    {
                        Position = new Position(Event_Data.lat, Event_Data.lon),
                        Label = Event_Data.title,
                        Type = PinType.Generic,
                    };
                    this.pins.Add(pin);
                    // As in RenderView, the map ends up centred on the last upcoming event, with a
                    // 400 km radius.
                    this.Map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Event_Data.lat, Event_Data.lon), Distance.FromKilometers(400.0)));
                    this.Map.IsShowingUser = true;
                    this.Map.HasScrollEnabled = true;
                    this.Map.HasZoomEnabled = true;
                    this.Map.MapType = MapType.Street;
                }
                foreach (var pin in this.pins)
                {
                    this.Map.Pins.Add(pin);
                }
            }
            catch (Exception ex)
            {

            }

        }


    }
}
