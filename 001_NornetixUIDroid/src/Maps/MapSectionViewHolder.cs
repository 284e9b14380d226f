/*
 * Holds the title and icon views of one map section row, found once when the row is inflated from
 * maps_section_item.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Maps
{
    public class MapSectionViewHolder : RecyclerView.ViewHolder
    {
        public MapSectionViewHolder(View itemView) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.title);
            Icon = itemView.FindViewById<ImageView>(Resource.Id.icon);
        }

        public TextView Title { get; }
        public ImageView Icon { get; }

        public static MapSectionViewHolder Create(ViewGroup parent)
        {
            // Passing false applies the parent's layout params but leaves attaching the row to the
            // RecyclerView.
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.maps_section_item, parent, false);
            return new MapSectionViewHolder(itemView);
        }
    }
}
