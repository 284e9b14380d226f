using Android.Widget;

namespace Nornetix.Shared.Helpers
{
    /// <summary>
    /// Shows values in text views.
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// Shows a count; an empty value clears the text.
        /// </summary>
        public static void SetCountValue(string value, TextView textView)
        {
            textView.Text = value ?? string.Empty;
        }
    }
}
