/*
 * Stand-in for Acr.UserDialogs: there is no native dialog here, so the loading dialog is printed
 * when it is shown and when it is hidden.
 */
using System;

namespace Acr.UserDialogs
{
    public enum MaskType { None, Clear, Black, Gradient }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        public bool IsLoading { get; private set; }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            IsLoading = true;
            Console.WriteLine("[loading] " + title);
        }

        public void HideLoading()
        {
            if (!IsLoading)
                return;
            IsLoading = false;
            Console.WriteLine("[loading done]");
        }
    }
}
