/*
 * A text view for the navigation bar's title whose Title property simply reads and writes the
 * view's own Text.
 */
using Android.Content;
using Android.Util;
using AndroidX.AppCompat.Widget;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    /// <summary>
    /// The screen title shown in the navigation bar.
    /// </summary>
    public class NavigationBarTitleView : AppCompatTextView
    {
        public NavigationBarTitleView(Context context) : base(context)
        {
        }

        public NavigationBarTitleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Title keeps no state of its own, so setting Text directly or setting Title shows the
        /// same thing.
        /// </summary>
        public string Title
        {
            get => Text;
            set => Text = value;
        }
    }
}
