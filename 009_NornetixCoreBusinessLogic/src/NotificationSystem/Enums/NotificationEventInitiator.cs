/*
 * Lists the event initiators numbered 1 to 5; no member has the value 0, so
 * default(NotificationEventInitiator) is unnamed.
 */
namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks>Such values could be found in Infrastructure.</remarks>
    public enum NotificationEventInitiator : int
    {
        SkillEnteredMSENotifications = 1,

        LevelApprovedDirectorMSENotifications = 2,

        LevelApprovedResidentMSENotifications = 3,

        LevelGradedResidentMSENotifications = 4,

        LevelCompletedFacultyMSENotifications = 5
    }
}
