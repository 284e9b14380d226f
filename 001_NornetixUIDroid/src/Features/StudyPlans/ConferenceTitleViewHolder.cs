/*
 * Holds the header, time and location texts of a title row in a RecyclerView list. They are looked
 * up once from the inflated layout, so the caller can set them through properties without further
 * lookups. Create inflates the title layout, and the constructor is private.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    public class ConferenceTitleViewHolder : RecyclerView.ViewHolder
    {
        public TextView Header { get; }
        public TextView Time { get; }
        public TextView Location { get; }

        private ConferenceTitleViewHolder(View itemView) : base(itemView)
        {
            Header = itemView.FindViewById<TextView>(Resource.Id.tv_item_title_header);
            Time = itemView.FindViewById<TextView>(Resource.Id.tv_item_title_time);
            Location = itemView.FindViewById<TextView>(Resource.Id.tv_item_title_location);
        }

        public static ConferenceTitleViewHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.item_conference_title_list, parent, false);

            return new ConferenceTitleViewHolder(view);
        }
    }
}
