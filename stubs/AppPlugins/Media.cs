/*
 * Stand-in for Plugin.Media: there is no camera or gallery here. A picked or taken photo is the
 * file that the host hands over through PhotoPath (used once); with none handed over the user is
 * taken to have cancelled and null comes back.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public class MediaImplementation : IMedia
    {
        /// <summary>The photo the host hands over for the next pick; cleared when it is taken.</summary>
        public string PhotoPath { get; set; }

        public bool IsCameraAvailable => false;

        public bool IsTakePhotoSupported => false;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            string path = PhotoPath;
            PhotoPath = null;
            return Task.FromResult(path == null ? null : new MediaFile(path));
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => PickPhotoAsync(options);
    }

    public static class CrossMedia
    {
        public static IMedia Current { get; set; } = new MediaImplementation();
    }
}
