/*
 * Code-behind for a password-change screen. The constructor loads the XAML and binds a
 * UserViewModel built from this page's Navigation. While the page is visible, each incoming push
 * notification plays a sound through a platform ISound service. Three tap handlers show or hide
 * the text of the old, new and confirm password entries, and GoBack closes the page.
 */
using System;
using GARVETEC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FirebasePushNotification;
using GARVETEC.Services;
using Plugin.FirebasePushNotification.Abstractions;

namespace GARVETEC.Views.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            try
            {
                InitializeComponent();

                BindingContext = new UserViewModel(Navigation);
            }
            catch (Exception exc)
            {
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The subscription made here is removed in OnDisappearing, so the handler stays
                // attached only while the page is shown; without that removal each reappearance
                // would add another handler, and one notification would play the sound several
                // times.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
            }
            catch (Exception exc)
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
            // The ISound implementation is resolved from DependencyService on every notification
            // rather than cached.
            DependencyService.Get<ISound>().MakeSound();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Each tap flips the mask state: a hidden entry (IsPassword true) becomes
                // readable, and the next tap hides it again.
                if (oldPassword.IsPassword)
                {
                    oldPassword.IsPassword = false;
                }
                else
                {
                    oldPassword.IsPassword = true;
                }
            }
            catch(Exception exc)
            {

            }
        }

        void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            try
            {
                // Same toggle as the old-password handler, applied to the new-password entry.
                if (newPassword.IsPassword)
                {
                    newPassword.IsPassword = false;
                }
                else
                {
                    newPassword.IsPassword = true;
                }
            }
            catch(Exception exc)
            {

            }
        }

        async void GoBack(object sender, EventArgs e)
        {
            try
            {
                // Removes the top page from the modal stack, so this page is expected to have been
                // pushed modally.
                await Navigation.PopModalAsync();
            }
            catch(Exception exc)
            {

            }
        }

        void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            try
            {
                // Same toggle, applied to the confirm-password entry.
                if (confirmPassword.IsPassword)
                {
                    confirmPassword.IsPassword = false;
                }
                else
                {
                    confirmPassword.IsPassword = true;
                }
            }
            catch(Exception exc)
            {

            }
        }
    }
}
