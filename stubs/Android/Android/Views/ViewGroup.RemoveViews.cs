// Stand-in of Android for this project: android.view.ViewGroup's removeViews.
namespace Android.Views
{
    public abstract partial class ViewGroup
    {
        public virtual void RemoveViews(int start, int count)
        {
            for (var i = start + count - 1; i >= start; i--)
                RemoveViewAt(i);
        }
    }
}
