/*
 * Backs the login, forgot-password and change-password screens. The views bind the text properties
 * and invoke the three commands. Each command checks its input locally, then checks connectivity,
 * posts to the web service and reports the outcome with an alert. A successful login stores the
 * returned UserModel in SQLite, which is where change-password and the other view models read the
 * token from. Each flow ends its success path by replacing Application.Current.MainPage; an
 * exception, a null response among them, hides the loading dialog and shows a failure alert.
 */
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.Views.User;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace GARVETEC.ViewModels
{
    public class UserViewModel  : INotifyPropertyChanged
    {
        public INavigation Navigation { get; set; }
        public Command LoginCommand { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public Command SendCommand { get; set; }
        public Command ChangePasswordCommand { get; set; }
        public string NewPassword { get; set; }
        public string OldPassword { get; set; }
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Set by Login just before sending, as the device_type value in the login request.
        /// </summary>
        public string deviceType;
        public UserViewModel(INavigation navigation)
        {
            Navigation = navigation;
            LoginCommand = new Command(Login);
            SendCommand = new Command(ForgetPassword);
            ChangePasswordCommand = new Command(ChangePassword);
        }

        /// <summary>
        /// Checks run in order: both old and new passwords present, new equals confirm, then
        /// connectivity. The first failing check shows its alert and stops.
        /// </summary>
        async void ChangePassword(object obj)
        {
            try
            {
                if (!string.IsNullOrEmpty(NewPassword) && !string.IsNullOrEmpty(OldPassword))
                {
                    // NewPassword is known to be non-empty here, so a null or different
                    // ConfirmPassword makes Equals return false and shows the mismatch alert.
                    if (NewPassword.Equals(ConfirmPassword))
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            // The token comes from the UserModel that Login stored.
                            UserModel userModel = SqliteService.GetOneObject<UserModel>();
                            ApiService apiService = new ApiService();
                                ChangePasswordModel passwordModel = new ChangePasswordModel
                                {
                                    new_password = NewPassword,
                                    old_password = OldPassword,
                                    token = userModel.token
                                };

                                UserDialogs.Instance.ShowLoading("Please Wait ...");

                                ResponseRegister responseRegister = await apiService.GetOneWithPost<ResponseRegister, ChangePasswordModel>(passwordModel, "webservice", "change_password.php");

                                UserDialogs.Instance.HideLoading();

                                // Codes other than 0 and 20 end without any alert.
                                if (responseRegister.code == 0)
                                {
                                    DependencyService.Get<ShowMessage>().LongAlert("Password Changed Successfully");
                                    // Replacing the root page with LoginPage, rather than pushing
                                    // it, discards the current navigation stack and requires a new
                                    // login with the changed password.
                                    Application.Current.MainPage = new LoginPage();
                                    return;
                                }
                                else if (responseRegister.code == 20)
                                {
                                    DependencyService.Get<ShowMessage>().LongAlert("Un Authorized User");
                                    return;
                                }
                        }
                        else
                        {
                            DependencyService.Get<ShowMessage>().LongAlert("Check Internet Connection");
                            return;
                        }
                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().LongAlert("New Password and Confirm Password Must Be Same");
                        return;
                    }
                }
                else
                {
                    DependencyService.Get<ShowMessage>().LongAlert("Enter Your Credentials");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }
        async void Login(object obj)
        {
            try
            {
                // Both fields must be non-empty before connectivity is checked. IsNullOrEmpty lets
                // whitespace-only values through.
                if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        ApiService apiService = new ApiService();

                        // Only the exact string "Android" maps to "android"; every other platform
                        // is reported as "ios".
                        if(Device.RuntimePlatform == "Android")
                        {
                            deviceType = "android";
                        }
                        else
                        {
                            deviceType = "ios";
                        }
                        LoginModel loginModel = new LoginModel
                        {
                            user_name = Username,
                            password = Password,
                            device_type=deviceType

                        };

                        UserDialogs.Instance.ShowLoading("Please Wait ...");

                      

                        ResponseLogin loginResponse = await apiService.GetOneWithPost<ResponseLogin, LoginModel>(loginModel, "webservice", "login.php");

                        UserDialogs.Instance.HideLoading();

                        // Codes 0 to 3 each have handling. Any other code ends silently, with the
                        // loading dialog already hidden.
                        if (loginResponse.code == 0)
                        {
                            UserModel userModel = loginResponse.data;

                            try
                            {
                                 // Dropping before inserting means each login replaces the stored
                                 // user rather than adding another record.
                                 SqliteService.DropTable<UserModel>();

                                SqliteService.Insert<UserModel>(ref userModel);

                            }
                            catch(Exception ex)
                            {
                                // If the drop or the first insert throws, the insert is tried once
                                // more, and the exception text read into x is not used. If this
                                // second insert also throws, the outer catch reports it and the
                                // page does not change.
                                SqliteService.Insert<UserModel>(ref userModel);

                                var x = ex.Message;
                            }
                            
                            DependencyService.Get<ShowMessage>().ShortAlert("Login Successfully");

                            // The root page switches only after the user is stored, since the
                            // other view models read the token back from SQLite.
                            Application.Current.MainPage = new MainPage();
                            return;
                        }
                        else if(loginResponse.code == 1)
                        {
                            DependencyService.Get<ShowMessage>().LongAlert("Wrong Username");
                            return;
                        }
                        else if(loginResponse.code == 2)
                        {
                            DependencyService.Get<ShowMessage>().LongAlert("Wrong Password");
                            return;
                        }
                        else if(loginResponse.code == 3)
                        {
                            DependencyService.Get<ShowMessage>().LongAlert("User Blocked");
                            return;
                        }
                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().LongAlert("Check Internet Connection");
                        return;
                    }
                }
                else
                {
                    DependencyService.Get<ShowMessage>().LongAlert("Enter Your Credentials");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }

        /// <summary>
        /// Checks run in order: non-empty email, then connectivity, then format through
        /// ValidationServices.EmailValidation. So when offline, even a malformed address gets the
        /// connection alert.
        /// </summary>
        async void ForgetPassword(object obj)
        {
            try
            {
                if (!string.IsNullOrEmpty(Email))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (ValidationServices.EmailValidation(Email))
                        {
                            ApiService apiService = new ApiService();
                            ForgetPasswordModel passwordModel = new ForgetPasswordModel
                            {
                                email = Email
                            };

                            UserDialogs.Instance.ShowLoading("Please Wait ...");

                            ResponseRegister responseRegister = await apiService.GetOneWithPost<ResponseRegister, ForgetPasswordModel>(passwordModel, "webservice", "forget_password.php");

                            UserDialogs.Instance.HideLoading();

                            // Code 0 means the mail was sent and code 5 means the address is
                            // unknown; other codes show nothing.
                            if (responseRegister.code == 0)
                            {
                                DependencyService.Get<ShowMessage>().LongAlert("Email has been sent");
                                // The token returned by forget_password is handed to
                                // VerificationPage, which becomes the new root page.
                                Application.Current.MainPage = new VerificationPage(responseRegister.token);
                                return;
                            }
                            else if (responseRegister.code == 5)
                            {
                                DependencyService.Get<ShowMessage>().LongAlert("This Email Not Found");
                                return;
                            }
                        }
                        else
                        {
                            DependencyService.Get<ShowMessage>().LongAlert("Enter Valid Email");
                            return;
                        }

                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().LongAlert("Check Internet Connection");
                        return;
                    }
                }
                else
                {
                    DependencyService.Get<ShowMessage>().LongAlert("Enter Your Email");
                }
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
