using Android.Graphics;
using Android.Graphics.Drawables;

namespace Nornetix.UI.Droid.Framework.Drawables
{
    /// <summary>
    /// An arc of a circle fitted into the bounds, drawn as a line; its level
    /// (0 to 10000) is the part of the sweep drawn, so it serves as a progress ring.
    /// </summary>
    public class ArcDrawable : Drawable
    {
        private readonly Paint paint = new Paint(PaintFlags.AntiAlias);
        private readonly float startAngle;
        private readonly float sweepAngle;

        public ArcDrawable(float startAngle, float sweepAngle, int lineWidth)
        {
            this.startAngle = startAngle;
            this.sweepAngle = sweepAngle;
            paint.SetStyle(Paint.Style.Stroke);
            LineWidth = lineWidth;
        }

        public Color Color
        {
            get => paint.Color;
            set
            {
                paint.Color = value;
                InvalidateSelf();
            }
        }

        public int LineWidth
        {
            get => (int)paint.StrokeWidth;
            set
            {
                paint.StrokeWidth = value;
                InvalidateSelf();
            }
        }

        public override void Draw(Canvas canvas)
        {
            // The line is centred on the oval, so the oval is inset by half the line width to keep
            // the whole line inside the bounds.
            var inset = paint.StrokeWidth / 2;
            var oval = new RectF(Bounds.Left + inset, Bounds.Top + inset, Bounds.Right - inset, Bounds.Bottom - inset);
            canvas.DrawArc(oval, startAngle, sweepAngle * Level / 10000f, false, paint);
        }

        public override void SetAlpha(int alpha)
        {
            paint.Alpha = alpha;
            InvalidateSelf();
        }

        public override void SetColorFilter(ColorFilter? colorFilter)
        {
            paint.SetColorFilter(colorFilter);
            InvalidateSelf();
        }

        public override int Opacity => (int)Format.Translucent;
    }
}
