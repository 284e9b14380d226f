// Stand-in of AndroidX Core for this project: BlendModeCompat and BlendModeColorFilterCompat, a
// colour filter that keeps its colour and blend mode (nothing is drawn).
using Android.Graphics;

namespace AndroidX.Core.Graphics
{
    public enum BlendModeCompat
    {
        Clear,
        Src,
        Dst,
        SrcOver,
        DstOver,
        SrcIn,
        DstIn,
        SrcOut,
        DstOut,
        SrcAtop,
        DstAtop,
        Xor,
        Plus,
        Modulate,
        Screen,
        Overlay,
        Darken,
        Lighten,
        Multiply,
    }

    public class BlendModeColorFilterCompat
    {
        public static ColorFilter CreateBlendModeColorFilterCompat(int color, BlendModeCompat blendModeCompat)
            => new BlendModeColorFilter(color, blendModeCompat);

        public class BlendModeColorFilter : ColorFilter
        {
            public BlendModeColorFilter(int color, BlendModeCompat mode)
            {
                Color = color;
                Mode = mode;
            }

            public int Color { get; }

            public BlendModeCompat Mode { get; }
        }
    }
}
