namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.DrawingOrder;

/// <summary>
/// The order of one drawing pass over a RecyclerView's children; IsRunning between its first and
/// last iteration.
/// </summary>
public interface IDrawingOrder
{
    bool IsRunning { get; }

    /// <summary>
    /// Throws ArgumentException for an iteration or child count the order can't give.
    /// </summary>
    int GetIndex(int iteration, int childCount);

    bool IsLastIteration(int iteration);
}
