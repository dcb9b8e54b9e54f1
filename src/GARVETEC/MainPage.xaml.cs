/*
 * Builds the five-tab main screen from its XAML, placing the tab bar at the bottom on Android; an
 * exception thrown while loading is rethrown to the code that creates the page.
 */
using GARVETEC.Views.Agenda;
using GARVETEC.Views.Events;
using GARVETEC.Views.Posts;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace GARVETEC
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : Xamarin.Forms.TabbedPage
	{
		public MainPage()
		{
            try
            {
                InitializeComponent();
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
                throw;
            }
        }       
	}
}
