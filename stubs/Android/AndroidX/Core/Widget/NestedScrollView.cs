// Stand-in of Android for this project: androidx.core.widget.NestedScrollView, a scrolling frame;
// scrolling tells its scroll-change listener.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : FrameLayout
    {
        IOnScrollChangeListener listener;

        public NestedScrollView(Context context) : base(context)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// defStyleAttr is dropped; the library passes it on.
        /// </summary>
        public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        /// <summary>
        /// Only stored: nothing here stretches the child to fill the viewport as the library does.
        /// </summary>
        public bool FillViewport { get; set; }

        public bool SmoothScrollingEnabled { get; set; } = true;

        public void SetOnScrollChangeListener(IOnScrollChangeListener l) => listener = l;

        /// <summary>
        /// Jumps at once and ignores SmoothScrollingEnabled; the library animates.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);

        // How far to scroll so the rectangle is on screen.
        protected virtual int ComputeScrollDeltaToGetChildRectOnScreen(Android.Graphics.Rect rect)
        {
            var top = ScrollY;
            var bottom = top + Height - PaddingTop - PaddingBottom;
            if (rect.Bottom > bottom && rect.Top > top)
                return Math.Min(rect.Height() > bottom - top ? rect.Top - top : rect.Bottom - bottom, (GetChildAt(0)?.Bottom ?? 0) - bottom);
            if (rect.Top < top && rect.Bottom < bottom)
                return Math.Max(rect.Height() > bottom - top ? -(bottom - rect.Bottom) : -(top - rect.Top), -ScrollY);
            return 0;
        }

        public bool FullScroll(int direction)
        {
            // Any direction but Up scrolls to the bottom, and focus is not moved as in the
            // library.
            ScrollTo(ScrollX, direction == (int)Android.Views.FocusSearchDirection.Up ? 0 : Math.Max(0, (GetChildAt(0)?.Height ?? 0) - Height));
            return true;
        }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);
            listener?.OnScrollChange(this, l, t, oldl, oldt);
            ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, l, t, oldl, oldt));
        }

        public interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                V = v;
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            public NestedScrollView V { get; }

            public int ScrollX { get; }

            public int ScrollY { get; }

            public int OldScrollX { get; }

            public int OldScrollY { get; }
        }
    }
}
