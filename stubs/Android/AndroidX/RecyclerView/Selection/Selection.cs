// Stand-in of Android for this project: androidx.recyclerview.selection.Selection, the selected keys of a list.
using Android.Runtime;

namespace AndroidX.RecyclerView.Selection
{
    public class Selection : Java.Lang.Object
    {
        protected Selection(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
