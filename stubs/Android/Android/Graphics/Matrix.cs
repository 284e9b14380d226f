// Stand-in of Android for this project: android.graphics.Matrix, a 2D affine transform.
namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        // [scaleX, skewX, transX, skewY, scaleY, transY]
        readonly float[] v = { 1, 0, 0, 0, 1, 0 };

        public bool IsIdentity => v[0] == 1 && v[1] == 0 && v[2] == 0 && v[3] == 0 && v[4] == 1 && v[5] == 0;

        public void Reset() => Set(1, 0, 0, 0, 1, 0);

        /// <summary>
        /// A null src throws here, while Android resets the matrix to identity.
        /// </summary>
        public void Set(Matrix src) => Set(src.v[0], src.v[1], src.v[2], src.v[3], src.v[4], src.v[5]);

        void Set(float a, float b, float c, float d, float e, float f)
        {
            v[0] = a; v[1] = b; v[2] = c; v[3] = d; v[4] = e; v[5] = f;
        }

        public void SetScale(float sx, float sy) => Set(sx, 0, 0, 0, sy, 0);

        public void SetTranslate(float dx, float dy) => Set(1, 0, dx, 0, 1, dy);

        public bool PostTranslate(float dx, float dy)
        {
            v[2] += dx;
            v[5] += dy;
            return true;
        }

        public bool PostScale(float sx, float sy)
        {
            v[0] *= sx; v[1] *= sx; v[2] *= sx;
            v[3] *= sy; v[4] *= sy; v[5] *= sy;
            return true;
        }

        public bool PreTranslate(float dx, float dy)
        {
            v[2] += v[0] * dx + v[1] * dy;
            v[5] += v[3] * dx + v[4] * dy;
            return true;
        }

        public bool PreScale(float sx, float sy)
        {
            v[0] *= sx; v[3] *= sx;
            v[1] *= sy; v[4] *= sy;
            return true;
        }

        // Maps src onto dst: scaled to fit (Fill: each axis alone) and placed at the start, centre or end.
        public bool SetRectToRect(RectF src, RectF dst, ScaleToFit stf)
        {
            if (src.Width() <= 0 || src.Height() <= 0)
            {
                Reset();
                return false;
            }
            var sx = dst.Width() / src.Width();
            var sy = dst.Height() / src.Height();
            if (stf != ScaleToFit.Fill)
                sx = sy = Math.Min(sx, sy);
            var dx = dst.Left - src.Left * sx;
            var dy = dst.Top - src.Top * sy;
            if (stf == ScaleToFit.Center || stf == ScaleToFit.End)
            {
                var diffX = dst.Width() - src.Width() * sx;
                var diffY = dst.Height() - src.Height() * sy;
                if (stf == ScaleToFit.Center)
                {
                    diffX /= 2;
                    diffY /= 2;
                }
                dx += diffX;
                dy += diffY;
            }
            Set(sx, 0, dx, 0, sy, dy);
            return true;
        }

        /// <summary>
        /// The last row is always 0, 0, 1, because this stub keeps only the six affine entries
        /// while Android's matrix can also hold perspective.
        /// </summary>
        public void GetValues(float[] values) => Array.Copy(new[] { v[0], v[1], v[2], v[3], v[4], v[5], 0f, 0f, 1f }, values, 9);

        public void MapPoints(float[] pts)
        {
            for (var i = 0; i + 1 < pts.Length; i += 2)
            {
                var x = pts[i];
                var y = pts[i + 1];
                pts[i] = v[0] * x + v[1] * y + v[2];
                pts[i + 1] = v[3] * x + v[4] * y + v[5];
            }
        }

        public enum ScaleToFit
        {
            Fill = 0,
            Start = 1,
            Center = 2,
            End = 3,
        }

        public const int MscaleX = 0;
        public const int MskewX = 1;
        public const int MtransX = 2;
        public const int MskewY = 3;
        public const int MscaleY = 4;
        public const int MtransY = 5;
    }
}
