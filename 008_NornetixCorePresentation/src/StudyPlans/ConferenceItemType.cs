/*
 * Conference item kinds numbered 1 to 14 explicitly. The default value 0 matches none of them, and
 * the stored numbers stay fixed if members are reordered.
 */
namespace Nornetix.Core.Presentation.StudyPlans
{
    public enum ConferenceItemType
    {
        Title = 1,
        CourseChair = 2,
        PreReading = 3,
        Topic = 4,
        Case = 5,
        Video = 6,
        Article = 7,
        Exam = 8,
        Document = 9,
        TimeSlot = 10,
        Schedule = 11,
        TimeslotBlock = 12,
        Link = 13,
        Technique = 14
    }
}
