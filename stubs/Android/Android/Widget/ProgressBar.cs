// Stand-in of Android for this project: android.widget.ProgressBar and SeekBar; they keep their
// progress, range and drawables, and a seek bar tells its listener when its progress is set.
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
        {
        }

        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual int Progress
        {
            get => progress;
            set => SetProgress(value, false);
        }

        /// <summary>
        /// The animate argument is ignored, and unlike Android, which ignores a progress set while
        /// the bar is indeterminate, this stub clamps and stores it even when Indeterminate is
        /// true.
        /// </summary>
        public virtual void SetProgress(int value, bool animate)
        {
            value = Math.Clamp(value, Min, Max);
            if (progress == value)
                return;
            progress = value;
            OnProgressChanged(value, false);
        }

        internal virtual void OnProgressChanged(int value, bool fromUser)
        {
        }

        /// <summary>
        /// Stored as given; Android clamps secondary progress into the Min to Max range.
        /// </summary>
        public int SecondaryProgress { get; set; }

        /// <summary>
        /// Setting Max or Min leaves the current progress as it is, while Android pulls the
        /// progress back into the new range at once. For example, progress 80 stays 80 here after
        /// Max is set to 50.
        /// </summary>
        public virtual int Max { get; set; } = 100;

        public virtual int Min { get; set; }

        public bool Indeterminate { get; set; }

        public Drawable ProgressDrawable { get; set; }

        public Drawable IndeterminateDrawable { get; set; }

        public ColorStateList ProgressTintList { get; set; }

        public ColorStateList ProgressBackgroundTintList { get; set; }

        public ColorStateList IndeterminateTintList { get; set; }

        public void IncrementProgressBy(int diff) => Progress += diff;
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context)
        {
        }

        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected AbsSeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Drawable Thumb { get; private set; }

        public virtual void SetThumb(Drawable thumb) => Thumb = thumb;

        public ColorStateList ThumbTintList { get; set; }

        public int ThumbOffset { get; set; }
    }

    public class SeekBar : AbsSeekBar
    {
        IOnSeekBarChangeListener listener;

        public SeekBar(Context context) : base(context)
        {
        }

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// This event and StopTrackingTouch are never raised by this stub, since it handles no
        /// touches; Android raises them when the user starts and stops dragging.
        /// </summary>
        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;

        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => listener = l;

        internal override void OnProgressChanged(int value, bool fromUser)
        {
            listener?.OnProgressChanged(this, value, fromUser);
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, fromUser));
        }

        public interface IOnSeekBarChangeListener : IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);

            void OnStartTrackingTouch(SeekBar seekBar);

            void OnStopTrackingTouch(SeekBar seekBar);
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }

            public int Progress { get; }

            public bool FromUser { get; }
        }

        public class StartTrackingTouchEventArgs : EventArgs
        {
            public StartTrackingTouchEventArgs(SeekBar seekBar) => SeekBar = seekBar;

            public SeekBar SeekBar { get; }
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
            public StopTrackingTouchEventArgs(SeekBar seekBar) => SeekBar = seekBar;

            public SeekBar SeekBar { get; }
        }
    }
}
