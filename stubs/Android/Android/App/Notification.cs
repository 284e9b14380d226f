// Stand-in of Android for this project: android.app.Notification, what the status bar shows.
namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public Java.Lang.ICharSequence ContentTitle { get; set; }

        public PendingIntent ContentIntent { get; set; }

        public Android.Graphics.Bitmap LargeIcon { get; set; }
    }
}
