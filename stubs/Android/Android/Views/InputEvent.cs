// Stand-in of Android for this project: android.view.InputEvent, a key or touch event.
namespace Android.Views
{
    public abstract class InputEvent : Java.Lang.Object
    {
    }
}
