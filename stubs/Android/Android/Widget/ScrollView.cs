// Stand-in of Android for this project: android.widget.ScrollView and HorizontalScrollView, a
// frame whose content scrolls; scrolling sets the scroll position.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool FillViewport { get; set; }

        public bool SmoothScrollingEnabled { get; set; } = true;

        /// <summary>
        /// Both smooth scroll methods move at once without animation and do not look at
        /// SmoothScrollingEnabled, where Android animates the scroll.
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

        /// <summary>
        /// Moves no focus and always returns true; Android also gives focus to the first or last
        /// focusable view in the new visible area.
        /// </summary>
        public bool FullScroll(Android.Views.FocusSearchDirection direction)
        {
            ScrollTo(ScrollX, direction == Android.Views.FocusSearchDirection.Up ? 0 : Math.Max(0, (GetChildAt(0)?.Height ?? 0) - Height));
            return true;
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool FillViewport { get; set; }

        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
    }
}
