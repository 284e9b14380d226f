using Nornetix.Core.BusinessLogic.NotificationSystem.Enums;

namespace Nornetix.Core.BusinessLogic.NotificationSystem.Models
{
    /// <summary>
    /// One notification's new state, sent in a batch to the server.
    /// </summary>
    public class NotificationChangesData
    {
        public Guid NotificationGuid { get; set; }

        public NotificationState NotificationState { get; set; }
    }
}
