/*
 * Adapts the topic notes service to the generic note engine interface. Each member forwards to the
 * matching service method with CancellationToken.None, so these calls cannot be cancelled.
 * Incoming notes are cast to TopicNote, and results are widened to the interface types.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.Topics.Models;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Interface;
using static Nornetix.Core.Presentation.Notes.NotesCollection;

namespace Nornetix.Core.Presentation.Topics
{
    public class TopicNotesEngine : IEngine
    {
        private readonly ITopicNotesService service;

        public TopicNotesEngine(ITopicNotesService service)
        {
            this.service = service;
        }

        public Task<int> CreateNote(INote<INoteAttachment> note)
        {
            // The cast throws InvalidCastException if the note is any other INote implementation.
            return service.CreateTopicNote((TopicNote) note, CancellationToken.None);
        }

        public Task DeleteNote(int noteId)
        {
            return service.RemoveTopicNoteAsync(noteId, CancellationToken.None);
        }

        public async Task<INote<INoteAttachment>> GetNote(int noteId)
        {
            // Awaiting here lets the service's task result be returned under the interface type,
            // which a Task of the concrete type cannot be passed off as directly.
            return await service.GetTopicNoteAsync(noteId, CancellationToken.None).ConfigureAwait(false);
        }

        public async Task<IList<INoteAttachment>> GetNoteAttachments(int noteId)
        {
            // ToList with the interface type argument copies the attachments into a new list typed
            // to INoteAttachment.
            return (await service.GetNoteAttachmentsAsync(noteId, CancellationToken.None).ConfigureAwait(false)).ToList<INoteAttachment>();
        }

        public async Task<INote<INoteAttachment>> ReinforceNote(int noteId)
        {
            return await service.ReinforceTopicNoteAsync(noteId, CancellationToken.None).ConfigureAwait(false);
        }

        public Task<bool> SaveNote(INote<INoteAttachment> note)
        {
            return service.SaveTopicNoteAsync((TopicNote) note, CancellationToken.None);
        }
    }
}
