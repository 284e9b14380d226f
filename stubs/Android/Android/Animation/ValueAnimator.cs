// Stand-in of Android for this project: android.animation.ValueAnimator. Started, it jumps to its
// last value and tells its update listeners once.
namespace Android.Animation
{
    /// <summary>
    /// Ignores Duration and RepeatCount: on Android the update listeners hear every frame over the
    /// duration, and again on each repeat, not just once.
    /// </summary>
    public class ValueAnimator : Animator
    {
        readonly List<IAnimatorUpdateListener> updateListeners = new();
        Java.Lang.Object[] values = new Java.Lang.Object[0];

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public Java.Lang.Object AnimatedValue { get; private set; }

        public float AnimatedFraction { get; private set; }

        public int RepeatCount { get; set; }

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator().With(values.Select(v => (Java.Lang.Object)v));

        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator().With(values.Select(v => (Java.Lang.Object)v));

        public void SetFloatValues(params float[] values) => With(values.Select(v => (Java.Lang.Object)v));

        public void SetIntValues(params int[] values) => With(values.Select(v => (Java.Lang.Object)v));

        ValueAnimator With(IEnumerable<Java.Lang.Object> newValues)
        {
            values = newValues.ToArray();
            return this;
        }

        public new ValueAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void AddUpdateListener(IAnimatorUpdateListener listener) => updateListeners.Add(listener);

        public void RemoveAllUpdateListeners() => updateListeners.Clear();

        internal override void Run()
        {
            AnimatedFraction = 1f;
            AnimatedValue = values.LastOrDefault();
            foreach (var listener in updateListeners.ToList())
                listener.OnAnimationUpdate(this);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        public interface IAnimatorUpdateListener : Android.Runtime.IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) => Animation = animation;

            public ValueAnimator Animation { get; }
        }
    }
}
