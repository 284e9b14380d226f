/*
 * Section kinds that an event item can be tagged with through EventSectionType.
 */
namespace Nornetix.Core.Presentation.Events.EventModel
{
    public enum EventSections
    {
        HeaderImage,
        Header,
        Details,
        Label,
        Location,
        CourseChair,
        FacultyAndModerators
    }
}
