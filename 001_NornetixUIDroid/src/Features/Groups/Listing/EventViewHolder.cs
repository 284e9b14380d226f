/*
 * Wraps a parent event row, finding its thumbnail, text fields and buttons once in the private
 * constructor so binding code can set them directly. When it is told the row was recycled, it
 * cancels the thumbnail's image display task before the holder is reused.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Listing
{
    internal class EventViewHolder : RecyclerView.ViewHolder, IRecycledObserver
    {
        private EventViewHolder(View itemView)
            : base(itemView)
        {
            Thumbnail = itemView.FindViewById<ImageView>(Resource.Id.image)!;
            Title = itemView.FindViewById<TextView>(Resource.Id.title)!;
            State = itemView.FindViewById<TextView>(Resource.Id.state)!;
            Date = itemView.FindViewById<TextView>(Resource.Id.date)!;
            City = itemView.FindViewById<TextView>(Resource.Id.city)!;
            Buttons = itemView.FindViewById<EventButtons>(Resource.Id.event_buttons)!;
        }

        public ImageView Thumbnail { get; }

        public TextView Title { get; }

        public TextView State { get; }

        public TextView Date { get; }

        public TextView City { get; }

        public EventButtons Buttons { get; }

        /// <summary>
        /// Runs through IRecycledObserver, so it acts only if the recycling code calls it for this
        /// holder.
        /// </summary>
        public void OnRecycle()
        {
            Thumbnail.CancelImageDisplayTask();
        }

        /// <summary>
        /// Inflates group_event_parent with parent only for layout parameters; the RecyclerView
        /// attaches the row.
        /// </summary>
        public static EventViewHolder Create(ViewGroup parent) =>
            new(LayoutInflater
                .From(parent.Context)!
                .Inflate(Resource.Layout.group_event_parent, parent, false)!);
    }
}
