// Stand-in of Android for this project: androidx.appcompat.widget.Toolbar, a bar with a title,
// navigation icon and menu; tapping the navigation icon raises NavigationClick.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        IOnMenuItemClickListener menuItemClickListener;

        public Toolbar(Context context) : base(context) => Menu = new Menu(context);

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Menu = new Menu(context);
            Title = Android.Content.Res.ResourceTable.Value(attrs?.GetAttributeValue(XmlAttributeSet.AppNs, "title"));
        }

        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public IMenu Menu { get; }

        public Drawable NavigationIcon { get; set; }

        public void SetNavigationIcon(int resId) => NavigationIcon = resId == 0 ? null : Context.Resources.GetDrawable(resId);

        public void SetTitleTextColor(Android.Graphics.Color color) => TitleTextColor = color;

        public Android.Graphics.Color TitleTextColor { get; private set; }

        public void SetNavigationOnClickListener(IOnClickListener listener) => navigationListener = listener;

        IOnClickListener navigationListener;

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);

        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => menuItemClickListener = listener;

        // What tapping the navigation icon does.
        public void PerformNavigationClick()
        {
            // Both the listener and the event run here. In the Xamarin binding the event is itself
            // installed through the listener, so whichever was set last replaces the other.
            navigationListener?.OnClick(this);
            NavigationClick?.Invoke(this, new NavigationClickEventArgs(this));
        }

        // What tapping a menu item does.
        public bool PerformMenuItemClick(IMenuItem item)
        {
            // As with navigation, the listener and the MenuItemClick event both run here. In the
            // Xamarin binding they share one listener slot, so only the last one set would run.
            var handled = menuItemClickListener?.OnMenuItemClick(item) ?? false;
            var args = new MenuItemClickEventArgs(true, item);
            MenuItemClick?.Invoke(this, args);
            return handled || (MenuItemClick != null && args.Handled);
        }

        public interface IOnMenuItemClickListener : IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(View view) => View = view;

            public View View { get; }
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }
    }
}
