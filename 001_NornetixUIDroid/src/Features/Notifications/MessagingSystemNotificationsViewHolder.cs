/*
 * Represents one RecyclerView row in the notification settings list: Create inflates the common
 * settings layout, and the constructor stores the switch and the label text view, so binding code
 * only sets their state and text.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.Notifications;

public class MessagingSystemNotificationsViewHolder : RecyclerView.ViewHolder
{
    public MessagingSystemNotificationsViewHolder(View itemView) : base(itemView)
    {
        EnableNotificationChannel = itemView.FindViewById<SwitchCompat>(Resource.Id.switch_toggle);
        NotificationsChannelName = itemView.FindViewById<TextView>(Resource.Id.txt_content);
    }

    public TextView NotificationsChannelName { get; }

    public SwitchCompat EnableNotificationChannel { get; }

    public static MessagingSystemNotificationsViewHolder Create(ViewGroup parent)
    {
        // The row uses parent's context and layout params but is not attached here, since the
        // RecyclerView adds and removes rows itself.
        return new MessagingSystemNotificationsViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_notifications_settings, parent, false));
    }
}
