/*
 * Holds the profile header row. The constructor finds the name, specialty, position, location and
 * picture views once in the inflated profile_info_header_holder layout, so the adapter's header
 * binding can assign straight to these properties. Create inflates against the parent only for
 * layout parameters and leaves attaching the row to the RecyclerView.
 */
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Views;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfileHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView ProfileName { get; }
        public TextView ProfileSpecialty { get; }
        public TextView ProfilePosition { get; }
        public TextView ProfileLocation { get; }
        public ImageView ProfilePicture { get; }


        public ProfileHeaderViewHolder(View itemView) : base(itemView)
        {
            this.ProfileName = itemView.FindViewById<TextView>(Resource.Id.tvProfileName);
            this.ProfileSpecialty = itemView.FindViewById<TextView>(Resource.Id.tvProfileSpecialty);
            this.ProfilePosition = itemView.FindViewById<TextView>(Resource.Id.tvProfilePosition);
            this.ProfileLocation = itemView.FindViewById<TextView>(Resource.Id.tvProfileLocation);
            this.ProfilePicture = itemView.FindViewById<ImageView>(Resource.Id.ivProfilePicture);
        }

        public static ProfileHeaderViewHolder Create(ViewGroup parent)
        {
            return new ProfileHeaderViewHolder(
                LayoutInflater.From(parent.Context).Inflate(Resource.Layout.profile_info_header_holder, parent, false));
        }
    }
}
