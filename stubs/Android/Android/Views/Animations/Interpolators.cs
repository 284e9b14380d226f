// Stand-in of Android for this project: android.view.animation's interpolators (their curves).
using Android.Content;
using Android.Util;

namespace Android.Views.Animations
{
    public abstract class BaseInterpolator : Java.Lang.Object, IInterpolator
    {
        public abstract float GetInterpolation(float input);
    }

    public class LinearInterpolator : BaseInterpolator
    {
        public LinearInterpolator()
        {
        }

        public LinearInterpolator(Context context, IAttributeSet attrs)
        {
        }

        public override float GetInterpolation(float input) => input;
    }

    public class AccelerateInterpolator : BaseInterpolator
    {
        readonly float factor;

        public AccelerateInterpolator() : this(1f)
        {
        }

        public AccelerateInterpolator(float factor) => this.factor = factor;

        public override float GetInterpolation(float input) => (float)Math.Pow(input, 2 * factor);
    }

    public class DecelerateInterpolator : BaseInterpolator
    {
        readonly float factor;

        public DecelerateInterpolator() : this(1f)
        {
        }

        public DecelerateInterpolator(float factor) => this.factor = factor;

        public override float GetInterpolation(float input) => 1f - (float)Math.Pow(1f - input, 2 * factor);
    }

    public class AccelerateDecelerateInterpolator : BaseInterpolator
    {
        public override float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2.0) + 0.5f;
    }

    public class OvershootInterpolator : BaseInterpolator
    {
        readonly float tension;

        public OvershootInterpolator() : this(2f)
        {
        }

        public OvershootInterpolator(float tension) => this.tension = tension;

        public override float GetInterpolation(float t)
        {
            t -= 1f;
            return t * t * ((tension + 1) * t + tension) + 1f;
        }
    }
}
