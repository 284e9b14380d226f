/*
 * Transition that animates a view's rotation. The rotation is captured under one key before and
 * after a scene change, and an animator from the start angle to the end angle is created only when
 * the two differ.
 */
using Android.Animation;
using Android.Views;
using Android.Widget;
using AndroidX.Transitions;

namespace Nornetix.UI.Droid.Framework.Transitions
{
    public class Rotate : AndroidX.Transitions.Transition
    {
        private static readonly string PROPNAME_ROTATION = "android:rotate:rotation";

        public Rotate(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Rotate() : base()
        {
        }

        public override void CaptureStartValues(TransitionValues transitionValues)
        {
            transitionValues.Values[PROPNAME_ROTATION] = transitionValues.View.Rotation;
        }

        public override void CaptureEndValues(TransitionValues transitionValues)
        {
            transitionValues.Values[PROPNAME_ROTATION] = transitionValues.View.Rotation;
        }

        public override Animator CreateAnimator(ViewGroup sceneRoot, TransitionValues startValues, TransitionValues endValues)
        {
            // No animator is made for views that appear or disappear, because one side of the
            // capture is then missing.
            if (startValues == null || endValues == null)
            {
                return null;
            }

            View view = endValues.View;
            float startRotate = (float)startValues.Values[PROPNAME_ROTATION];
            float endRotation = (float)endValues.Values[PROPNAME_ROTATION];

            if (startRotate != endRotation)
            {
                // The view already holds the end angle when the animator is created, so it is set
                // back to the start angle first to avoid a jump.
                view.Rotation = startRotate;
                return ObjectAnimator.OfFloat(view, "Rotation", startRotate, endRotation);
            }

            return null;
        }
    }
}
