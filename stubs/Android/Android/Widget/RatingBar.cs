// Stand-in of Android for this project: android.widget.RatingBar, a seek bar of stars; it keeps
// its rating and raises RatingBarChange when the rating is set.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class RatingBar : AbsSeekBar
    {
        float rating;

        public RatingBar(Context context) : base(context)
        {
        }

        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected RatingBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        public int NumStars { get; set; } = 5;

        public float StepSize { get; set; } = 0.5f;

        public bool IsIndicator { get; set; }

        public float Rating
        {
            get => rating;
            // The value is stored as given. Android snaps the rating to StepSize through the bar's
            // progress and keeps it within zero to NumStars.
            set
            {
                if (rating == value)
                    return;
                rating = value;
                RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, value, false));
            }
        }

        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser)
            {
                RatingBar = ratingBar;
                Rating = rating;
                FromUser = fromUser;
            }

            public RatingBar RatingBar { get; }

            public float Rating { get; }

            public bool FromUser { get; }
        }
    }
}
