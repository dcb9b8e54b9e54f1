/*
 * The login page: a UserViewModel supplies the Username and Password texts and the LoginCommand.
 * Its two links replace the root page with the register and forgot-password pages, which come
 * back to it the same way.
 */
using System;
using GARVETEC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            BindingContext = new UserViewModel(Navigation);

            Username.Completed += (s, e) =>
            {
                Password.Focus();
            };
        }

        void RegisterTapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new RegisterPage();
        }

        void ForgetPasswordTapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new ForgetPasswordPage();
        }
    }
}
