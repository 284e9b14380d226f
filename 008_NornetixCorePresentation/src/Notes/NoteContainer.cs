/*
 * Holds a note with its NoteType and a NotePath made of a sub-speciality link, a topic and a
 * specific path. The note is fixed by the constructor, while Path stays null until WithPath or its
 * setter assigns it. WithPath returns the same instance, so it can be chained after construction.
 * Subclasses choose the attachment type in CreateAttachment.
 */
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Enums;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Notes;

public class NotePath
{
    public ObjectLink? SubSpeciality { get; set; }
    public string Topic { get; set; }
    public string SpecificPath { get; set; }
}

public abstract class NoteContainer
{
    public abstract INoteAttachment CreateAttachment();

    protected NoteContainer(INote<INoteAttachment> note)
    {
        Note = note;
    }

    public NoteType NoteType { get; set; }
    public INote<INoteAttachment> Note { get; private set; }
    public NotePath Path { get; set; }

    public NoteContainer WithPath(ObjectLink? subSpeciality, string topic, string specificPath)
    {
        Path = new NotePath { SubSpeciality = subSpeciality, Topic = topic, SpecificPath = specificPath };

        return this;
    }
}
