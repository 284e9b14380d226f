/*
 * Tracks which participants, each keyed by note type and id, have received a note or highlight.
 * Callers register participants, then mark them as notes or highlights are added. The check runs
 * only when NextSelfMasteryLevelIfNeeded is called: once the number of marked participants equals
 * the count given to the constructor, it raises NextSelfMasteryLevel and disables itself until
 * Enable is called.
 */
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Enums;

namespace Nornetix.Core.Presentation.Notes;

public class NotesAndHighlightsSelfMasteryManager
{
    public event Action NextSelfMasteryLevel;
    
    private readonly int _participantCount;
    private bool _enabled;
    
    private readonly List<NotesAndHighlightsSelfMasteryParticipant> _hasNotesAndHighlightsSelfMasteryList;

    public NotesAndHighlightsSelfMasteryManager(int participantCount)
    {
        _enabled = true;
        _participantCount = participantCount;
        _hasNotesAndHighlightsSelfMasteryList = new List<NotesAndHighlightsSelfMasteryParticipant>();
    }

    /// <summary>
    /// A type-and-id pair that is already present is skipped, so registering the same participant
    /// twice leaves a single entry.
    /// </summary>
    public void AddNotesAndHighlightsSelfMasteryParticipant(NoteType participantType, int participantId)
    {
        if (!ParticipantIsExist(participantType, participantId))
            _hasNotesAndHighlightsSelfMasteryList.Add(new NotesAndHighlightsSelfMasteryParticipant(participantType,
                participantId));
    }

    /// <summary>
    /// A pair that was never registered is ignored, and marking a participant that is already
    /// marked changes nothing.
    /// </summary>
    public void AddedNoteOrHighlightBy(NoteType participantType, int participantId)
    {
        var participant = _hasNotesAndHighlightsSelfMasteryList
            .FirstOrDefault(p => p.ParticipantType.Equals(participantType) && p.ParticipantId.Equals(participantId));

        if (participant is not null)
            if (!participant.ParticipantHasNoteOrHighlight)
                participant.SetNoteOrHighlightFact();
    }

    public void NextSelfMasteryLevelIfNeeded()
    {
        var maxParticipant = _hasNotesAndHighlightsSelfMasteryList
            .Count(p => p.ParticipantHasNoteOrHighlight);

        // The test is equality, not "at least". With a count of 3, two marked participants do
        // nothing and the third one fires the event. If four participants were registered and all
        // four marked, the count of 4 never equals 3.
        if (_participantCount == maxParticipant && _enabled)
        {
            NextSelfMasteryLevel?.Invoke();
            // Disabling after the event stops later calls from firing it again while the count
            // stays equal.
            Disable();
        }
    }

    private bool ParticipantIsExist(NoteType participantType, int participantId)
    {
        var participant = _hasNotesAndHighlightsSelfMasteryList
            .FirstOrDefault(p => p.ParticipantType.Equals(participantType) &&
                                 p.ParticipantId.Equals(participantId));

        return participant is not null;
    }

    public void Enable()
    {
        _enabled = true;
    }

    public void Disable()
    {
        _enabled = false;
    }
}
