/*
 * The bodies that the view models and pages post to the web service, one class a call; the
 * property names are the service's field names.
 */
namespace GARVETEC.Models
{
    /// <summary>
    /// The field names here are sent as they stand, because Newtonsoft serialises property names
    /// unchanged. device_type is sent as a string.
    /// </summary>
    public class LoginModel
    {
        public string user_name { get; set; }
        public string password { get; set; }
        public string device_type { get; set; }
    }

    public class RegisterModel
    {
        public string user_name { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string faculty { get; set; }
        public string img { get; set; }
        public string password { get; set; }
        public string device_type { get; set; }
    }

    public class ForgetPasswordModel
    {
        public string email { get; set; }
    }

    public class VerificationCodeModel
    {
        /// <summary>
        /// The token of one password-reset step is taken from the ResponseRegister of the step
        /// before it.
        /// </summary>
        public string token { get; set; }
        public string verify_code { get; set; }
    }

    public class AddNewPasswordModel
    {
        public string token { get; set; }
        public string new_password { get; set; }
    }

    public class ChangePasswordModel
    {
        /// <summary>
        /// In the calls below, token is the one that login stores on UserModel.
        /// </summary>
        public string token { get; set; }
        public string old_password { get; set; }
        public string new_password { get; set; }
    }

    public class EditProfileModel
    {
        public string token { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string faculty { get; set; }
        public string img { get; set; }
    }

    public class Token
    {
        public string token { get; set; }
    }

    public class AgendaToken
    {
        public string token { get; set; }
        /// <summary>
        /// page_count and page_num are strings, so the service gets them as quoted JSON values
        /// rather than numbers.
        /// </summary>
        public string page_count { get; set; }
        public string page_num { get; set; }
    }

    public class GoingSessionModel
    {
        public string token { get; set; }
        public string session_id { get; set; }
    }

    public class EventDetailModel
    {
        public string token { get; set; }
        /// <summary>
        /// event_id is the only int id here, so the JSON carries a number instead of a string.
        /// </summary>
        public int event_id { get; set; }
    }

    public class LikePostModel
    {
        public string token { get; set; }
        public string post_id { get; set; }
    }

    public class PromoCodeModel
    {
        public string token { get; set; }
        public string code { get; set; }
        /// <summary>
        /// event_id is a string here, unlike in EventDetailModel.
        /// </summary>
        public string event_id { get; set; }
    }

    public class SendPostModel
    {
        public string token { get; set; }
        public string event_id { get; set; }
        public string post_text { get; set; }
        public string img_video { get; set; }
    }

    public class WriteCommentModel
    {
        public string token { get; set; }
        public string post_id { get; set; }
        public string comment_text { get; set; }
    }

    public class PostIdModel
    {
        /// <summary>
        /// This is the only request body without a token.
        /// </summary>
        public string post_id { get; set; }
    }
}
