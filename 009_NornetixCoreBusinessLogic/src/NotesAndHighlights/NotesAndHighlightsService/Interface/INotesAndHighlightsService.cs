using Nornetix.Core.BusinessLogic.NotesAndHighlights.Models;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsHttpService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.NotesAndHighlights;

namespace Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsService.Interface
{
    /// <summary>
    /// Service wrapping <see cref="Nornetix.Core.Http.NotesAndHighlightsManagement.NotesAndHighlights"/> calls.
    /// </summary>
    public interface INotesAndHighlightsService
    {
        /// <summary>
        /// Gets a list of notes and highlights
        /// </summary>
        Task<TakeResult<NoteItem>> GetNotesOrHighlights(bool notesIsRequired, TakeOptions? options, CancellationToken ct);

        /// <summary>
        /// Deletes note or highlight
        /// </summary>
        /// <param name="deleteRequest">Contains an Id of the note or highlight, topic code and IsNote flag</param>
        Task DeleteNoteOrHighlight(DeleteNoteOrHighlightRequest deleteRequest, CancellationToken ct);

        /// <summary>
        /// Deletes all notes
        /// </summary>
        Task DeleteAllNotes(CancellationToken ct);

        /// <summary>
        /// Deletes all higlights
        /// </summary>
        Task DeleteAllHighlights(CancellationToken ct);
    }
}
