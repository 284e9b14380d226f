namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks> Such values could be found at Tests/BusinessLogic.IntegrationTests/Notifications/Data/MessageDataMock.cs <br/>
    /// and supposed to be in DB`s USR_User_Notification_Data_xxx table </remarks>
    public enum NotificationRawContentMessagingEnum : int
    {
        /// <summary>
        /// Starts at 0, unlike the event enums; MessageBody is key 0.
        /// </summary>
        MessageBody = 0,
        MessageTitle = 1,
        MessageFromUserId = 2,
        MessageToUserId = 3,
        MessageCreationDate = 4,
        MessageId = 5,
        ActionLink = 6,
        UserProfilePicture = 7
    }
}
