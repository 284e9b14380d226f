using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public static class RecyclerViewExtensions
    {
        /// <summary>
        /// Tells the holders on screen that implement IDestroyedObserver that their list is being
        /// destroyed, so they release what they hold.
        /// </summary>
        public static void DispatchDestroy(this RecyclerView recyclerView)
        {
            for (int i = 0; i < recyclerView.ChildCount; i++)
            {
                if (recyclerView.GetChildViewHolder(recyclerView.GetChildAt(i)) is IDestroyedObserver observer)
                    observer.OnDestroy();
            }
        }
    }
}
