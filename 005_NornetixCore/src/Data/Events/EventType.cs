/*
 * Event kinds numbered from 1, so PASS takes the implicit value 5.
 */
namespace Nornetix.Core.Data.Events
{
    public enum EventType
    {
        StudyPlanSchedule = 1,
        Meeting,
        GroupEvents,
        Template,
        PASS
    }
}
