/*
 * Builds a five-entry menu that slides down from the top and routes each tap by matching the
 * tapped entry's title text. The constructor sizes and orients the panel, then binds the list
 * returned by SetMenu to the XAML list. MenuListTapped compares the tapped item's Title against
 * fixed strings. Depending on the match, it opens a modal page, invokes the share plugin, opens a
 * browser, or replaces the app's main page with the login page. CloseMenu hides the panel without
 * animation.
 */
using System;
using System.Net.Sockets;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

using SlideOverKit;
using FFImageLoading;
using Plugin.Share;
using GARVETEC.Models;
using GARVETEC.ViewModels;
using System.Runtime.CompilerServices;
using GARVETEC.Views.User;
using MenuItem = GARVETEC.Models.MenuItem;

namespace GARVETEC.Views
{
    /// <summary>
    /// Side menu
    /// Use this page to side menu in mobile application
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideMenu : SlideMenuView
    {
        /// <summary>
        /// Holds the list built by SetMenu; each call replaces it with a new list rather than
        /// appending.
        /// </summary>
        public List<MenuItem> MenuListItems { get; set; }
        /// <summary>
        /// Set in the Rate App branch before the browser is opened; url is the address handed to
        /// OpenBrowser.
        /// </summary>
        string appId;
        string url;
        public SideMenu()
        {
            try
            {
                // Must run first so that menuList, declared in the XAML, exists before its
                // ItemsSource is assigned below.
                InitializeComponent();
                this.IsFullScreen = true;
                this.WidthRequest = 250;
                this.HeightRequest = 600;
             
                // TopToBottom makes the panel slide in from the top edge rather than from a side.
                this.MenuOrientations = MenuOrientation.TopToBottom;
                this.BackgroundViewColor = Color.Transparent;
               
             

                // ItemsSource receives a plain List, so later changes to MenuListItems do not
                // refresh the rows already shown.
                menuList.ItemsSource = SetMenu();
              
            }
            catch (Exception ex)
            {
                string e = ex.Message;
            }
        }
        List<MenuItem> SetMenu()
        {
            // Each Title is the key MenuListTapped dispatches on, compared with case-sensitive
            // Equals, so renaming an entry means changing the matching comparison there too.
            MenuListItems = new List<MenuItem>() { new MenuItem { Title = "My Account", Icon = "myaccount.png" }, new MenuItem { Title = "Contact Us", Icon = "contactmenu.png" }, new MenuItem { Title = "Share App", Icon = "sharemenu.png" }, new MenuItem { Title = "Rate App", Icon = "ratemenu.png" }, new MenuItem { Title = "Exit", Icon = "exitmenu.png" } };

            return MenuListItems;
        }
        /// <summary>
        /// Declared async void because it is an event handler, so callers cannot observe its
        /// failures; each awaited call therefore catches its own exceptions here.
        /// </summary>
        private async void MenuListTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If the tapped object is not a MenuItem, item is null and the Title access below
                // throws, which the outer catch absorbs.
                var item = e.Item as MenuItem;
                // Branches are checked in order and at most one runs, since every compared title
                // is distinct.
                if (item.Title.Equals("My Account"))
                {
                    try
                    {
                        // Shows the profile page modally above the current page; the menu stays
                        // underneath it.
                        await this.Navigation.PushModalAsync(new ProfilePage());
                    }
                    catch (Exception ex)
                    {
                        var errorex = ex.Message;
                    }
                    return;
                }
                else if (item.Title.Equals("Contact Us"))
                {
                    try
                    {
                        await this.Navigation.PushModalAsync(new ContactUsPage());
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                }
                else if (item.Title.Equals("Share App"))
                {
                    try
                    {
                        // Passes a text and a link to the platform share sheet, with an empty
                        // Title.
                        await CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
                        {
                            Text = "GARVETEC-BRILALIN App",
                            Title = "",
                            Url = "https://play.google.com/store/apps/details?id=com.GarvetecBrilalin"
                        });
                    }
                    catch (Exception ex)
                    {

                        return;
                    }

                }

                else if (item.Title.Equals("Rate App"))
                {
                     try
                     {
                         appId = "com.GarvetecBrilalin";
                         url = "https://play.google.com/store/apps/details?id=com.GarvetecBrilalin";
                         // Opens the store listing in the external browser so the user can leave a
                         // rating there.
                         await CrossShare.Current.OpenBrowser(url);
                     }
                     catch (Exception ex)
                     {

                         return;
                     }
                  
                 }

                else if (item.Title.Equals("About Us"))
                {
                     try
                     {
                         await this.Navigation.PushModalAsync(new AboutUsPage());
                     }
                     catch (Exception ex)
                     {

                         return;
                     }
                }
                else if (item.Title.Equals("Terms and Conditions"))
                {
                    try
                    {
                        await this.Navigation.PushModalAsync(new TermsPage());
                    }
                    catch (Exception ex)
                    {

                        return;
                    }
                }

                else if (item.Title.Equals("Exit"))
                {
                    try
                    {
                        // Replacing MainPage discards the current navigation stack, including the
                        // page hosting this menu, so the user lands on a fresh login screen rather
                        // than the process ending.
                        Application.Current.MainPage = new LoginPage();
                    }
                    catch (Exception ex)
                    {

                        return;
                    }

                }
              
            }
            catch (Exception ex)
            {

            }
        }

      
        void CloseMenu(object sender, EventArgs e)
        {
            try
            {
                // Hides the panel at once, skipping the slide animation.
                this.HideWithoutAnimations();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
