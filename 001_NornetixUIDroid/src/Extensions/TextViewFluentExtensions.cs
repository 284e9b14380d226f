using Android.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// Fluent setters of a text view's text and line mode, returning the view for chaining.
    /// </summary>
    public static class TextViewFluentExtensions
    {
        public static T Set<T>(this T view, string text) where T : TextView
        {
            view.Text = text;
            return view;
        }

        /// <summary>
        /// Lets the text wrap onto as many lines as it needs.
        /// </summary>
        public static T Multiline<T>(this T view) where T : TextView
        {
            view.SetSingleLine(false);
            return view;
        }
    }
}
