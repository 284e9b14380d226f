/*
 * Tenant-scoped HTTP contract for topic notes, shaped like the test question note contract. Create
 * and update each come with and without attachments, alongside remove, fetch, reinforce and
 * attachment listing. Creates return an ObjectResult and updates return an HTTP status code.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Topics.Models;
using Nornetix.Core.Data;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesHttpService
{
    public interface ITopicNotesHttpService
    {
        Task<ObjectResult> CreateTopicNoteWithAttachmentsAsync(Tenant current, TopicNote topicNote, CancellationToken ct);
        Task<ObjectResult> CreateTopicNoteAsync(Tenant current, TopicNote topicNote, CancellationToken ct);
        Task<HttpStatusCode> UpdateTopicNoteAndAttachmentsAsync(Tenant tenant, TopicNote topicNote, CancellationToken ct);
        Task<HttpStatusCode> UpdateTopicNoteAsync(Tenant tenant, TopicNote topicNote, CancellationToken ct);
        Task RemoveTopicNoteAsync(Tenant current, int topicNoteId, CancellationToken ct);
        Task<TopicNote> GetTopicNoteAsync(Tenant current, int noteId, CancellationToken ct);
        Task<TopicNote> ReinforceTopicNoteAsync(Tenant tenant, int noteId, CancellationToken ct);
        Task<List<TopicNoteFile>> GetNoteAttachmentsAsync(Tenant current, int noteId, CancellationToken ct);
        /// <summary>
        /// This is the one lookup keyed by a flashcard id, and it returns that card's notes as a
        /// list.
        /// </summary>
        Task<IList<TopicNote>> GetTopicCardNotes(Tenant tenant, int flashcardId, CancellationToken ct);
    }
}
