using System;

namespace Nornetix.Core.Data.Notifications
{
    /// <summary>
    /// Subscribes the user to a notification channel.
    /// </summary>
    public class SubscribeToChannelRequest
    {
        public short NotificationsChannelId { get; set; }
    }

    /// <summary>
    /// Turns the notifications of a channel on or off.
    /// </summary>
    public class ChangeSubscribeStateRequest
    {
        public short NotificationsChannelId { get; set; }

        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Sets the time of day the study plan notification of a channel is sent.
    /// </summary>
    public class UpdateStudyplanDailyTimeRequest
    {
        public short NotificationChannelId { get; set; }

        public TimeSpan SendingTime { get; set; }
    }
}
