// Stand-in of Android for this project: Material's BottomSheetDialogFragment, a dialog fragment
// shown as a sheet from the bottom of the screen (here a plain dialog fragment).
using Android.Runtime;
using AndroidX.Fragment.App;

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetDialogFragment : DialogFragment
    {
        public BottomSheetDialogFragment()
        {
        }

        protected BottomSheetDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
