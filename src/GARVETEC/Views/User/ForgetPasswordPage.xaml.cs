/*
 * Code-behind for the XAML page: the constructor loads the layout and binds a UserViewModel, which
 * supplies the Email text and SendCommand, and the back arrow's tap handler replaces the app's
 * root page.
 */
using System;
using GARVETEC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GARVETEC.Views.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgetPasswordPage : ContentPage
    {
        public ForgetPasswordPage()
        {
            try
            {
                InitializeComponent();
                // The view model is given this page's Navigation, so the page's bindings resolve
                // against it.
                BindingContext = new UserViewModel(Navigation);
            }
            catch { }
        }

        void GoBack(object sender, EventArgs e)
        {
            try
            {
                // Setting MainPage swaps the whole root page instead of popping a navigation
                // stack, so this page is dropped entirely.
                Application.Current.MainPage = new LoginPage();
            }
            catch { }
        }
    }
}
