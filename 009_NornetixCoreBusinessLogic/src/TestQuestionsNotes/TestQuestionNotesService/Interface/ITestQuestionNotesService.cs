/*
 * Tenant-free note contract: create yields an int and save yields a bool, in place of the HTTP
 * layer's ObjectResult and status code. Save has no separate attachments variant, and every member
 * takes a CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;

namespace Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface
{
    public interface ITestQuestionNotesService
    {
        Task<int> CreateTestQuestionNote(QuestionNote testQuestionNote, CancellationToken ct);
        Task<bool> SaveTestQuestionNoteAsync(QuestionNote questionNote, CancellationToken ct);
        Task<QuestionNote> GetTestQuestionNoteAsync(int testQuestionNoteId, CancellationToken ct);
        Task RemoveTestQuestionNoteAsync(int testQuestionNoteId, CancellationToken ct);
        Task<QuestionNote> ReinforceQuestionNoteAsync(int noteId, CancellationToken ct);
        Task<List<QuestionNoteFile>> GetNoteAttachmentsAsync(int noteId, CancellationToken none);
    }
}
