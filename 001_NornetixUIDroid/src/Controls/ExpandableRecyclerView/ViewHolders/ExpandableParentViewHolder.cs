/*
 * Base holder for parent rows of an expandable list. It looks up an optional bottom divider view
 * by id and toggles it between visible and gone. Unlike the child holder, it sets no click
 * listener, and its BottomLine can be reassigned.
 */
using Android.Views;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ClickListeners;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;

public class ExpandableParentViewHolder : XamDroid.ExpandableRecyclerView.ParentViewHolder
{
    private const int BottomLineDefaultId = Resource.Id.bottom_line;
    private readonly int bottomLineId;

    public ExpandableParentViewHolder(View itemView, int bottomLineId = Resource.Id.bottom_line)
        : base(itemView)
    {
        this.bottomLineId = bottomLineId;
        // BottomLine stays null if the layout lacks this id, and the show and hide methods then do
        // nothing.
        BottomLine = itemView.FindViewById<View>(bottomLineId);
    }

    public View BottomLine { get; set; }

    public virtual void ShowBottomLine()
    {
        if (BottomLine != null)
        {
            BottomLine.Visibility = ViewStates.Visible;
        }
    }

    public virtual void HideBottomLine()
    {
        if (BottomLine != null)
        {
            BottomLine.Visibility = ViewStates.Gone;
        }
    }
}
