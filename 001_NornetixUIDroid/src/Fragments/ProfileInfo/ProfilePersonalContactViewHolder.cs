/*
 * Holds the personal contact row and caches the website, personal email and phone value views,
 * which are found once in the constructor. The adapter binds a personal contact item by writing
 * its three fields into these views.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfilePersonalContactViewHolder : RecyclerView.ViewHolder
    {
        public TextView WebsiteValue { get; }
        public TextView PersonalEmailValue { get; }
        public TextView PhoneValue { get; }

        public ProfilePersonalContactViewHolder(View itemView) : base(itemView)
        {
            WebsiteValue = itemView.FindViewById<TextView>(Resource.Id.tvProfileWebsiteValue);
            PersonalEmailValue = itemView.FindViewById<TextView>(Resource.Id.tvProfilePersonalEmailValue);
            PhoneValue = itemView.FindViewById<TextView>(Resource.Id.tvProfilePhoneValue);

        }

        /// <summary>
        /// attachToRoot is false because the RecyclerView adds the row itself; passing parent still
        /// gives the row its layout parameters.
        /// </summary>
        public static ProfilePersonalContactViewHolder Create(ViewGroup parent)
        {
            return new ProfilePersonalContactViewHolder(
                LayoutInflater.From(parent.Context).Inflate(Resource.Layout.profile_contact_holder, parent, false));
        }
    }
}
