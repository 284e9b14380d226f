/*
 * Turns a menu tree into rows of three kinds chosen by node type: headers, list items and spacers.
 * Click handlers are attached when a holder is created and look up the node by the holder's
 * position at tap time, so rebinding recycled holders never stacks handlers. A header tap toggles
 * its node through TreeAdapter, which inserts or removes the child rows. Binding fills each kind
 * of row from the data held by its node.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Menus;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Menus;

/// <summary>
/// Shows a MenuViewModel's tree: section headers (a tap collapses or expands their items), list
/// items (a tap runs the item's action) and spacers.
/// </summary>
public class GenericMenuAdapter : TreeAdapter
{
    public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
    {
        switch (viewType)
        {
            case MenuViewModel.Header:
                var header = new HeaderCellWithIconViewHolder(parent.Context);
                header.ItemView.Click += (_, _) =>
                {
                    // A holder that is leaving the list has no position, so tapping it does
                    // nothing.
                    if (header.BindingAdapterPosition == RecyclerView.NoPosition)
                        return;
                    var node = Tree.GetNode(header.BindingAdapterPosition);
                    ToggleNode(node);
                    // The indicator is set here from the node's new Expanded state instead of
                    // waiting for the row to be rebound.
                    header.Content.Indicator.Collapsed = !node.Expanded;
                };
                return header;
            case MenuViewModel.ListItem:
                var item = new ListItemViewHolder(parent.Context);
                item.ItemView.Click += (_, _) =>
                {
                    // A node without ListItem data runs nothing.
                    if (item.BindingAdapterPosition != RecyclerView.NoPosition)
                        Tree.GetNode(item.BindingAdapterPosition).GetData<ListItem>()?.ExecuteAction();
                };
                return item;
            case MenuViewModel.Spacer:
                return SpaceViewHolder.Create(parent);
            default:
                // Any view type other than the three menu kinds is rejected.
                throw new ArgumentException($"ViewType='{viewType}' is not supported", nameof(viewType));
        }
    }

    public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
    {
        // Holders of other types are left unchanged.
        switch (holder)
        {
            case HeaderCellWithIconViewHolder header:
                header.Content.Title.Text = node.GetData<SectionHeader>()?.Title;
                header.Content.Indicator.Collapsed = !node.Expanded;
                break;
            case ListItemViewHolder item:
                item.Bind(node.GetData<ListItem>());
                break;
            case SpaceViewHolder space:
                // A spacer without data gets a height of 0.
                space.SetHeight(node.GetData<Spacer>()?.Height ?? 0);
                break;
        }
    }

    /// <summary>
    /// A 48 dp row: the item's title at the left, its badge (if any) at the right.
    /// </summary>
    public class ListItemViewHolder : RecyclerView.ViewHolder
    {
        public ListItemViewHolder(Android.Content.Context context) : this(new RelativeLayout(context))
        {
        }

        private ListItemViewHolder(RelativeLayout row) : base(row)
        {
            row.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 48.Dp().Px);
            // Both texts size to their content and are centered vertically, 16 dp in from their
            // side.
            new AppCompatTextView(row.Context)
                .As(out var title)
                .AddInto(row, x => x.WidthOfSelf().HeightOfSelf().CenterVertical().AtLeftOfParent(16.Dp()));
            new AppCompatTextView(row.Context)
                .As(out var badge)
                .AddInto(row, x => x.WidthOfSelf().HeightOfSelf().CenterVertical().AtRightOfParent(16.Dp()));
            Title = title;
            Badge = badge;
        }

        public TextView Title { get; }

        public TextView Badge { get; }

        public void Bind(ListItem item)
        {
            Title.Text = item?.Title;
            Badge.Text = item?.Badge?.Text;
            // The badge is hidden when the item has none; a null item shows empty texts.
            Badge.Visibility = item?.Badge == null ? ViewStates.Gone : ViewStates.Visible;
            // Color.ParseColor takes strings such as #RRGGBB or #AARRGGBB and throws on strings it
            // cannot parse.
            if (item?.Badge?.TextColor is { } color)
                Badge.SetTextColor(Color.ParseColor(color));
        }
    }
}
