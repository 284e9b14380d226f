using Android.Graphics;
using Android.Graphics.Drawables;

namespace Nornetix.UI.Droid.Framework.Drawables
{
    /// <summary>
    /// A stroked arc from StartAngle over SweepAngle degrees, inset by half the line so it fits its
    /// bounds. Its level (0..10000, as a progress bar sets it) is the part of the sweep drawn.
    /// </summary>
    public class ArcDrawable : Drawable
    {
        private readonly Paint paint = new Paint { AntiAlias = true };

        public ArcDrawable(float startAngle, float sweepAngle, int lineWidth)
        {
            StartAngle = startAngle;
            SweepAngle = sweepAngle;
            LineWidth = lineWidth;
            paint.SetStyle(Paint.Style.Stroke);
        }

        public float StartAngle { get; }

        public float SweepAngle { get; }

        public int LineWidth { get; set; }

        public Color Color { get; set; } = Color.Black;

        public override void Draw(Canvas canvas)
        {
            paint.Color = Color;
            paint.StrokeWidth = LineWidth;
            var half = LineWidth / 2f;
            var oval = new RectF(Bounds.Left + half, Bounds.Top + half, Bounds.Right - half, Bounds.Bottom - half);
            var sweep = SweepAngle * Level / 10000f;
            canvas.DrawArc(oval, StartAngle, sweep, false, paint);
        }

        public override void SetAlpha(int alpha) => paint.Alpha = alpha;

        public override void SetColorFilter(ColorFilter? colorFilter)
        {
        }

        public override int Opacity => (int)Format.Translucent;
    }
}
