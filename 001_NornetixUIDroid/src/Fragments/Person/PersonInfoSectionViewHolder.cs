/*
 * Header row for an expandable section of a person's details, holding a title, an icon and a
 * toggle arrow. SetExpanded turns the arrow to match the section's state, with optional animation.
 * CreateExpandCollapseInteraction returns a tree decoration that reports the tapped node to a
 * caller's callback. SetIcon styles the icon and falls back to a placeholder image.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using Android.Widget;
using System;
using Android.OS;

namespace Nornetix.UI.Droid.Fragments.Person;

public class PersonInfoSectionViewHolder : RecyclerView.ViewHolder, IExpandable
{
    public PersonInfoSectionViewHolder(View itemView) : base(itemView)
    {
        Title = itemView.FindViewById<TextView>(Resource.Id.title);
        Icon = itemView.FindViewById<ImageView>(Resource.Id.icon);
        Toggler = itemView.FindViewById<ImageView>(Resource.Id.expand);
    }
    
    public TextView Title { get; }
    
    public ImageView Icon { get; }
    
    public ImageView Toggler { get; }

    public void SetExpanded(bool expanded, bool animated = false)
    {
        Toggler.ExpandRotate(expanded, animated);
    }
    
    public static PersonInfoSectionViewHolder Create(ViewGroup parent)
    {
        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PersonInfoSectionItem, parent, false);
        return new PersonInfoSectionViewHolder(view);
    }
    
    /// <summary>
    /// The decoration's holder argument is ignored, and only the node is passed on. A null callback
    /// makes taps do nothing.
    /// </summary>
    public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction(Action<Node> callback) =>
        new ExpandCollapseDecoration((n, h) =>
        {
            callback?.Invoke(n);
        });
    
    public void SetIcon(int icon = -1)
    {
        // On API 21 and above, the icon is clipped to the outline of its background drawable.
        if ((int)Build.VERSION.SdkInt >= 21)
        {
            Icon.SetBackgroundResource(Resource.Drawable.circle_view_active);
            Icon.OutlineProvider = ViewOutlineProvider.Background;
            Icon.ClipToOutline = true;
        }
        
        // The default of -1 means no image was given, so the placeholder is shown.
        if (icon != -1)
        {
            Icon.SetImageResource(icon);
        }
        else
        {
            Icon.SetImageResource(Resource.Drawable.ic_person_placeholder);
        }
        
        Icon.RequestLayout();
    }
}
