namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView;

/// <summary>
/// What an expand or collapse touches: the parent row's position and how many child rows it has.
/// </summary>
public class ExpandInfo
{
    public ExpandInfo(int childCount, int parentPosition)
    {
        ChildCount = childCount;
        ParentPosition = parentPosition;
    }

    public int ChildCount { get; }

    public int ParentPosition { get; }
}
