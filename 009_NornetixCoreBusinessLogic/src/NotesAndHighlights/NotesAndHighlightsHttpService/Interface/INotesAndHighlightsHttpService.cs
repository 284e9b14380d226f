/*
 * Declares the tenant-scoped calls that list and delete notes and highlights. Listing is paged by
 * optional TakeOptions and filtered by a bool flag, and deletion works on one item or in bulk.
 */
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.NotesAndHighlights;

namespace Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsHttpService.Interface
{
    public interface INotesAndHighlightsHttpService
    {
        Task<TakeResult<NoteItem>> GetNotesOrHighlights(Tenant tenant, bool notesIsRequired, TakeOptions? options, CancellationToken ct);

        /// <summary>
        /// Unlike the other calls, this one accepts a null Tenant.
        /// </summary>
        Task DeleteNoteOrHighlight(Tenant? current, DeleteNoteOrHighlightRequest deleteRequest, CancellationToken ct);

        Task DeleteAllNotes(Tenant tenant, CancellationToken ct);

        Task DeleteAllHighlights(Tenant tenant, CancellationToken ct);
    }
}
