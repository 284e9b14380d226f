/*
 * Carries the type and identifier of a note or highlight to delete.
 */
namespace Nornetix.Core.BusinessLogic.NotesAndHighlights.Models
{
    public class DeleteNoteOrHighlightRequest
    {
        public int NoteType { get; set; }
        public int NoteId { get; set; }
    }
}
