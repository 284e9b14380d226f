/*
 * Holds the header row above a group of connected events, with a thumbnail and a title. Like the
 * child rows, it has a divider inset that the insets provider can set. On recycle it cancels the
 * thumbnail's image display task.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Listing
{
    internal class EventsConnectionHeaderViewHolder : RecyclerView.ViewHolder, ViewHolderInsetsProvider.IHasDividerInset, IRecycledObserver
    {
        private EventsConnectionHeaderViewHolder(View itemView)
            : base(itemView)
        {
            Thumbnail = itemView.FindViewById<ImageView>(Resource.Id.image)!;
            Title = itemView.FindViewById<TextView>(Resource.Id.title)!;
        }

        public ImageView Thumbnail { get; }

        public TextView Title { get; }

        /// <summary>
        /// A plain settable value: this holder stores it and does not use it itself.
        /// </summary>
        public int DividerInset { get; set; }

        public void OnRecycle()
        {
            Thumbnail.CancelImageDisplayTask();
        }

        public static EventsConnectionHeaderViewHolder Create(ViewGroup parent) =>
            new(LayoutInflater
                .From(parent.Context)!
                .Inflate(Resource.Layout.group_event_header, parent, false)!);
    }
}
