/*
 * Forwards test question note operations to the HTTP service, and every call passes Tenant.Current
 * as the tenant. Creating and saving each choose between two endpoints, based on the note's
 * attachments. Create turns the returned object id into an int. Save reduces the returned HTTP
 * status to a bool. The other calls return whatever the HTTP service returns, unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesHttpService;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Implementation;

public class TestQuestionNotesService : ITestQuestionNotesService
{
    private ITestQuestionNotesHttpService _testQuestionNotesHttpService;

    public TestQuestionNotesService(ITestQuestionNotesHttpService testQuestionNotesHttpService)
    {
        _testQuestionNotesHttpService = testQuestionNotesHttpService;
    }

    public async Task<int> CreateTestQuestionNote(QuestionNote testQuestionNote, CancellationToken ct)
    {
        Data.ObjectResult result;
        // Any attachment at all routes to the attachments endpoint, and an empty list uses the
        // plain create; Any() throws if NoteAttachments is null.
        if (testQuestionNote.NoteAttachments.Any())
            result = await _testQuestionNotesHttpService.CreateTestQuestionNoteWithAttachmentsAsync(Tenant.Current, testQuestionNote, ct);
        else
            result = await _testQuestionNotesHttpService.CreateTestQuestionNoteAsync(Tenant.Current, testQuestionNote, ct);

        // Convert.ToInt32 turns the id into an int, so a string id "42" gives 42, a null id gives
        // 0, and a non-numeric string throws FormatException.
        return System.Convert.ToInt32(result.Id);
    }

    public async Task<QuestionNote> GetTestQuestionNoteAsync(int testQuestionNoteId, CancellationToken ct)
    {
        return await _testQuestionNotesHttpService.GetTestQuestionNoteAsync(Tenant.Current, testQuestionNoteId, ct);
    }

    public async Task RemoveTestQuestionNoteAsync(int testQuestionNoteId, CancellationToken ct)
    {
        await _testQuestionNotesHttpService.RemoveTestQuestionNoteAsync(Tenant.Current, testQuestionNoteId, ct);
    }

    public async Task<bool> SaveTestQuestionNoteAsync(QuestionNote questionNote, CancellationToken ct)
    {
        // The BadRequest start value never reaches the check below, because both branches
        // overwrite it.
        System.Net.HttpStatusCode result = System.Net.HttpStatusCode.BadRequest;
        bool isSuccess = true;

        // Only attachments with a non-empty FileUrl count as changed, so a note whose attachments
        // all lack a FileUrl goes to the plain update.
        bool isFilesChanged = questionNote.NoteAttachments.Where(att => !string.IsNullOrEmpty(att.FileUrl)).Any();

        if (isFilesChanged)
            result = await _testQuestionNotesHttpService.UpdateTestQuestionNoteAndAttachmentsAsync(Tenant.Current, questionNote, ct);
        else
            result = await _testQuestionNotesHttpService.UpdateTestQuestionNoteAsync(Tenant.Current, questionNote, ct);

        // Only exactly OK is success; any other status, including other 2xx codes such as
        // NoContent, makes the method return false.
        if (result != System.Net.HttpStatusCode.OK)
            isSuccess = false;
        return isSuccess;
    }

    public async Task<QuestionNote> ReinforceQuestionNoteAsync(int noteId, CancellationToken ct)
    {
        return await _testQuestionNotesHttpService.ReinforceQuestionNoteAsync(Tenant.Current, noteId, ct);
    }

    public async Task<List<QuestionNoteFile>> GetNoteAttachmentsAsync(int noteId, CancellationToken ct)
    {
        return await _testQuestionNotesHttpService.GetNoteAttachmentsAsync(Tenant.Current, noteId, ct);
    }
}
