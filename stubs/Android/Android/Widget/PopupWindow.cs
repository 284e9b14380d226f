// Stand-in of Android for this project: android.widget.PopupWindow. No window manager here: it keeps
// its content, size and flags, and whether it is showing and at which anchor; Dismiss hides it and
// raises DismissEvent.
using Android.Views;

namespace Android.Widget
{
    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
            Width = width;
            Height = height;
            Focusable = focusable;
        }

        public View ContentView { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Focusable { get; set; }

        public bool OutsideTouchable { get; set; }

        public int AnimationStyle { get; set; } = -1;

        public bool IsShowing { get; private set; }

        public View Anchor { get; private set; }

        public event EventHandler DismissEvent;

        public virtual void ShowAsDropDown(View anchor)
        {
            Anchor = anchor;
            IsShowing = true;
            Android.Views.WindowManagerGlobal.Instance.Add(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;

            IsShowing = false;
            Android.Views.WindowManagerGlobal.Instance.Remove(this);
            Anchor = null;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
