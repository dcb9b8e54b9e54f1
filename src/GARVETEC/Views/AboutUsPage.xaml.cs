/*
 * Code-behind for the about screen: the constructor sets an AboutUsViewModel as the binding
 * context, and each appearance hooks a sound to incoming push notifications (unhooked when the page
 * disappears). When connected, it then loads the about text through that view model behind a
 * loading dialog; when offline, it shows an alert. The back arrow's tap handler closes the modal page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVETEC.Models;
using GARVETEC.ViewModels;
using GARVETEC.Services;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;

namespace GARVETEC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUsPage : ContentPage
    {
        public AboutUsPage()
        {
            InitializeComponent();
            BindingContext = new AboutUsViewModel();


        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;

                if (CrossConnectivity.Current.IsConnected)
                {
                    aboutUs.IsVisible = false;
                    UserDialogs.Instance.ShowLoading("Please Wait ...");
                    // The cast works only because the constructor set an AboutUsViewModel as
                    // BindingContext.
                    AboutUsModel data = await ((AboutUsViewModel)BindingContext).GetAboutUs();
                    UserDialogs.Instance.HideLoading();

                    aboutUs.IsVisible = true;
                    // A null response or data throws here and goes to the catch, so the label
                    // stays hidden.
                    aboutUs.Text = data.data.text;

                }
                else
                {
                    DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                    aboutUs.Text = "Can't get Text from server";
                }
            }
            catch
            { 
                // Any failure ends here, so the loading dialog is always dismissed.
                UserDialogs.Instance.HideLoading();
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

        private async void GoBack(object sender, EventArgs e)
        {
            try
            {
                // Any exception from popping is swallowed, so a failed pop leaves the page open.
                await Navigation.PopModalAsync();
            }
            catch
            { 
            }
        }

        
    }
}
