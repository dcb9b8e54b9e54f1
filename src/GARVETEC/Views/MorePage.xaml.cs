/*
 * Code-behind for the More tab: the constructor builds the markup and attaches a SideMenu as the
 * slide-over panel, which the menu image's tap opens and leaving the page closes. The two list
 * rows each push an About page modally, and every appearance of the page subscribes a handler to
 * incoming push notifications.
 */
using System;
using FFImageLoading.Forms;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePage : MenuContainerPage
    {
        public MorePage()
        {
            try
            {
                InitializeComponent();
                // Sets the panel that ShowMenu and HideMenu slide in and out.
                this.SlideMenu = new SideMenu();
                
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // This runs on every appearance, so another handler is added each time the tab is
                // shown; the handler ignores sender and payload.
                CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
                {

                };
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        private async void AboutUsTapped(object sender, EventArgs e)
        {
            try
            {
                // Any navigation error is caught below and not shown to the user.
                await Navigation.PushModalAsync(new AboutUsPage());
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }
        
        private async void AppDeveloperTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new AboutDeveloperPage());
                
            }
            catch (Exception ex)
            {
                
            }
        }

        private void OpenSlideMenu(object sender, EventArgs e)
        {
            try
            {
                // Slides in the SideMenu assigned in the constructor.
                ShowMenu();
            }
            catch (Exception ex)
            {
                
            }
        }


        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Closes the side menu when the page leaves the screen, so it is not still open
                // when the user comes back.
                this.HideMenu();
            }
            catch (Exception ex)
            {
                
            }
        }
    } 
}
