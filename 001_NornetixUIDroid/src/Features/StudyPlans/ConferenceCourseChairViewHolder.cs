/*
 * Holds the views of one chair row in a RecyclerView list: a moderators text, a text for an
 * additional count and a click callback. Create inflates the row layout. The constructor is
 * private, so Create is the only way to build one.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    public class ConferenceCourseChairViewHolder : RecyclerView.ViewHolder
    {
        public TextView Moderators { get; }
        public System.Action OnClick { get; set; }

        public TextView ModeratorsAdditionalCount { get; }

        private ConferenceCourseChairViewHolder(View itemView) : base(itemView)
        {
            Moderators = itemView.FindViewById<TextView>(Resource.Id.tv_item_moderators);
            ModeratorsAdditionalCount = itemView.FindViewById<TextView>(Resource.Id.tv_item_moderators_additional_count);

            // OnClick is read at tap time, so it can be reassigned on each bind; when it is null
            // the tap does nothing.
            itemView.Click += (sender, e) => { OnClick?.Invoke(); };
        }

        public static ConferenceCourseChairViewHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context)
               .Inflate(Resource.Layout.item_conference_course_chair_list, parent, false);

            return new ConferenceCourseChairViewHolder(view);
        }
    }
}
