/*
 * Shows one OurWorkModel's details, filling the name, logo and description from the model or
 * placeholders when it is missing. While the page is visible it listens for Firebase push
 * notifications and plays a sound through the ISound dependency service for each one. The back
 * handler closes the modal page, and the download handler opens the model's link in a browser,
 * ignoring any exception.
 */
using System;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Plugin.Share;

using GARVETEC.Models;
using GARVETEC.Services;


namespace GARVETEC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class AppDetailsPage : ContentPage
    {
        #region Private Fields

        private string appId;
        private string url;
        #endregion

        #region Public Properties

        public OurWorkModel ourWorkModel { get; set; }

        #endregion

        #region Constructor

        public AppDetailsPage(OurWorkModel ourWork)
		{
			InitializeComponent ();
            ourWorkModel = ourWork;
        }

        #endregion

        #region Virtual Methods

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The subscription is made on every appearance and removed in OnDisappearing, so
                // the handler is attached only once while the page is visible.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;

                // Only the English name and description are checked; a null Logo still takes this
                // branch.
                if (ourWorkModel != null && ourWorkModel.NameEnglish != null && ourWorkModel.DescriptionEnglish != null)
                {
                    appName.Text = ourWorkModel.NameEnglish;
                    appImage.Source = ourWorkModel.Logo;
                    appDetails.Text = ourWorkModel.DescriptionEnglish;
                }
                else
                {
                    appName.Text = "Not Found";
                    appImage.Source = "noimage.png";
                    appDetails.Text = "Not Found";
                }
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
        #endregion

        #region Event Handlers

        async void GoBack(object sender, EventArgs e)
        {
            try
            {
                // This returns to the previous page only when this page was shown with a modal
                // push.
                await Navigation.PopModalAsync();
            }
            catch (Exception r)
            {

            }
        }
        async void DowloadApp(object sender, EventArgs e)
        {
            try
            {
                // If ourWorkModel is null, the exception is caught and no browser opens.
                url = ourWorkModel.Link;

                await CrossShare.Current.OpenBrowser(url);
            }
            catch (Exception r)
            {

            }
        }
        #endregion
    }
}
