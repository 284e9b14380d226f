/*
 * Records one participant's note type and id, both fixed at construction, plus a flag that starts
 * false and can only be set to true, never cleared.
 */
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Enums;

namespace Nornetix.Core.Presentation.Notes;

public class NotesAndHighlightsSelfMasteryParticipant
{
    public NotesAndHighlightsSelfMasteryParticipant(NoteType participantType, int participantId)
    {
        ParticipantType = participantType;
        ParticipantId = participantId;
        ParticipantHasNoteOrHighlight = false;
    }

    public NoteType ParticipantType { get; }
    public int ParticipantId { get; }
    public bool ParticipantHasNoteOrHighlight { get; private set; }

    public void SetNoteOrHighlightFact()
    {
        ParticipantHasNoteOrHighlight = true;
    }
}
