// Stand-in of Android for this project: android.view.MotionEvent, one touch event, made with Obtain.
namespace Android.Views
{
    public sealed class MotionEvent : InputEvent
    {
        float x;
        float y;

        MotionEvent()
        {
        }

        public MotionEventActions Action { get; private set; }

        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;

        public long DownTime { get; private set; }

        public long EventTime { get; private set; }

        /// <summary>
        /// Always one pointer here, and the indexed getters below ignore the index; Android reports
        /// every finger that is down.
        /// </summary>
        public int PointerCount => 1;

        public int ActionIndex => 0;

        public float RawX => x;

        public float RawY => y;

        public float GetX() => x;

        public float GetY() => y;

        public float GetX(int pointerIndex) => x;

        public float GetY(int pointerIndex) => y;

        public int GetPointerId(int pointerIndex) => 0;

        public void SetLocation(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public void OffsetLocation(float deltaX, float deltaY) => SetLocation(x + deltaX, y + deltaY);

        public void SetAction(MotionEventActions action) => Action = action;

        /// <summary>
        /// metaState is dropped here; Android keeps it on the event.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y };

        public static MotionEvent Obtain(long downTime, long eventTime, int action, float x, float y, int metaState)
            => Obtain(downTime, eventTime, (MotionEventActions)action, x, y, (MetaKeyStates)metaState);

        public static MotionEvent Obtain(MotionEvent other)
            => new MotionEvent { DownTime = other.DownTime, EventTime = other.EventTime, Action = other.Action, x = other.x, y = other.y };

        public void Recycle()
        {
        }
    }
}
