namespace Nornetix.Core.BusinessLogic.Notification
{
    using System.Threading.Tasks;

    using Nornetix.Core.BusinessLogic;

    /// <summary>
    /// Interface for managing reminders
    /// </summary>
    public interface IReminders
    {
        /// <summary>
        /// The notification handled
        /// </summary>
        event System.Action<LocalNotificationAction> NotificationHandled;

        /// <summary>
        /// Init this instance.
        /// </summary>
        Task Init();

        /// <summary>
        /// Add the specified notification.
        /// </summary>
        /// <param name="notification">Notification.</param>
        Task<string> Add(LocalNotification notification);

        /// <summary>
        /// Remove the notification by ID.
        /// </summary>
        /// <returns>The remove.</returns>
        /// <param name="id">Identifier.</param>
        Task Remove(string id);
    }
}
