/*
 * Backs the agenda and notification screens. Two commands let the user toggle a reservation on a
 * tapped session or open the event it belongs to. Three fetch methods post the user's token to the
 * web service. The reservation command reads its token from the UserModel that login stores in
 * SQLite, so it needs a completed login first. Only the full agenda is cached locally, by
 * replacing the AgendaSession table. All fetches turn error codes and exceptions into empty lists
 * instead of throwing.
 */
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.Views.Events;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARVETEC.ViewModels
{
    public class AgendaViewModel  : INotifyPropertyChanged
    {
        public INavigation Navigation { get; set; }

        public Command GotoSession { get; set; }
        public Command ShowDetails { get; set; }
        public AgendaViewModel(INavigation navigation)
        {
            Navigation = navigation;
            GotoSession = new Command(GoingSession);
            ShowDetails = new Command(ShowSessionDetails);
        }

        /// <summary>
        /// Toggles attendance on the tapped AgendaSession. The request carries only the token and
        /// the session id, so the server chooses between reserving and cancelling and reports its
        /// choice in action_result.
        /// </summary>
        private async void GoingSession(object obj)
        {
            try
            {
                AgendaSession session = (AgendaSession)obj;
                if (CrossConnectivity.Current.IsConnected)
                {
                    ApiService apiService = new ApiService();
                    UserModel userModel = SqliteService.GetOneObject<UserModel>();
                    GoingSessionModel model = new GoingSessionModel
                    {
                        token = userModel.token,
                        session_id = session.id + "",

                    };

                    // The loading dialog is hidden as soon as the call returns, before the result code
                    // is read, so every outcome below runs without it.
                    UserDialogs.Instance.ShowLoading("Please Wait ...");


                    GoingSessionResponse response = await apiService.GetOneWithPost<GoingSessionResponse, GoingSessionModel>(model, "webservice", "going_notgoing_session.php");

                    UserDialogs.Instance.HideLoading();

                    // Code 0 is success and code 20 gets the authorization alert; any other code ends
                    // with no message.
                    if (response.code == 0)
                    {
                        if (response.action_result.Equals("going"))
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("Reserved Successfully");
                        }
                        else if (response.action_result.Equals("notgoing"))
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("Cancelled Successfully");
                        }
                    }
                    else if (response.code == 20)
                    {
                        DependencyService.Get<ShowMessage>().ShortAlert("An Authorized User");
                    }
                }
                else
                {
                    DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }

        private async void ShowSessionDetails(object obj)
        {
            try
            {
                // A parameter that is not an AgendaSession, or an event_id that int.Parse cannot
                // read, lands in the catch, and no page opens; the user is told so.
                AgendaSession agendaSession = (AgendaSession)obj;
                await Navigation.PushModalAsync(new Event_DetailsPage(int.Parse(agendaSession.event_id)));
            }
            catch (Exception ex)
            {
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }

        public async Task<List<AgendaSession>> GetAllAgenda(string userToken)
        {
            try
            {
                ApiService apiService = new ApiService();

                AgendaToken agendaToken = new AgendaToken
                {
                    token = userToken
                };

                AgendaModel response = await apiService.GetOneWithPost<AgendaModel, AgendaToken>(agendaToken, "webservice", "all_agenda.php");

                if (response.code == 0)
                {
                    // The table is dropped and refilled only on code 0, so a failed fetch leaves
                    // the earlier cache untouched.
                    SqliteService.DropTable<AgendaSession>();

                    foreach (AgendaSession agenda in response.data)
                    {
                        // Copied to a local because a foreach iteration variable is read-only and
                        // cannot be passed by ref.
                        AgendaSession row = agenda;
                        SqliteService.Insert<AgendaSession>(ref row);
                    }

                    return response.data;
                }
                else
                {
                    return new List<AgendaSession>();
                }
            }
            catch (Exception ex)
            {
                return new List<AgendaSession>();
            }
        }

        public async Task<List<AgendaSession>> GetMyAgenda(string userToken)
        {
            try
            {
                ApiService apiService = new ApiService();

                AgendaToken agendaToken = new AgendaToken
                {
                    token = userToken
                };

                AgendaModel response = await apiService.GetOneWithPost<AgendaModel, AgendaToken>(agendaToken, "webservice", "my_agenda.php");

                // Unlike GetAllAgenda, this result is returned without being written to SQLite.
                if (response.code == 0)
                {
                  

                    return response.data;
                }
                else
                {
                    return new List<AgendaSession>();
                }
            }
            catch (Exception ex)
            {
                return new List<AgendaSession>();
            }
        }

        public async Task<List<NotificationModel>> GetNotifications(string userToken)
        {
            try
            {
                ApiService apiService = new ApiService();

                // Concatenation with an empty string turns the numbers into text, so page_count
                // and page_num are both sent as "1000".
                AgendaToken agendaToken = new AgendaToken
                {
                    token = userToken,
                    page_count = 1000+"",
                    page_num = 1000+""
                };

                ReturnedNotificationModel response = await apiService.GetOneWithPost<ReturnedNotificationModel, AgendaToken>(agendaToken, "webservice", "get_notification.php");

                if (response.code == 0)
                {
                    return response.data;
                }
                else
                {
                    return new List<NotificationModel>();
                }
            }
            catch (Exception ex)
            {
                return new List<NotificationModel>();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name when no argument is
        /// given.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
