// Stand-in of Android for this project: android.widget.Spinner, a drop-down of an adapter's items.
// It keeps its adapter; the code (or the host) picks an item with SetSelection, which raises
// ItemSelected (see AdapterView).
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override ISpinnerAdapter Adapter { get; set; }
    }
}
