// Stand-in of Android for this project: android.widget.Switch, a CompoundButton.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// defStyleAttr is ignored here, while Android styles the switch from it.
        /// </summary>
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
