// Stand-in of Android for this project: android.graphics.Canvas; it keeps its save count and
// size, and drawing on it does nothing.
namespace Android.Graphics
{
    public partial class Canvas : Java.Lang.Object
    {
        int saveCount = 1;

        public Canvas()
        {
        }

        public Canvas(Bitmap bitmap) => Bitmap = bitmap;

        internal Bitmap Bitmap { get; }

        public int Width => Bitmap?.Width ?? 0;

        public int Height => Bitmap?.Height ?? 0;

        public int SaveCount => saveCount;

        public int Save() => saveCount++;

        public void Restore()
        {
            // Extra restores are ignored; Android throws when restores outnumber saves.
            if (saveCount > 1)
                saveCount--;
        }

        /// <summary>
        /// A count below 1 is raised to 1, where Android throws.
        /// </summary>
        public void RestoreToCount(int count) => saveCount = Math.Max(1, count);

        public void Translate(float dx, float dy)
        {
        }

        public void Scale(float sx, float sy)
        {
        }

        public void Rotate(float degrees)
        {
        }

        public void Rotate(float degrees, float px, float py)
        {
        }

        public void Concat(Matrix matrix)
        {
        }

        /// <summary>
        /// Every clip here reports true, whatever the rectangle or path; Android returns false when
        /// the clip becomes empty.
        /// </summary>
        public bool ClipRect(int left, int top, int right, int bottom) => true;

        public bool ClipRect(float left, float top, float right, float bottom) => true;

        public bool ClipRect(Rect rect) => true;

        public bool ClipRect(RectF rect) => true;

        public bool ClipPath(Path path) => true;

        public void DrawColor(Color color)
        {
        }

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
        {
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
        }

        public void DrawRect(Rect r, Paint paint)
        {
        }

        public void DrawRect(RectF rect, Paint paint)
        {
        }

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }

        public void DrawRoundRect(float left, float top, float right, float bottom, float rx, float ry, Paint paint)
        {
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }

        public void DrawOval(RectF oval, Paint paint)
        {
        }

        public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint)
        {
        }

        public void DrawPath(Path path, Paint paint)
        {
        }

        public void DrawText(string text, float x, float y, Paint paint)
        {
        }

        public void DrawText(Java.Lang.ICharSequence text, int start, int end, float x, float y, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
        {
        }
    }
}
