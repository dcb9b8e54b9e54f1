/*
 * Shows the comments of one news-feed post and lets the user add a comment. The constructor keeps
 * the post it is given. OnAppearing fills the list from that post's comments, or shows the label
 * when there are none. PostComment sends the trimmed text with the stored user's token, then
 * fetches the post's comments again and replaces the list's source. A push-notification handler is
 * attached in OnAppearing and detached in OnDisappearing, and it plays a sound while the page is
 * visible.
 */
using System;
using System.Collections.Generic;
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.ViewModels;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVETEC.Views.Posts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostCommentsPage : ContentPage
    {
        /// <summary>
        /// Set only by TempData, which replaces it on every call.
        /// </summary>
        List<CommentModel> commentList;
        /// <summary>
        /// Starts as an empty model and is replaced by the constructor argument. Its comments fill
        /// the list, and its id is sent with each request.
        /// </summary>
        public NewsFeedModel newsFeedModel = new NewsFeedModel();
        public PostCommentsPage(NewsFeedModel newsFeed)
        {
             try
              {
                    InitializeComponent();
                    newsFeedModel = newsFeed;
                    // The view model gets this page's Navigation, but the comment list is not
                    // bound to it. Its ItemsSource is set in code.
                    BindingContext = new AllEventsViewModel(Navigation);

             }
             catch (Exception)
             {
              }
        }


        protected override void OnAppearing()
        {
            try
            {
                // Paired with the removal in OnDisappearing. Each time the page reappears it
                // subscribes again, so the handler is added once per visible period rather than
                // piling up.
                CrossFirebasePushNotification.Current.OnNotificationReceived += OnNotificationReceived;


                // A null list and an empty list both show the label in place of the list.
                if (newsFeedModel.comments != null && newsFeedModel.comments.Count > 0)
                {
                    commentsListView.IsVisible = true;
                    label.IsVisible = false;
                    // Shows the comments already carried by the post object. Nothing is fetched
                    // here.
                    commentsListView.ItemsSource = newsFeedModel.comments;
                }
                else
                {
                    commentsListView.IsVisible = false;
                    label.IsVisible = true;
                }
             }
             catch (Exception)
             {

             }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Detaching here means notifications that arrive after the page is hidden make no
            // sound from this page.
            CrossFirebasePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }

        void OnNotificationReceived(object s, FirebasePushNotificationDataEventArgs p)
        {
            // The notification payload is ignored. It only asks the platform ISound service to
            // play a sound.
            DependencyService.Get<ISound>().MakeSound();
        }



        /// <summary>
        /// Builds a new list of ten fixed sample comments on every call and stores it in
        /// commentList before returning it.
        /// </summary>
        public List<CommentModel> TempData()
        {

            commentList = new List<CommentModel>
            {
                new CommentModel
                {
                    text="Hello, back to school",
                    time=" 5 min",
                    img="user",
                    name = "John Carter"
                },
                new CommentModel
                {
                    text="Hi, can we paly footbal",
                    time=" 10 min",
                    img="user",
                    name = "Peter Lane"
                },

                new CommentModel
                {
                    text="How will attend the meeting ?",
                    time=" 20 min",
                    img="user",
                    name = "Mark Stone"
                },
                
                new CommentModel
                {
                    text="going to Air Port :) ",
                    time=" 15 min",
                    img="user",
                },
                new CommentModel
                {
                    text="Hello  no Body Here!!",
                    time=" 8 min",
                    img="user",
                    name = "Paul Green"
                },
                new CommentModel
                {
                    text="Hello , back to school",
                    time=" 7 min",
                    img="user",
                    name = "John Carter"
                },
                new CommentModel
                {
                    text="Hi , paly can we footbal",
                    time=" 6 min",
                    img="user",
                    name = "Peter Lane"
                },

                new CommentModel
                {
                    text="How will meet the meeting ?",
                    time=" 25 min",
                    img="user",
                    name = "Mark Stone"
                },

                
                new CommentModel
                {
                    text="going to Air Port",
                    time=" 30 min",
                    img="user",
                    name = "Tom Reed"
                },
                new CommentModel
                {
                    text="Hello , no Body Here!!",
                    time=" 17 min",
                    img="user",
                    name = "Paul Green"
                },




            };
            return commentList;
        }




        async void GoBack(System.Object sender, System.EventArgs e)
        {
            try
            {
                               // Closes the page as a modal, so it expects to have been pushed
                               // with PushModalAsync.
                               await Navigation.PopModalAsync();

             }
             catch (Exception)
             {
              }
        }



        async void PostComment(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Whitespace-only text counts as empty. If Text is null, Trim throws, and the
                // catch below shows "Enter comment".
                if (!string.IsNullOrEmpty(commentText.Text.Trim()))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        ApiService api = new ApiService();
                        // The token comes from the single UserModel stored in SQLite.
                        UserModel user = SqliteService.GetOneObject<UserModel>();
                        WriteCommentModel model = new WriteCommentModel()
                        {
                            post_id = newsFeedModel.id + "",
                            comment_text = commentText.Text.Trim(),
                            token = user.token
                        };
                        // The response code selects the outcome: 0 means success and 20 means
                        // unauthorized. Any other code ends the method with no message.
                        ResponsePostCode responsePost = await api.GetOneWithPost<ResponsePostCode, WriteCommentModel>(model, "webservice", "add_comment.php");

                        if (responsePost.code == 0)
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("Comment Added Successfully");

                            // The text box is cleared only after success, so on a failure the
                            // typed text stays for another try.
                            commentText.Text = "";

                            PostIdModel idModel = new PostIdModel()
                            {
                                post_id = newsFeedModel.id + "",

                            };
                            // Fetches the post's full comment list again instead of adding the new
                            // comment locally, so the list also shows comments from others.
                            ResponsePostComment responsePostComment = await api.GetOneWithPost<ResponsePostComment, PostIdModel>(idModel, "webservice", "get_post_comments.php");

                            if (responsePostComment.data != null && responsePostComment.data.Count > 0)
                            {
                                label.IsVisible = false;
                                commentsListView.IsVisible = false;
                                commentsListView.IsVisible = true;
                                // Replaces the list's source with the server data. The post
                                // object's own comments are left unchanged.
                                commentsListView.ItemsSource = responsePostComment.data;
                            }
                            else
                            {
                                commentsListView.IsVisible = false;
                                label.IsVisible = true;

                            }
                        }
                        else if (responsePost.code == 20)
                        {
                            DependencyService.Get<ShowMessage>().ShortAlert("Un Authorized User");
                            return;
                        }
                    }
                    else
                    {
                        DependencyService.Get<ShowMessage>().ShortAlert("Check Internet Connection");
                    }


                }
                else
                {
                    commentText.Focus();
                    DependencyService.Get<ShowMessage>().ShortAlert("Write your Post");
                }
             }
             catch
              {
                // Any exception ends up here, including a network or parsing failure. An empty
                // text box gets a short prompt, and anything else gets the longer retry message.
                if (string.IsNullOrEmpty(commentText.Text))
                    DependencyService.Get<ShowMessage>().ShortAlert("Enter comment");
                else
                    DependencyService.Get<ShowMessage>().LongAlert("Something Went Wrong, Try Again");
              }

        }

        private void LikePost(object sender, EventArgs e)
        {
            try
            {
                Image image = sender as Image;
                // The implicit conversion yields the file name. A source that is not a
                // FileImageSource gives null, so neither branch runs.
                string source = ((image.Source as FileImageSource));

                // Switches between the two image files on screen only, with no server call. A
                // sender that is not an Image throws, and the empty catch ignores it.
                if (source == "liked.png")
                {
                    image.Source = "notliked.png";
                }
                else if (source == "notliked.png")
                {
                    image.Source = "liked.png";
                }
             }
             catch
              {
                
              }
        }
    }
}
