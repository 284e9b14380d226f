using System;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.DrawingOrder;

/// <summary>
/// Draws the child rows (holders of TViewHolder) first and the other rows after them, so parent
/// rows stay on top of children sliding in or out beneath them. The order is taken at the first
/// iteration of a pass.
/// </summary>
public class ChildFirstDrawingOrder<TViewHolder> : IDrawingOrder
    where TViewHolder : class, IExpandChildViewHolder
{
    private readonly RecyclerView recyclerView;
    private int[] order;

    public ChildFirstDrawingOrder(RecyclerView recyclerView)
    {
        this.recyclerView = recyclerView;
    }

    public bool IsRunning { get; private set; }

    public int GetIndex(int iteration, int childCount)
    {
        if (order == null)
        {
            if (iteration != 0)
                throw new ArgumentException("A drawing pass starts at iteration 0", nameof(iteration));

            order = Enumerable.Range(0, childCount)
                .OrderBy(i => recyclerView.GetChildViewHolder(recyclerView.GetChildAt(i)) is TViewHolder ? 0 : 1)
                .ThenBy(i => i)
                .ToArray();
        }

        if (childCount != order.Length || iteration < 0 || iteration >= order.Length)
            throw new ArgumentException("The children changed during the drawing pass", nameof(childCount));

        IsRunning = true;
        return order[iteration];
    }

    public bool IsLastIteration(int iteration)
    {
        var last = order != null && iteration == order.Length - 1;
        if (last)
            IsRunning = false;
        return last;
    }
}
