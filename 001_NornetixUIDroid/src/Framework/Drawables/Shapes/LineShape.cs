/*
 * Draws a horizontal line across the full width at half the shape's height, using the given paint.
 * Resizing needs no extra work.
 */
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;

namespace Nornetix.UI.Droid.Framework.Drawables.Shapes
{
    public class LineShape : Shape
    {
        public override void Draw(Canvas canvas, Paint paint)
        {
            canvas.DrawLine(0, Height / 2, Width, Height / 2, paint);
        }

        protected override void OnResize(float width, float height)
        {
        }
    }
}
