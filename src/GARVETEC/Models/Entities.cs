/*
 * The things the service's answers carry, as properties so that the pages' bindings see them.
 * UserModel, Event and AgendaSession are also stored in SQLite by SqliteService.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace GARVETEC.Models
{
    /// <summary>The logged-in user; login stores it, and the other calls read its token.</summary>
    public class UserModel
    {
        public string token { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string faculty { get; set; }
        public string img { get; set; }
    }

    public class Event
    {
        public int id { get; set; }
        public string title { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public string color { get; set; }
        public double lat { get; set; }
        public double lon { get; set; }
        public int num_attendees { get; set; }
        /// <summary>end as a date, set by the events page to hide finished events.</summary>
        public DateTime EventEndDate { get; set; }
    }

    public class EventDetails
    {
        public string title { get; set; }
        public string descr { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public string address { get; set; }
        public string icon { get; set; }
        public double lat { get; set; }
        public double lon { get; set; }
        public int num_attendees { get; set; }
        public int num_speakers { get; set; }
        public int num_sessions { get; set; }
        public List<Speaker> speakers { get; set; }
        public List<Session> sessions { get; set; }
    }

    public class Speaker
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string photo { get; set; }
    }

    /// <summary>A session of an event; going is 1 when the user has a seat, else 0.</summary>
    public class Session
    {
        public int id { get; set; }
        public string title { get; set; }
        public string type { get; set; }
        public int payment_status { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public int going { get; set; }
    }

    public class AgendaSession
    {
        public int id { get; set; }
        public string event_id { get; set; }
        public string event_name { get; set; }
        public string title { get; set; }
        /// <summary>The session's day as yyyy-MM-dd.</summary>
        public string day { get; set; }
        public string Time { get; set; }
        public int num_attendees { get; set; }
        /// <summary>day as a date, set by the agenda page; not stored, as SQLite column names ignore case.</summary>
        [Ignore]
        public DateTime Day { get; set; }
    }

    public class NewsFeedModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string img { get; set; }
        public string time { get; set; }
        public string text { get; set; }
        public bool has_images { get; set; }
        public string first_image { get; set; }
        /// <summary>"yes" when the user likes the post, else "no".</summary>
        public string liked { get; set; }
        public List<ImageString> images_video { get; set; }
        public List<CommentModel> comments { get; set; }
    }

    public class ImageString
    {
        public string img { get; set; }
    }

    public class CommentModel
    {
        public string name { get; set; }
        public string img { get; set; }
        public string time { get; set; }
        public string text { get; set; }
    }

    public class NotificationModel
    {
        public string msg { get; set; }
        public string time { get; set; }
    }

    /// <summary>A row of the side menu.</summary>
    public class MenuItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
    }
}
