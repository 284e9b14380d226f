/*
 * Creates, reads, updates, reinforces and removes article notes for a tenant over HTTP, converting
 * between the ArticleNote model and its contract with AsArticleNoteContract and AsArticleNote.
 * Each method builds a RestRequest against a path from tenant.Url and sends it through the base
 * class's ExecuteRequestToProtectedUrl. The attachment variants serialize the contract to JSON
 * here and add attachment files as numbered chunk parts through AttachmentsHelper, while the plain
 * variants put the contract in the body. The update methods return only the HTTP status code, and
 * the create methods return the server's ObjectResult.
 */
using System.Net;
using HttpMethod = System.Net.Http.HttpMethod;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesHttpService;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.HttpServices.Helpers;
using RestSharp.Portable;
using Newtonsoft.Json;

namespace Nornetix.Core.HttpServices.Services.ArticleNotes.Implementation
{
    public class ArticleNotesHttpService : BaseHttpService, IArticleNotesHttpService
    {
        public ArticleNotesHttpService(IClient client) : base(client)
        {
        }

        public async Task<ObjectResult> CreateArticleNoteWithAttachmentsAsync(
            Tenant tenant,
            ArticleNote articleNote,
            CancellationToken ct)
        {
            // The contract is serialized here so it can go out as a parameter named
            // "application/json" next to the file parts added below, instead of through AddBody.
            var serializedArticleNote = JsonConvert.SerializeObject(articleNote.AsArticleNoteContract());
            var request = new RestRequest(tenant.Url("api/articlenote/createwithattachments"), HttpMethod.Post);
            request.AddParameter("application/json", serializedArticleNote);
            // Each attachment with a file name is read from its local path and split into 64 KB
            // parts; a missing file throws from FileStream before the request is executed.
            AttachmentsHelper.AddAttachmentFilesParameters(request, articleNote);

            var response = await ExecuteRequestToProtectedUrl<ObjectResult>(request, ct);
            return response.Data;
        }
        
        public async Task<ObjectResult> CreateArticleNoteAsync(Tenant tenant, ArticleNote articleNote, CancellationToken ct)
        {
            // Without attachments the contract goes through AddBody, so no separate serialization
            // step is needed.
            var request = new RestRequest(tenant.Url("api/articlenote/create"), HttpMethod.Post)
                .AddBody(articleNote.AsArticleNoteContract());
        
            var response = await ExecuteRequestToProtectedUrl<ObjectResult>(request, ct);
        
            return response.Data;
        }

        /// <inheritdoc cref="IArticleNotesHttpService.RemoveArticleNoteAsync"/>
        public async Task RemoveArticleNoteAsync(Tenant tenant, int articleNoteId, CancellationToken ct)
        {
            // Removal is keyed by the note id alone, and the response carries nothing back to the
            // caller.
            var request = new RestRequest(tenant.Url($"api/articlenote/{articleNoteId}"),HttpMethod.Delete);

            await ExecuteRequestToProtectedUrl(request, ct);
        }

        /// <inheritdoc cref="IArticleNotesHttpService.UpdateArticleNoteAndAttachmentsAsync"/>
        public async Task<HttpStatusCode> UpdateArticleNoteAndAttachmentsAsync(
            Tenant tenant,
            ArticleNote articleNote,
            CancellationToken ct)
        {
            var serializedArticleNote = JsonConvert.SerializeObject(articleNote.AsArticleNoteContract());
            var request = new RestRequest(tenant.Url("api/articlenote/updatewithattachments"), HttpMethod.Post)
                .AddParameter("application/json", serializedArticleNote);

            AttachmentsHelper.AddAttachmentFilesParameters(request, articleNote);

            // The response body is discarded; callers see only the status code.
            var response = await ExecuteRequestToProtectedUrl(request, ct);

            return response.StatusCode;
        }

        public async Task<HttpStatusCode> UpdateArticleNoteAsync(Tenant tenant, ArticleNote articleNote, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/articlenote/update"), HttpMethod.Post).AddBody(articleNote.AsArticleNoteContract());
            var response = await ExecuteRequestToProtectedUrl(request, ct);
            return response.StatusCode;
        }

        public async Task<ArticleNote> GetArticleNoteAsync(Tenant current, int articleNoteRef, CancellationToken ct)
        {
            var request = new RestRequest(current.Url($"api/articlenote/{articleNoteRef}"), HttpMethod.Get);
            
            var response =  await ExecuteRequestToProtectedUrl<ArticleNoteContract>(request, ct);

            // The contract is mapped back to the domain model, so callers never handle
            // ArticleNoteContract.
            return response.Data.AsArticleNote();
        }

        public async Task<ArticleNote> ReinforceArticleNoteAsync(Tenant current, int articleNoteRef, CancellationToken ct)
        {
            // Reinforcement is a POST with no body; the returned contract is mapped the same way
            // as in GetArticleNoteAsync.
            var request = new RestRequest(current.Url($"api/articlenote/{articleNoteRef}/reinforcement"), HttpMethod.Post);

            var response = await ExecuteRequestToProtectedUrl<ArticleNoteContract>(request, ct);

            return response.Data.AsArticleNote();
        }

        /// <inheritdoc cref="IArticleNotesHttpService.GetNoteAttachmentsAsync"/>
        public async Task<List<ArticleNoteFile>> GetNoteAttachmentsAsync(
            Tenant current, 
            int noteId, 
            CancellationToken ct)
        {
            var request = new RestRequest(current.Url($"api/articlenote/{noteId}/attachments"), HttpMethod.Get);

            var response =  await ExecuteRequestToProtectedUrl<List<ArticleNoteFileContract>>(request, ct);

            // Each attachment contract maps to one ArticleNoteFile, keeping the order the server
            // returned.
            return response.Data
                .Select(attachment => attachment.AsArticleNoteFile())
                .ToList();
        }
    }
}
