// Stand-in of Android for this project: android.view.GestureDetector, which turns touch events
// into gestures: a down and an up at about the same place is a tap, a down and an up further
// away is a fling (or scroll).
using Android.Content;

namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        const float TouchSlop = 8;
        readonly IOnGestureListener listener;
        MotionEvent down;

        public GestureDetector(Context context, IOnGestureListener listener) => this.listener = listener;

        public GestureDetector(IOnGestureListener listener) => this.listener = listener;

        public bool IsLongpressEnabled { get; set; } = true;

        public virtual bool OnTouchEvent(MotionEvent ev)
        {
            switch (ev.ActionMasked)
            {
                case MotionEventActions.Down:
                    down = MotionEvent.Obtain(ev);
                    return listener.OnDown(ev);
                case MotionEventActions.Move when down != null:
                    // Distances are measured from the down event, not from the previous move as in
                    // Android.
                    return listener.OnScroll(down, ev, down.GetX() - ev.GetX(), down.GetY() - ev.GetY());
                case MotionEventActions.Up when down != null:
                    var start = down;
                    down = null;
                    var dx = ev.GetX() - start.GetX();
                    var dy = ev.GetY() - start.GetY();
                    if (Math.Abs(dx) <= TouchSlop && Math.Abs(dy) <= TouchSlop)
                        return listener.OnSingleTapUp(ev);
                    // Any release outside the slop counts as a fling at the average speed since
                    // the down, with no minimum velocity as Android has. For example, 200 px in
                    // 100 ms gives 2000 px/s.
                    var seconds = Math.Max(1, ev.EventTime - start.EventTime) / 1000f;
                    return listener.OnFling(start, ev, dx / seconds, dy / seconds);
            }
            return false;
        }

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);

            void OnShowPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);

            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);

            void OnLongPress(MotionEvent e);

            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;

            public virtual void OnShowPress(MotionEvent e)
            {
            }

            public virtual bool OnSingleTapUp(MotionEvent e) => false;

            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;

            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
        }
    }
}
