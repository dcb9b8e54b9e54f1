/*
 * Backs the event list, the event details and the post feed. Commands open an event, a post's
 * comments or its images, share a post's text, like a post and toggle a session reservation. Three
 * methods fetch all events, one event's details and that event's posts. Every call that needs a
 * user reads the token from the UserModel that login stores in SQLite. The event list is cached by
 * replacing the Event table. Fetch methods turn failures into empty results, while the command
 * handlers report connectivity and authorization through short alerts.
 */
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.Views.Events;
using GARVETEC.Views.Posts;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using AllEvents = GARVETEC.Models.AllEvents;

namespace GARVETEC.ViewModels
{
    public class AllEventsViewModel : INotifyPropertyChanged
    {
        public INavigation Navigation { get; set; }
        public Command SelectItem { get; set; }
        public Command LikePost { get; set; }
        public Command SharePost { get; set; }
        public Command OpenCommentsPage { get; set; }
        public Command GotoSession { get; set; }
        public Command SeeAllImage { get; set; }


        public string eventId { get; set; }
        /// <summary>
        /// Each command expects the bound item as its parameter: an Event for SelectItem, a
        /// NewsFeedModel for the post commands and a Session for GotoSession.
        /// </summary>
        public AllEventsViewModel(INavigation navigation)
        {
            Navigation = navigation;
            SelectItem = new Command(Select);
            LikePost = new Command(ToggleLike);
            OpenCommentsPage = new Command(CommentsPage);
            SharePost = new Command(SharingPost);
            GotoSession = new Command(GoingSession);
            SeeAllImage = new Command(SeeFullImages);
        }

        /// <summary>
        /// Opens the event's details modally by its id. A parameter that is not an Event is
        /// swallowed by the empty catch.
        /// </summary>
        async void Select(object obj)
        {
            try
            {
                Event item = (Event)obj;
                await Navigation.PushModalAsync(new Event_DetailsPage(item.id));
            }
            catch (Exception ex)
            {

            }
        }

        async void SeeFullImages(object obj)
        {
            try
            {
                // Hands the post's images_video to a page shown on the Rg.Plugins.Popup stack
                // rather than the navigation stack.
                NewsFeedImagesPage newsFeedImagesPage = new NewsFeedImagesPage(((NewsFeedModel)obj).images_video);
                await PopupNavigation.Instance.PushAsync(newsFeedImagesPage);
            }
            catch (Exception ex)
            {

            }
        }

        async void GoingSession(object obj)
        {
            try
            {
                Session session = (Session)obj;
                if (CrossConnectivity.Current.IsConnected)
                {
              
                    // For a session whose type is "paid", the request goes out only when
                    // payment_status is non-zero; with 0, nothing is sent and no message appears.
                    // Every other type goes straight to the same request in the else branch.
                    if (session.type.Equals("paid"))
                    {
                        if (session.payment_status != 0)
                        {
                            ApiService apiService = new ApiService();
                            UserModel userModel = SqliteService.GetOneObject<UserModel>();
                            GoingSessionModel model = new GoingSessionModel
                            {
                                token = userModel.token,
                                session_id = session.id + "",

                            };

                            // The dialog is hidden before the result is inspected, so none of the
                            // alerts below are covered by it.
                            UserDialogs.Instance.ShowLoading("Please Wait ...");


                            GoingSessionResponse response = await apiService.GetOneWithPost<GoingSessionResponse, GoingSessionModel>(model, "webservice", "going_notgoing_session.php");

                            UserDialogs.Instance.HideLoading();

                            if (response.code == 0)
                            {
                                // The request holds no wanted state, only the session id. "going"
                                // therefore means the server reserved the seat, and "notgoing" means
                                // it cancelled an existing reservation.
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
                    }
                    else
                    {
                        // The same toggle request is sent as in the paid branch, with no payment
                        // check.
                        ApiService apiService = new ApiService();
                        UserModel userModel = SqliteService.GetOneObject<UserModel>();
                        GoingSessionModel model = new GoingSessionModel
                        {
                            token = userModel.token,
                            session_id = session.id + "",

                        };

                        UserDialogs.Instance.ShowLoading("Please Wait ...");


                        GoingSessionResponse response = await apiService.GetOneWithPost<GoingSessionResponse, GoingSessionModel>(model, "webservice", "going_notgoing_session.php");

                        UserDialogs.Instance.HideLoading();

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

        async void SharingPost(object obj)
        {
            try
            {
                NewsFeedModel newsFeed = (NewsFeedModel)obj;
                // Only the post's text is shared, and the null second argument passes no share
                // options. Any exception from the share call is swallowed.
                await CrossShare.Current.Share(new ShareMessage()
                {
                    Text = newsFeed.text,
                }, null);
            }
            catch
            {

            }
        }

        async void CommentsPage(object obj)
        {
            try
            {
                NewsFeedModel newsFeed = (NewsFeedModel)obj;
                // Passes the whole NewsFeedModel to the comments page, not just its id.
                await Navigation.PushModalAsync(new PostCommentsPage(newsFeed));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Sends a like/dislike toggle with only the token and post id, and shows no loading
        /// dialog. The response is used for nothing but the authorization check, so the bound
        /// post's own data is not changed here.
        /// </summary>
        async void ToggleLike(object obj)
        {
            try
            {
                NewsFeedModel newsFeed = (NewsFeedModel)obj;

                if (CrossConnectivity.Current.IsConnected)
                {
                 

                    UserModel userModel = SqliteService.GetOneObject<UserModel>();

                    ApiService apiService = new ApiService();

                    LikePostModel post = new LikePostModel
                    {
                        token = userModel.token,
                        post_id = newsFeed.id + "",

                    };

                  



                    GoingSessionResponse response = await apiService.GetOneWithPost<GoingSessionResponse, LikePostModel>(post, "webservice", "like_dislike.php");

                  
                    // Only code 20 produces a message; success and every other code return
                    // silently.
                    if (response.code == 20)
                    {
                        DependencyService.Get<ShowMessage>().ShortAlert("An Authorized User");
                        return;
                    }
                }
                else
                {
                    DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                }
            }
            catch (Exception ex)
            {
                // An exception from the like request, or a null response, is reported here.
                DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
            }
        }

        public async Task<List<Event>> GetAllEvents()
        {
            try
            {
                ApiService apiService = new ApiService();
                // The request body is an empty string, so the event list does not depend on the
                // logged-in user.
                AllEvents response = await apiService.GetOneWithPost<AllEvents, string>("", "webservice", "all_events.php");

                if (response.code == 0)
                {
                    // The cache is replaced only on code 0; otherwise the previously stored events
                    // stay as they were.
                    SqliteService.DropTable<Event>();

                    foreach (Event eve in response.data)
                    {
                        // A foreach variable is read-only, so each item is copied to a local
                        // before being passed by ref.
                        Event row = eve;
                        SqliteService.Insert<Event>(ref row);
                    }

                    return response.data;
                }
                else
                {
                    return new List<Event>();
                }
            }
            catch (Exception ex)
            {
                return new List<Event>();
            }
        }

        /// <summary>
        /// Returns whatever the service sends, without checking a result code. Only a null response
        /// or an exception produces an empty ResponseEventDetails.
        /// </summary>
        public async Task<ResponseEventDetails> GetEvent(int eventId)
        {
            try
            {
                ApiService apiService = new ApiService();
                UserModel userModel = SqliteService.GetOneObject<UserModel>();
                // The same token-and-event-id body is sent again by GetEventPosts, to a different
                // endpoint.
                EventDetailModel eventDetailModel = new EventDetailModel
                {
                    token = userModel.token,
                    event_id = eventId
                };

                ResponseEventDetails response = await apiService.GetOneWithPost<ResponseEventDetails, EventDetailModel>(eventDetailModel, "webservice", "event_details.php");

                if (response != null)
                {
                    return response;
                }
                else
                {
                    return new ResponseEventDetails();
                }
            }
            catch (Exception ex)
            {
                return new ResponseEventDetails();
            }
        }

        public async Task<List<NewsFeedModel>> GetEventPosts(int eventId)
        {
            try
            {
                ApiService apiService = new ApiService();
                UserModel userModel = SqliteService.GetOneObject<UserModel>();
                EventDetailModel eventDetailModel = new EventDetailModel
                {
                    token = userModel.token,
                    event_id = eventId
                };

                ResponseEventPosts response = await apiService.GetOneWithPost<ResponseEventPosts, EventDetailModel>(eventDetailModel, "webservice", "get_all_posts.php");

                // Posts are not cached. A non-zero code or an exception yields an empty list.
                if (response.code == 0)
                {
                    return response.data;
                }
                else
                {
                    return new List<NewsFeedModel>();
                }
            }
            catch (Exception ex)
            {
                return new List<NewsFeedModel>();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
