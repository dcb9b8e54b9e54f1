/*
 * Registration screen that collects account fields and an optional profile photo, then posts them
 * to the signup endpoint. The camera and gallery handlers each shrink the chosen picture and keep
 * it as Base64 in ImageBase64, which RegisterClicked later copies into the request model. A
 * successful signup stores the server response in SQLite and replaces the app's main page with the
 * login page. OnAppearing asks for photo permission before the user reaches the pickers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GARVETEC.Models;
using GARVETEC.Services;
using System.IO;
using Acr.UserDialogs;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Connectivity;
using GARVETEC.Renders;
using GARVETEC.ViewModels;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using GARVETEC.Behaviors;

namespace GARVETEC.Views.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// Holds the resized photo as Base64 and stays null until a camera or gallery pick
        /// succeeds, so signing up without a photo sends a null img.
        /// </summary>
        public string ImageBase64 { get; set; }
        /// <summary>
        /// Set during RegisterClicked just before the model is built, and sent to the server as
        /// device_type.
        /// </summary>
        public string deviceType { get; set; }
        public RegisterPage()
        {
            try
            {
                InitializeComponent();
                // The view model gets this page's Navigation, so its commands act on the same
                // navigation stack.
                BindingContext = new UserViewModel(Navigation);


                // Pressing the keyboard's return key moves focus from Username to Fullname,
                // Faculty, Email, Phone and then Password; Password has no Completed handler, so
                // the chain stops there.
                Username.Completed += (s, e) =>
                {
                    Fullname.Focus();
                };
                Fullname.Completed += (s, e) =>
                {
                    Faculty.Focus();
                };
                Faculty.Completed += (s, e) =>
                {
                    Email.Focus();
                };
                Email.Completed += (s, e) =>
                {
                    Phone.Focus();
                };
                Phone.Completed += (s, e) =>
                {
                    Password.Focus();
                };
            }
            catch
            {

            }
            
        }
        /// <summary>
        /// Runs each time the page appears, so permission is checked again after returning from the
        /// camera or gallery.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);

                if (status != PermissionStatus.Granted)
                {
                    try
                    {
                        // The rationale result is awaited but not kept; the request below runs
                        // whenever status is not Granted.
                        await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Photos);

                        var result = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Photos });

                        status = result[Permission.Photos];

                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ex)
            {

            }
            
            
        }
        async void RegisterClicked(object sender, System.EventArgs e)
        {
            try
            {
                // Every field must be non-empty. The checks run in order (fields, connectivity,
                // email format), so for example an offline user with a bad email sees only the
                // connection message.
                if (!string.IsNullOrEmpty(Username.Text) && !string.IsNullOrEmpty(Password.Text) && !string.IsNullOrEmpty(Fullname.Text) && !string.IsNullOrEmpty(Email.Text) && !string.IsNullOrEmpty(Phone.Text) && !string.IsNullOrEmpty(Faculty.Text))
                {


                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (ValidationServices.EmailValidation(Email.Text))
                        {
                            ApiService service = new ApiService();
                            // Any platform other than "Android" is reported as "ios".
                            if (Device.RuntimePlatform == "Android")
                            {
                                deviceType = "android";
                            }
                            else
                            {
                                deviceType = "ios";
                            }

                            RegisterModel model = new RegisterModel()
                            {
                                user_name = Username.Text,
                                name = Fullname.Text,
                                email = Email.Text,
                                phone = Phone.Text,
                                faculty = Faculty.Text,
                                img = ImageBase64,
                                password = Password.Text,
                                device_type = deviceType
                            };
                            // The loading dialog covers the network call; the catch block hides it
                            // too, so an exception thrown by the request does not leave it on
                            // screen.
                            UserDialogs.Instance.ShowLoading("Please Wait ...");
                            var result = await service.GetOneWithPost<ResponseRegister, RegisterModel>(model, "webservice", "signup.php");
                            UserDialogs.Instance.HideLoading();
                            // Code 0 is handled as success. Codes 7 and 8 show the username and
                            // email duplicate messages, and any other code closes the loading
                            // dialog with no message, leaving the form as it was.
                            if (result.code == 0)
                            {
                                // The response is passed by ref to SqliteService.Insert, which
                                // stores it locally before the page changes.
                                SqliteService.Insert<ResponseRegister>(ref result);
                                DependencyService.Get<ShowMessage>().LongAlert("Register Successfully");


                                // Replacing MainPage instead of pushing a page means there is no
                                // back navigation to this form after signing up.
                                Application.Current.MainPage = new LoginPage();
                            }
                            else if (result.code == 7)
                            {
                                DependencyService.Get<ShowMessage>().LongAlert("This Username is Already Exist");
                            }
                            else if (result.code == 8)
                            {
                                DependencyService.Get<ShowMessage>().LongAlert("This Email is Already Exist");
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
                    DependencyService.Get<ShowMessage>().LongAlert("Enter Your Credentials");
            }
            catch(Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
           
        }

        async void OpenCameraClicked(object sender, System.EventArgs e)
        {
            try
            {

                // The media plugin is initialised before the availability checks, which rely on
                // it.
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                   DependencyService.Get<ShowMessage>().ShortAlert("Camero Not Available");
                    return;
                }

                // Photos are saved as Sample/test.jpg at small size and quality 92 before being
                // resized below.
                var storeOptions = new StoreCameraMediaOptions()
                {
                    Directory = "Sample",
                    Name = "test.jpg",
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 92


                };
                var file = await CrossMedia.Current.TakePhotoAsync(storeOptions);
                // A null file means the user cancelled, so the current photo and ImageBase64 stay
                // unchanged.
                if (file == null)
                    return;

                byte[] filebytearray;
                // Both the media file and its stream are disposed once the bytes are copied into
                // memory.
                using (file)
                using (var stream = file.GetStream())
                {
                    var memory = new MemoryStream();
                    stream.CopyTo(memory);
                    filebytearray = memory.ToArray();
                }
                // The bytes are passed to ResizeImage with 100 by 100, and the result replaces the
                // original array before preview and encoding.
                filebytearray = DependencyService.Get<ICopmressImage>().ResizeImage(filebytearray, 100, 100);
                // The preview factory builds a new MemoryStream from the array on every call, so
                // the image can be read more than once.
                profileImage.Source = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(filebytearray);
                });
                ImageBase64 = System.Convert.ToBase64String(filebytearray);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }
        async void OpenGalleryClicked(object sender, System.EventArgs e)
        {

            try
            {
                await CrossMedia.Current.Initialize();
                // Returns null when the user closes the picker, which ends the method without
                // changing the photo.
                var file = await CrossMedia.Current.PickPhotoAsync();
                if (file == null)
                    return;

                byte[] filebytearray;
                using (file)
                using (var stream = file.GetStream())
                {
                    var memory = new MemoryStream();
                    stream.CopyTo(memory);
                    filebytearray = memory.ToArray();
                }
                filebytearray = DependencyService.Get<ICopmressImage>().ResizeImage(filebytearray, 100, 100);
                String imageBase64 = System.Convert.ToBase64String(filebytearray);
                ImageBase64 = imageBase64;
                // Decoding the Base64 string gives back the same resized bytes, which feed the
                // preview.
                byte[] imageBytes = Convert.FromBase64String(imageBase64);
                profileImage.Source = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(imageBytes);
                });

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }

        }

        /// <summary>
        /// Returns to login by replacing MainPage, the same way a successful signup does.
        /// </summary>
        void GoBack(System.Object sender, System.EventArgs e)
        {
            try
            {
                Application.Current.MainPage = new LoginPage();
            }

            catch
              {
                
              }
        }

        /// <summary>
        /// Each tap flips Password.IsPassword, switching the field between hidden and visible text.
        /// </summary>
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (Password.IsPassword)
                {
                    Password.IsPassword = false;
                }
                else
                {
                    Password.IsPassword = true;
                }
            }
            catch
            {

            }
        }
    }
}
