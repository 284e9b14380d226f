/*
 * Drives drag-to-reorder for a RecyclerView: items drag vertically, long-press dragging is toggled
 * through SetLongPressDragEnabled and starts off, and swiping is switched off. GetMovementFlags
 * tells the cell and the adapter that a reorder began. OnMove passes each step to the adapter and
 * records where the dragged item now sits. ClearView tells both that the reorder ended and resets
 * that position to -1. Callers can set CanHandleMoveTo to refuse targets and RecyclerHasHeader to
 * shift the recorded position past a header row.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls
{
    public class CustomItemTouchHelper : ItemTouchHelper.Callback
    {
        /// <summary>
        /// Holds -1 while no drag is in progress; otherwise it holds the dragged item's latest
        /// position, not counting any header row.
        /// </summary>
        public int MovingItemCurrentPosition { get { return movingItemCurrentPosition; } }

        private bool? canHandleMove;
        private bool canClearView;
        private int movingItemCurrentPosition;

        /// <summary>
        /// Takes the target's adapter position and decides whether the dragged item may move there;
        /// OnMove calls it on every drag step.
        /// </summary>
        public Func<int, bool> CanHandleMoveTo { get; set; }
        public Func<bool>? RecyclerHasHeader { get; set; }

        private IItemTouchHelperAdapter itemTouchHelperAdapter;

        private bool _isLongPressDragEnabled;
        public override bool IsLongPressDragEnabled => _isLongPressDragEnabled;
        public override bool IsItemViewSwipeEnabled => false;

        public CustomItemTouchHelper(IItemTouchHelperAdapter itemTouchHelperAdapter)
        {
            this.itemTouchHelperAdapter = itemTouchHelperAdapter;
            movingItemCurrentPosition = -1;
            canHandleMove = true;
            canClearView = true;
        }

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            int dragFlags = ItemTouchHelper.Up | ItemTouchHelper.Down;
            int swipeFlags = ItemTouchHelper.Start | ItemTouchHelper.End;

            // The start notifications go only to cells that implement IReorderableTableViewCell,
            // inside an adapter whose IsReorderEnabled is true.
            if (viewHolder is IReorderableTableViewCell cell &&
                recyclerView.GetAdapter() is IReorderableRecyclerViewAdapter adapter &&
                adapter.IsReorderEnabled)
            {
                cell.OnReorderStarted();
                itemTouchHelperAdapter.ReorderStarted();
            }

            return MakeMovementFlags(dragFlags, swipeFlags);
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            canHandleMove = CanHandleMoveTo?.Invoke(target.BindingAdapterPosition);

            if (canHandleMove.Value && viewHolder.BindingAdapterPosition != target.BindingAdapterPosition)
            {
                // With a header the recorded position drops by one: a target at adapter position 3
                // is stored as 2.
                movingItemCurrentPosition = (RecyclerHasHeader?.Invoke() ?? false) ? (target.BindingAdapterPosition - 1) : target.BindingAdapterPosition;
                itemTouchHelperAdapter.OnItemMove(viewHolder.BindingAdapterPosition, target.BindingAdapterPosition);
            }
            // Returning true makes ItemTouchHelper treat the step as done and call OnMoved, even
            // when the move was refused or both positions matched.
            return true;
        }

        public void SetLongPressDragEnabled(bool isEnabled)
        {
            _isLongPressDragEnabled = isEnabled;
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        { }

        public override void OnMoved(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, int fromPos, RecyclerView.ViewHolder target, int toPos, int x, int y)
        {
            if (!canHandleMove.Value && target.BindingAdapterPosition == 0 || canHandleMove.Value)
                canClearView = true;

            base.OnMoved(recyclerView, viewHolder, fromPos, target, toPos, x, y);
        }

        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // The base call clears the dragged view's visual drag state before the end
            // notifications are sent.
            base.ClearView(recyclerView, viewHolder);
            if (canClearView)
            {
                if (viewHolder is IReorderableTableViewCell cell)
                {
                    cell.OnReorderEnded();
                    itemTouchHelperAdapter.ReorderEnded();
                    movingItemCurrentPosition = -1;
                }
            }
        }
    }
}
