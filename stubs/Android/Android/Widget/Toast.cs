// Stand-in of Android for this project: android.widget.Toast. Show keeps the message in Shown, the
// toasts the app has shown, in order, as the screen would display them.
using Android.Content;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        public static List<string> Shown { get; } = new();

        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Shown.Add(text);
    }
}
