/*
 * Checks the code the user typed against a token handed to the page and, when the server accepts
 * it, moves on to setting a new password. The constructor stores the token. Verification then
 * checks the input, checks connectivity, posts the token and code, and branches on the returned
 * code. GoBack opens the forgot-password page modally.
 */
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.ViewModels;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerificationPage : ContentPage
    {
        /// <summary>
        /// The token from the constructor, sent with every verification request.
        /// </summary>
        private string newToken { set; get; }
        public VerificationPage(string token)
        {
            InitializeComponent();
            newToken = token;
            BindingContext = new UserViewModel(Navigation);
        }
        private async void Verification(object s, EventArgs e)
        {
            try
            {
                // An empty code shows an alert and sends no request.
                if (!string.IsNullOrEmpty(code.Text))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        ApiService api = new ApiService();
                        VerificationCodeModel model = new VerificationCodeModel
                        {
                            token = newToken,
                            verify_code = code.Text
                        };

                        // The loading dialog is hidden after the await and also in the catch, so
                        // it is dismissed whether the request succeeds or throws.
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait ...", null);
                        var result = await api.GetOneWithPost<ResponseRegister, VerificationCodeModel>(model, "webservice", "check_password_code.php");
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        // Any code other than 0, 11 or 20 leaves the page as it is and shows no
                        // message.
                        switch (result.code)
                        {
                            case 0: //success
                                // This replaces MainPage instead of pushing a page, so the back
                                // stack is dropped. It passes the server's returned token, not
                                // newToken.
                                Application.Current.MainPage = new AddNewPasswordPage(result.token);
                                break;
                            case 11:

                                DependencyService.Get<ShowMessage>().LongAlert("Wrong Code");
                                break;
                            case 20:
                                DependencyService.Get<ShowMessage>().LongAlert("Un Authorize User");
                                break;
                        }
                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().LongAlert("Check Internet Connection");
                    }

                }
                else
                {
                    DependencyService.Get<ShowMessage>().LongAlert("Enter Code Please");
                }
            }
            catch
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }

        }
        private async void GoBack(object sender, EventArgs e)
        {
            try
            {
                // This pushes a new modal page rather than popping this one, and any exception is
                // ignored.
                await Navigation.PushModalAsync(new ForgetPasswordPage());
            }
            catch { }

        }
    }
}
