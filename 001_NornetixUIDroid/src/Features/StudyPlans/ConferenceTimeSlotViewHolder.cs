/*
 * Holds the views of one time-slot row: title, speakers, start and end time texts, the divider,
 * and an attachments helper wrapped around the row's attachments container. The holder only looks
 * the views up, and the caller fills them through these properties. Create inflates the time-slot
 * layout, and the private constructor makes Create the only way to build one.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Features.StudyPlans.Helpers;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    public class ConferenceTimeSlotViewHolder : RecyclerView.ViewHolder, IDecoratedItem
    {
        public TextView Title { get; }
        public TextView Speakers { get; }
        public TextView StartTime { get; }
        public TextView EndTime { get; }
        public ConferenceTimeslotAttachmentsHelper Attachments { get; }
        public View Separator { get; }

        private ConferenceTimeSlotViewHolder(View itemView) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.title);
            Speakers = itemView.FindViewById<TextView>(Resource.Id.conference_timeslot_item_speakers);
            StartTime = itemView.FindViewById<TextView>(Resource.Id.conference_timeslot_item_start_time);
            EndTime = itemView.FindViewById<TextView>(Resource.Id.conference_timeslot_item_end_time);
            // The helper is built once per holder and reused for every item this holder later
            // shows.
            Attachments = new ConferenceTimeslotAttachmentsHelper(itemView.FindViewById<LinearLayout>(Resource.Id.conference_timeslot_item_attachments));
            Separator = itemView.FindViewById(Resource.Id.separator);
        }

        public static ConferenceTimeSlotViewHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.item_conference_timeslot_list, parent, false);

            return new ConferenceTimeSlotViewHolder(view);
        }
    }
}
