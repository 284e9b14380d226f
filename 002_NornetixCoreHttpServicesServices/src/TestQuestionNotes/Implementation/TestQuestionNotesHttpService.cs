/*
 * Client for test-question notes on tenant-scoped api/testquestionnote routes. It can create,
 * update, remove, fetch and reinforce a note and list its attachments. Create and update each have
 * two forms. The plain form sends the note contract as the request body. The with-attachments form
 * serializes the contract to JSON as a named parameter and adds the note's files to the same
 * request. Create returns the server's ObjectResult, update returns only the HTTP status, and
 * remove returns nothing. Reads map contracts back to QuestionNote and QuestionNoteFile.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;
using Nornetix.Core.Data;
using Nornetix.Core.HttpServices.Helpers;
using Nornetix.Core.HttpServices.Tools;
using Newtonsoft.Json;
using RestSharp.Portable;
using System.Linq;
using Nornetix.Core.DataContracts.QBank;

namespace Nornetix.Core.HttpServices.Services.TestQuestionNotes.Implementation
{
    public class TestQuestionNotesHttpService : BaseHttpService, Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesHttpService.ITestQuestionNotesHttpService
    {
        public TestQuestionNotesHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<ObjectResult> CreateTestQuestionNoteWithAttachmentsAsync(Tenant tenant, QuestionNote questionNote, CancellationToken ct)
        {
            // The contract is serialized with Json.NET first, so it can be added as one parameter
            // beside the file parameters.
            var json = JsonConvert.SerializeObject(questionNote.AsQuestionNoteContract());

            var request = new RestRequest(tenant.Url("api/testquestionnote/createwithattachments"), HttpMethod.Post)
                .AddParameter("application/json", json);

            // Adds the note's files to the same request that already holds the JSON parameter.
            request.AddAttachmentFilesParameters(questionNote);

            // The deserialized ObjectResult is returned as received, with no conversion.
            var response = await ExecuteRequestToProtectedUrl<ObjectResult>(request, ct);
            return response.Data;
        }

        public async Task<ObjectResult> CreateTestQuestionNoteAsync(Tenant tenant, QuestionNote questionNote, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/testquestionnote/create"), HttpMethod.Post)
                .AddBody(questionNote.AsQuestionNoteContract());

            var response = await ExecuteRequestToProtectedUrl<ObjectResult>(request, ct);
            return response.Data;
        }

        public async Task RemoveTestQuestionNoteAsync(Tenant tenant, int testQuestionNoteId, CancellationToken ct)
        {
            // The id goes straight into the path, e.g. 15 gives api/testquestionnote/15, sent with
            // DELETE.
            var request = new RestRequest(tenant.Url($"api/testquestionnote/{testQuestionNoteId}"), HttpMethod.Delete);
            // The response is discarded, so the caller gets no status code back.
            await ExecuteRequestToProtectedUrl(request, ct);
        }

        public async Task<HttpStatusCode> UpdateTestQuestionNoteAndAttachmentsAsync(Tenant tenant, QuestionNote questionNote, CancellationToken ct)
        {
            var json = JsonConvert.SerializeObject(questionNote.AsQuestionNoteContract());

            var request = new RestRequest(tenant.Url("api/testquestionnote/updatewithattachments"), HttpMethod.Post)
                .AddParameter("application/json", json);

            request.AddAttachmentFilesParameters(questionNote);

            var response = await ExecuteRequestToProtectedUrl(request, ct);
            // Only the status code is passed back, and any reply body is dropped.
            return response.StatusCode;
        }

        public async Task<HttpStatusCode> UpdateTestQuestionNoteAsync(Tenant tenant, QuestionNote questionNote, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/testquestionnote/update"), HttpMethod.Post)
                .AddBody(questionNote.AsQuestionNoteContract());

            var response = await ExecuteRequestToProtectedUrl(request, ct);
            return response.StatusCode;
        }

        public async Task<QuestionNote> GetTestQuestionNoteAsync(Tenant current, int testQuestionNoteRef, CancellationToken ct)
        {
            // A GET on the same path that RemoveTestQuestionNoteAsync deletes.
            var request = new RestRequest(current.Url($"api/testquestionnote/{testQuestionNoteRef}"), HttpMethod.Get);
            var response = await ExecuteRequestToProtectedUrl<QuestionNoteContract>(request, ct);
            return response.Data.AsQuestionNote();
        }

        public async Task<QuestionNote> ReinforceQuestionNoteAsync(Tenant current, int testQuestionNoteRef, CancellationToken ct)
        {
            // A POST with no body to the note's reinforcement sub-route. The reply is a note
            // contract, which is mapped back to a QuestionNote.
            var request = new RestRequest(current.Url($"api/testquestionnote/{testQuestionNoteRef}/reinforcement"), HttpMethod.Post);
            var response = await ExecuteRequestToProtectedUrl<QuestionNoteContract>(request, ct);
            return response.Data.AsQuestionNote();
        }

        public async Task<List<QuestionNoteFile>> GetNoteAttachmentsAsync(Tenant current, int noteId, CancellationToken ct)
        {
            var request = new RestRequest(current.Url($"api/testquestionnote/{noteId}/attachments"), HttpMethod.Get);
            var response = await ExecuteRequestToProtectedUrl<List<QuestionNoteFileContract>>(request, ct);

            // Each attachment contract is mapped one by one and collected into a new List.
            return response.Data.Select(attachment => attachment.AsQuestionNoteFile()).ToList();
        }
    }
}
