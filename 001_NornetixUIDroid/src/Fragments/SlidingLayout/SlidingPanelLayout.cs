/*
 * A bare ViewGroup whose constructors chain to the three-argument base. The JNI-handle constructor
 * lets the runtime wrap an existing Java instance.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Nornetix.UI.Droid.Fragments.SlidingLayout
{
    internal class SlidingPanelLayout : ViewGroup
    {
        public SlidingPanelLayout(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SlidingPanelLayout(Context context) : this(context, null)
        {
        }

        public SlidingPanelLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public SlidingPanelLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Empty, so this class positions no children itself.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
