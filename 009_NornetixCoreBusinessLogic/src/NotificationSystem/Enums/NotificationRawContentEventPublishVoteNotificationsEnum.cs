namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks> Such values could be found at Tests/BusinessLogic.IntegrationTests/Notifications/Data/MessageDataMock.cs <br/>
    /// and supposed to be in DB`s USR_User_Notification_Data_xxx table </remarks>
    public enum NotificationRawContentEventPublishVoteNotificationsEnum : int
    {
        /// <summary>
        /// Starts at 1; VoteId comes first, so EventId here is 2, not 1.
        /// </summary>
        VoteId = 1,
        EventId = 2,
        ActionLink = 3,
        MessageBody = 4,
        MessageBodyHtml = 5,
        MessageTitle = 6,
        ActionUserId = 7,
        EventLogo = 8
    }
}
