// Stand-in of Android for this project: android.graphics.Path, an outline to draw; it keeps nothing.
namespace Android.Graphics
{
    public class Path : Java.Lang.Object
    {
        /// <summary>
        /// Every method of this stub is empty, so a Path keeps no outline, while Android's methods
        /// build one.
        /// </summary>
        public void MoveTo(float x, float y)
        {
        }

        public void LineTo(float x, float y)
        {
        }

        public void QuadTo(float x1, float y1, float x2, float y2)
        {
        }

        public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3)
        {
        }

        public void AddRect(RectF rect, Direction dir)
        {
        }

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir)
        {
        }

        public void AddRoundRect(RectF rect, float[] radii, Direction dir)
        {
        }

        public void AddCircle(float x, float y, float radius, Direction dir)
        {
        }

        public void Close()
        {
        }

        public void Reset()
        {
        }

        public enum Direction
        {
            Cw = 0,
            Ccw = 1,
        }
    }
}
