/*
 * Holds a single notification settings row for a RecyclerView, built by Create from the shared row
 * layout, with its toggle switch and channel label looked up once and kept for each later bind.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.Notifications;

public class EventPublishVoteNotificationsViewHolder : RecyclerView.ViewHolder
{
    public EventPublishVoteNotificationsViewHolder(View itemView) : base(itemView)
    {
        // FindViewById returns null when the inflated layout lacks an id, so both properties rely
        // on item_notifications_settings defining switch_toggle and txt_content.
        EnableNotificationChannel = itemView.FindViewById<SwitchCompat>(Resource.Id.switch_toggle);
        NotificationsChannelName = itemView.FindViewById<TextView>(Resource.Id.txt_content);
    }

    public TextView NotificationsChannelName { get; }

    public SwitchCompat EnableNotificationChannel { get; }

    public static EventPublishVoteNotificationsViewHolder Create(ViewGroup parent)
    {
        return new EventPublishVoteNotificationsViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_notifications_settings, parent, false));
    }
}
