/*
 * Code-behind for a contact page whose XAML lays out contact details and a map named Map. Tapping
 * the back arrow calls GoBack to pop the modal page. Each appearance hooks a sound onto incoming
 * push notifications and recentres the map; the sound is unhooked when the page disappears.
 */
using GARVETEC.Services;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;


namespace GARVETEC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        public ContactUsPage()
        {
            InitializeComponent();
        }
        private async void  GoBack(object sender, EventArgs e)
        {
            try
            {
                // Any exception from popping is caught and ignored, so the tap simply does
                // nothing.
                await Navigation.PopModalAsync();

            }
            catch
            { }
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;

                // Centres on latitude 30.0201635, longitude 31.49963, with a 100-metre radius, so
                // the map opens zoomed in close to that point.
                Map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(30.0201635, 31.49963), Distance.FromMeters(100)));
                Map.IsShowingUser = true;
                Map.HasScrollEnabled = true;
                Map.HasZoomEnabled = true;
                Map.MapType = MapType.Street;
            }
            catch (Exception)
            {
                throw;
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }
        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            DependencyService.Get<ISound>().MakeSound();
        }
    }
}
