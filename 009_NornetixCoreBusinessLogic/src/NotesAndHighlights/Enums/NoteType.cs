/*
 * Lists the note categories numbered from 1, so the zero default names no member.
 */
namespace Nornetix.Core.BusinessLogic.NotesAndHighlights.Enums
{
    public enum NoteType : int
    {
        Topic = 1,
        TechniqueGuide = 2,
        TestQuestion = 3,
        Evidence = 4,
        Chapter = 5,
        TopicNote = 6
    }
}
