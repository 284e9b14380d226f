using System.Collections.Generic;

namespace Nornetix.Core.Data.Notifications
{
    /// <summary>
    /// Notification source information
    /// </summary>
    public class NotificationSourceInfo
    {
        /// <summary>
        /// Notification source name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// List of notification channels provided by the source
        /// </summary>
        public IEnumerable<NotificationChannelInfo> SourceChannelsInfo { get; set; }
    }
}
