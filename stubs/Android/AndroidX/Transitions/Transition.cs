// Stand-in of Android for this project: androidx.transition's Transition and TransitionValues, an
// animation between a scene's captured start and end values (made by CreateAnimator).
using Android.Animation;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Transitions
{
    public abstract class Transition : Java.Lang.Object
    {
        protected Transition()
        {
        }

        protected Transition(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public long Duration { get; private set; } = -1;

        public Transition SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public abstract void CaptureStartValues(TransitionValues transitionValues);

        public abstract void CaptureEndValues(TransitionValues transitionValues);

        public virtual Animator CreateAnimator(ViewGroup sceneRoot, TransitionValues startValues, TransitionValues endValues) => null;
    }

    public class TransitionValues : Java.Lang.Object
    {
        public TransitionValues()
        {
        }

        public TransitionValues(View view) => View = view;

        public View View { get; set; }

        public IDictionary<string, Java.Lang.Object> Values { get; } = new Dictionary<string, Java.Lang.Object>();
    }
}
