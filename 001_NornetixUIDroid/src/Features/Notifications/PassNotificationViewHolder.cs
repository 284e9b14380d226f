/*
 * Notification row that adds a label image loaded from a URL to the base row and sets up its swipe
 * behaviour. Swiping from the right edge reveals an undo panel that holds the mark-as-read and
 * delete actions. Left swipe is off, and a click closes the open panel. Initialize must run before
 * UpdateData, because UpdateData uses the Label view that Initialize looks up.
 */
using Android.Animation;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Notifications;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Notifications
{
    public class PassNotificationViewHolder : NotificationViewHolder
    {
        public ImageView Label { get; set; }

        public PassNotificationViewHolder(Activity context, NotificationsViewModel viewModel)
          : base(context, viewModel)
        {
        }

        public override void InitSwipeLayoutView()
        {
            base.InitSwipeLayoutView();

            var undoLayout = SwipeLayoutView.FindViewById<ConstraintLayout>(Resource.Id.undo);
            // LayDown keeps the revealed panel in place underneath while the content slides off
            // it.
            SwipeLayoutView.SetShowMode(AndroidSwipeLayout.SwipeLayout.ShowMode.LayDown);
            SwipeLayoutView.AddDrag(AndroidSwipeLayout.SwipeLayout.DragEdge.Right, undoLayout);
            SwipeLayoutView.RightSwipeEnabled = true;
            SwipeLayoutView.LeftSwipeEnabled = false;
            SwipeLayoutView.ClickToClose = true;
            // The two action views are searched for inside the undo panel, while the content view
            // is taken from the whole swipe layout.
            MarkAsReadActionView = undoLayout.FindViewById<TextView>(Resource.Id.markAsReadAction);
            DeleteActionView = undoLayout.FindViewById<TextView>(Resource.Id.deleteAction);
            ContentActionView = SwipeLayoutView.FindViewById<ConstraintLayout>(Resource.Id.content);
        }

        public override void Initialize(View view)
        {
            base.Initialize(view);
            Label = view.FindViewById<ImageView>(Resource.Id.notification_label);
        }

        public override void UpdateData(NotificationInfo model)
        {
            base.UpdateData(model);

            // A null model and an empty label string both fall through to the clearing branch.
            if (model != null && !string.IsNullOrEmpty(model.NotificationLabel))
            {
                Label.GetImageBitmapFromUrl(model.NotificationLabel, null);
            }
            else
            {
                // A recycled row with no label has the image it showed before cleared.
                Label.SetImageDrawable(null);
            }
        }
    }
}
