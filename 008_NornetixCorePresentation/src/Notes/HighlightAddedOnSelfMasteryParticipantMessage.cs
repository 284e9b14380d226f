namespace Nornetix.Core.Presentation.Notes
{
    /// <summary>
    /// Message carrying the participant whose highlight was added.
    /// </summary>
    public class HighlightAddedOnSelfMasteryParticipantMessage
    {
        public int ParticipantId { get; set; }
    }
}
