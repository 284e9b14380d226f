namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks> Such values could be found at Tests/BusinessLogic.IntegrationTests/Notifications/Data/MessageDataMock.cs <br/>
    /// and supposed to be in DB`s USR_User_Notification_Data_xxx table </remarks>
    public enum NotificationRawContentEventNotificationsEnum : int
    {
        /// <summary>
        /// Keys into notification raw content; this enum starts at 1, unlike the messaging one.
        /// </summary>
        EventId =1,
        ActionLink = 2,
        MessageSubject = 3,
        MessageBody = 4,
        MessageTitle = 5,
        ActionUserId = 6,
        EventLogo = 7
    }
}
