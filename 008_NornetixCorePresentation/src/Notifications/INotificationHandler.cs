using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Notifications
{
    public interface INotificationHandler
    {
        /// <summary>
        /// Either handles this notification or adds it to "deferred" queue
        /// </summary>
        /// <returns><c>true</c> if this notification is placed to "deferred" queue, <c>false</c> otherwise</returns>
        bool HandleDeferred(IDictionary<string, string> notification);
        /// <summary>
        /// Handles previously deffered notification if any
        /// </summary>
        void Handle(IDictionary<string, string> notification);

    }
}
