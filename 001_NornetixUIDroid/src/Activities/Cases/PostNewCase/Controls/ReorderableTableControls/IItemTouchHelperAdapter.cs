namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

/// <summary>
/// The list a drag reorders: told when a drag starts, each move, and when the item is dropped.
/// </summary>
public interface IItemTouchHelperAdapter
{
    void OnItemMove(int fromPosition, int toPosition);

    void ReorderStarted();

    void ReorderEnded();
}
