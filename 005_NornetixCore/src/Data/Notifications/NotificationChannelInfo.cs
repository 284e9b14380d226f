using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Notifications
{
    /// <summary>
    /// Notification channel information
    /// </summary>
    public class NotificationChannelInfo
    {
        /// <summary>
        /// Notification channel id
        /// </summary>
            public short NotificationChannelId { get; set; }

        /// <summary>
        /// Notification channel display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Notifications enabled or disabled in the settings
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Subscribed to one of the channels or not
        /// not available if the source doesn't allow to subscribe to this channel
        /// </summary>
        public bool SubscribeIsActive { get; set; }

        /// <summary>
        /// Notification channel scheduled sending times
        /// </summary>
        public IEnumerable<TimeSpan> NotificationAutoSendingTimes { get; set; }
    }
}
