/*
 * Holds the practice contact row and caches the address, office phone and practice email value
 * views found in the constructor. The adapter fills them from a practice contact item on every
 * bind.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfilePracticeContactViewHolder : RecyclerView.ViewHolder
    {
        public TextView AddressValue { get; }
        public TextView OfficePhoneValue { get; }
        public TextView PracticeEmailValue { get; }

        /// <summary>
        /// If profile_contact_work_holder lacks one of these ids, FindViewById returns null and the
        /// matching property stays null.
        /// </summary>
        public ProfilePracticeContactViewHolder(View itemView) : base(itemView)
        {
            AddressValue = itemView.FindViewById<TextView>(Resource.Id.tvProfilePracticeAddressValue);
            OfficePhoneValue = itemView.FindViewById<TextView>(Resource.Id.tvProfilePracticeOfficePhoneValue);
            PracticeEmailValue = itemView.FindViewById<TextView>(Resource.Id.tvProfilePracticeEmailAddressValue);

        }

        public static ProfilePracticeContactViewHolder Create(ViewGroup parent)
        {
            return new ProfilePracticeContactViewHolder(
                LayoutInflater.From(parent.Context).Inflate(Resource.Layout.profile_contact_work_holder, parent, false));
        }
    }
}
