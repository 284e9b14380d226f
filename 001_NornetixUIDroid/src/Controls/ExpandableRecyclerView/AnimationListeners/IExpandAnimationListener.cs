namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.AnimationListeners;

/// <summary>
/// Told when the expand animation of the parent row at a position starts and ends.
/// </summary>
public interface IExpandAnimationListener
{
    void OnAnimationStart(int adapterPosition);

    void OnAnimationEnd(int adapterPosition);
}
