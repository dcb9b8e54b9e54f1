/*
 * Stand-in for the phone project's start-up and screen. It sets up Xamarin.Forms without a
 * platform, registers what the phone project would, passes the backend address to ApiService
 * (the app developer's record too is read from there), creates the App and runs it on a UiLoop.
 * Like the phone it shows the top modal page or else the
 * main page, sends appearing and disappearing, and drops the modal pages when the main page is
 * replaced. It prints the shown page's elements whenever they change and takes commands that stand
 * for a user's touches: type into an entry, tap a button, tappable view, list row or tab, pull a
 * list to refresh it, go back, hand over a photo and raise a push notification. Shared messages are
 * printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using GARVETEC.Services;
using Plugin.FirebasePushNotification;
using Plugin.Media;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace GARVETEC.Host
{
    public sealed class PhoneHost : IDisposable
    {
        static readonly HostPlatformServices platform = new HostPlatformServices();
        static bool formsSetUp;

        readonly TextWriter output;
        readonly List<string> printed = new List<string>();
        readonly List<Item> items = new List<Item>();
        Page mainPage;
        Page shownPage;
        string lastScreen;

        PhoneHost(TextWriter output)
        {
            this.output = output;
            Loop = new UiLoop(e => Print("[app error] " + e), Refresh);
        }

        public static PhoneHost Current { get; private set; }

        public UiLoop Loop { get; }

        public App App { get; private set; }

        /// <summary>The page the user sees: the top modal page or else the main page, through tabs. Read it on the Loop.</summary>
        public Page ShownPage => Leaf(TopPage());

        /// <summary>Starts the app as the phone would, with the web service at backendAddress.</summary>
        public static PhoneHost Start(string backendAddress, string databasePath = null, TextWriter output = null)
        {
            var host = new PhoneHost(output ?? Console.Out);
            Current = host;
            platform.Loop = host.Loop;
            SetUpForms();
            PopupNavigation.Instance = new PopupNavigation();
            ApiService.BaseAddress = backendAddress;
            ApiService.DeveloperAddress = ApiService.BaseAddress + "api/Work";
            if (databasePath != null)
                SqliteService.DatabasePath = databasePath;
            host.Loop.InvokeAsync(() =>
            {
                host.App = new App();
                host.App.SendStart();
                return true;
            }).Wait();
            return host;
        }

        static void SetUpForms()
        {
            if (formsSetUp)
                return;
            formsSetUp = true;
            Device.PlatformServices = platform;
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
            DependencyService.Register<ShowMessage, HostMessages>();
            DependencyService.Register<ISound, HostSound>();
            DependencyService.Register<ICopmressImage, HostImageCompressor>();
            Plugin.Share.CrossShare.Current = new HostShare();
        }

        public void Print(string text)
        {
            lock (printed)
            {
                printed.Add(text);
                output.WriteLine(text);
            }
        }

        /// <summary>Whether a printed line holds text.</summary>
        public bool HasPrinted(string text)
        {
            lock (printed)
                return printed.Any(line => line.Contains(text));
        }

        /// <summary>Runs a command line on the Loop; see Help.</summary>
        public Task ExecuteAsync(string command) => Loop.InvokeAsync(() => Execute(command));

        /// <summary>Waits until condition, read on the Loop, holds; false when timeout passes first.</summary>
        public async Task<bool> WaitForAsync(Func<bool> condition, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (!await Loop.InvokeAsync(condition))
            {
                if (DateTime.UtcNow > end)
                    return false;
                await Task.Delay(50);
            }
            return true;
        }

        public void Dispose()
        {
            Loop.Stop();
            if (Current == this)
                Current = null;
        }

        public const string Help =
            "commands: type <entry> <text> | tap <item> | pull <list> | back | photo <file> | push <message> | show | wait <seconds> | quit\n" +
            "an entry or item is its number in the list, its x:Name or its text";

        Page TopPage()
        {
            Page main = App?.MainPage;
            IReadOnlyList<Page> modals = main?.Navigation.ModalStack;
            return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : main;
        }

        static Page Leaf(Page page) => page is IPageContainer<Page> container && container.CurrentPage != null ? Leaf(container.CurrentPage) : page;

        /// <summary>After each piece of work on the Loop: follows page changes as the platform would and prints a changed screen.</summary>
        void Refresh()
        {
            if (App == null)
                return;
            for (int i = 0; i < 10 && App.MainPage != mainPage; i++)
            {
                mainPage = App.MainPage;
                var navigation = mainPage.Navigation;
                while (navigation.ModalStack.Count > 0)
                    navigation.PopModalAsync(false);
            }
            for (int i = 0; i < 10 && TopPage() != shownPage; i++)
            {
                shownPage?.SendDisappearing();
                shownPage = TopPage();
                shownPage?.SendAppearing();
            }
            string screen = Describe();
            if (screen != lastScreen)
            {
                lastScreen = screen;
                Print(screen);
            }
        }

        sealed class Item
        {
            public string Kind;
            public Element Element;
            public string Name;
            public string Text;
            public int Row;
            public Cell Cell;
        }

        string Describe()
        {
            items.Clear();
            Page top = TopPage();
            if (top == null)
                return "== (no page) ==";
            if (top is TabbedPage tabs)
                foreach (Page tab in tabs.Children)
                    items.Add(new Item { Kind = "tab", Element = tab, Text = tab.GetType().Name + (tab == tabs.CurrentPage ? " (shown)" : "") });
            Page page = Leaf(top);
            var names = new Dictionary<Element, string>();
            Walk(page, false, names);
            var text = new StringBuilder("== " + page.GetType().Name + " ==");
            for (int i = 0; i < items.Count; i++)
                text.Append($"\n  [{i + 1}] {items[i].Kind} {items[i].Name}{(items[i].Name != null && items[i].Text != null ? " " : "")}{items[i].Text}");
            return text.ToString();
        }

        static void AddNames(Element root, Dictionary<Element, string> names)
        {
            foreach (FieldInfo field in root.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(root) is Element named && !names.ContainsKey(named))
                    names[named] = field.Name;
        }

        void Walk(Element element, bool summarized, Dictionary<Element, string> names)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element.GetType().Assembly == typeof(App).Assembly)
                AddNames(element, names);
            names.TryGetValue(element, out string name);
            switch (element)
            {
                case Entry entry:
                    string shown = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    items.Add(new Item { Kind = "entry", Element = entry, Name = name, Text = $"({entry.Placeholder}) = \"{shown}\"" });
                    return;
                case Button button:
                    items.Add(new Item { Kind = "button", Element = button, Name = name, Text = Quote(button.Text) });
                    return;
                case Map map:
                    if (!summarized)
                        items.Add(new Item { Kind = "map", Element = map, Name = name, Text = map.Pins.Count + " pins" });
                    return;
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                    {
                        Cell cell = cells[i];
                        View view = (cell as ViewCell)?.View;
                        string text = view != null ? Summary(view) : (cell as TextCell)?.Text;
                        items.Add(new Item { Kind = "row", Element = list, Name = name, Text = text, Row = i, Cell = cell });
                        if (view != null)
                            Walk(view, true, names);
                    }
                    return;
            }
            if (element is View tappable && tappable.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                items.Add(new Item { Kind = "tap", Element = tappable, Name = name, Text = Summary(tappable) });
                summarized = true;
            }
            else if (!summarized && element is Label label && !string.IsNullOrEmpty(label.Text))
            {
                items.Add(new Item { Kind = "label", Element = label, Name = name, Text = Quote(label.Text) });
            }
            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, summarized, names);
        }

        static string Quote(string text) => "\"" + text + "\"";

        static string Summary(View view)
        {
            var texts = new List<string>();
            var images = new List<string>();
            Collect(view, texts, images);
            return Quote(string.Join(" | ", texts.Count > 0 ? texts : images));
        }

        static void Collect(Element element, List<string> texts, List<string> images)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is Label label && !string.IsNullOrEmpty(label.Text))
                texts.Add(label.Text);
            else if (element is Button button && !string.IsNullOrEmpty(button.Text))
                texts.Add(button.Text);
            else if (element is Image image && image.Source != null)
                images.Add(image.Source is FileImageSource file ? file.File : image.Source is UriImageSource uri ? uri.Uri?.ToString() : "image");
            foreach (Element child in ((IElementController)element).LogicalChildren)
                Collect(child, texts, images);
        }

        Item Find(string reference, params string[] kinds)
        {
            var candidates = items.Where(item => kinds.Contains(item.Kind)).ToList();
            if (int.TryParse(reference, out int number))
                return number >= 1 && number <= items.Count && kinds.Contains(items[number - 1].Kind) ? items[number - 1] : null;
            return candidates.FirstOrDefault(item => string.Equals(item.Name, reference, StringComparison.OrdinalIgnoreCase))
                ?? candidates.FirstOrDefault(item => string.Equals(item.Text?.Trim('"'), reference, StringComparison.OrdinalIgnoreCase))
                ?? candidates.FirstOrDefault(item => item.Text != null && item.Text.IndexOf(reference, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        bool Execute(string command)
        {
            string[] words = (command ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0].ToLowerInvariant() : "";
            string rest = words.Length > 1 ? words[1].Trim() : "";
            Describe();
            switch (verb)
            {
                case "":
                    return true;
                case "show":
                    lastScreen = Describe();
                    Print(lastScreen);
                    return true;
                case "type":
                    string[] parts = rest.Split(' ', 2);
                    Item entry = Find(parts[0], "entry");
                    if (entry == null)
                        return Fail("no entry " + parts[0]);
                    ((Entry)entry.Element).Text = parts.Length > 1 ? parts[1] : "";
                    return true;
                case "tap":
                    Item item = Find(rest, "button", "tap", "row", "tab");
                    if (item == null)
                        return Fail("nothing to tap called " + rest);
                    Tap(item);
                    return true;
                case "pull":
                    if (!(Leaf(TopPage())?.FindByName(rest) is ListView pulled) || !pulled.IsVisible || !pulled.IsPullToRefreshEnabled)
                        return Fail("no list to pull called " + rest);
                    ((IListViewController)pulled).SendRefreshing();
                    return true;
                case "back":
                    return Back();
                case "photo":
                    string path = Path.GetFullPath(rest);
                    if (!File.Exists(path))
                        return Fail("no file " + path);
                    ((MediaImplementation)CrossMedia.Current).PhotoPath = path;
                    Print("[photo] " + path + " is handed over to the next pick");
                    return true;
                case "push":
                    Print("[push] " + rest);
                    ((FirebasePushNotificationManager)CrossFirebasePushNotification.Current)
                        .RaiseNotificationReceived(new Dictionary<string, object> { { "body", rest } });
                    return true;
                default:
                    Print(Help);
                    return false;
            }
        }

        bool Fail(string message)
        {
            Print("[host] " + message);
            return false;
        }

        void Tap(Item item)
        {
            switch (item.Kind)
            {
                // Only Clicked is sent, so handlers of Pressed or Released never run, unlike a
                // real touch on an Android button, which raises all three.
                case "button":
                    ((IButtonController)item.Element).SendClicked();
                    break;
                case "row":
                    ((ListView)item.Element).NotifyRowTapped(item.Row, item.Cell);
                    break;
                case "tab":
                    var tabs = (TabbedPage)TopPage();
                    tabs.CurrentPage?.SendDisappearing();
                    tabs.CurrentPage = (Page)item.Element;
                    tabs.CurrentPage.SendAppearing();
                    break;
                default:
                    var view = (View)item.Element;
                    foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    break;
            }
        }

        bool Back()
        {
            Page top = TopPage();
            if (top == null || Leaf(top).SendBackButtonPressed() || top.SendBackButtonPressed())
                return true;
            if (top is PopupPage && PopupNavigation.Instance.PopupStack.Contains(top))
                PopupNavigation.Instance.PopAsync();
            else if (top != App.MainPage)
                App.MainPage.Navigation.PopModalAsync();
            else
                return Fail("no page to go back to");
            return true;
        }
    }
}
