// Stand-in of Android for this project: android.view.View. A view keeps what is set on it and
// raises its events when code or the host calls it.
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public virtual int Id { get; set; } = -1;

        public IViewParent Parent { get; internal set; }
    }
}
