/*
 * Stand-in for SlideOverKit. There is no sliding renderer here: ShowMenu lays the page's SlideMenu
 * over the page's content (so the menu takes the page's navigation from it), and HideMenu takes
 * it away again.
 */
using Xamarin.Forms;

namespace SlideOverKit
{
    public enum MenuOrientation { LeftToRight, RightToLeft, TopToBottom, BottomToTop }

    public class SlideMenuView : ContentView
    {
        internal MenuContainerPage Container { get; set; }

        /// <summary>
        /// These three settings are only stored: ShowMenu lays the menu over the content alike
        /// whatever they hold, where SlideOverKit uses them to size, slide and shade the menu.
        /// </summary>
        public bool IsFullScreen { get; set; }

        public MenuOrientation MenuOrientations { get; set; }

        public Color BackgroundViewColor { get; set; }

        public bool IsShown => Container != null && Container.IsMenuShown;

        public void HideWithoutAnimations() => Container?.HideMenu();
    }

    public class MenuContainerPage : ContentPage
    {
        SlideMenuView slideMenu;
        View pageContent;

        public SlideMenuView SlideMenu
        {
            get => slideMenu;
            set
            {
                HideMenu();
                if (slideMenu != null)
                    slideMenu.Container = null;
                slideMenu = value;
                if (slideMenu != null)
                    slideMenu.Container = this;
            }
        }

        public bool IsMenuShown => pageContent != null;

        public void ShowMenu()
        {
            if (slideMenu == null || IsMenuShown)
                return;
            pageContent = Content;
            var overlay = new Grid();
            overlay.Children.Add(pageContent);
            overlay.Children.Add(slideMenu);
            Content = overlay;
        }

        public void HideMenu()
        {
            if (!IsMenuShown)
                return;
            var overlay = (Grid)Content;
            View content = pageContent;
            pageContent = null;
            overlay.Children.Clear();
            Content = content;
        }
    }
}
