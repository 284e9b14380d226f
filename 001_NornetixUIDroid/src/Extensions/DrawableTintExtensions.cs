using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    public static class DrawableTintExtensions
    {
        /// <summary>
        /// A filled circle of the given diameter in pixels.
        /// </summary>
        public static Drawable Circle(this int diameter, Color color)
        {
            var circle = new GradientDrawable();
            circle.SetShape(ShapeType.Oval);
            circle.SetColor(color.ToArgb());
            circle.SetSize(diameter, diameter);
            return circle;
        }

        /// <summary>
        /// Tints every compound drawable of the text view (left, top, right, bottom).
        /// </summary>
        public static void SetDrawablesTint(this TextView view, Color color)
        {
            foreach (var drawable in view.CompoundDrawables)
                drawable?.SetTint(color.ToArgb());
        }
    }
}
