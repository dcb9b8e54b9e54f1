/*
 * What the platform project provides through DependencyService.
 */
namespace GARVETEC.Services
{
    /// <summary>Shows a toast.</summary>
    public interface ShowMessage
    {
        void ShortAlert(string message);
        void LongAlert(string message);
    }

    /// <summary>Plays the notification sound.</summary>
    public interface ISound
    {
        void MakeSound();
    }

    /// <summary>Scales an encoded image to fit width by height and encodes it again.</summary>
    public interface ICopmressImage
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
    }
}
