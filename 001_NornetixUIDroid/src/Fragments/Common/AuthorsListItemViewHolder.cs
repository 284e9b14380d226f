/*
 * Wraps one inflated author row for a RecyclerView: the static factory inflates the row layout,
 * and the private constructor looks up the photo, name, specialty and city views once so an
 * adapter can fill them on each rebind.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Nornetix.UI.Droid.Fragments.Common
{
    public class AuthorsListItemViewHolder : RecyclerView.ViewHolder
    {
        private AuthorsListItemViewHolder(View itemView) : base(itemView)
        {
            ProfilePhoto = itemView.FindViewById<ImageView>(Resource.Id.image);
            Name = itemView.FindViewById<TextView>(Resource.Id.name);
            Specialty = itemView.FindViewById<TextView>(Resource.Id.specialty);
            City = itemView.FindViewById<TextView>(Resource.Id.city);
        }

        public ImageView ProfilePhoto { get; private set; }
        public TextView Name { get; private set; }
        public TextView Specialty { get; private set; }
        public TextView City { get; private set; }

        public static AuthorsListItemViewHolder Create(ViewGroup parent)
        {
            // Passing parent with attachToRoot false sizes the row from the parent's layout params
            // but leaves attaching the row to the RecyclerView.
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.article_author_item, parent, false);
            return new AuthorsListItemViewHolder(itemView);
        }
    }
}
