/*
 * Caches the toggle switch and label of one inflated notification settings row, so a RecyclerView
 * adapter can call Create once per new row and rebind recycled rows without searching the view
 * tree again.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.Notifications;

public class PassNotificationsViewHolder : RecyclerView.ViewHolder
{
    public PassNotificationsViewHolder(View itemView) : base(itemView)
    {
        EnableNotificationChannel = itemView.FindViewById<SwitchCompat>(Resource.Id.switch_toggle);
        NotificationsChannelName = itemView.FindViewById<TextView>(Resource.Id.txt_content);
    }

    public TextView NotificationsChannelName { get; }

    public SwitchCompat EnableNotificationChannel { get; }

    /// <summary>
    /// Inflating against parent without attaching gives the row correct layout params while leaving
    /// placement to the RecyclerView.
    /// </summary>
    public static PassNotificationsViewHolder Create(ViewGroup parent)
    {
        return new PassNotificationsViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_notifications_settings, parent, false));
    }
}
