/*
 * Stand-in for Plugin.Share: there is no share sheet or browser here, so a shared message and an
 * opened link are printed.
 */
using System;
using System.Threading.Tasks;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public class ShareOptions
    {
        public string ChooserTitle { get; set; }
    }

    public class BrowserOptions
    {
        public bool UseSafariReaderMode { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message, ShareOptions options = null);
        Task<bool> OpenBrowser(string url, BrowserOptions options = null);
    }
}

namespace Plugin.Share
{
    using Plugin.Share.Abstractions;

    public class ShareImplementation : IShare
    {
        public Task<bool> Share(ShareMessage message, ShareOptions options = null)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            Console.WriteLine("[share] " + string.Join(" ", new[] { message.Title, message.Text, message.Url }).Trim());
            return Task.FromResult(true);
        }

        public Task<bool> OpenBrowser(string url, BrowserOptions options = null)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out _))
                return Task.FromResult(false);
            Console.WriteLine("[open link] " + url);
            return Task.FromResult(true);
        }
    }

    public static class CrossShare
    {
        public static IShare Current { get; set; } = new ShareImplementation();
    }
}
