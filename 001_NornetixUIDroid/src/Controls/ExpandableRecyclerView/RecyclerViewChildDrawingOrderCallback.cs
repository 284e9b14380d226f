/*
 * Supplies the RecyclerView's child drawing order through a replaceable IDrawingOrder strategy,
 * and here it is always a ChildFirstDrawingOrder. The current order answers each draw iteration,
 * and a queued next order replaces it once the current one reports its last iteration. Expand and
 * collapse events reset the order: while the current one IsRunning, a fresh order is queued as
 * next; otherwise the current one is replaced at once.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.DrawingOrder;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView;

public class RecyclerViewChildDrawingOrderCallback<TViewHolder> : Java.Lang.Object,
    RecyclerView.IChildDrawingOrderCallback
    where TViewHolder : class, IExpandChildViewHolder
{
    private readonly RecyclerView recyclerView;

    private IDrawingOrder drawingOrder;
    /// <summary>
    /// Queued strategy that becomes current after the current one's last iteration.
    /// </summary>
    private IDrawingOrder nextDrawingOrder;

    public RecyclerViewChildDrawingOrderCallback(RecyclerView recyclerView)
    {
        this.recyclerView = recyclerView;
        drawingOrder = new ChildFirstDrawingOrder<TViewHolder>(this.recyclerView);
        nextDrawingOrder = new ChildFirstDrawingOrder<TViewHolder>(this.recyclerView);
    }

    /// <summary>
    /// Maps a drawing iteration to a child index. If GetIndex throws ArgumentException, the
    /// identity index is used (iteration 3 of 5 draws child 3) and a fresh strategy replaces the
    /// failed one.
    /// </summary>
    public int OnGetChildDrawingOrder(int childCount, int iteration)
    {
        int index;
        try
        {
            index = drawingOrder.GetIndex(iteration, childCount);
        }
        catch (ArgumentException)
        {
            index = iteration;
            drawingOrder = new ChildFirstDrawingOrder<TViewHolder>(recyclerView);
        }

        // The check runs on the possibly replaced order, and on the last iteration the queued
        // order takes over for the next pass.
        if (drawingOrder.IsLastIteration(iteration))
        {
            drawingOrder = nextDrawingOrder;
            nextDrawingOrder = new ChildFirstDrawingOrder<TViewHolder>(recyclerView);
        }

        return index;
    }

    public void OnCollapse(object sender, ExpandInfo expandInfo)
    {
        if (drawingOrder.IsRunning)
        {
            nextDrawingOrder = new ChildFirstDrawingOrder<TViewHolder>(recyclerView);
        }
        else
        {
            drawingOrder = new ChildFirstDrawingOrder<TViewHolder>(recyclerView);
        }
    }

    public void OnExpand(object sender, ExpandInfo expandInfo)
    {
        if (drawingOrder.IsRunning)
        {
            nextDrawingOrder = new ChildFirstDrawingOrder<TViewHolder>(recyclerView);
        }
        else
        {
            drawingOrder = new ChildFirstDrawingOrder<TViewHolder>(recyclerView);
        }
    }
}
