namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks>Such values could be found in Infrastructure.</remarks>
    public enum NotificationActorType : int
    {
        /// <summary>
        /// Values must match the server side, so do not renumber.
        /// </summary>
        User = 1
    }
}
