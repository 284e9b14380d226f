/*
 * Tenant-free topic note contract: create yields an int and save yields a bool, with a single save
 * in place of the HTTP layer's two update forms. It also lists notes by flashcard, and every
 * member takes a CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Topics.Models;

namespace Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Interface
{
    public interface ITopicNotesService
    {
        Task<int> CreateTopicNote(TopicNote topicNote, CancellationToken ct);

        Task<bool> SaveTopicNoteAsync(TopicNote topicNote, CancellationToken ct);
        Task RemoveTopicNoteAsync(int topicNoteId, CancellationToken ct);
        Task<TopicNote> GetTopicNoteAsync(int noteId, CancellationToken none);
        Task<TopicNote> ReinforceTopicNoteAsync(int noteId, CancellationToken ct);
        Task<List<TopicNoteFile>> GetNoteAttachmentsAsync(int noteId, CancellationToken none);
        Task<IList<TopicNote>> GetTopicCardNotes(int flashcardId, CancellationToken ct);
    }
}
