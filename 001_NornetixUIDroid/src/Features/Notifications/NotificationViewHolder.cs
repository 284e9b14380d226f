/*
 * Holds the views of one item_notification row and turns its taps into MarkAsRead or Delete
 * commands on NotificationsViewModel. Initialize finds the views first and then calls the virtual
 * InitSwipeLayoutView. Only after that does it attach the click handlers, so an override must
 * assign all three action views. UpdateData stores the notification that the handlers act on and
 * hides the mark-read action once it has been viewed.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidSwipeLayout;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.Core.BusinessLogic.NotificationSystem.Enums;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Presentation.Notifications;

namespace Nornetix.UI.Droid.Features.Notifications
{
    /// <summary>
    /// A notification row (item_notification): header, message and date over a swipe layout whose
    /// actions mark the notification read or delete it. Initialize looks the views up, then
    /// InitSwipeLayoutView sets up the swipe and its action views, which subclasses may replace.
    /// </summary>
    public class NotificationViewHolder : Java.Lang.Object
    {
        private readonly NotificationsViewModel viewModel;
        /// <summary>
        /// Null until UpdateData runs, and may be set to null; both handlers check it before
        /// running a command.
        /// </summary>
        private NotificationInfo model;

        public NotificationViewHolder(Activity context, NotificationsViewModel viewModel)
        {
            Context = context;
            this.viewModel = viewModel;
        }

        public Activity Context { get; }

        public SwipeLayout SwipeLayoutView { get; set; }

        public TextView MarkAsReadActionView { get; set; }

        public TextView DeleteActionView { get; set; }

        public ConstraintLayout ContentActionView { get; set; }

        public TextView Header { get; set; }

        public TextView Message { get; set; }

        public TextView Date { get; set; }

        public virtual void Initialize(View view)
        {
            SwipeLayoutView = view.FindViewById<SwipeLayout>(Resource.Id.swipe_layout);
            Header = view.FindViewById<TextView>(Resource.Id.notification_header);
            Message = view.FindViewById<TextView>(Resource.Id.notification_message);
            Date = view.FindViewById<TextView>(Resource.Id.notification_date);

            // This must run before the Click subscriptions below, because the three action views
            // are null until it assigns them.
            InitSwipeLayoutView();

            MarkAsReadActionView.Click += MarkAsReadAction_Click;
            DeleteActionView.Click += DeleteAction_Click;
            // Tapping the row itself marks it read as well.
            ContentActionView.Click += MarkAsReadAction_Click;
        }

        public virtual void InitSwipeLayoutView()
        {
            MarkAsReadActionView = SwipeLayoutView.FindViewById<TextView>(Resource.Id.markAsReadAction);
            DeleteActionView = SwipeLayoutView.FindViewById<TextView>(Resource.Id.deleteAction);
            ContentActionView = SwipeLayoutView.FindViewById<ConstraintLayout>(Resource.Id.content);
        }

        public virtual void UpdateData(NotificationInfo model)
        {
            this.model = model;

            // A null model blanks the header, message and date.
            Header.Text = model?.NotificationHeader;
            Message.Text = model?.NotificationTextMessage;
            // "g" is the culture's short date with short time.
            Date.Text = model?.CreatedAt.ToLocalTime().ToString("g");
            // A read notification has nothing left to mark.
            MarkAsReadActionView.Visibility = IsViewed ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// A null model counts as not viewed, so the mark-read action stays visible.
        /// </summary>
        private bool IsViewed => model?.NotificationState == (byte)NotificationState.Viewed;

        private void MarkAsReadAction_Click(object sender, EventArgs e)
        {
            // The swipe closes even when nothing is run, so a tap always hides the actions.
            SwipeLayoutView.Close();
            // A notification already viewed is not sent to MarkAsRead again, even when the row
            // itself is tapped.
            if (model != null && !IsViewed)
            {
                viewModel.MarkAsRead.Execute(model);
            }
        }

        private void DeleteAction_Click(object sender, EventArgs e)
        {
            SwipeLayoutView.Close();
            // With no model the tap only closes the swipe.
            if (model != null)
            {
                viewModel.Delete.Execute(model);
            }
        }
    }
}
