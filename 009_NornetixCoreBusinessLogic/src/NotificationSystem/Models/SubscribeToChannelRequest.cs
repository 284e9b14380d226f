namespace Nornetix.Core.BusinessLogic.NotificationSystem.Models
{
    public class SubscribeToChannelRequest
    {
        public short NotificationsChannelId { get; set; }
    }
}
