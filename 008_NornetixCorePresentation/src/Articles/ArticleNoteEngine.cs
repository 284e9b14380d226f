/*
 * Adapts the article notes service to the IEngine contract that NotesCollection uses, so the
 * generic notes UI can create, load, save, reinforce and delete article notes. Each member
 * forwards one call to the service and passes CancellationToken.None, so none of these operations
 * can be cancelled by the caller.
 */
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Interface;
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.Presentation.Notes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Nornetix.Core.Presentation.Notes.NotesCollection;

namespace Nornetix.Core.Presentation.Articles
{
    public class ArticleNoteEngine : IEngine
    {
		private IArticleNotesService service;

        public ArticleNoteEngine(IArticleNotesService service) 
		{
            this.service = service;
		}
        public Task<int> CreateNote(INote<INoteAttachment> note) 
		{
            // The cast assumes the incoming note is an ArticleNote; any other INote implementation
            // makes it throw InvalidCastException.
            return service.CreateArticleNote((ArticleNote)note, CancellationToken.None);
		}

        public Task DeleteNote(int noteId) 
		{
            return service.RemoveArticleNoteAsync(noteId, CancellationToken.None);
		}

        public async Task<INote<INoteAttachment>> GetNote(int noteId) 
		{
			return await service.GetArticleNoteAsync(noteId, CancellationToken.None).ConfigureAwait(false);
        }

        public async Task<IList<INoteAttachment>> GetNoteAttachments(int noteId) 
		{
            // The service result is copied into a new list typed as INoteAttachment so that it
            // matches the engine's return type.
            return (await service.GetNoteAttachmentsAsync(noteId, CancellationToken.None).ConfigureAwait(false)).ToList<INoteAttachment>();
        }

        public async Task<INote<INoteAttachment>> ReinforceNote(int noteId) 
		{
			return await service.ReinforceArticleNoteAsync(noteId, CancellationToken.None).ConfigureAwait(false);
        }

        public Task<bool> SaveNote(INote<INoteAttachment> note) 
		{
			return service.SaveArticleNoteAsync((ArticleNote)note, CancellationToken.None);
        }
    }
}
