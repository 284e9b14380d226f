// Stand-in of Android for this project: android.graphics.RectF, a float rectangle.
namespace Android.Graphics
{
    public class RectF : Java.Lang.Object
    {
        public RectF()
        {
        }

        public RectF(float left, float top, float right, float bottom) => Set(left, top, right, bottom);

        /// <summary>
        /// A null r throws here, while Android gives an all-zero rectangle.
        /// </summary>
        public RectF(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }

        public float Width() => Right - Left;

        public float Height() => Bottom - Top;

        public float CenterX() => (Left + Right) / 2;

        public float CenterY() => (Top + Bottom) / 2;

        public void Set(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public bool Contains(float x, float y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
    }
}
