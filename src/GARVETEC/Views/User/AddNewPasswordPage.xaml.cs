/*
 * Sets a new password for the user from a token passed in at construction. On submit, it checks
 * that both fields are filled and match and that the device is online, then posts the token and
 * new password to the add_new_password.php web service. A response code of 0 replaces the app's
 * main page with the login page, and a code of 20 shows an unauthorized alert. Two tap handlers
 * toggle masking of each password field. While the page is visible, each push notification plays a
 * sound.
 */
using System;
using GARVETEC.Models;
using GARVETEC.Renders;
using GARVETEC.Services;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewPasswordPage : ContentPage
    {
        /// <summary>
        /// Set once by the constructor and sent unchanged as the token field of the request model.
        /// </summary>
        public String newToken { get; set; }

        public AddNewPasswordPage(string token)
        {
            InitializeComponent();

            newToken = token;
        }

        /// <summary>
        /// The handler is added here and removed in OnDisappearing, so it is attached only while
        /// the page is on screen.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                //Notification
                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }

        /// <summary>
        /// Runs for each push notification received while subscribed and plays a sound through the
        /// platform ISound service.
        /// </summary>
        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            DependencyService.Get<ISound>().MakeSound();
        }
        /// <summary>
        /// Shows or hides the new password.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Flips masking: hidden text becomes readable, and readable text becomes hidden
                // again.
                if (newPassword.IsPassword)
                {
                    newPassword.IsPassword = false;
                }
                else
                {
                    newPassword.IsPassword = true;
                }
            }
            catch { }
        }
        /// <summary>
        /// Shows or hides the confirmed password.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TapGestureRecognizer_Tapped_2(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (confirmPassword.IsPassword)
                {
                    confirmPassword.IsPassword = false;
                }
                else
                {
                    confirmPassword.IsPassword = true;
                }
            }
            catch { }
        }

        async void AddNewPasswordClicked(object s, EventArgs e)
        {
            try
            {
                // Checks run in order: both fields filled, then equal, then online. The first one
                // that fails picks the alert shown.
                if (!string.IsNullOrEmpty(newPassword.Text) && !string.IsNullOrEmpty(confirmPassword.Text))
                {
                    // String.Equals compares ordinally and is case-sensitive, so "Abc" and "abc"
                    // count as different.
                    if (String.Equals(newPassword.Text, confirmPassword.Text))
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            ApiService service = new ApiService();
                            // Only the new password is sent. The confirm field serves only the
                            // local match check.
                            AddNewPasswordModel model = new AddNewPasswordModel()
                            {
                                token = newToken,
                                new_password = newPassword.Text
                            };
                            //start loading
                            UserDialogs.Instance.ShowLoading("Please Wait ...");
                            //get response for adding the new password
                            ResponseRegister responseAddNewPassword = await service.GetOneWithPost<ResponseRegister, AddNewPasswordModel>(model, "webservice", "add_new_password.php");
                            //stop loading
                            UserDialogs.Instance.HideLoading();
                            //some code to switch page
                            if (responseAddNewPassword.code == 0)
                            {
                                // Replacing MainPage instead of pushing a page means back
                                // navigation cannot return here.
                                Xamarin.Forms.Application.Current.MainPage = new LoginPage();
                            }
                            else if (responseAddNewPassword.code == 20)
                            {
                                // Code 20 shows an alert. Any other non-zero code leaves the page
                                // unchanged with no message.
                                DependencyService.Get<ShowMessage>().LongAlert("Un Authorize User");
                            }
                        }
                        else
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                        }
                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().ShortAlert("Two Passwords Must Be The Same");
                    }
                }else
                {
                    DependencyService.Get<ShowMessage>().ShortAlert("Enter your passwords");
                }
                
            }
            catch (Exception ex)
            {
                // If the web call throws after ShowLoading, this hides the spinner so it doesn't
                // stay on screen. The call also runs for errors raised before loading started.
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }
    }
}
