/*
 * Shows an entry's text in red while it is not a valid email address.
 */
using GARVETEC.Services;
using Xamarin.Forms;

namespace GARVETEC.Behaviors
{
    /// <summary>
    /// The entry's colour from before it turned red. It is restored once the text is valid again.
    /// The field belongs to this behavior instance, so every entry the instance is attached to
    /// shares it.
    /// </summary>
    public class EmailValidation : Behavior<Entry>
    {
        Color validColor;

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            // Unsubscribing before the base call means a detached entry no longer drives this
            // handler.
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            bool valid = ValidationServices.EmailValidation(e.NewTextValue);
            // Comparing against red first keeps validColor from being overwritten with red on each
            // further invalid keystroke. For example, typing "a" and then "ab" saves the original
            // colour only on "a".
            if (!valid && entry.TextColor != Color.Red)
            {
                validColor = entry.TextColor;
                entry.TextColor = Color.Red;
            }
            else if (valid && entry.TextColor == Color.Red)
            {
                entry.TextColor = validColor;
            }
        }
    }
}
