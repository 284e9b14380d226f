// Stand-in of Android for this project: android.widget.OverScroller; with no frames, a scroll it
// starts is at its end at once.
using Android.Content;
using Android.Views.Animations;

namespace Android.Widget
{
    public class OverScroller : Java.Lang.Object
    {
        public OverScroller(Context context) : this(context, null)
        {
        }

        public OverScroller(Context context, IInterpolator interpolator)
        {
        }

        public int CurrX { get; private set; }

        public int CurrY { get; private set; }

        public int FinalX { get; private set; }

        public int FinalY { get; private set; }

        public bool IsFinished { get; private set; } = true;

        public void StartScroll(int startX, int startY, int dx, int dy) => StartScroll(startX, startY, dx, dy, 250);

        public void StartScroll(int startX, int startY, int dx, int dy, int duration)
        {
            CurrX = startX;
            CurrY = startY;
            FinalX = startX + dx;
            FinalY = startY + dy;
            IsFinished = false;
        }

        // Moves to the end of the scroll; false once it was there.
        public bool ComputeScrollOffset()
        {
            if (IsFinished)
                return false;
            CurrX = FinalX;
            CurrY = FinalY;
            IsFinished = true;
            return true;
        }

        public void AbortAnimation()
        {
            CurrX = FinalX;
            CurrY = FinalY;
            IsFinished = true;
        }

        public void ForceFinished(bool finished) => IsFinished = finished;
    }
}
