/*
 * Part of the stand-in for the GARVETEC web service: the records it keeps in memory, as data.json
 * holds them. Users are known by user_name, which posts, comments, likes, reservations, paid
 * sessions and used promo codes refer to; a user's token is the one its last login handed out.
 * Images are names under admin/uploads/, and the images map holds the files of those that
 * data.json brings along, base64-encoded.
 */
using System.Collections.Generic;

namespace GarvetecBackend
{
    public class Store
    {
        /// <summary>The largest image, in bytes, that a post, a signup or a profile may upload.</summary>
        public long upload_limit_bytes { get; set; } = 4 * 1024 * 1024;
        /// <summary>What a post or comment gives as the photo of a user who has none; the app knows it and shows its default photo.</summary>
        public string no_image_url { get; set; } = "https://uploads.example/admin/uploads/";
        public string about { get; set; }
        public List<User> users { get; set; } = new List<User>();
        public List<EventRecord> events { get; set; } = new List<EventRecord>();
        public List<Post> posts { get; set; } = new List<Post>();
        public List<Notification> notifications { get; set; } = new List<Notification>();
        public Dictionary<string, string> images { get; set; } = new Dictionary<string, string>();
        public Developer developer { get; set; } = new Developer();
    }

    public class User
    {
        public string user_name { get; set; }
        public string password { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string faculty { get; set; }
        public string img { get; set; }
        public bool blocked { get; set; }
        public string token { get; set; }
        public string device_type { get; set; }
    }

    public class EventRecord
    {
        public int id { get; set; }
        public string title { get; set; }
        public string descr { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public string color { get; set; }
        public string address { get; set; }
        public string icon { get; set; }
        public double lat { get; set; }
        public double lon { get; set; }
        public List<SpeakerRecord> speakers { get; set; } = new List<SpeakerRecord>();
        public List<SessionRecord> sessions { get; set; } = new List<SessionRecord>();
        /// <summary>An event with promo codes shows only to users who have used one of them.</summary>
        public List<PromoCode> promo_codes { get; set; } = new List<PromoCode>();
    }

    public class SpeakerRecord
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string photo { get; set; }
    }

    public class SessionRecord
    {
        public int id { get; set; }
        public string title { get; set; }
        /// <summary>"free" or "paid"; a paid session takes only users in paid.</summary>
        public string type { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public List<string> paid { get; set; } = new List<string>();
        public List<string> going { get; set; } = new List<string>();
    }

    public class PromoCode
    {
        public string code { get; set; }
        public string used_by { get; set; }
    }

    public class Post
    {
        public int id { get; set; }
        public int event_id { get; set; }
        public string user { get; set; }
        public string time { get; set; }
        public string text { get; set; }
        public List<string> images { get; set; } = new List<string>();
        public List<string> likes { get; set; } = new List<string>();
        public List<Comment> comments { get; set; } = new List<Comment>();
    }

    public class Comment
    {
        public string user { get; set; }
        public string time { get; set; }
        public string text { get; set; }
    }

    /// <summary>A notification for one user, or for everyone when user is null.</summary>
    public class Notification
    {
        public string user { get; set; }
        public string time { get; set; }
        public string msg { get; set; }
    }

    /// <summary>The app developer's record that AboutDeveloperPage reads; logos are names under admin/uploads/.</summary>
    public class Developer
    {
        public DeveloperAbout About { get; set; } = new DeveloperAbout();
        public List<DeveloperWork> Work { get; set; } = new List<DeveloperWork>();
    }

    public class DeveloperAbout
    {
        public string NameEnglish { get; set; }
        public string Logo { get; set; }
        public string Url { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Facebook { get; set; }
    }

    public class DeveloperWork
    {
        public string NameEnglish { get; set; }
        public string DescriptionEnglish { get; set; }
        public string Logo { get; set; }
        public string Link { get; set; }
    }
}
