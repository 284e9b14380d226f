/*
 * Client for topic notes on api/topicnote routes. It offers the same create, update, remove,
 * fetch, reinforce and attachment calls as the test-question note service, plus a lookup of the
 * notes linked to a flashcard. Plain create and update send the contract through AddBody. The
 * with-attachments variants serialize it to JSON as a named parameter and add the note's files to
 * the same request. Responses are read from Data and mapped to TopicNote or TopicNoteFile, except
 * updates, which return only the status code.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.Topics.Models;
using Nornetix.Core.BusinessLogic.TopicNotes;
using Nornetix.Core.Data;
using Nornetix.Core.HttpServices.Helpers;
using Nornetix.Core.HttpServices.Tools;
using Newtonsoft.Json;
using RestSharp.Portable;
using System.Linq;

namespace Nornetix.Core.HttpServices.Services.TopicNotes.Implementation
{
    public class TopicNotesHttpService : BaseHttpService, Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesHttpService.ITopicNotesHttpService
    {
        public TopicNotesHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<ObjectResult> CreateTopicNoteWithAttachmentsAsync(Tenant tenant, TopicNote topicNote, CancellationToken ct)
        {
            // The contract is serialized first, so the JSON can sit as a named parameter beside
            // the file parameters added below.
            var json = JsonConvert.SerializeObject(topicNote.AsTopicNoteContract());

            var request = new RestRequest(tenant.Url("api/topicnote/createwithattachments"), HttpMethod.Post)
                .AddParameter("application/json", json);

            // Adds the note's files to this same request, after the JSON parameter.
            request.AddAttachmentFilesParameters(topicNote);

            var response = await ExecuteRequestToProtectedUrl<ObjectResult>(request, ct);
            // The server's ObjectResult is returned as deserialized.
            return response.Data;
        }

        public async Task<ObjectResult> CreateTopicNoteAsync(Tenant tenant, TopicNote topicNote, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/topicnote/create"), HttpMethod.Post)
                .AddBody(topicNote.AsTopicNoteContract());

            var response = await ExecuteRequestToProtectedUrl<ObjectResult>(request, ct);
            return response.Data;
        }

        public async Task RemoveTopicNoteAsync(Tenant tenant, int topicNoteId, CancellationToken ct)
        {
            // A DELETE on the note's own path, e.g. id 9 targets api/topicnote/9.
            var request = new RestRequest(tenant.Url($"api/topicnote/{topicNoteId}"), HttpMethod.Delete);
            // The response is not inspected, so the returned task carries no status.
            await ExecuteRequestToProtectedUrl(request, ct);
        }

        public async Task<HttpStatusCode> UpdateTopicNoteAndAttachmentsAsync(Tenant tenant, TopicNote topicNote, CancellationToken ct)
        {
            var json = JsonConvert.SerializeObject(topicNote.AsTopicNoteContract());

            var request = new RestRequest(tenant.Url("api/topicnote/updatewithattachments"), HttpMethod.Post)
                .AddParameter("application/json", json);

            // The file parameters go on the request that already carries the serialized note.
            request.AddAttachmentFilesParameters(topicNote);

            var response = await ExecuteRequestToProtectedUrl(request, ct);
            // Only the status code is returned, and any reply body is dropped.
            return response.StatusCode;
        }

        public async Task<HttpStatusCode> UpdateTopicNoteAsync(Tenant tenant, TopicNote topicNote, CancellationToken ct)
        {
            // AddBody hands the contract to RestSharp to serialize as the body, instead of the
            // JSON parameter.
            var request = new RestRequest(tenant.Url("api/topicnote/update"), HttpMethod.Post)
                .AddBody(topicNote.AsTopicNoteContract());

            var response = await ExecuteRequestToProtectedUrl(request, ct);
            return response.StatusCode;
        }

        public async Task<TopicNote> GetTopicNoteAsync(Tenant current, int topicNoteRef, CancellationToken ct)
        {
            var request = new RestRequest(current.Url($"api/topicnote/{topicNoteRef}"), HttpMethod.Get);
            // The reply is deserialized as a topic-note contract and mapped to a TopicNote.
            var response = await ExecuteRequestToProtectedUrl<Data.Topics.TopicNoteContract>(request, ct);
            return response.Data.AsTopicNote();
        }

        public async Task<TopicNote> ReinforceTopicNoteAsync(Tenant tenant, int noteId, CancellationToken ct)
        {
            // A POST with no body to the reinforcement sub-route. The updated note comes back as a
            // contract.
            var request = new RestRequest(tenant.Url($"api/topicnote/{noteId}/reinforcement"), HttpMethod.Post);
            var response = await ExecuteRequestToProtectedUrl<Data.Topics.TopicNoteContract>(request, ct);
            return response.Data.AsTopicNote();
        }

        public async Task<List<TopicNoteFile>> GetNoteAttachmentsAsync(Tenant current, int noteId, CancellationToken ct)
        {
            var request = new RestRequest(current.Url($"api/topicnote/{noteId}/attachments"), HttpMethod.Get);
            var response = await ExecuteRequestToProtectedUrl<List<Data.Topics.TopicNoteFileContract>>(request, ct);

            // Each file contract is mapped separately into a new List.
            return response.Data.Select(attachment => attachment.AsTopicNoteFile()).ToList();
        }

        public async Task<IList<TopicNote>> GetTopicCardNotes(Tenant tenant, int flashcardId, CancellationToken ct)
        {
            // flashcardId goes into the query string, e.g. 12 gives api/topicnote?flashcardId=12.
            var request = new RestRequest(tenant.Url("api/topicnote"), HttpMethod.Get)
                        .AddQueryParameter("flashcardId", flashcardId);

            // ConfigureAwait(false) lets the continuation run without the captured context. It is
            // the only await in this file that does so.
            var response = await ExecuteRequestToProtectedUrl<IList<Data.Topics.TopicNoteContract>>(request, ct).ConfigureAwait(false);
            return response.Data.Select(note => note.AsTopicNote()).ToList();
        }
    }
}
