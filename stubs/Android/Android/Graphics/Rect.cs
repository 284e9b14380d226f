// Stand-in of Android for this project: android.graphics.Rect, an integer rectangle.
namespace Android.Graphics
{
    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom) => Set(left, top, right, bottom);

        public Rect(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        /// <summary>
        /// Dividing rounds toward zero while Android shifts and rounds down, so Left -3, Right 0
        /// gives -1 here and -2 on Android.
        /// </summary>
        public int CenterX() => (Left + Right) / 2;

        public int CenterY() => (Top + Bottom) / 2;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public void Set(Rect src) => Set(src.Left, src.Top, src.Right, src.Bottom);

        public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;

        public void SetEmpty() => Set(0, 0, 0, 0);

        public bool IsEmpty => Left >= Right || Top >= Bottom;

        public void Offset(int dx, int dy) => Set(Left + dx, Top + dy, Right + dx, Bottom + dy);
    }
}
