/*
 * The popups' animation: a popup's content fades and grows in when it appears and fades out when
 * it goes.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace GARVETEC.Renders
{
    public class UserAnimation : IPopupAnimation
    {
        /// <summary>
        /// The duration is in milliseconds and is shared by the fade and the scale.
        /// </summary>
        public uint Duration { get; set; } = 250;

        public void Preparing(View content, PopupPage page)
        {
            if (content == null)
                return;
            // Starting transparent at 80% size gives Appearing something to animate towards 1.
            content.Opacity = 0;
            content.Scale = 0.8;
        }

        public void Disposing(View content, PopupPage page)
        {
            if (content == null)
                return;
            // The values are reset to 1 so that content faded out by Disappearing is not left
            // invisible if it is reused.
            content.Opacity = 1;
            content.Scale = 1;
        }

        public Task Appearing(View content, PopupPage page)
        {
            if (content == null)
                return Task.CompletedTask;
            // The fade and the grow run together, and the task ends once both finish.
            return Task.WhenAll(content.FadeTo(1, Duration), content.ScaleTo(1, Duration, Easing.CubicOut));
        }

        public Task Disappearing(View content, PopupPage page)
        {
            if (content == null)
                return Task.CompletedTask;
            // Only the opacity is animated on the way out; the scale stays where it is.
            return content.FadeTo(0, Duration);
        }
    }
}
