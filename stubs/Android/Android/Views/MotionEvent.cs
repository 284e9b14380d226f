// Stand-in of Android for this project: android.view.MotionEvent, one touch event.
namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
    }
}
