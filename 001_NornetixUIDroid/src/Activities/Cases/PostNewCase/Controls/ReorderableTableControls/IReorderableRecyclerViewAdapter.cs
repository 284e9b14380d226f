namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

/// <summary>
/// An adapter whose items may be dragged while IsReorderEnabled.
/// </summary>
public interface IReorderableRecyclerViewAdapter
{
    bool IsReorderEnabled { get; }
}
