/*
 * Holds a child event row and finds its EventCard once at construction. It also carries a divider
 * inset that the insets provider can read and change.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Groups.Listing
{
    internal class ConnectedEventViewHolder : RecyclerView.ViewHolder, ViewHolderInsetsProvider.IHasDividerInset
    {
        private ConnectedEventViewHolder(View itemView)
            : base(itemView)
        {
            // The ! assumes group_event_child contains a view with id card of type EventCard.
            Card = itemView.FindViewById<EventCard>(Resource.Id.card)!;
        }

        public EventCard Card { get; }

        /// <summary>
        /// Inflates without attaching to parent, so the RecyclerView adds the row itself; with the
        /// constructor private, this is the only way to build a holder.
        /// </summary>
        public static ConnectedEventViewHolder Create(ViewGroup parent) =>
            new(LayoutInflater
                .From(parent.Context)!
                .Inflate(Resource.Layout.group_event_child, parent, false)!);

        public int DividerInset { get; set; }
    }
}
