namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ClickListeners;

/// <summary>
/// Told of taps on child rows; taps are dropped while an expand animation runs.
/// </summary>
public interface IChildItemClickListener
{
    bool IsAnimationRunning { get; }

    void OnChildItemClickListener(int position);
}
