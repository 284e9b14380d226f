namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks>Such values could be found in Infrastructure.</remarks>
    public enum NotificationState : int
    {
        /// <summary>
        /// Values start at 1 and must match the server's state codes.
        /// </summary>
        Sent = 1,

        Received = 2,

        Viewed = 3,

        Deleted = 4
    }
}
