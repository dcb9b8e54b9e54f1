/*
 * Popup page that shows a circle-cropped animated loader and a caption; its constructor only
 * builds the view from the compiled markup.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVETEC.Renders;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;

namespace GARVETEC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : PopupPage
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
