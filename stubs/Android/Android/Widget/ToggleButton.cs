// Stand-in of Android for this project: android.widget.ToggleButton, a CompoundButton.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context)
        {
        }

        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// defStyleAttr is ignored here, while Android styles the button from it.
        /// </summary>
        public ToggleButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected ToggleButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
