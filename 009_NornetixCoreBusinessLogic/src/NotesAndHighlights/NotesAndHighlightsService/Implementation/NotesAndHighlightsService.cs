/*
 * Passes note and highlight queries and deletions straight through to the injected HTTP service,
 * adding Tenant.Current to each call. No results are changed on the way back and nothing is
 * cached, so every call reaches the HTTP layer.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Models;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsHttpService.Interface;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.NotesAndHighlights;

namespace Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsService.Implementation
{
    public class NotesAndHighlightsService : INotesAndHighlightsService
    {
        private INotesAndHighlightsHttpService _NotesAndHighlightsHttpService;

        public NotesAndHighlightsService(INotesAndHighlightsHttpService notesAndHighlightsHttpService)
        {
            _NotesAndHighlightsHttpService = notesAndHighlightsHttpService;
        }


        /// <summary>
        /// Passes the notesIsRequired flag and paging options unchanged, leaving the HTTP service
        /// to choose between notes and highlights.
        /// </summary>
        public async Task<TakeResult<NoteItem>> GetNotesOrHighlights(bool notesIsRequired, TakeOptions options, CancellationToken ct)
        {
           return await _NotesAndHighlightsHttpService.GetNotesOrHighlights(Tenant.Current, notesIsRequired, options, ct);
        }

        /// <summary>
        /// Forwards the whole request, NoteType and NoteId included, without checking either value.
        /// </summary>
        public async Task DeleteNoteOrHighlight(DeleteNoteOrHighlightRequest deleteRequest, CancellationToken ct)
        {
           await _NotesAndHighlightsHttpService.DeleteNoteOrHighlight(Tenant.Current, deleteRequest, ct);
        }

        /// <summary>
        /// Deletes notes only; highlights are removed through DeleteAllHighlights, which issues a
        /// separate call.
        /// </summary>
        public async Task DeleteAllNotes(CancellationToken ct)
        {
            await _NotesAndHighlightsHttpService.DeleteAllNotes(Tenant.Current, ct);
        }

        public async Task DeleteAllHighlights(CancellationToken ct)
        {
            await _NotesAndHighlightsHttpService.DeleteAllHighlights(Tenant.Current, ct);
        }
    }
}
