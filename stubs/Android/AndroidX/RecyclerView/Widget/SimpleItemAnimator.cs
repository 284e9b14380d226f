// Stand-in of Android for this project: androidx.recyclerview.widget.SimpleItemAnimator, an item
// animator with one callback per kind of change.
using Android.Runtime;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// Only add and remove have dispatch methods here; AndroidX also has move and change ones.
    /// </summary>
    public abstract class SimpleItemAnimator : RecyclerView.ItemAnimator
    {
        protected SimpleItemAnimator()
        {
        }

        protected SimpleItemAnimator(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public void DispatchAddStarting(RecyclerView.ViewHolder item) => OnAddStarting(item);

        public void DispatchAddFinished(RecyclerView.ViewHolder item)
        {
            OnAddFinished(item);
            DispatchAnimationFinished(item);
        }

        public void DispatchRemoveStarting(RecyclerView.ViewHolder item) => OnRemoveStarting(item);

        public void DispatchRemoveFinished(RecyclerView.ViewHolder item)
        {
            OnRemoveFinished(item);
            DispatchAnimationFinished(item);
        }

        public virtual void OnAddStarting(RecyclerView.ViewHolder item)
        {
        }

        public virtual void OnAddFinished(RecyclerView.ViewHolder item)
        {
        }

        public virtual void OnRemoveStarting(RecyclerView.ViewHolder item)
        {
        }

        public virtual void OnRemoveFinished(RecyclerView.ViewHolder item)
        {
        }
    }
}
