/*
 * Shows a searchable list of events on a page with a slide-out side menu. Each time the page
 * appears, it subscribes to push notifications and loads the stored user's profile image. When
 * online, it also fetches events through the view model, fills in missing colors and binds them to
 * the list. OnDisappearing removes the subscription and hides the menu. Typing filters the cached
 * allEventsList by title, and tapping an event records its id on the view model and opens that
 * event's feed page modally.
 */
using GARVETEC.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVETEC.Views.User;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using GARVETEC.Services;
using SlideOverKit;
using GARVETEC.Models;

namespace GARVETEC.Views.Posts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllEvents : MenuContainerPage
    {

        /// <summary>
        /// The search filter reads from this list, not from the list view's current items, so
        /// clearing or changing the search text can bring back the full set.
        /// </summary>
        public List<Event> allEventsList = new List<Event>();
        public List<Event> allowedEventsList = new List<Event>();

        public AllEvents()
        {
            InitializeComponent();
            // ShowMenu and HideMenu later act on this menu.
            SlideMenu = new SideMenu();

            // Later handlers cast BindingContext back to AllEventsViewModel, so it must stay that
            // type.
            this.BindingContext = new AllEventsViewModel(Navigation);
            searchEntry.TextChanged += SearchEntry_TextChanged;
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Both sides are lowercased, so the match ignores case: typing "con" matches a
                // title "Conference".
                List<Event> filteredList = allEventsList.Where(x => x.title.ToLower().Contains(searchEntry.Text.ToLower())).ToList();
                // When nothing matches, the full list is shown instead of an empty one.
                if (filteredList.Count > 0 && filteredList != null)
                {
                    
                    EventListView.ItemsSource = filteredList;

                }
                else
                {
                   
                    EventListView.ItemsSource = allEventsList;

                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            // The sound comes from the platform's ISound implementation, resolved through
            // DependencyService.
            DependencyService.Get<ISound>().MakeSound();
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                try
                {

                    // This is paired with the removal in OnDisappearing, so the handler is
                    // attached only while the page is visible.
                    CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                    // A failure reading the stored user or setting the image is caught below, so
                    // event loading still runs.
                    var userInfo = SqliteService.GetOneObject<UserModel>();
                    if (!string.IsNullOrEmpty(userInfo.img))
                    {
                        // The stored image value is appended to ApiService.ImageUrl to form the
                        // source.
                        profileImage.Source = ApiService.ImageUrl + userInfo.img;
                    }
                    else
                    {
                        profileImage.Source = "user.png";
                    }
                         
                }
                catch (Exception)
                {

                    
                }
               
                if (CrossConnectivity.Current.IsConnected)
                {
                    UserDialogs.Instance.ShowLoading("Please Wait ...");
                     // This replaces the cache that the search filter reads from.
                     allEventsList = await ((AllEventsViewModel)this.BindingContext).GetAllEvents();
                    UserDialogs.Instance.HideLoading();
                    if (allEventsList.Count > 0 && allEventsList != null)
                    {
                        EventListView.IsVisible = true;
                        image.IsVisible = false;

                        // Events without a color get a fixed default, so every bound event carries
                        // a color value.
                        foreach (var _event in allEventsList)
                        {
                            if (string.IsNullOrEmpty(_event.color))
                            {
                                _event.color = "#b16518";
                            }
                        }

                        EventListView.ItemsSource = allEventsList;
                    }
                    else
                    {
                        // An empty result hides the list and shows the placeholder image instead.
                        EventListView.IsVisible = false;
                        image.IsVisible = true;
                    }

                }
                else
                {
                    // When offline, only a message is shown, and the list keeps whatever it showed
                    // before.
                    DependencyService.Get<ShowMessage>().LongAlert("Check Internet Connection");
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        private async void EventListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var selectedEvent = (Event)e.Item;
                // The id is stored on the view model as a string before navigating.
                int selectedEventId = selectedEvent.id;
                ((AllEventsViewModel)this.BindingContext).eventId = selectedEventId.ToString();


                // The feed page receives the numeric id of the tapped event.
                await Navigation.PushModalAsync(new NewFeedPage(selectedEventId));
            }
            catch
            {

            }
        }

        private async void OpenProfile(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new ProfilePage());
            }
            catch (Exception)
            {

                
            }
        }

        private void OpenSlideMenu(object sender, EventArgs e)
        {
            try
            {
                // This opens the SideMenu assigned in the constructor.
                this.ShowMenu();
            }
            catch (Exception)
            {


            }
        }
        

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
                // Hiding the menu here means it is closed when the page appears again.
                this.HideMenu();
            }
            catch (Exception)
            {


            }
        }


    }
}
