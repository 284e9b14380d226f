/*
 * Binds a group header row in a tree-shaped RecyclerView. Each header gets a Section's title and
 * colour, and a toggler icon turns to show whether the group is open. Create inflates the row
 * without attaching it, Initialize binds it per node, and SetExpanded updates the icon.
 */
using Android.Views;
using Android.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Cards.DeckMaster;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.Cards.PersonalDeckMaster;

public class DeckMasterGroupHeaderViewHolder : RecyclerView.ViewHolder, IExpandable
{
    public ImageView Toggler { get; }
    
    public TextView Name { get; }
    
    public DeckMasterGroupHeaderViewHolder(View itemView) : base(itemView)
    {
        Name = itemView.FindViewById<TextView>(Resource.Id.name);
        Toggler = itemView.FindViewById<ImageView>(Resource.Id.toggler);
    }

    public static DeckMasterGroupHeaderViewHolder Create(ViewGroup parent) {
        return new DeckMasterGroupHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.personal_deck_header, parent, false));
    }

    public void Initialize(Node node)
    {
        // The node must carry a Section; its colour fills the whole row background.
        var model = node.GetData<Section>();
        Name.Text = model.Title;
        ItemView.SetBackgroundColor(model.Color.AndroidColor());
    }

    public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction()
    {
        return new ExpandCollapseDecoration(null);
    }

    public void SetExpanded(bool expanded, bool animated = false)
    {
        // Animation is off unless asked for, so the icon jumps straight to the right angle when
        // the row is bound.
        Toggler.ExpandRotate(expanded, animated);
    }
}
