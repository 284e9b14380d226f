/*
 * Holds the views of one affiliation row. Create inflates ProfileAffiliationRow against the parent
 * without attaching it, leaving that to RecyclerView. The constructor looks up the title,
 * location, phone and logo views once, so binding code can set them directly on each reuse of the
 * holder.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfileAffiliationViewHolder : RecyclerView.ViewHolder
    {
        public ProfileAffiliationViewHolder(View itemView)
            : base(itemView)
        {
            AffiliationTitle = itemView.FindViewById<TextView>(Resource.Id.profile_affiliation_title);
            AffiliationLocation = itemView.FindViewById<TextView>(Resource.Id.profile_affiliation_location);
            AffiliationPhone = itemView.FindViewById<TextView>(Resource.Id.profile_affiliation_phone);
            AffiliationLogo = itemView.FindViewById<ImageView>(Resource.Id.profile_affiliation_logo);
        }

        public TextView AffiliationTitle { get; }

        public TextView AffiliationLocation { get; }

        public TextView AffiliationPhone { get; }

        public ImageView AffiliationLogo { get; }

        /// <summary>
        /// Passing parent gives the row its layout params; false leaves attaching to RecyclerView.
        /// </summary>
        public static ProfileAffiliationViewHolder Create(ViewGroup parent)
        {
            return new ProfileAffiliationViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ProfileAffiliationRow,
                parent, false));
        }
    }
}
