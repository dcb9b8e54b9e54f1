/*
 * Shows agenda sessions in two tabs for the user stored in SQLite. The "all" tab fetches every
 * session through AgendaViewModel.GetAllAgenda and keeps only those dated today or later, and the
 * "my" tab shows whatever GetMyAgenda returns without filtering. Each load hides the list and the
 * fallback label, shows a loading dialog, awaits the fetch and then reveals either the list or the
 * label. OnAppearing subscribes a Firebase push handler that plays a sound, and OnDisappearing
 * removes it and hides the slide menu. Exceptions in every handler are swallowed by empty catch
 * blocks.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVETEC.ViewModels;
using GARVETEC.Services;
using SlideOverKit;
using GARVETEC.Models;
using SQLite;
using System.Net.Http;
using Acr.UserDialogs;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;

namespace GARVETEC.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllAgendaPage : MenuContainerPage
    {
        public List<AgendaSession> agendaSessions;
        /// <summary>
        /// Rebuilt on every "all" load from the fetched sessions and used as the all-agenda list's
        /// ItemsSource.
        /// </summary>
        public List<AgendaSession> allowedSessions;
        /// <summary>
        /// Read once in the constructor, and its token is passed to both agenda fetches.
        /// </summary>
        private UserModel loggedUser;
        private string appId;
        string url;
        public AllAgendaPage()
        {
            try
            {
                InitializeComponent();
                // ShowMenu and HideMenu from MenuContainerPage act on the menu assigned here.
                this.SlideMenu = new SideMenu();
                // Later handlers cast BindingContext back to AgendaViewModel, so it must stay this
                // type.
                this.BindingContext = new AgendaViewModel(Navigation);
                loggedUser = new UserModel();
                // The instance created above is replaced by the single stored row read from
                // SQLite.
                loggedUser = SqliteService.GetOneObject<UserModel>();
            }
            catch
            {
            }
        }

        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            // Plays a sound for each push received while the page is subscribed.
            DependencyService.Get<ISound>().MakeSound();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Paired with the removal in OnDisappearing; without that removal each appearance
                // would add another handler and a push would play the sound several times.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                // Styles "my agenda" as outlined and "all agenda" as filled, marking the "all" tab
                // as selected.
                myAgendaButton.TextColor = Color.FromHex("#1D2D52");
                myAgendaButton.BackgroundColor = Color.White;
                myAgendaButton.BorderColor = Color.FromHex("#1D2D52");
                myAgendaButton.BorderWidth = 1;

                allAgendaButton.TextColor = Color.White;
                allAgendaButton.BackgroundColor = Color.FromHex("#1D2D52");
                // Hides both content areas and the label so nothing stale shows while loading.
                AllAgendaContent.IsVisible = false;
                MyAgendaContent.IsVisible = false;
                label.IsVisible = false;
                AllAgendaContent.IsVisible = false;
                UserDialogs.Instance.ShowLoading("Please Wait ...");
                var sessions = await ((AgendaViewModel)BindingContext).GetAllAgenda(loggedUser.token);
                UserDialogs.Instance.HideLoading();
                if (sessions != null && sessions.Count > 0)
                {
                    // A new list on each load keeps repeated appearances from piling up
                    // duplicates.
                    allowedSessions = new List<AgendaSession> { };
                    foreach (AgendaSession agenda in sessions)
                    {
                        try
                        {
                            // The day text must match "yyyy-MM-dd" exactly under the invariant
                            // culture; a day written with slashes or left null throws, and the
                            // catch below skips just that session.
                            agenda.Day = DateTime.ParseExact(agenda.day, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                            // DateTime.Today is midnight, so sessions on today are kept whatever
                            // their time, and only earlier days are dropped.
                            if (agenda.Day >= DateTime.Today)
                            {
                                allowedSessions.Add(agenda);
                            }
                        }
                        catch (Exception Exce)
                        {

                            string s = Exce.Message;
                        }
                    }
                    if(allowedSessions!=null)
                    {
                        if (allowedSessions.Count > 0)
                        {
                            // The list is shown only when at least one session survives the date
                            // filter; otherwise the label is shown.
                            AllAgendaContent.IsVisible = true;
                            label.IsVisible = false;
                            allAgendaListView.ItemsSource = allowedSessions;
                        }
                        else
                        {
                            AllAgendaContent.IsVisible = false;
                            label.IsVisible = true;
                        }
                    }
                    else
                    {
                        AllAgendaContent.IsVisible = false;
                        label.IsVisible = true;
                    }
                    
                }
                else
                {
                    // A null or empty fetch result shows the label instead of the list.
                    AllAgendaContent.IsVisible = false;
                    label.IsVisible = true;
                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Repeats the load from OnAppearing when the "all" tab is tapped, without touching the
        /// push subscription.
        /// </summary>
        async void AllAgendaClicked(object sender, EventArgs e)
        {
            try
            {
                myAgendaButton.TextColor = Color.FromHex("#1D2D52");
                myAgendaButton.BackgroundColor = Color.White;
                myAgendaButton.BorderColor = Color.FromHex("#1D2D52");
                myAgendaButton.BorderWidth = 1;
                allAgendaButton.TextColor = Color.White;
                allAgendaButton.BackgroundColor = Color.FromHex("#1D2D52");
                AllAgendaContent.IsVisible = false;
                MyAgendaContent.IsVisible = false;
                label.IsVisible = false;
                UserDialogs.Instance.ShowLoading("Please Wait ...");
                var sessions = await ((AgendaViewModel)BindingContext).GetAllAgenda(loggedUser.token);
                UserDialogs.Instance.HideLoading();
                if (sessions != null && sessions.Count > 0)
                {
                    allowedSessions = new List<AgendaSession> { };
                    foreach (AgendaSession agenda in sessions)
                    {
                        try
                        {
                            agenda.Day = DateTime.ParseExact(agenda.day, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                            if (agenda.Day >= DateTime.Today)
                            {
                                allowedSessions.Add(agenda);
                            }
                        }
                        catch (Exception Exce)
                        {
                            string s = Exce.Message;
                        }
                    }
                    if (allowedSessions != null)
                    {
                        if (allowedSessions.Count > 0)
                        {
                            AllAgendaContent.IsVisible = true;
                            label.IsVisible = false;
                            allAgendaListView.ItemsSource = allowedSessions;
                        }
                        else
                        {
                            AllAgendaContent.IsVisible = false;
                            label.IsVisible = true;
                        }
                    }
                    else
                    {
                        AllAgendaContent.IsVisible = false;
                        label.IsVisible = true;
                    }
                }
                else
                {
                    AllAgendaContent.IsVisible = false;
                    label.IsVisible = true;
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Reverses the tab styling and loads the user's own sessions, applying no date filter.
        /// </summary>
        async void MyAgendaClicked(object sender, EventArgs e)
        {
            try
            {
                myAgendaButton.TextColor = Color.White;
                myAgendaButton.BackgroundColor = Color.FromHex("#1D2D52");
                allAgendaButton.TextColor = Color.FromHex("#1D2D52");
                allAgendaButton.BackgroundColor = Color.White;
                allAgendaButton.BorderColor = Color.FromHex("#1D2D52");
                allAgendaButton.BorderWidth = 1;
                AllAgendaContent.IsVisible = false;
                MyAgendaContent.IsVisible = false;
                label.IsVisible = false;
                UserDialogs.Instance.ShowLoading("Please Wait ...");
                List<AgendaSession> sessions = await ((AgendaViewModel)BindingContext).GetMyAgenda(loggedUser.token);
                UserDialogs.Instance.HideLoading();
                // Made visible before the result is checked, then hidden again by either empty
                // branch.
                MyAgendaContent.IsVisible = true;
                if (sessions != null)
                {
                    if (sessions.Count > 0)
                    {
                        MyAgendaContent.IsVisible = true;
                        // Every returned session is bound as is, including past ones.
                        myAgendaListView.ItemsSource = sessions;
                    }
                    else
                    {
                        MyAgendaContent.IsVisible = false;
                        label.IsVisible = true;
                    }
                }
                else
                {
                    MyAgendaContent.IsVisible = false;
                    label.IsVisible = true;
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Toggles a tapped image between the two circle files; any other source is left unchanged.
        /// </summary>
        private void ChangeImage(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not an Image becomes null here, and the resulting exception is
                // swallowed by the catch.
                Image image = sender as Image;
                var actualSource = image.Source as FileImageSource;
                // The implicit conversion from FileImageSource yields its file name, which the
                // comparisons below match.
                string actualSourceString = actualSource;
                if (String.Equals(actualSourceString, "white_circle.png"))
                {
                    image.Source = "dark_circle.png";
                }
                else if (String.Equals(actualSourceString, "dark_circle.png"))
                {
                    image.Source = "white_circle.png";
                }
            }
            catch { }
        }

        private void OpenSlideMenu(object sender, EventArgs e)
        {
            try
            {
                // Opens the SideMenu that the constructor assigned to SlideMenu.
                ShowMenu();
            }
            catch (Exception exce) { }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Removing the handler stops notification sounds once another page is in front.
                CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
                // Hiding the menu keeps it from still being open when the page appears again.
                HideMenu();
            }
            catch (Exception exe) { }
        }
    }
}
