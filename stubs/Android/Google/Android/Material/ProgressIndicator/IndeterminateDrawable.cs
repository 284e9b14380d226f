// Stand-in of Android for this project: com.google.android.material.progressindicator's
// IndeterminateDrawable, a spinning progress drawable, and the circular indicator's spec (colours,
// track thickness, size). Nothing spins; the drawable is as wide and high as the spec's size.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

namespace Google.Android.Material.ProgressIndicator
{
    public class IndeterminateDrawable : Drawable
    {
        private IndeterminateDrawable(CircularProgressIndicatorSpec spec)
        {
            Spec = spec;
        }

        public CircularProgressIndicatorSpec Spec { get; }

        public override int IntrinsicWidth => Spec.IndicatorSize;

        public override int IntrinsicHeight => Spec.IndicatorSize;

        public static IndeterminateDrawable CreateCircularDrawable(Context context, CircularProgressIndicatorSpec spec) => new IndeterminateDrawable(spec);
    }

    public class CircularProgressIndicatorSpec : Java.Lang.Object
    {
        public CircularProgressIndicatorSpec(Context context, IAttributeSet attrs)
        {
        }

        public int[] IndicatorColors { get; set; } = new int[0];

        public int TrackThickness { get; set; }

        public int IndicatorSize { get; set; }
    }
}
