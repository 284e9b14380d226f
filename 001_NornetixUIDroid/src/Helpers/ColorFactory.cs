/*
 * Builds a button ColorStateList: the given color when enabled, and a gray of matching brightness
 * with the same alpha when disabled.
 */
using Android.Content.Res;
using Android.Graphics;

namespace Nornetix.UI.Droid.Helpers
{
    public static class ColorFactory
    {
        public static ColorStateList Button(Color color)
        {
            // Weighted luminance; for example, pure red (255, 0, 0) gives 76.
            int uncheckedValue =
                (int)(color.R * 0.3f + color.G * 0.59f + color.B * 0.11f);

            var uncheckedButtonColor =
                new Android.Graphics.Color(uncheckedValue, uncheckedValue, uncheckedValue, color.A);

            // The disabled set comes first because the first matching state set wins; the empty
            // set matches everything else.
            return new ColorStateList(
                new int[][]
                {
                    new int[] { -Android.Resource.Attribute.StateEnabled },
                    new int[] { }
                },
                new[] { uncheckedButtonColor.ToArgb(), color.ToArgb() });
        }
    }
}
