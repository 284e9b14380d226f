/*
 * Frame that, at the start of each touch gesture, asks its parent not to intercept touches
 * whenever any child is visible. It never intercepts touches itself and drops child requests that
 * would let ancestors intercept again.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls
{
    public class PopupHostFrame : FrameLayout
    {
        #region Constructor

        public PopupHostFrame(Context context) : base(context)
        {
        }

        public PopupHostFrame(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        #endregion

        #region Override

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Ancestors reset interception on each down event, so the request is renewed once per
            // gesture.
            if (ev.ActionMasked == MotionEventActions.Down)
            {
                for (int i = 0; i < this.ChildCount; i++)
                {
                    var childAt = this.GetChildAt(i);

                    // One visible child is enough, so the loop stops at the first.
                    if (childAt.Visibility == ViewStates.Visible)
                    {
                        this.Parent.RequestDisallowInterceptTouchEvent(true);
                        break;
                    }
                }
            }
            return false;
        }
        
        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            // A false request is ignored, so a child cannot hand touch interception back to the
            // ancestors.
            if (!disallowIntercept)
                return;
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        #endregion
    }
}
