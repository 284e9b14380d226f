using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.Infrastructure;

namespace Nornetix.Core.Presentation.Notes
{
    public partial class NotesCollection
    {
        public interface IEngine
        {
            Task<int> CreateNote(INote<INoteAttachment> note);
            Task<INote<INoteAttachment>> GetNote(int noteId);
            Task<bool> SaveNote(INote<INoteAttachment> note);
            Task<IList<INoteAttachment>> GetNoteAttachments(int noteId);
            Task DeleteNote(int noteId);
            Task<INote<INoteAttachment>> ReinforceNote(int noteId);
        }

        /// <summary>
        /// Creates the note on the server, then reads it back for server-assigned fields. A failure
        /// in either step shows an alert and leaves the lists unchanged.
        /// </summary>
        private async Task AddNoteOrHighlight(NoteContainer container)
        {
            var note = container.Note;
            try
            {
                var noteId = await engine.CreateNote(note);
                try
                {
                    var info = await engine.GetNote(noteId);

                    // Attachments are replaced with the server copies only when at least one
                    // attachment has a file name; otherwise the local list is kept.
                    if (note.NoteAttachments.Where(att => !string.IsNullOrEmpty(att.FileName)).Any())
                    {
                        container.Note.NoteAttachments = info.NoteAttachments;
                    }

                    container.Note.ActionDate = info.ActionDate;
                    container.Note.NoteId = noteId;
                    container.Note.Number = info.Number;

                    // The container is added only after NoteId, Number and ActionDate are filled,
                    // so list observers never see a note without an id.
                    all.Add(container);

                    // IsNote.Value throws if IsNote is null; Set, by contrast, tolerates null.
                    if (note.IsNote.Value)
                    {
                        notes.Add(container);
                    }
                    else
                    {
                        highlights.Add(container);
                    }
                }
                catch
                {
                    alerts.ShowMessage("Couldn't get a new note info. Connection issues.");
                }
            }
            catch
            {
                alerts.ShowMessage("Couldn't create a new note. Connection issues.");
            }
        }

        /// <summary>
        /// Saves, then swaps the container into its existing slots in All and Notes. Only the Notes
        /// list is searched, so this path expects a note, not a highlight.
        /// </summary>
        private async Task UpdateNote(NoteContainer container)
        {
            var note = container.Note;
            try
            {
                await engine.SaveNote(note);

                // Update note
                var updatedNote = notes.First(n => n.Note.NoteId == container.Note.NoteId);
                var index = notes.IndexOf(updatedNote);
                var allIndex = all.IndexOf(updatedNote);

                if (note.NoteAttachments.Where(att => !string.IsNullOrEmpty(att.FileName)).Any())
                {
                    // A failure to refresh attachments is reported separately and does not stop
                    // the container from being written back to the lists.
                    try
                    {
                        var attachments = await engine.GetNoteAttachments(note.NoteId);
                        container.Note.NoteAttachments = attachments.ToList();
                    }
                    catch
                    {
                        alerts.ShowMessage("Couldn't get updated attachments list. Connection issues.");
                    }
                }

                // Reassigning the slot raises a replace notification so bound views refresh even
                // though the container instance may be the same one.
                all[allIndex] = container;
                notes[index] = container;
            }
            catch
            {
                alerts.ShowMessage("Couldn't update the note. Connection issues.");
            }
        }

        /// <summary>
        /// The server delete happens first; if it throws, nothing is removed locally and the
        /// exception reaches the caller's handler.
        /// </summary>
        private async Task DeleteNoteOrHighlight(NoteContainer container)
        {
            INote<INoteAttachment> note = container.Note;
            await engine.DeleteNote(note.NoteId);
            all.Remove(container);

            if (note.IsNote.Value)
            {
                notes.Remove(container);
            }
            else
            {
                highlights.Remove(container);
            }
        }

        /// <summary>
        /// Only the counter is copied from the server response; other fields of the local note are
        /// left as they were.
        /// </summary>
        private async Task ReinforceHighlight(NoteContainer container)
        {
            var updateHighlight = await engine.ReinforceNote(container.Note.NoteId);
            container.Note.ReinforceCounter = updateHighlight.ReinforceCounter;
            this.NoteReinforced?.Invoke(this, new NoteArgs(container));
        }
    }
}
