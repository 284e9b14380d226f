/*
 * Shows one group in a list: thumbnail, name, a specialty-and-category line and a circle tinted by
 * specialty. Bind fills all four views from a GroupListItem. OnRecycle cancels the thumbnail's
 * image display task, and Create inflates group_item without attaching it.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Presentation.Common.UITheme;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Listing
{
    internal class GroupViewHolder : RecyclerView.ViewHolder, IRecycledObserver
    {
        private GroupViewHolder(View itemView)
            : base(itemView)
        {
            Thumbnail = itemView.FindViewById<ImageView>(Resource.Id.image)!;
            Title = itemView.FindViewById<TextView>(Resource.Id.title)!;
            Subtitle = itemView.FindViewById<TextView>(Resource.Id.subtitle)!;
            Circle = itemView.FindViewById<ImageView>(Resource.Id.circle)!;
        }

        #region Views
        public ImageView Thumbnail { get; }

        public TextView Title { get; }

        public TextView Subtitle { get; }

        public ImageView Circle { get; }
        #endregion

        public void Bind(GroupListItem group)
        {
            // Uses group_placeholder as the default image when the URL gives none.
            Thumbnail.SetImageBitmapFromUrlOrDefault(group.ThumbnailUrl, Resource.Drawable.group_placeholder);

            Title.Text = group.GroupName;
            // A null Specialty leaves the left side empty and a null Category gives All: specialty
            // Surgery with no category shows "Surgery - All", and neither shows " - All".
            Subtitle.Text = group.Specialty?.Title + " - " + (group.Category?.Title ?? "All");

            // A null specialty id is still passed to GetSpecialtyColor; ParseColor throws if the
            // returned string is not a color it can parse.
            var specialtyColor = Color.ParseColor(ColorSchema.Current.GetSpecialtyColor(group.Specialty?.Id));

            // Tints the circle image with the specialty color through a color filter.
            Circle.SetColorFilter(specialtyColor);
        }

        public void OnRecycle()
        {
            Thumbnail.CancelImageDisplayTask();
        }

        public static GroupViewHolder Create(ViewGroup parent) =>
            new(LayoutInflater
                .From(parent.Context)!
                .Inflate(Resource.Layout.group_item, parent, false)!);
    }
}
