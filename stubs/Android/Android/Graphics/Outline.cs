// Stand-in of Android for this project: android.graphics.Outline, a rectangle, rounded rectangle or oval.
namespace Android.Graphics
{
    public sealed class Outline : Java.Lang.Object
    {
        public Rect Rect { get; } = new Rect();

        public float Radius { get; private set; }

        public bool IsOval { get; private set; }

        public float Alpha { get; set; } = 1f;

        public void SetRect(int left, int top, int right, int bottom) => SetRoundRect(left, top, right, bottom, 0);

        public void SetRoundRect(int left, int top, int right, int bottom, float radius)
        {
            Rect.Set(left, top, right, bottom);
            Radius = radius;
            IsOval = false;
        }

        /// <summary>
        /// Android makes a square's oval a round rectangle; here it stays oval, Radius unchanged.
        /// </summary>
        public void SetOval(int left, int top, int right, int bottom)
        {
            Rect.Set(left, top, right, bottom);
            IsOval = true;
        }
    }
}
