// Stand-in of Android for this project: android.animation.Animator. Nothing runs over time: Start
// ends the animation at once (see ValueAnimator) and tells the listeners.
namespace Android.Animation
{
    public abstract partial class Animator : Java.Lang.Object
    {
        readonly List<IAnimatorListener> listeners = new();

        public event EventHandler AnimationStart;

        public event EventHandler AnimationEnd;

        public event EventHandler AnimationCancel;

        public virtual long Duration { get; set; } = 300;

        public virtual long StartDelay { get; set; }

        public virtual bool IsRunning { get; protected set; }

        public virtual bool IsStarted => IsRunning;

        public virtual Animator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public virtual void SetInterpolator(ITimeInterpolator value)
        {
        }

        public virtual void SetTarget(Java.Lang.Object target)
        {
        }

        public void AddListener(IAnimatorListener listener) => listeners.Add(listener);

        public void RemoveListener(IAnimatorListener listener) => listeners.Remove(listener);

        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>
        /// Start calls Run and End before it returns, and StartDelay is never waited for, so
        /// listeners see start and end at once; in Android, a started animator runs and ends later.
        /// </summary>
        public virtual void Start()
        {
            IsRunning = true;
            foreach (var listener in listeners.ToList())
                listener.OnAnimationStart(this);
            AnimationStart?.Invoke(this, EventArgs.Empty);
            Run();
            End();
        }

        // The animation's own work, at its end value.
        internal virtual void Run()
        {
        }

        public virtual void End()
        {
            if (!IsRunning)
                return;
            IsRunning = false;
            foreach (var listener in listeners.ToList())
                listener.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            if (!IsRunning)
                return;
            foreach (var listener in listeners.ToList())
                listener.OnAnimationCancel(this);
            AnimationCancel?.Invoke(this, EventArgs.Empty);
            End();
        }

        public interface IAnimatorListener : Android.Runtime.IJavaObject
        {
            void OnAnimationStart(Animator animation);

            void OnAnimationEnd(Animator animation);

            void OnAnimationCancel(Animator animation);

            void OnAnimationRepeat(Animator animation);
        }
    }
}
