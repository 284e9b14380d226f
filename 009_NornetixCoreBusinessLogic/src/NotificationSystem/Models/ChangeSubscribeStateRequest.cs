namespace Nornetix.Core.BusinessLogic.NotificationSystem.Models
{
    /// <summary>
    /// Turns the notifications of one subscribed channel on or off.
    /// </summary>
    public class ChangeSubscribeStateRequest
    {
        public short NotificationsChannelId { get; set; }

        public bool Enabled { get; set; }
    }
}
