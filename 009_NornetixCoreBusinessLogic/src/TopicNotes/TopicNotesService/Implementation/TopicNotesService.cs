/*
 * Forwards topic note operations to the HTTP service, and every call passes Tenant.Current as the
 * tenant. Create and save each pick one of two endpoints from the note's attachments. Create
 * returns the new id as an int, and save returns true only for an OK status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesHttpService;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Interface;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Topics.Models;

namespace Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Implementation;

public class TopicNotesService : ITopicNotesService
{
    private readonly ITopicNotesHttpService _topicNotesHttpService;

    public TopicNotesService(ITopicNotesHttpService topicNotesHttpService)
    {
        _topicNotesHttpService = topicNotesHttpService;
    }

    public async Task<int> CreateTopicNote(TopicNote topicNote, CancellationToken ct)
    {
        Data.ObjectResult result;
        // Any attachment routes to the attachments endpoint, and an empty list to the plain
        // create; a null NoteAttachments list makes Any() throw.
        if (topicNote.NoteAttachments.Any())
            result = await _topicNotesHttpService.CreateTopicNoteWithAttachmentsAsync(Tenant.Current, topicNote, ct);
        else
            result = await _topicNotesHttpService.CreateTopicNoteAsync(Tenant.Current, topicNote, ct);

        // For example, a string id "42" becomes 42, and a null id becomes 0; a non-numeric string
        // throws FormatException.
        return System.Convert.ToInt32(result.Id);
    }

    public async Task<TopicNote> GetTopicNoteAsync(int noteId, CancellationToken ct)
    {
        return await _topicNotesHttpService.GetTopicNoteAsync(Tenant.Current, noteId, ct);
    }


    public async Task<TopicNote> ReinforceTopicNoteAsync(int noteId, CancellationToken ct)
    {
        return await _topicNotesHttpService.ReinforceTopicNoteAsync(Tenant.Current, noteId, ct);
    }

    public async Task RemoveTopicNoteAsync(int topicNoteId, CancellationToken ct)
    {
        await _topicNotesHttpService.RemoveTopicNoteAsync(Tenant.Current, topicNoteId, ct);
    }

    public async Task<bool> SaveTopicNoteAsync(TopicNote topicNote, CancellationToken ct)
    {
        // Both branches below overwrite BadRequest, so it never decides the result.
        System.Net.HttpStatusCode result = System.Net.HttpStatusCode.BadRequest;
        bool isSuccess = true;

        // Attachments without a FileUrl do not count; only one with a non-empty FileUrl selects
        // the update that also sends attachments.
        bool isFilesChanged = topicNote.NoteAttachments.Where(att => !string.IsNullOrEmpty(att.FileUrl)).Any();

        if (isFilesChanged)
            result = await _topicNotesHttpService.UpdateTopicNoteAndAttachmentsAsync(Tenant.Current, topicNote, ct);
        else
            result = await _topicNotesHttpService.UpdateTopicNoteAsync(Tenant.Current, topicNote, ct);

        // Any status other than exactly OK, 204 NoContent included, returns false.
        if (result != System.Net.HttpStatusCode.OK)
            isSuccess = false;
        return isSuccess;
    }

    public async Task<List<TopicNoteFile>> GetNoteAttachmentsAsync(int noteId, CancellationToken ct)
    {
        return await _topicNotesHttpService.GetNoteAttachmentsAsync(Tenant.Current, noteId, ct);
    }

    /// <summary>
    /// Returns the HTTP service's task directly instead of awaiting it, so any exception surfaces
    /// when the caller awaits.
    /// </summary>
    public Task<IList<TopicNote>> GetTopicCardNotes(int flashcardId, CancellationToken ct)
    {
        return _topicNotesHttpService.GetTopicCardNotes(Tenant.Current, flashcardId, ct);
    }
}
