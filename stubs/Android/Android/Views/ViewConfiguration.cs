// Stand-in of Android for this project: android.view.ViewConfiguration, the touch distances and
// speeds of a screen (Android's defaults at one dp per pixel).
using Android.Content;

namespace Android.Views
{
    public class ViewConfiguration : Java.Lang.Object
    {
        ViewConfiguration()
        {
        }

        public static ViewConfiguration Get(Context context) => new ViewConfiguration();

        public int ScaledTouchSlop => 8;

        public int ScaledMinimumFlingVelocity => 50;

        public int ScaledMaximumFlingVelocity => 8000;

        public int ScaledPagingTouchSlop => 16;

        public static int LongPressTimeout => 400;

        public static int TapTimeout => 100;
    }
}
