/*
 * Lists the notification channels by number; the values skip 5, 6 and 8, so the members do not
 * form a contiguous range.
 */
namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks>Such values could be found in Infrastructure.</remarks>
    public enum NotificationChannel : int
    {
        PassSkillNotifications = 1,
        StudyPlanDailyNotifications = 2,
        PassEvalNotifications = 3,
        EventAnnouncementsNotifications = 4,
        MessagingSystemNotifications = 7,
        EventPublishVoteNotifications = 9,
        CaseVoteNotifications = 10
    }
}
