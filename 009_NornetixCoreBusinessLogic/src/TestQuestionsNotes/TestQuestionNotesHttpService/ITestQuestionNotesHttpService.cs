/*
 * Tenant-scoped HTTP contract for notes on test questions: create, update, remove, fetch,
 * reinforce, and list a note's attachments. Create and update each have two forms, one that also
 * sends attachments and one for the note alone. Creates return an ObjectResult and updates return
 * the HTTP status code, so callers read different result shapes.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;
using Nornetix.Core.Data;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesHttpService
{
    public interface ITestQuestionNotesHttpService
    {
        Task<ObjectResult> CreateTestQuestionNoteWithAttachmentsAsync(Tenant current, QuestionNote questionNote,
            CancellationToken ct);

        Task<ObjectResult> CreateTestQuestionNoteAsync(Tenant current, QuestionNote questionNote, CancellationToken ct);

        Task<HttpStatusCode> UpdateTestQuestionNoteAndAttachmentsAsync(Tenant tenant, QuestionNote questionNote,
            CancellationToken ct);

        Task<HttpStatusCode> UpdateTestQuestionNoteAsync(Tenant tenant, QuestionNote questionNote, CancellationToken ct);

        /// <summary>
        /// Removal returns a plain Task, with no status code or result to check.
        /// </summary>
        Task RemoveTestQuestionNoteAsync(Tenant current, int testQuestionNoteId, CancellationToken ct);

        Task<QuestionNote> GetTestQuestionNoteAsync(Tenant current, int testQuestionNoteId, CancellationToken ct);

        Task<QuestionNote> ReinforceQuestionNoteAsync(Tenant current, int testQuestionNoteRef, CancellationToken ct);

        Task<List<QuestionNoteFile>> GetNoteAttachmentsAsync(Tenant current, int noteId, CancellationToken ct);
    }
}
