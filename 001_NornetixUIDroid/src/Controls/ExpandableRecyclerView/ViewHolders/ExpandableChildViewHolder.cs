/*
 * Base holder for child rows in an expandable list. It looks up an optional bottom divider view by
 * id and shows or hides it. It registers itself as the row's click listener and forwards each
 * click, as the holder's binding adapter position, to an IChildItemClickListener.
 */
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ClickListeners;
using Android.Views;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;

public abstract class ExpandableChildViewHolder : XamDroid.ExpandableRecyclerView.ChildViewHolder,
    IExpandChildViewHolder,
    View.IOnClickListener
{
    protected const int BottomLineId = Resource.Id.bottom_line;
    private readonly int bottomLineId;

    public ExpandableChildViewHolder(View itemView, int bottomLineId = Resource.Id.bottom_line)
        : base(itemView)
    {
        this.bottomLineId = bottomLineId;
        // FindViewById gives null when the layout has no view with this id, so the show and hide
        // methods check for null.
        BottomLine = itemView.FindViewById<View>(this.bottomLineId);
        itemView.SetOnClickListener(this);
    }

    public int IndexInList { get; set; }

    public int IndexInParentList { get; set; }

    public IChildItemClickListener ItemClickListener { get; set; }

    public View BottomLine { get; }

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
            // Gone rather than Invisible, so the line takes no layout space.
            BottomLine.Visibility = ViewStates.Gone;
        }
    }

    public virtual void OnClick(View view)
    {
        var adapterPosition = BindingAdapterPosition;

        // NoPosition means the holder is not currently bound to an adapter item, so the click is
        // ignored.
        if (adapterPosition == AndroidX.RecyclerView.Widget.RecyclerView.NoPosition)
        {
            return;
        }

        // Clicks that arrive while the listener reports a running animation are dropped.
        if (ItemClickListener != null && !ItemClickListener.IsAnimationRunning)
        {
            ItemClickListener?.OnChildItemClickListener(adapterPosition);
        }
    }
}
