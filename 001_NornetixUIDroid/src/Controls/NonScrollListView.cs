/*
 * Measures a ListView to the full height of all its rows while the non-scroll flag is set, so it
 * grows to fit its content instead of scrolling. It can also report touches as unhandled. Every
 * constructor turns both flags on, and the public methods switch them later.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls
{
    public class NonScrollListView : ListView
    {
        #region Private Variables

        private bool _isNonScrollable;
        private bool _isClickable;

        #endregion

        #region Constructor

        public NonScrollListView(Context context) : base(context)
        {
            this._isNonScrollable = true;
            this._isClickable = true;
        }

        public NonScrollListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this._isNonScrollable = true;
            this._isClickable = true;
        }

        public NonScrollListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this._isNonScrollable = true;
            this._isClickable = true;
        }

        #endregion

        #region Override Methods

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (this._isNonScrollable)
            {
                // Shifting right by two gives the largest size that fits the 30-bit size field of
                // a MeasureSpec, since the top two bits hold the mode. AtMost with this bound lets
                // the base list report the summed height of its rows.
                var multiHeight = MeasureSpec.MakeMeasureSpec(int.MaxValue >> 2, MeasureSpecMode.AtMost);
                base.OnMeasure(widthMeasureSpec, multiHeight);
            }
            else
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }

        #endregion

        #region Public Methods

        public void DisableNonScrollableOption()
        {
            // The new setting applies at the next measure pass; nothing here requests a layout.
            this._isNonScrollable = false;
        }

        public void EnableNonScrollableOption()
        {
            this._isNonScrollable = true;
        }

        public void SetClickable(bool clickable)
        {
            this._isClickable = clickable;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (this._isClickable)
            {
                return base.OnTouchEvent(e);
            }
            else
            {
                // The base class still processes the touch, but returning false reports it as
                // unhandled, so the event is passed back to the parent.
                base.OnTouchEvent(e);
                return false;
            }
        }

        #endregion
    }
}
