// Stand-in of Android for this project: androidx.recyclerview.widget.RecyclerView, a list of views
// made by its adapter. Its nested types are in RecyclerView.*.cs.
using Android.Content;
using Android.Runtime;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : Android.Views.ViewGroup
    {
        public RecyclerView(Context context)
            : base(context)
        {
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
