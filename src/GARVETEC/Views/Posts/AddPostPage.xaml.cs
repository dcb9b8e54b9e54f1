/*
 * A popup page where the user writes a post for one event, can attach a photo from the library,
 * and sends it to the server. Picking a photo stores a resized, Base64-encoded copy in ImageBase64
 * and shows a preview. SendPost then combines that value with the trimmed text, EventId and the
 * stored user's token into one request. While the page is showing, each push notification plays a
 * sound; the handler is attached in OnAppearing and removed in OnDisappearing. Outcomes are
 * reported with toast alerts, and a success or unauthorized response closes the popup.
 */
using GARVETEC.Renders;
using GARVETEC.Services;
using GARVETEC.ViewModels;
using FFImageLoading.Forms;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views.Posts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPostPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The event the post belongs to; SendPost sends it as the string event_id.
        /// </summary>
        public int EventId { get; set; }
        /// <summary>
        /// Set only by UploadPhotoClicked; if no photo is picked it stays null, and that null is
        /// sent as img_video.
        /// </summary>
        public string ImageBase64 { get; set; }
        public AddPostPage(int eventId)
        {
            InitializeComponent();
            EventId = eventId;
            BindingContext = new AllEventsViewModel(Navigation);
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Must stay paired with the removal in OnDisappearing, since each extra
                // subscription makes one notification play the sound one more time.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
            }
            catch (Exception) { throw; }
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
        private async void SendPost(object sender, EventArgs e)
        {
            try
            {
                // A null Text makes the null-conditional Trim return null, and whitespace trims to
                // empty, so IsNullOrEmpty rejects both before any network work.
                if (!string.IsNullOrEmpty(postText.Text?.Trim()))
                {
                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        var apiService = new ApiService();
                        // Reads the single stored user object to get the token for the request.
                        var user = SqliteService.GetOneObject<Models.UserModel>();
                        var post = new Models.SendPostModel
                        {
                            event_id = EventId.ToString(),
                            img_video = ImageBase64,
                            post_text = postText.Text.Trim(),
                            token = user.token
                        };
                        // The loading dialog opens just before the awaited call and is hidden
                        // right after it; the catch block hides it as well if the call throws.
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait ..");
                        var result = await apiService.GetOneWithPost<Models.ResponsePostCode, Models.SendPostModel>(post, "webservice", "add_new_post.php");
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        // Codes are compared with AuthorizedHelper values. An image_too_big
                        // response keeps the popup open with the text and picked image still in
                        // place; success and unauthorized close it.
                        if (result.code == (int)AuthorizedHelper.image_too_big)
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("image or video too big more than 4 mb");
                        }
                        else if (result.code == (int)AuthorizedHelper.Success)
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("Post Added Successfully");
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                        else if (result.code == (int)AuthorizedHelper.un_authorized)
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("Un Authorized User");
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                    }
                }
                else
                {
                    postText.Focus();
                    DependencyService.Get<ShowMessage>().ShortAlert("Write your Post");
                }

            }
            catch (Exception ex)
            {
                // Hides the loading dialog in case the exception came from the awaited request
                // after it was shown.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }
        private async void UploadPhotoClicked(object sender, EventArgs e)
        {
            try
            {
                // Any error from checking or requesting the photo permission is caught here, so
                // the picker below still runs whatever the result.
                try
                {
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                    if (status != PermissionStatus.Granted)
                    {
                        await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Photos);

                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                        //Best practice to always check that the key exists
                        if (results.ContainsKey(Permission.Photos))
                            status = results[Permission.Photos];
                    }
                }
                catch (Exception ex)
                {
                    var message = ex.Message;
                }
                await CrossMedia.Current.Initialize();
                var file = await CrossMedia.Current.PickPhotoAsync();
                // PickPhotoAsync returns null when no photo is chosen, and the page is left
                // unchanged.
                if (file == null)
                {
                    return;
                }
                byte[] result;
                // Disposes both the media file and its stream once the bytes are copied into
                // memory.
                using (file)
                using (Stream stream = file.GetStream())
                {
                    var memory = new MemoryStream();
                    stream.CopyTo(memory);
                    result = memory.ToArray();
                }
                // The platform service is given 300 and 300 as target dimensions, and its output
                // is what gets encoded and sent as img_video.
                result = DependencyService.Get<ICopmressImage>().ResizeImage(result, 300, 300);
                var imageBase64 = Convert.ToBase64String(result);
                this.ImageBase64 = imageBase64;

                // The preview is decoded from the same Base64 string that will be sent. The
                // factory builds a fresh MemoryStream on each call, so the source can be read more
                // than once.
                var imageBytes = Convert.FromBase64String(imageBase64);
                PostImage.IsVisible = true;
                PostImage.Source = ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }

        private void OpenCameraClicked(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Closes the popup; any exception from PopAsync is caught and ignored.
        /// </summary>
        private async void HideStack(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same behaviour as HideStack, wired to a separate close control.
        /// </summary>
        private async void OnClose(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
