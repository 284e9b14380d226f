// Stand-in of Android for this project: androidx.core.graphics.ColorUtils.
namespace AndroidX.Core.Graphics
{
    public static class ColorUtils
    {
        /// <summary>
        /// Alpha is unchecked; the library throws outside 0–255.
        /// </summary>
        public static int SetAlphaComponent(int color, int alpha) => (color & 0x00ffffff) | (alpha << 24);

        public static int BlendARGB(int color1, int color2, float ratio)
        {
            int Mix(int shift) => (int)(((color1 >> shift) & 0xff) * (1 - ratio) + ((color2 >> shift) & 0xff) * ratio) << shift;
            return Mix(24) | Mix(16) | Mix(8) | Mix(0);
        }
    }
}
