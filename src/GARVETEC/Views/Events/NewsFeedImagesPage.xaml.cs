/*
 * A popup page that displays a caller-supplied list of images, or a fallback label when the list
 * is null or empty. While the popup is on screen, it plays a sound for each incoming push
 * notification. A tap handler closes the popup again.
 */
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.ViewModels;
using FFImageLoading.Transformations;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedImagesPage : Rg.Plugins.Popup.Pages.PopupPage
    {

        /// <summary>
        /// Set by the constructor and read only in OnAppearing, so changing it after the page has
        /// appeared does not refresh the list.
        /// </summary>
        public List<ImageString> ImagesList { get; set; }
        public NewsFeedImagesPage(List<ImageString> imageList)
        {
            try
            {
                // If InitializeComponent throws, the exception is swallowed and ImagesList stays
                // null, so OnAppearing shows the label.
                InitializeComponent();
                ImagesList = imageList;
            }
            catch (Exception)
            {


            }
        }

        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            DependencyService.Get<ISound>().MakeSound();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Paired with the removal in OnDisappearing, so the sound plays only while the
                // popup is visible and each appearance adds exactly one handler.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                // For example, a list of 3 items shows AllImages and hides the label, while a null
                // or 0-item list hides AllImages and shows the label.
                if (ImagesList != null && ImagesList.Count > 0)
                {
                    AllImages.IsVisible = true;
                    AllImages.ItemsSource = ImagesList;
                    label.IsVisible = false;
                }
                else
                {
                    AllImages.IsVisible = false;
                    label.IsVisible = true;

                }

            }
            catch (Exception)
            {

            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }
        /// <summary>
        /// Pops the topmost popup with animation and silently ignores any failure.
        /// </summary>
        private async void HideStack(object sender, EventArgs e)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception)
            {


            }
        }


    }
}
