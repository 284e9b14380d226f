/*
 * Wraps one bio row of the profile list and caches its description text view so binding only sets
 * text. Create inflates chat_details_row with the parent's layout parameters but leaves attaching
 * the row to the RecyclerView.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfileBioViewHolder : RecyclerView.ViewHolder
    {
        public TextView Description { get; }

        public ProfileBioViewHolder(View itemView) : base(itemView)
        {
            this.Description = itemView.FindViewById<TextView>(Resource.Id.tvDescription);

        }

        public static ProfileBioViewHolder Create(ViewGroup parent)
        {
            return new ProfileBioViewHolder(
                LayoutInflater.From(parent.Context).Inflate(Resource.Layout.chat_details_row, parent, false));
        }
    }
}
