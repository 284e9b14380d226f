// Stand-in of Android for this project: android.widget.Spinner, a drop-down of an adapter's items.
// It keeps its adapter, whose first item it selects (see AdapterView); the code (or the host) picks
// an item with SetSelection, which raises ItemSelected.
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

        ISpinnerAdapter adapter;

        public override ISpinnerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                SelectFirstItem();
            }
        }
    }
}
