// Stand-in of AndroidX for this project: androidx.recyclerview.widget.ItemTouchHelper, the drag and
// swipe helper of a RecyclerView. With no touch input the host drives a drag through its Callback
// (OnMove, then ClearView when the item is dropped); the helper only keeps its callback and list.
namespace AndroidX.RecyclerView.Widget
{
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Up = 1;
        public const int Down = 2;
        public const int Left = 4;
        public const int Right = 8;
        public const int Start = Left << 2;
        public const int End = Right << 2;

        public ItemTouchHelper(Callback callback)
        {
            TouchCallback = callback;
        }

        public Callback TouchCallback { get; }

        public RecyclerView RecyclerView { get; private set; }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            RecyclerView = recyclerView;
        }

        public abstract class Callback : Java.Lang.Object
        {
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual bool IsLongPressDragEnabled => true;

            public virtual bool IsItemViewSwipeEnabled => true;

            public virtual void OnMoved(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, int fromPos, RecyclerView.ViewHolder target, int toPos, int x, int y)
            {
            }

            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
            }

            public static int MakeFlag(int actionState, int directions) => directions << (actionState * 8);

            public static int MakeMovementFlags(int dragFlags, int swipeFlags) =>
                MakeFlag(0, swipeFlags | dragFlags) | MakeFlag(1, swipeFlags) | MakeFlag(2, dragFlags);
        }
    }
}
