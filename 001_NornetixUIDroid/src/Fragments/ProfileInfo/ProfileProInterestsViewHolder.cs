/*
 * Holds the views of the professional-interests row: a title and a value each for research and for
 * volunteering. Create inflates ProfileProInterest against the parent without attaching it, and
 * the constructor finds the four text views once so rebinding can set them directly.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfileProInterestsViewHolder : RecyclerView.ViewHolder
    {
        public ProfileProInterestsViewHolder(View itemView)
            : base(itemView)
        {
            ResearchTitle = itemView.FindViewById<TextView>(Resource.Id.profile_pro_interest_research_title);
            ResearchValue = itemView.FindViewById<TextView>(Resource.Id.profile_pro_interest_research_value);
            VolunteerTitle = itemView.FindViewById<TextView>(Resource.Id.profile_pro_interest_volounteer_title);
            VolunteerValue = itemView.FindViewById<TextView>(Resource.Id.profile_pro_interest_volounteer_value);
        }

        public TextView ResearchTitle { get; }

        public TextView ResearchValue { get; }

        public TextView VolunteerTitle { get; }

        public TextView VolunteerValue { get; }

        /// <summary>
        /// Passing parent gives the row its layout params; false leaves attaching to RecyclerView.
        /// </summary>
        public static ProfileProInterestsViewHolder Create(ViewGroup parent)
        {
            return new ProfileProInterestsViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ProfileProInterest,
                parent, false));
        }
    }
}
