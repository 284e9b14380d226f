// Stand-in of Android for this project: androidx.drawerlayout.widget.DrawerLayout, content with
// drawers that open and close (telling the drawer listeners).
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        public const int LockModeLockedOpen = 2;
        public const int LockModeUndefined = 3;

        readonly HashSet<View> open = new();
        readonly List<IDrawerListener> listeners = new();

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        public int DrawerLockMode { get; private set; }

        public void SetDrawerLockMode(int lockMode) => DrawerLockMode = lockMode;

        /// <summary>
        /// edgeGravity is ignored, so one mode covers both edges; the library keeps one per edge.
        /// </summary>
        public void SetDrawerLockMode(int lockMode, int edgeGravity) => DrawerLockMode = lockMode;

        /// <summary>
        /// Empty: no scrim is drawn, unlike the library.
        /// </summary>
        public void SetScrimColor(int color)
        {
        }

        public void AddDrawerListener(IDrawerListener listener) => listeners.Add(listener);

        public void RemoveDrawerListener(IDrawerListener listener) => listeners.Remove(listener);

        View DrawerFor(int gravity)
        {
            for (var i = 0; i < ChildCount; i++)
                if (GetChildAt(i).LayoutParameters is LayoutParams lp && ((int)lp.Gravity & gravity & 7) != 0)
                    return GetChildAt(i);
            return null;
        }

        public bool IsDrawerOpen(int drawerGravity) => DrawerFor(drawerGravity) is View drawer && open.Contains(drawer);

        public bool IsDrawerOpen(View drawer) => open.Contains(drawer);

        public bool IsDrawerVisible(int drawerGravity) => IsDrawerOpen(drawerGravity);

        /// <summary>
        /// With no drawer of that gravity this opens the last child; the library throws.
        /// </summary>
        public void OpenDrawer(int gravity) => OpenDrawer(DrawerFor(gravity) ?? GetChildAt(ChildCount - 1));

        public void OpenDrawer(int gravity, bool animate) => OpenDrawer(gravity);

        /// <summary>
        /// Opens at once with no animation and never calls OnDrawerSlide or OnDrawerStateChanged,
        /// which the library does.
        /// </summary>
        public void OpenDrawer(View drawer)
        {
            if (drawer == null || !open.Add(drawer))
                return;
            foreach (var listener in listeners.ToList())
                listener.OnDrawerOpened(drawer);
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawer));
        }

        public void CloseDrawer(int gravity) => CloseDrawer(DrawerFor(gravity) ?? GetChildAt(ChildCount - 1));

        public void CloseDrawer(int gravity, bool animate) => CloseDrawer(gravity);

        public void CloseDrawer(View drawer)
        {
            if (drawer == null || !open.Remove(drawer))
                return;
            foreach (var listener in listeners.ToList())
                listener.OnDrawerClosed(drawer);
            DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawer));
        }

        public void CloseDrawers()
        {
            foreach (var drawer in open.ToList())
                CloseDrawer(drawer);
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, int gravity) : base(width, height) => Gravity = (GravityFlags)gravity;

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var gravity = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, "layout_gravity");
                // Only these four single values are understood; combined flags such as
                // left|center_vertical give NoGravity, whereas the library parses them.
                Gravity = gravity switch
                {
                    "start" => GravityFlags.Start,
                    "left" => GravityFlags.Left,
                    "end" => GravityFlags.End,
                    "right" => GravityFlags.Right,
                    _ => GravityFlags.NoGravity,
                };
            }

            public GravityFlags Gravity { get; set; }
        }

        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerSlide(View drawerView, float slideOffset);

            void OnDrawerOpened(View drawerView);

            void OnDrawerClosed(View drawerView);

            void OnDrawerStateChanged(int newState);
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView) => DrawerView = drawerView;

            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView) => DrawerView = drawerView;

            public View DrawerView { get; }
        }
    }
}
