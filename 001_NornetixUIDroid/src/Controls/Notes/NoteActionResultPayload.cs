using Nornetix.Core.Presentation.Notes;

namespace Nornetix.UI.Droid.Controls.Notes
{
    /// <summary>
    /// The note a note action worked on, whose attachments the note adapters list.
    /// </summary>
    public class NoteActionResultPayload
    {
        public NoteContainer NoteContainer { get; set; }
    }
}
