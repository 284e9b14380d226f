namespace Nornetix.Core.BusinessLogic.NotificationSystem.Models
{
    /// <summary>
    /// The time of day the study plan's daily notification is sent.
    /// </summary>
    public class UpdateStudyplanDailyTimeRequest
    {
        public short NotificationChannelId { get; set; }

        public TimeSpan SendingTime { get; set; }
    }
}
