/*
 * Shows the splash page for three seconds, then replaces the application's main page with the
 * login page. The timer is started every time the page appears, and its callback runs on the UI
 * thread.
 */
using GARVETEC.Models;
using GARVETEC.Views.User;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using SlideOverKit;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;


namespace GARVETEC.Views
{
    /// <summary>
    /// Splash Screen
    /// Use this Splash Screen to display when booting the GARVETEC application
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashScreen : ContentPage
    {
        public SplashScreen()
        {
            try
            {
                InitializeComponent();

            }
            catch
            {

            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Returning false stops the timer after its first tick, so the swap happens once
                // per appearance.
                Device.StartTimer(new TimeSpan(0, 0, 3), () =>
                {
                    App.Current.MainPage = new LoginPage();
                    return false;
                });



            }
            catch
            {

            }
        }

    }


}
