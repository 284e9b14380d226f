/*
 * Converts cross-platform color values and hex strings into Android Color values and replaces a
 * color's alpha.
 */
using Android.Graphics;
using AndroidX.Core.Graphics;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ColorExtensions
    {
        public static Color AndroidColor(this CrossCutting.Colors.Color color)
        {
            // The Android constructor takes components in red, green, blue, alpha order, matching
            // the fields passed.
            return new Color(color.R, color.G, color.B, color.A);
        }

        public static Color AndroidColorOrTransparent(this CrossCutting.Colors.Color? color)
        {
            if (color.HasValue)
            {
                return new Color(color.Value.R, color.Value.G, color.Value.B, color.Value.A);
            }

            return Color.Transparent;
        }

        public static Color HexAsColor(this string hex)
        {
            return Color.ParseColor(hex);
        }

        public static Color ColorWithAlpha(this Color color, float alpha)
        {
            // Alpha is a 0–1 fraction scaled to 0–255 and truncated, replacing the existing alpha;
            // for example 0.5 gives (int)127.5 = 127.
            return new Color(ColorUtils.SetAlphaComponent(color, (int)(255 * alpha)));
        }
    }
}
