namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

/// <summary>
/// A cell that shows when it is being dragged.
/// </summary>
public interface IReorderableTableViewCell
{
    void OnReorderStarted();

    void OnReorderEnded();
}
