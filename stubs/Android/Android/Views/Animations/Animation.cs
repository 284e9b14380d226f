// Stand-in of Android for this project: android.view.animation.Animation. Nothing runs over time:
// a started animation ends at once, applying its transformation at time 1 and telling its listener.
namespace Android.Views.Animations
{
    public abstract partial class Animation : Java.Lang.Object
    {
        IAnimationListener listener;

        public event EventHandler<AnimationStartEventArgs> AnimationStart;

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;

        public virtual long Duration { get; set; }

        public long StartOffset { get; set; }

        public bool FillAfter { get; set; }

        public bool FillBefore { get; set; } = true;

        public bool FillEnabled { get; set; }

        public int RepeatCount { get; set; }

        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;

        public IInterpolator Interpolator { get; set; }

        public bool HasStarted { get; private set; }

        public bool HasEnded { get; private set; }

        public bool IsInitialized { get; private set; }

        public void SetAnimationListener(IAnimationListener listener) => this.listener = listener;

        public virtual void Initialize(int width, int height, int parentWidth, int parentHeight) => IsInitialized = true;

        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t)
        {
        }

        public virtual bool WillChangeBounds() => true;

        public virtual bool WillChangeTransformationMatrix() => true;

        /// <summary>
        /// Only marks the animation as started. Nothing runs and no listener hears of it until Run
        /// is called with a view.
        /// </summary>
        public void Start() => HasStarted = true;

        public void StartNow() => HasStarted = true;

        /// <summary>
        /// Sets HasEnded without telling the listener, while Android fires onAnimationEnd for a
        /// started animation that has not yet ended.
        /// </summary>
        public virtual void Cancel() => HasEnded = true;

        public virtual void Reset()
        {
            HasStarted = false;
            HasEnded = false;
        }

        internal void Run(View view)
        {
            var parent = view.Parent as View;
            Initialize(view.Width, view.Height, parent?.Width ?? 0, parent?.Height ?? 0);
            HasStarted = true;
            listener?.OnAnimationStart(this);
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            // Interpolator, RepeatCount and the AnimationRepeat event are never used, because time
            // 1 is applied once with no interpolating.
            ApplyTransformation(1f, new Transformation());
            HasEnded = true;
            listener?.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }

        public interface IAnimationListener : Android.Runtime.IJavaObject
        {
            void OnAnimationStart(Animation animation);

            void OnAnimationEnd(Animation animation);

            void OnAnimationRepeat(Animation animation);
        }

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation) => Animation = animation;

            public Animation Animation { get; }
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation) => Animation = animation;

            public Animation Animation { get; }
        }

        public class AnimationRepeatEventArgs : EventArgs
        {
            public AnimationRepeatEventArgs(Animation animation) => Animation = animation;

            public Animation Animation { get; }
        }
    }

    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }
}
