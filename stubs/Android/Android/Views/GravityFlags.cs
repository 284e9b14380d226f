// Stand-in of Android for this project: android.view.Gravity's flags, and Gravity.Apply.
using Android.Graphics;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        AxisSpecified = 1,
        AxisPullBefore = 2,
        AxisPullAfter = 4,
        AxisClip = 8,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        HorizontalGravityMask = 7,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
        VerticalGravityMask = 112,
        Center = 17,
        Fill = 119,
        RelativeLayoutDirection = 0x800000,
        Start = 0x800003,
        End = 0x800005,
    }

    public static class Gravity
    {
        public static void Apply(GravityFlags gravity, int w, int h, Rect container, Rect outRect)
        {
            var horizontal = gravity & GravityFlags.HorizontalGravityMask;
            var vertical = gravity & GravityFlags.VerticalGravityMask;
            // Fill gravity still gives a w-wide box at the container's left, while Android
            // stretches it to both edges. Clip flags are ignored.
            var left = horizontal switch
            {
                GravityFlags.CenterHorizontal => container.Left + (container.Width() - w) / 2,
                GravityFlags.Right => container.Right - w,
                _ => container.Left,
            };
            var top = vertical switch
            {
                GravityFlags.CenterVertical => container.Top + (container.Height() - h) / 2,
                GravityFlags.Bottom => container.Bottom - h,
                _ => container.Top,
            };
            outRect.Set(left, top, left + w, top + h);
        }
    }
}
