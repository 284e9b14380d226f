// Stand-in of Android for this project: android.view.ViewPropertyAnimator. Nothing animates over
// time: an animation ends at once, so each property is set to its end value when named, and the
// start and end actions and listener run when given.
using Android.Animation;

namespace Android.Views
{
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;

        internal ViewPropertyAnimator(View view) => this.view = view;

        public long Duration { get; private set; } = 300;

        public long StartDelay { get; private set; }

        ViewPropertyAnimator Change(Action change)
        {
            change();
            return this;
        }

        public ViewPropertyAnimator Alpha(float value) => Change(() => view.Alpha = value);

        public ViewPropertyAnimator AlphaBy(float value) => Change(() => view.Alpha += value);

        public ViewPropertyAnimator Rotation(float value) => Change(() => view.Rotation = value);

        public ViewPropertyAnimator RotationBy(float value) => Change(() => view.Rotation += value);

        public ViewPropertyAnimator TranslationX(float value) => Change(() => view.TranslationX = value);

        public ViewPropertyAnimator TranslationY(float value) => Change(() => view.TranslationY = value);

        public ViewPropertyAnimator TranslationXBy(float value) => Change(() => view.TranslationX += value);

        public ViewPropertyAnimator TranslationYBy(float value) => Change(() => view.TranslationY += value);

        public ViewPropertyAnimator ScaleX(float value) => Change(() => view.ScaleX = value);

        public ViewPropertyAnimator ScaleY(float value) => Change(() => view.ScaleY = value);

        public ViewPropertyAnimator X(float value) => Change(() => view.SetX(value));

        public ViewPropertyAnimator Y(float value) => Change(() => view.SetY(value));

        public ViewPropertyAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public ViewPropertyAnimator SetStartDelay(long delay)
        {
            StartDelay = delay;
            return this;
        }

        /// <summary>
        /// The interpolator is ignored; Android uses it to shape each animation's progress.
        /// </summary>
        public ViewPropertyAnimator SetInterpolator(ITimeInterpolator interpolator) => this;

        public ViewPropertyAnimator SetListener(Animator.IAnimatorListener listener)
        {
            // Both calls pass null as the animation, where Android passes the animator that runs
            // it.
            listener?.OnAnimationStart(null);
            listener?.OnAnimationEnd(null);
            return this;
        }

        public ViewPropertyAnimator WithStartAction(Action runnable) => Change(runnable);

        public ViewPropertyAnimator WithEndAction(Action runnable) => Change(runnable);

        /// <summary>
        /// Does nothing; Android draws the view in a hardware layer while the animation runs.
        /// </summary>
        public ViewPropertyAnimator WithLayer() => this;

        public void Start()
        {
        }

        public void Cancel()
        {
        }
    }
}
