// Stand-in of Android for this project: android.animation.AnimatorListenerAdapter, a listener with empty callbacks.
namespace Android.Animation
{
    public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
    {
        public virtual void OnAnimationStart(Animator animation)
        {
        }

        public virtual void OnAnimationEnd(Animator animation)
        {
        }

        public virtual void OnAnimationCancel(Animator animation)
        {
        }

        public virtual void OnAnimationRepeat(Animator animation)
        {
        }
    }
}
