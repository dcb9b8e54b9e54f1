/*
 * Displays a notification list for the stored user, refreshed each time the page appears, with a
 * slide-out side menu and a sound for incoming push notifications. The constructor sets an
 * AgendaViewModel as the binding context, and OnAppearing later casts it back to fetch
 * notifications. OpenSlideMenu shows the side menu, and OnDisappearing hides it.
 */
using GARVETEC.Renders;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SlideOverKit;
using GARVETEC.ViewModels;
using GARVETEC.Services;
using GARVETEC.Models;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;

namespace GARVETEC.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationsPage : MenuContainerPage
	{
		public NotificationsPage()
		{
			try
			{
				InitializeComponent();
				SlideMenu = new SideMenu();
				// OnAppearing casts BindingContext to AgendaViewModel, so it must stay that type.
				BindingContext = new AgendaViewModel(Navigation);
			}
			catch (Exception) { }
		}

		void OpenSlideMenu(object sender, EventArgs e)
		{
			try
			{
				ShowMenu();
			}
			catch (Exception) { }
		}

		protected override void OnDisappearing()
		{
			try
			{
				base.OnDisappearing();
				// Closes the side menu so it is not left open when the page is shown again.
				HideMenu();
			}
			catch (Exception) { }
		}

		void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
		{
			// Plays a sound through the platform's ISound implementation for each push
			// notification received while the handler is subscribed.
			DependencyService.Get<ISound>().MakeSound();
		}

		protected async override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				// OnAppearing runs every time the page appears, so removing the handler before
				// adding it keeps a single subscription.
				CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
				CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
				if (CrossConnectivity.Current.IsConnected)
				{
					var user = SqliteService.GetOneObject<UserModel>();
					// The stored user's token is passed to the view model's GetNotifications.
					var notifications = await ((AgendaViewModel)BindingContext).GetNotifications(user.token);
					// A null result and an empty list both show the label; only a non-empty list
					// is bound and made visible.
					if (notifications != null)
					{
						if (notifications.Count > 0)
						{
							notificationLabel.IsVisible = false;
							notificationList.IsVisible = true;
							notificationList.ItemsSource = notifications;
						}
						else
						{
							notificationLabel.IsVisible = true;
							notificationList.IsVisible = false;
						}
					}
					else
					{
						notificationLabel.IsVisible = true;
						notificationList.IsVisible = false;
					}
				}
				else
				{
					// When offline, the label and list keep whatever visibility they already had.
					DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
				}
			}
			catch (Exception) { }
		}
		/// <summary>
		/// Builds eight fixed NotificationModel items in place on each call.
		/// </summary>
		public List<NotificationModel> Tempdata()
		{
			return new List<NotificationModel>()
			{
				new NotificationModel{ msg = "fbdskjfhn sd", time = "jkldsjf" },
				new NotificationModel{ msg = "fbddf sf s skjfhn sd", time = "jkldsdfsd jf" },
				new NotificationModel{ msg = "fbdskd fs sdfjfhn sd", time = "jkl sfdsjf" },
				new NotificationModel{ msg = "fbdskdsf sd s jfhn sd", time = "jklds fddsjf" },
				new NotificationModel{ msg = "fbdsk sf dfsd f jfhn sd", time = "jklds dsjf" },
				new NotificationModel{ msg = "fbdskds fsdgdf bv jfhn sd", time = "jkld dssjf" },
				new NotificationModel{ msg = "fbdsd fsd kjfhn sd", time = "jkld dsjf" },
				new NotificationModel{ msg = "fbdss dfds kjfhn sd", time = "jkl sddsjf" }
			};
		}
	}
}
