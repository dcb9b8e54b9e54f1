/*
 * Stand-in for Rg.Plugins.Popup's PopupPage and animation contract. There is no popup layer here:
 * PopupNavigation shows a popup as a modal page and runs its Animation around the push and pop.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
        void Preparing(View content, Pages.PopupPage page);
        void Disposing(View content, Pages.PopupPage page);
        Task Appearing(View content, Pages.PopupPage page);
        Task Disappearing(View content, Pages.PopupPage page);
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }
    }
}
