// Stand-in of Android for this project: android.widget.CheckBox, a CompoundButton.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// defStyleAttr is ignored here, unlike Android, which applies it.
        /// </summary>
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
