/*
 * Chooses the first page at launch: when SqliteService returns a stored user, the login page is
 * shown; when none is stored, the splash screen is shown. Any exception during this check also
 * leads to the splash screen.
 */
using GARVETEC.Services;
using GARVETEC.Views;
using GARVETEC.Views.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
	{
        public App ()
		{
            // Loads the resources declared in App.xaml, including the shared button style and font.
            InitializeComponent();
            try
            {
                if (SqliteService.GetOneObject<Models.UserModel>() == null)
                    MainPage = new SplashScreen();
                else
                {
                    MainPage = new LoginPage(); 
                }
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
                MainPage = new SplashScreen() ;
            }
        }

        protected override void OnStart ()
		{
            
		}

		protected override void OnSleep ()
		{
		}

		protected override void OnResume ()
		{
		}
	}
}
