/*
 * The answers of the web service. Each carries the result code that the callers branch on (0 is
 * success) and, where there is one, its data.
 */
using System.Collections.Generic;

namespace GARVETEC.Models
{
    public class ResponseLogin
    {
        public int code { get; set; }
        public UserModel data { get; set; }
    }

    /// <summary>
    /// The answer of the calls that return only a code and, for the password-reset steps, the token
    /// of the next step. RegisterPage stores it in SQLite.
    /// </summary>
    public class ResponseRegister
    {
        public int code { get; set; }
        public string token { get; set; }
    }

    public class GoingSessionResponse
    {
        public int code { get; set; }
        public string action_result { get; set; }
    }

    public class ResponsePostCode
    {
        public int code { get; set; }
    }

    public class ResponsePostComment
    {
        public int code { get; set; }
        public List<CommentModel> data { get; set; }
    }

    public class AgendaModel
    {
        public int code { get; set; }
        public List<AgendaSession> data { get; set; }
    }

    public class ReturnedNotificationModel
    {
        public int code { get; set; }
        public List<NotificationModel> data { get; set; }
    }

    public class ResponseEventDetails
    {
        public int code { get; set; }
        public EventDetails data { get; set; }
    }

    public class ResponseEventPosts
    {
        public int code { get; set; }
        public List<NewsFeedModel> data { get; set; }
    }

    /// <summary>The answer of all_events; not to be confused with the page Views.Posts.AllEvents.</summary>
    public class AllEvents
    {
        public int code { get; set; }
        public List<Event> data { get; set; }
    }

    public class AboutUsModel
    {
        public int code { get; set; }
        public AboutUsData data { get; set; }
    }

    public class AboutUsData
    {
        public string text { get; set; }
    }

    /// <summary>The app developer's record: its profile and the apps it made.</summary>
    public class AppDeveloperModel
    {
        public DeveloperModel About { get; set; }
        public List<OurWorkModel> Work { get; set; }
    }

    public class DeveloperModel
    {
        public string NameEnglish { get; set; }
        public string Logo { get; set; }
        public string Url { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Facebook { get; set; }
    }

    public class OurWorkModel
    {
        public string NameEnglish { get; set; }
        public string DescriptionEnglish { get; set; }
        public string Logo { get; set; }
        public string Link { get; set; }
    }
}
