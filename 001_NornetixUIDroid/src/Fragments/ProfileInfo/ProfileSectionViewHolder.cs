/*
 * Header row of a collapsible profile section, holding a title and a toggler icon. As an
 * IExpandable it can be driven by the Bind extension, and SetExpanded rotates the toggler to show
 * the state. CreateExpandCollapseInteraction wraps a node callback in an ExpandCollapseDecoration.
 */
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using System;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfileSectionViewHolder : RecyclerView.ViewHolder, IExpandable
    {
        public ProfileSectionViewHolder(View itemView)
            : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.profile_title);
            Toggler = itemView.FindViewById<ImageView>(Resource.Id.toggler);
        }

        public TextView Title { get; }

        public ImageView Toggler { get; }

        public ConstraintLayout Surface { get; }

        /// <summary>
        /// animated defaults to false, so a plain call sets the rotation without animating; Bind
        /// passes true for live changes.
        /// </summary>
        public void SetExpanded(bool expanded, bool animated = false)
        {
            Toggler.ExpandRotate(expanded, animated);
        }

        public static ProfileSectionViewHolder Create(ViewGroup parent)
        {
            return new ProfileSectionViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ProfileSection,
                parent, false));
        }

        public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction(Action<Node> callback)
        {
            // The holder argument is dropped, and only the node reaches the callback; a null
            // callback is allowed.
            return new ExpandCollapseDecoration((n, h) => callback?.Invoke(n));
        }
    }
}
