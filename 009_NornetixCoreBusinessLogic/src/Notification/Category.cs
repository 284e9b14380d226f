/*
 * Names the notification categories, each mapped to a category id string.
 */
namespace Nornetix.Core.BusinessLogic.Notification
{
    public enum Category
    {
        /// <summary>
        /// Category ids that match no category parse to this value.
        /// </summary>
        Default,
        StudyPlanNotification
    }
}
