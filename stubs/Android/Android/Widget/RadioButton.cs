// Stand-in of Android for this project: android.widget.RadioButton, a CompoundButton that a click only checks.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // A click checks a radio button; it does not uncheck it.
        public override void Toggle()
        {
            if (!Checked)
                base.Toggle();
        }
    }
}
