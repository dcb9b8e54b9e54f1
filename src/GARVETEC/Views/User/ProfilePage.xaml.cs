/*
 * Shows the signed-in user's stored profile in editable fields, lets the user pick a new photo,
 * and sends the changes to the web service. OnAppearing asks for photo permission, subscribes to
 * push notifications and fills the fields from the stored UserModel. OnDisappearing removes that
 * subscription. OpenGalleryClicked keeps the resized photo as base64 in ImageBase64, and
 * SaveClicked posts it with the text fields and the token of loggedUser, which OnAppearing sets.
 */
using GARVETEC.Models;
using GARVETEC.Services;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// Stays null until a photo is picked, so a save without a new photo sends img as null.
        /// </summary>
        public string ImageBase64 { get; set; }
        /// <summary>
        /// Starts as an empty model and is replaced by the stored row in OnAppearing; SaveClicked
        /// reads its token.
        /// </summary>
        private UserModel loggedUser = new UserModel();
        public ProfilePage()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            try
            {
                try
                {
                    base.OnAppearing();
                    // Paired with the removal in OnDisappearing, so handlers do not pile up when
                    // the page appears again.
                    CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                    // Permission errors are swallowed by the inner catch, so the profile still
                    // loads afterwards.
                    if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos) != PermissionStatus.Granted)
                    {
                        await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Photos);
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                        var status = results[Permission.Photos];
                    }
                }
                catch (Exception e)
                {
                    var error = e.Message;
                }
                // Kept as a separate try so a permission failure cannot stop the fields from being
                // filled.
                try
                {
                    loggedUser = SqliteService.GetOneObject<UserModel>();

                    // The stored img is a path appended to ApiService.ImageUrl; an empty or null
                    // value falls back to the bundled user.png.
                    if (!string.IsNullOrEmpty(loggedUser.img))
                    {
                        profileImage.Source = ApiService.ImageUrl + loggedUser.img;
                    }
                    else
                    {
                        profileImage.Source = "user.png";
                    }
                    Fullname.Text = loggedUser.name;
                    Fullname.TextColor = Color.Black;
                    Faculty.Text = loggedUser.faculty;
                    Faculty.TextColor = Color.Black;
                    Email.Text = loggedUser.email;
                    Email.TextColor = Color.Black;
                    Phone.Text = loggedUser.phone;
                    Phone.TextColor = Color.Black;
                }
                catch (Exception)
                {
                    // Any failure while reading or binding leaves the fields unfilled and shows
                    // the default picture.
                    profileImage.Source = "user.png";
                }

            }
            catch
            {
                profileImage.Source = "user.png";
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }

        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            // Plays a sound through the platform ISound service whenever a notification arrives
            // while this page is visible.
            DependencyService.Get<ISound>().MakeSound();
        }

        private async void GoBack(object sender, System.EventArgs e)
        {
            try
            {
                // The page is shown modally, so it closes by popping the modal stack; errors are
                // ignored.
                await Navigation.PopModalAsync();
            }
            catch { }
        }
        private async void ChangePasswordTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new ChangePasswordPage());
            }
            catch { }
        }
        private async void SaveClicked(object sender, EventArgs e)
        {
            try
            {
                // Checks run in order: all four fields non-empty, then connectivity, then email
                // format. The first one that fails chooses the message.
                if (!string.IsNullOrEmpty(Fullname.Text) && !string.IsNullOrEmpty(Email.Text) && !string.IsNullOrEmpty(Phone.Text) && !string.IsNullOrEmpty(Faculty.Text))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (ValidationServices.EmailValidation(Email.Text))
                        {
                            ApiService api = new ApiService();
                            EditProfileModel model = new EditProfileModel { token = loggedUser.token, name = Fullname.Text, email = Email.Text, phone = Phone.Text, faculty = Faculty.Text, img = ImageBase64 };
                            // If the post throws, the next line is skipped, so the catch block
                            // hides the loading dialog too.
                            UserDialogs.Instance.ShowLoading("Please Wait ...");
                            ResponseRegister result = await api.GetOneWithPost<ResponseRegister, EditProfileModel>(model, "webservice", "edit_profile.php");
                            UserDialogs.Instance.HideLoading();
                            // Code 0 means the profile was saved and 9 means the phone or email is
                            // taken; any other code shows no message.
                            if (result.code == 0)
                            {
                                Token token = new Token();
                                token.token = loggedUser.token;
                                // Fetches the profile again so the local copy matches what the
                                // server now holds, including the stored image path.
                                ResponseLogin profile = await api.GetOneWithPost<ResponseLogin, Token>(token, "webservice", "get_profile.php");

                                // Dropping the table before the insert replaces the old user with
                                // the fresh one, which OnAppearing reads back later.
                                SqliteService.DropTable<UserModel>();
                                var user = profile.data;
                                SqliteService.Insert<UserModel>(ref user);
                                DependencyService.Get<ShowMessage>().LongAlert("Changed Successfully");
                                // Replacing MainPage rebuilds the navigation, so this modal is
                                // discarded and other pages start from the updated data.
                                Application.Current.MainPage = new MainPage();
                            }
                            else if (result.code == 9)
                            {
                                DependencyService.Get<ShowMessage>().LongAlert("This Phone Or Email is Already Exist");
                            }
                        }
                        else
                        {
                            DependencyService.Get<ShowMessage>().LongAlert("Enter Valid Email");
                        }
                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().LongAlert("Check Internet Connection");
                    }
                }
                else
                {
                    DependencyService.Get<ShowMessage>().LongAlert("Enter Your Credentials");
                }
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }

        private async void OpenGalleryClicked(object sender, EventArgs e)
        {
            try
            {

                await Plugin.Media.CrossMedia.Current.Initialize();

                MediaFile image = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();
                if (image == null)
                {
                    return;
                }
                byte[] bitmapData;
                // Both using blocks dispose the picked file and its stream once the bytes are
                // copied.
                using (image)
                using (Stream stream = image.GetStream())
                {
                    var memory = new MemoryStream();
                    stream.CopyTo(memory);
                    bitmapData = memory.ToArray();
                }
                // The platform compression service resizes the photo, with 100 and 100 passed as
                // the target size, before it is encoded.
                bitmapData = DependencyService.Get<GARVETEC.Services.ICopmressImage>().ResizeImage(bitmapData, 100f, 100f);
                string imageBase64 = Convert.ToBase64String(bitmapData);
                ImageBase64 = imageBase64;
                byte[] imageBytes = Convert.FromBase64String(imageBase64);
                // The factory returns a new MemoryStream on every call, so the image can be read
                // again whenever the control reloads it.
                profileImage.Source = ImageSource.FromStream(() => new MemoryStream(imageBytes));


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }
    }
}
