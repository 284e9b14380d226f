/*
 * Deletes and lists a tenant's notes and highlights over HTTP. Each method builds a
 * tenant-relative path with tenant.Url and sends the request through BaseHttpService's
 * ExecuteRequestToProtectedUrl. The Core alias resolves to Nornetix.Core.HttpServices.Services, so
 * the base class can be found from this separate namespace. Deleting one item sends its
 * DeleteNoteOrHighlightRequest as the body of a DELETE, while the bulk deletes use separate paths
 * for notes and for highlights and send no body.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsHttpService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.NotesAndHighlights;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;
using HttpMethod = System.Net.Http.HttpMethod;

namespace Nornetix.Core.HttpServices.NotesAndHighlights.Implementation
{
    using BusinessLogic.NotesAndHighlights.Models;
    using Core = HttpServices.Services;

    public class NotesAndHighlightsHttpService : Core.BaseHttpService, INotesAndHighlightsHttpService
    {
        public NotesAndHighlightsHttpService(IClient client) : base(client)
        {
        }

        /// <inheritdoc cref="INotesAndHighlightsHttpService.DeleteNoteOrHighlight"/>
        public async Task DeleteNoteOrHighlight(Tenant tenant, DeleteNoteOrHighlightRequest deleteRequest, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/notesandhighlights/"), HttpMethod.Delete)
                .AddBody(deleteRequest);

            await ExecuteRequestToProtectedUrl(request, ct);
        }

        /// <inheritdoc cref="INotesAndHighlightsHttpService.DeleteAllNotes"/>
        public async Task DeleteAllNotes(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/notesandhighlights/notes"), HttpMethod.Delete);

            await ExecuteRequestToProtectedUrl(request, ct);
        }

        /// <inheritdoc cref="INotesAndHighlightsHttpService.DeleteAllHighlights"/>
        public async Task DeleteAllHighlights(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/notesandhighlights/highlights"), HttpMethod.Delete);

            await ExecuteRequestToProtectedUrl(request, ct);
        }

        /// <inheritdoc cref="INotesAndHighlightsHttpService.GetNotesOrHighlights"/>
        public async Task<TakeResult<NoteItem>> GetNotesOrHighlights(
            Tenant tenant,
            bool notesIsRequired,
            TakeOptions options,
            CancellationToken ct)
        {
            // No id goes in the path: one GET serves both kinds of item, paged by TakeOptions.
            var request = new RestRequest(tenant.Url("api/notesandhighlights"), HttpMethod.Get);
            request.AddTakeOptions(options);
                
            // The flag is sent as-is next to the paging options, so both true and false reach the
            // server.
            request.AddParameter("notesIsRequired", notesIsRequired);

            var response = await ExecuteRequestToProtectedUrl<TakeResult<NoteItem>>(request, ct);
            return response.Data;
        }
    }
}
