/*
 * Wraps one row of a RecyclerView notification settings list: Create inflates the row layout, and
 * the constructor looks up its switch and label once, so rebinding a recycled row needs no further
 * view lookups.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.Notifications;

public class CaseVoteNotificationsViewHolder : RecyclerView.ViewHolder
{
    public CaseVoteNotificationsViewHolder(View itemView) : base(itemView)
    {
        EnableNotificationChannel = itemView.FindViewById<SwitchCompat>(Resource.Id.switch_toggle);
        NotificationsChannelName = itemView.FindViewById<TextView>(Resource.Id.txt_content);
    }

    public TextView NotificationsChannelName { get; }

    public SwitchCompat EnableNotificationChannel { get; }

    public static CaseVoteNotificationsViewHolder Create(ViewGroup parent)
    {
        // attachToRoot is false because the RecyclerView attaches the row itself, while parent
        // still supplies the layout params for inflation.
        return new CaseVoteNotificationsViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_notifications_settings, parent, false));
    }
}
