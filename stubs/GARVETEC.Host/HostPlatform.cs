/*
 * Stand-in for the phone platform's part of Xamarin.Forms: the platform services (Android as the
 * runtime platform, the main thread and timers on the host's UiLoop), the device info, the system
 * resources, and the services that the phone project registers for the app (toasts, sound and
 * image resizing), and the share sheet. Toasts, sounds and shared messages are printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GARVETEC.Services;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVETEC.Host
{
    sealed class HostPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly HashSet<Timer> timers = new HashSet<Timer>();

        public UiLoop Loop { get; set; }

        public bool IsInvokeRequired => !Loop.IsOnLoop;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always Light here, while Forms on a phone reports the theme the system is
        /// set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new HostTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => GetHash(input);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Caption: return 12;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                default: return 16;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here, while Forms on Android looks up some named platform
        /// colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// On Android, Forms gives the app's own isolated storage. This folder sits in the
        /// machine's temp directory, so cached images stay there between runs and are shared by
        /// every host started on the machine.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => new HostStorage(Path.Combine(Path.GetTempPath(), "GARVETEC.Host"));

        /// <summary>
        /// A phone hands the link to another app to open it; here it is only printed.
        /// </summary>
        public void OpenUriAction(Uri uri) => PhoneHost.Current?.Print("[open link] " + uri);

        public void QuitApplication() => PhoneHost.Current?.Print("[quit]");

        /// <summary>
        /// Every view measures as zero size here, while a platform renderer measures its native
        /// view, so layouts that depend on native sizes do not get them.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            UiLoop loop = Loop;
            Timer timer = null;
            timer = new Timer(_ => loop.Post(__ =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (timers)
                        timers.Remove(timer);
                    timer.Dispose();
                }
            }, null));
            lock (timers)
                timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        sealed class HostTicker : Ticker
        {
            readonly HostPlatformServices services;
            Timer timer;

            public HostTicker(HostPlatformServices services)
            {
                this.services = services;
            }

            protected override void EnableTimer()
            {
                // Forms keeps one ticker for all hosts started in a process: it ticks on the loop of the one now running.
                timer = new Timer(_ => services.Loop.Post(__ => SendSignals(), null), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }

    /// <summary>The app's own storage, where Forms caches downloaded images: a folder of this machine.</summary>
    sealed class HostStorage : IIsolatedStorageFile
    {
        readonly string root;

        public HostStorage(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    sealed class HostDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// These are fixed sizes of a 1080 by 1920 screen at scale 3, where a real device reports
        /// its own.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    sealed class HostSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, where Forms on Android fills in the system styles that the
        /// Device.Styles keys point to.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The phone project's toasts, printed.</summary>
    public sealed class HostMessages : ShowMessage
    {
        public void ShortAlert(string message) => PhoneHost.Current?.Print("[toast] " + message);

        public void LongAlert(string message) => PhoneHost.Current?.Print("[toast] " + message);
    }

    /// <summary>The phone project's notification sound, printed.</summary>
    public sealed class HostSound : ISound
    {
        public void MakeSound() => PhoneHost.Current?.Print("[sound]");
    }

    /// <summary>The phone's share sheet and browser: what is shared and the opened link are printed.</summary>
    public sealed class HostShare : Plugin.Share.Abstractions.IShare
    {
        public Task<bool> Share(Plugin.Share.Abstractions.ShareMessage message, Plugin.Share.Abstractions.ShareOptions options = null)
        {
            PhoneHost.Current?.Print("[share] " + string.Join(" ", new[] { message.Title, message.Text, message.Url }).Trim());
            return Task.FromResult(true);
        }

        public Task<bool> OpenBrowser(string url, Plugin.Share.Abstractions.BrowserOptions options = null)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out _))
                return Task.FromResult(false);
            PhoneHost.Current?.Print("[open link] " + url);
            return Task.FromResult(true);
        }
    }

    /// <summary>The phone project's image resizing: scales the image to fit width by height and encodes it as JPEG.</summary>
    public sealed class HostImageCompressor : ICopmressImage
    {
        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            using SKBitmap bitmap = SKBitmap.Decode(imageData) ?? throw new ArgumentException("The data is not an image.", nameof(imageData));
            float scale = Math.Min(width / bitmap.Width, height / bitmap.Height);
            var size = new SKImageInfo(Math.Max(1, (int)Math.Round(bitmap.Width * scale)), Math.Max(1, (int)Math.Round(bitmap.Height * scale)));
            using SKBitmap resized = bitmap.Resize(size, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None));
            using SKImage image = SKImage.FromBitmap(resized);
            using SKData data = image.Encode(SKEncodedImageFormat.Jpeg, 90);
            return data.ToArray();
        }
    }
}
