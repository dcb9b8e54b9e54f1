/*
 * Fetches the developer's profile and app list from a web API each time the page appears, then
 * fills the page's named views with the result. OnAppearing awaits GetData, which checks
 * connectivity and wraps the request in a loading dialog. When the device is offline, GetData
 * alerts the user and returns a new model instead; a failed request or a null answer hides the
 * loading dialog and alerts the user. Tapping a listed app pushes its details page modally, and
 * GoBack pops this page.
 */
using GARVETEC.Models;
using GARVETEC.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using FFImageLoading.Forms;
using Plugin.Connectivity;

namespace GARVETEC.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutDeveloperPage : ContentPage
    {
        public AboutDeveloperPage()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                //Listen for notification and make sound
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                var data = await GetData();
                // Both parts are required: a profile without apps, or apps without a profile, both
                // fall through to the empty-state view.
                if (data.About != null && data.Work != null && data.Work.Count > 0)
                {
                    // The XAML starts both stacks hidden, so exactly one of these two branches
                    // makes something visible.
                    stackContents.IsVisible = true;
                    stackLabel.IsVisible = false;
                    companyImage.Source = data.About.Logo;
                    companyName.Text = data.About.NameEnglish;
                    website.Text = data.About.Url;
                    email.Text = data.About.Email;
                    phone.Text = data.About.PhoneNumber;
                    facebook.Text = data.About.Facebook;
                    // The XAML item template binds each item's Logo, NameEnglish and
                    // DescriptionEnglish.
                    ourWorkListView.ItemsSource = data.Work;
                }
                else
                {
                    stackContents.IsVisible = false;
                    stackLabel.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }
        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            // The sound comes from whichever platform ISound implementation
            // DependencyService resolves.
            DependencyService.Get<ISound>().MakeSound();
        }
        public async Task<AppDeveloperModel> GetData()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var apiService = new ApiService();
                // The loading dialog covers only the request and is hidden once the result
                // returns.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait...");
                string url = ApiService.DeveloperAddress ?? "http://apps-api.example/api/Work";
                var returnedData = await apiService.GenericGetOne<AppDeveloperModel>(url);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return returnedData;
            }
            else
            {
                DependencyService.Get<ShowMessage>().LongAlert("Check Inernet Connection");
                // A new model rather than null is returned, so OnAppearing's property checks still
                // run.
                return new AppDeveloperModel();
            }
        }
        async void GoBack(object sender, EventArgs e)
        {
            try
            {
                // Both back arrows in the XAML call this.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
            }
        }
        async void ourWorkListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Items come from data.Work, and the cast expects each one to be an OurWorkModel.
                var ourwork = (OurWorkModel)e.Item;
                await Navigation.PushModalAsync(new AppDetailsPage(ourwork));
            }
            catch (Exception ex)
            {
            }
        }
    }
}
