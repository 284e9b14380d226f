namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;

/// <summary>
/// A child row's holder, with its place in the list and in its parent's children.
/// </summary>
public interface IExpandChildViewHolder
{
    int IndexInList { get; set; }

    int IndexInParentList { get; set; }
}
