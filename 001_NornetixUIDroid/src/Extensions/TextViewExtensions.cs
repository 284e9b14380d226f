using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// Text views that take no room without text.
    /// </summary>
    public static class TextViewExtensions
    {
        public static void GoneIfEmpty(this TextView view)
        {
            view.Visibility = string.IsNullOrEmpty(view.Text) ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
