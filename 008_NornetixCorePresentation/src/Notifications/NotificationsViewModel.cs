/*
 * Shows the active notifications of a single type as a paged list that loads on demand, and lets
 * the user mark a row read or delete it. The paged collection pulls each page through
 * LoadNotifications, which passes the paging options and cancellation token straight to the
 * notification service. OnStart asks the collection to load its first page. Both commands wait for
 * the server and change the local list only when it reports success, so the list never shows a
 * change the server refused.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic.NotificationSystem.Enums;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Notifications
{
    /// <summary>
    /// The user's active notifications, loaded in pages; each row can be marked read or deleted.
    /// </summary>
    public class NotificationsViewModel : ViewModel, IScreen, ITitleProvider, ITrackable
    {
        /// <summary>
        /// The notification type asked of the server for this list.
        /// </summary>
        private const byte NotificationType = 1;

        private readonly INotificationSystemService _notificationSystemService;

        public NotificationsViewModel(INotificationSystemService notificationSystemService)
        {
            _notificationSystemService = notificationSystemService;

            // No request is made here; the collection calls LoadNotifications only when a load is
            // triggered.
            Notifications = InfiniteCollection.PagedEx<NotificationInfo>(LoadNotifications);

            // Nothing awaits the async lambda, so ExecuteMarkAsRead must catch its own exceptions;
            // keepTargetAlive false makes the command hold its target only weakly.
            MarkAsRead = new GalaSoft.MvvmLight.Command.RelayCommand<NotificationInfo>(
                async n => await ExecuteMarkAsRead(n),
                keepTargetAlive: false);
            Delete = new GalaSoft.MvvmLight.Command.RelayCommand<NotificationInfo>(
                async n => await ExecuteDelete(n),
                keepTargetAlive: false);
        }

        public string Title { get; } = "Notifications";

        public InfiniteCollectionEx<NotificationInfo> Notifications { get; }

        public ICommand MarkAsRead { get; }

        public ICommand Delete { get; }

        public Screen GetScreenInfo() => new()
        {
            Name = "Notifications"
        };

        protected override void OnStart()
        {
            Notifications.TriggerLoadingIfNeeded();
        }

        private Task<TakeResult<NotificationInfo>> LoadNotifications(TakeOptions options, CancellationToken ct)
        {
            return _notificationSystemService.GetActiveNotificationsAsync(NotificationType, options, ct);
        }

        private async Task ExecuteMarkAsRead(NotificationInfo notification)
        {
            try
            {
                // False, meaning any status but 200 OK, leaves the row as it was and shows no
                // error.
                if (await _notificationSystemService.MarkAsRead(notification.NotificationGuid))
                {
                    notification.NotificationState = (byte)NotificationState.Viewed;

                    // Setting the row again raises a change for it, so its view is bound anew.
                    var index = Notifications.Items.IndexOf(notification);
                    // IndexOf gives -1 when the row has left the list in the meantime, for example
                    // after a delete; then only the object's state changes.
                    if (index >= 0)
                    {
                        Notifications.Items[index] = notification;
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        private async Task ExecuteDelete(NotificationInfo notification)
        {
            try
            {
                if (await _notificationSystemService.Delete(notification.NotificationGuid))
                {
                    // The row leaves the list only after the server confirms; if it is already
                    // gone, Remove does nothing.
                    Notifications.Items.Remove(notification);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }
    }
}
