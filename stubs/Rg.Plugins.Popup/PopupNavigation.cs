/*
 * Stand-in for Rg.Plugins.Popup's PopupNavigation: a pushed popup is pushed as a modal page of the
 * application, and a pop pops the last popup pushed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Contracts;

    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; set; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        static INavigation AppNavigation => Application.Current.MainPage.Navigation;

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (stack.Contains(page))
                throw new InvalidOperationException("The popup is already shown.");
            stack.Add(page);
            page.Animation?.Preparing(page.Content, page);
            await AppNavigation.PushModalAsync(page, false);
            if (animate && page.Animation != null)
                await page.Animation.Appearing(page.Content, page);
        }

        public async Task PopAsync(bool animate = true)
        {
            PopupPage page = stack.LastOrDefault();
            if (page == null)
                throw new InvalidOperationException("No popup is shown.");
            if (animate && page.Animation != null)
                await page.Animation.Disappearing(page.Content, page);
            stack.Remove(page);
            // A popup with another modal page pushed over it leaves PopupStack but stays on the
            // modal stack; the real library keeps popups in their own layer, apart from modals.
            if (AppNavigation.ModalStack.LastOrDefault() == page)
                await AppNavigation.PopModalAsync(false);
            page.Animation?.Disposing(page.Content, page);
        }
    }
}
