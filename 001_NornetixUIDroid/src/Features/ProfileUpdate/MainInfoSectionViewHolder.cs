/*
 * A RecyclerView view holder for a collapsible section header row. It looks up the title, icon and
 * toggle views from the section layout and turns the toggle to show whether the section is
 * expanded. It can also wrap a caller's per-node callback in an ExpandCollapseDecoration. Create
 * inflates the row; SetIcon styles the icon and sets its image afterward.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

public class MainInfoSectionViewHolder : RecyclerView.ViewHolder,
    IExpandable
{
    public MainInfoSectionViewHolder(View itemView) : base(itemView)
    {
        Title = itemView.FindViewById<TextView>(Resource.Id.storiesItemSectionViewTextViewTitle);
        Icon = itemView.FindViewById<ImageView>(Resource.Id.storiesItemSectionViewImageViewIcon);
        Toggler = itemView.FindViewById<ImageView>(Resource.Id.storiesItemSectionViewImageViewExpand);
    }

    public TextView Title { get; }
    public ImageView Icon { get; }
    public ImageView Toggler { get; }

    public void SetExpanded(bool expanded, bool animated = false)
    {
        Toggler.ExpandRotate(expanded, animated);
    }

    public static MainInfoSectionViewHolder Create(ViewGroup parent)
    {
        // Passing the parent with attachToRoot false lets the parent's layout params apply while
        // leaving attachment to RecyclerView.
        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.stories_item_section_view, parent,
            false);
        return new MainInfoSectionViewHolder(view);
    }

    public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction(Action<Node> callback)
    {
        // The decoration's second argument, the holder, is ignored; only the node reaches the
        // callback, and a null callback makes this a no-op.
        return new ExpandCollapseDecoration((n, h) =>
        {
            callback?.Invoke(n);
            return;
        });
    }

    public void SetIcon(int icon = -1)
    {
        // Outline clipping APIs exist only from API 21, so older devices get no rounded
        // background.
        if ((int)Build.VERSION.SdkInt >= 21)
        {
            Icon.SetBackgroundResource(Resource.Drawable.shape_rounded_rect_button);
            Icon.OutlineProvider = ViewOutlineProvider.Background;
            Icon.ClipToOutline = true;
        }

        // -1 means no icon was given, so SetIcon() shows the default teal disc.
        if (icon != -1)
        {
            Icon.SetImageResource(icon);
        }
        else
        {
            Icon.SetImageResource(Resource.Drawable.ic_disc_filled_teal_with_padding_24dp);
        }

        Icon.RequestLayout();
    }
}
