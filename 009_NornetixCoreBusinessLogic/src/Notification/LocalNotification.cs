namespace Nornetix.Core.BusinessLogic.Notification
{
    /// <summary>
    /// A notification scheduled on the device through IReminders.
    /// </summary>
    public class LocalNotification
    {
    }
}
