/*
 * A ConstraintLayout that watches horizontal swipes over its children and reports them through
 * three delegates. ScrollAction gets the running horizontal offset during a drag, and ExpandAction
 * or CollapseAction fires when the finger lifts. Touches are ignored until Enable is called.
 * OnInterceptTouchEvent records the start point on Down and takes over the gesture once horizontal
 * movement reaches the touch slop and exceeds vertical movement. From then on, OnTouchEvent feeds
 * Move events to a GestureDetector, whose OnScroll drives ScrollAction, and the lift decides the
 * outcome.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Helpers.ViewHelpers.BottomBar.Topic;
using System;

namespace Nornetix.UI.Droid.Controls.Notes
{
    public class SwipeableNotesViewContainer : ConstraintLayout, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Minimum horizontal travel in pixels before the gesture is intercepted, and before a lift
        /// counts as a full swipe.
        /// </summary>
        private readonly int _touchSlop;
        private readonly GestureDetector _detector;

        /// <summary>
        /// Begin coordinates are raw screen positions, truncated to whole pixels and captured on
        /// Down. The end coordinates are refreshed on Move and Up.
        /// </summary>
        private float _beginMoveX;
        private int _beginMoveY;
        private float _endMoveX;
        public Action ExpandAction;
        public Action CollapseAction;
        public Action<float> ScrollAction;
        private bool _enabled;

        private int _endMoveY;


        /// <summary>
        /// Set by DisableParentIntercept and read only on Down.
        /// </summary>
        private bool _disallowIntercept;

        public SwipeableNotesViewContainer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _enabled = false;
            // The return values of the detector callbacks below are ignored here, because
            // _detector.OnTouchEvent's result is never used.
            _detector = new GestureDetector(context, this)
            {
                IsLongpressEnabled = false
            };
            ViewConfiguration vc = ViewConfiguration.Get(context);
          

            _touchSlop = vc.ScaledTouchSlop;
          
        }

        public SwipeableNotesViewContainer(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            _detector = new GestureDetector(context, this)
            {
                IsLongpressEnabled = false
            };
            _touchSlop = ViewConfiguration.Get(context).ScaledTouchSlop;
        }

        protected SwipeableNotesViewContainer(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public SwipeableNotesViewContainer(Context context) : base(context)
        {
            _detector = new GestureDetector(context, this)
            {
                IsLongpressEnabled = false
            };
            _touchSlop = ViewConfiguration.Get(context).ScaledTouchSlop;
        }
        public bool OnDown(MotionEvent e)
        {
            return true;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return true;
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            float x1 = e1.GetX();
            float y1 = e1.GetY();
            float x2 = e2.GetX();
            float y2 = e2.GetY();

            // ScrollAction fires only after the raw horizontal distance from Down exceeds 50
            // pixels. The value is x1 - x2, so a finger moving left from x=300 to x=220 reports
            // 80, and moving right reports a negative value. Directions other than Left and Right
            // report nothing.
            if (Math.Abs(e1.RawX - e2.RawX) > 50)
            {
                switch (DirectionHelper.GetDirection(x1, y1, x2, y2))
                {
                    case Direction.Left:
                        ScrollAction?.Invoke(x1 - x2);
                        break;
                    case Direction.Right:
                        ScrollAction?.Invoke(x1 - x2);
                        break;
                }

              
            }

            return false;
        }

        /// <summary>
        /// Enable and Disable gate both OnInterceptTouchEvent and OnTouchEvent; while disabled,
        /// neither consumes events.
        /// </summary>
        public void Disable()
        {
            _enabled = false;
        }


        public void Enable()
        {
            _enabled = true;
        }


        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (!_enabled)
            {
                return false;
            }

            switch (ev.ActionMasked)
            {
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    return false;
                case MotionEventActions.Move:
                    // Example with a slop of 16: starting at (100,200) and now at (130,210) gives
                    // distanceX 30 and distanceY 10, so the gesture is intercepted. The
                    // OnTouchEvent call returns true for an enabled Move and also passes this
                    // event to the detector.
                    _endMoveX = (int)ev.RawX;

                    float distanceX = Math.Abs(_beginMoveX - _endMoveX);

                    _endMoveY = (int)ev.RawY;

                    int distanceY = Math.Abs(_beginMoveY - _endMoveY);

                    return distanceX >= _touchSlop && distanceX > distanceY && OnTouchEvent(ev);
                case MotionEventActions.Down:
                    if (_disallowIntercept)
                    {
                        // When the direct parent is a ScrollView, the request goes one level
                        // higher to the ScrollView's own parent.
                        if (!(Parent is ScrollView))
                        {
                            Parent?.RequestDisallowInterceptTouchEvent(true);
                        }
                        else
                        {
                            Parent?.Parent?.RequestDisallowInterceptTouchEvent(true);
                        }
                    }

                    // The detector must see Down here, because once intercepted this view receives
                    // later events only through OnTouchEvent. Without this Down, OnScroll would
                    // have no starting event to measure from.
                    _detector.OnTouchEvent(ev);
                    _beginMoveX = (int) ev.RawX;
                    _beginMoveY = (int) ev.RawY;
                    return false;
            }

            return false;
        }

        public void DisableParentIntercept()
        {
            _disallowIntercept = true;
        }

        public void EnableParentIntercept()
        {
            _disallowIntercept = false;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!_enabled)
            {
                return false;
            }

            switch (e.ActionMasked)
            {
                case MotionEventActions.Up:
                    _endMoveX = (int)e.RawX;

                    float distanceX = Math.Abs(_beginMoveX - _endMoveX);

                    _endMoveY = (int)e.RawY;

                    int distanceY = Math.Abs(_beginMoveY - _endMoveY);

                    // Only mostly horizontal lifts act. At or beyond the slop, a leftward move
                    // expands and a rightward move collapses. Below the slop but above zero, the
                    // mapping is reversed. With a slop of 16: 300→250 expands, while 300→290
                    // collapses.
                    if (distanceX > distanceY)
                    {
                        if (distanceX >= _touchSlop)
                        {
                            if (_beginMoveX > _endMoveX)
                            {
                                ExpandAction?.Invoke();
                            }
                            else
                            {
                                CollapseAction?.Invoke();
                            }
                        }
                        else if (distanceX > 0)
                        {
                            if (_beginMoveX > _endMoveX)
                            {
                                CollapseAction?.Invoke();
                            }
                            else
                            {
                                ExpandAction?.Invoke();
                            }
                        }
                    }

                    return false;
                case MotionEventActions.Move:
                    _detector.OnTouchEvent(e);
                    // Only X is tracked on Move; Y is recomputed when the finger lifts.
                    _endMoveX = (int)e.RawX;
                    return true;
            }

            return false;
        }
    }
}
