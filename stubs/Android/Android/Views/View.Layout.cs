// Stand-in of Android for this project: android.view.View's size, padding, measuring, layout and
// drawing. Measure and Layout run the view's callbacks when called (by the code, or by the layout
// pass of the window the view is in: ViewGroup.Layout.cs).
using Android.Graphics;

namespace Android.Views
{
    public partial class View
    {
        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int MinimumWidth { get; set; }

        public int MinimumHeight { get; set; }

        protected int SuggestedMinimumWidth => Math.Max(MinimumWidth, Background?.IntrinsicWidth ?? 0);

        protected int SuggestedMinimumHeight => Math.Max(MinimumHeight, Background?.IntrinsicHeight ?? 0);

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public int PaddingStart => PaddingLeft;

        public int PaddingEnd => PaddingRight;

        public int ScrollX { get; set; }

        public int ScrollY { get; set; }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);

        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;

        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        /// <summary>
        /// OnMeasure runs on every call with no cache here, and nothing checks that it called
        /// SetMeasuredDimension; Android throws IllegalStateException when it did not.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            => SetMeasuredDimension(GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec));

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public static int GetDefaultSize(int size, int measureSpec)
            => MeasureSpec.GetMode(measureSpec) is MeasureSpecMode.AtMost or MeasureSpecMode.Exactly ? MeasureSpec.GetSize(measureSpec) : size;

        public static int ResolveSize(int size, int measureSpec) => MeasureSpec.GetMode(measureSpec) switch
        {
            MeasureSpecMode.Exactly => MeasureSpec.GetSize(measureSpec),
            MeasureSpecMode.AtMost => Math.Min(size, MeasureSpec.GetSize(measureSpec)),
            _ => size,
        };

        public virtual void Layout(int l, int t, int r, int b)
        {
            int oldL = Left, oldT = Top, oldR = Right, oldB = Bottom;
            var changed = l != oldL || t != oldT || r != oldR || b != oldB;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (r - l != oldR - oldL || b - t != oldB - oldT)
                OnSizeChanged(r - l, b - t, oldR - oldL, oldB - oldT);
            OnLayout(changed, l, t, r, b);
            if (changed)
                DispatchLayoutChange(l, t, r, b, oldL, oldT, oldR, oldB);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            Background?.Draw(canvas);
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        /// <summary>
        /// Same as the window location here; Android adds the window's own position on the screen.
        /// </summary>
        public void GetLocationOnScreen(int[] outLocation) => GetLocationInWindow(outLocation);

        /// <summary>
        /// Parents' scroll offsets and scale or rotation are left out here; Android applies them.
        /// </summary>
        public void GetLocationInWindow(int[] outLocation)
        {
            int x = 0, y = 0;
            for (View view = this; view != null; view = view.Parent as View)
            {
                x += view.Left + (int)view.TranslationX;
                y += view.Top + (int)view.TranslationY;
            }
            outLocation[0] = x;
            outLocation[1] = y;
        }

        /// <summary>
        /// The rect is not clipped to the parents' bounds here as Android clips it; the result is
        /// only whether the view is shown and has a size.
        /// </summary>
        public bool GetGlobalVisibleRect(Rect r)
        {
            var location = new int[2];
            GetLocationInWindow(location);
            r.Set(location[0], location[1], location[0] + Width, location[1] + Height);
            return IsShown && Width > 0 && Height > 0;
        }

        public void GetHitRect(Rect outRect) => outRect.Set(Left, Top, Right, Bottom);

        public void GetDrawingRect(Rect outRect) => outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);

        public virtual void ScrollTo(int x, int y)
        {
            int oldX = ScrollX, oldY = ScrollY;
            ScrollX = x;
            ScrollY = y;
            if (oldX != x || oldY != y)
                OnScrollChanged(x, y, oldX, oldY);
        }

        public virtual void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
        }
    }
}
