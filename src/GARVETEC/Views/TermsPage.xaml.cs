/*
 * Code-behind for the terms page: tapping the back arrow pops the page off the modal stack, and on
 * every appearance it subscribes a handler that plays the platform alert sound for each received
 * push notification, and unsubscribes it when the page disappears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using GARVETEC.Services;

namespace GARVETEC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsPage : ContentPage
    {
        public TermsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Each notification resolves ISound through DependencyService, so every platform
                // project needs a registered implementation.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;

            }
            catch (Exception e)
            {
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

        /// <summary>
        /// Wired to the back arrow's Tapped event in the XAML, and PopModalAsync expects the page
        /// to have been pushed modally.
        /// </summary>
        async void GoBack(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
            }

        }
    }
}
