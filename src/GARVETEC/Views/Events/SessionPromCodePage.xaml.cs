/*
 * A popup page that takes a promo code for the event whose id is given to the constructor and
 * posts it to the web service with the locally stored user's token. It reports the outcome with a
 * short alert and usually closes itself. SendPromoCode checks for empty input and connectivity
 * first, sends the request under a loading indicator, and then maps the response code and
 * action_result to a message. As on the images page, a notification sound is hooked up only
 * between OnAppearing and OnDisappearing.
 */
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.ViewModels;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SessionPromCodePage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Sent to the server as a string in the event_id field.
        /// </summary>
        public int EventId { get; set; }
        public SessionPromCodePage(int eventId)
        {
            EventId = eventId;
            InitializeComponent();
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
                // Unlike the images page, the catch below rethrows, so a failure here propagates
                // to the caller.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;

            }
            catch (Exception )
            {

                throw;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }
        private async void SendPromoCode(object sender, EventArgs e)
        {
            try
            {
                // Empty text sends nothing; it refocuses the field and asks for a code, leaving
                // the popup open.
                if (!string.IsNullOrEmpty(promoCode.Text))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        ApiService service = new ApiService();
                        // The token comes from the single user record stored in SQLite.
                        UserModel user = SqliteService.GetOneObject<UserModel>();
                        PromoCodeModel promo = new PromoCodeModel
                        {
                            token = user.token,
                            code = promoCode.Text,
                            event_id = EventId.ToString()
                        };
                        // The loading indicator is hidden after the request and again in the
                        // catch, so an exception during the post does not leave it on screen.
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait ...");
                        GoingSessionResponse response = await service.GetOneWithPost<GoingSessionResponse, PromoCodeModel>(promo, "webservice", "enter_promocode.php");
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        // Code 0 means success: "going" reports a reservation and "notgoing" a
                        // cancellation, each closing the popup. Any other action_result leaves the
                        // popup open with no message.
                        if (response.code == 0)
                        {
                            if (response.action_result.Equals("going"))
                            {
                                DependencyService.Get<ShowMessage>().ShortAlert("Reserved Successfully");
                                await PopupNavigation.Instance.PopAsync(true);
                                return;

                            }
                            else if (response.action_result.Equals("notgoing"))
                            {
                                DependencyService.Get<ShowMessage>().ShortAlert("Cancelled Successfully");
                                await PopupNavigation.Instance.PopAsync(true);
                                return;
                            }


                        }
                        else
                        {
                            // Codes 23, 20 and 19 each get their own alert and close the popup.
                            // Any other nonzero code falls through with the popup still open and
                            // no message shown.
                            if (response.code == 23)
                            {
                                DependencyService.Get<ShowMessage>().ShortAlert("Wrong Promo Code or Used before");
                                await PopupNavigation.Instance.PopAsync(true);
                                return;
                            }
                            else if (response.code == 20)
                            {
                                DependencyService.Get<ShowMessage>().ShortAlert("Un Authorize User");
                                await PopupNavigation.Instance.PopAsync(true);
                                return;
                            }
                            else if (response.code == 19)
                            {
                                DependencyService.Get<ShowMessage>().ShortAlert("Missing Data");
                                await PopupNavigation.Instance.PopAsync(true);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // When offline, only an alert is shown and the popup stays open so the
                        // user can retry.
                        DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                        return;
                    }
                }
                else
                {
                    promoCode.Focus();
                    DependencyService.Get<ShowMessage>().ShortAlert("Enter Code Please");

                }

            }
            catch (Exception)
            {
                // Any exception in the handler, including one from the request, ends here with a
                // generic long alert, and the popup stays open.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }
        /// <summary>
        /// Closes the popup with animation and silently ignores any failure.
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
