using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Nornetix.UI.Droid.Helpers
{
    /// <summary>
    /// Drawables built in code: plain rectangles, the list divider, rounded backgrounds and the
    /// two layers of a progress bar.
    /// </summary>
    public static class DrawableFactory
    {
        private const string ListDividerColor = "#E1E1E1";

        public static Drawable Rectangle(int width, int height, Color color)
        {
            var drawable = new GradientDrawable();
            drawable.SetShape(ShapeType.Rectangle);
            drawable.SetColor(color.ToArgb());
            drawable.SetSize(width, height);
            return drawable;
        }

        /// <summary>
        /// A 1 px line in the list divider colour.
        /// </summary>
        public static Drawable DefaultListDivider(Context context)
        {
            return Rectangle(1, 1, Color.ParseColor(ListDividerColor));
        }

        public static Drawable RoundCorners(ColorStateList color, DevicePoint radius)
        {
            var drawable = new GradientDrawable();
            drawable.SetColor(color);
            drawable.SetCornerRadius(radius.Px);
            return drawable;
        }

        /// <summary>
        /// Background and progress layers under the ids a ProgressBar looks them up by; the bar sets
        /// the progress layer's level only, so the background is drawn whole (full level).
        /// </summary>
        public static Drawable ProgressBar(Drawable background, Drawable progress)
        {
            background.SetLevel(10000);
            var drawable = new LayerDrawable(new[] { background, progress });
            drawable.SetId(0, Android.Resource.Id.Background);
            drawable.SetId(1, Android.Resource.Id.Progress);
            return drawable;
        }
    }
}
