/*
 * Entries that platform renderers draw without the native underline; BorderCustomEntry draws a
 * border of BorderColor instead.
 */
using Xamarin.Forms;

namespace GARVETEC.Renders
{
    public class CustomEntry : Entry
    {
    }

    public class BorderCustomEntry : Entry
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BorderCustomEntry), Color.Default);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
