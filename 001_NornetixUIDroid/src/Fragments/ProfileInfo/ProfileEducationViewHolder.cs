/*
 * Holds the views of one education row. Create inflates ProfileEducationRow against the parent
 * without attaching it. The constructor finds the title, type, specialty and logo views once, so
 * each rebind of a recycled holder can skip the lookups.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfileEducationViewHolder : RecyclerView.ViewHolder
    {
        public ProfileEducationViewHolder(View itemView)
            : base(itemView)
        {
            EducationTitle = itemView.FindViewById<TextView>(Resource.Id.profile_education_title);
            EducationType = itemView.FindViewById<TextView>(Resource.Id.profile_education_type);
            EducationSpecialty = itemView.FindViewById<TextView>(Resource.Id.profile_education_specialty);
            EducationLogo = itemView.FindViewById<ImageView>(Resource.Id.profile_education_logo);
        }

        public TextView EducationTitle { get; }

        public TextView EducationType { get; }

        public TextView EducationSpecialty { get; }

        public ImageView EducationLogo { get; }

        /// <summary>
        /// Passing parent gives the row its layout params; false leaves attaching to RecyclerView.
        /// </summary>
        public static ProfileEducationViewHolder Create(ViewGroup parent)
        {
            return new ProfileEducationViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ProfileEducationRow,
                parent, false));
        }
    }
}
