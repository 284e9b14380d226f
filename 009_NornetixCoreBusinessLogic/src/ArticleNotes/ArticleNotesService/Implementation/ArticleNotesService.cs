/*
 * Article note operations that delegate each call to the article notes HTTP service, always
 * passing the current tenant. Creation and saving each choose between two endpoints based on
 * attachments. Creation uses the attachment call when the note has any attachment at all, while
 * saving uses it only when some attachment already has a file URL. Saving returns a boolean that
 * is true only for an HTTP 200 response, and creation converts the returned id to an int.
 */
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesHttpService;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Interface;
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Note;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Implementation
{
    public class ArticleNotesService : IArticleNotesService
    {
        private IArticleNotesHttpService _articleNotesHttpService;

        public ArticleNotesService(IArticleNotesHttpService articleNotesHttpService)
        {
            _articleNotesHttpService = articleNotesHttpService;
        }

        public async Task<int> CreateArticleNote(ArticleNote articleNote, CancellationToken ct)
        {
            // Any attachment, with or without a URL, routes creation to the attachment call;
            // ArticleNote starts with an empty list, so a plain text note takes the text-only
            // call.
            var res = articleNote.NoteAttachments.Any() ?
                      await _articleNotesHttpService.CreateArticleNoteWithAttachmentsAsync(Tenant.Current, articleNote, ct)
                    : await _articleNotesHttpService.CreateArticleNoteAsync(Tenant.Current, articleNote, ct);

            // The id from the service response is converted to int with Convert.ToInt32 before
            // being returned to callers.
            return Convert.ToInt32(res.Id);
        }

        public async Task<ArticleNote> GetArticleNoteAsync(int noteId, CancellationToken ct)
        {
            return await _articleNotesHttpService.GetArticleNoteAsync(Tenant.Current, noteId, ct);
        }

        public async Task RemoveArticleNoteAsync(int articleNoteId, CancellationToken ct)
        {
            await _articleNotesHttpService.RemoveArticleNoteAsync(Tenant.Current, articleNoteId, ct);
        }

        public async Task<bool> SaveArticleNoteAsync(ArticleNote articleNote, CancellationToken ct)
        {
            bool result = true;

            HttpStatusCode stsCode = HttpStatusCode.BadRequest;

            // Attachments without a FileUrl are ignored when choosing, so a note whose attachments
            // all lack URLs is saved through the text-only update.
            if (articleNote.NoteAttachments.Where(att => !string.IsNullOrEmpty(att.FileUrl)).Any())
            {
                //if we have already uploaded files
                stsCode = await _articleNotesHttpService.UpdateArticleNoteAndAttachmentsAsync(Tenant.Current, articleNote, ct);
            }
            else
            {
                //if we just have text
                stsCode = await _articleNotesHttpService.UpdateArticleNoteAsync(Tenant.Current, articleNote, ct);
            }

            // Any status other than 200, including other success codes such as 204, is reported as
            // failure.
            if (stsCode != HttpStatusCode.OK)
                result = false;

            return result;
        }

        public async Task<ArticleNote> ReinforceArticleNoteAsync(int noteId, CancellationToken ct)
        {
            return await _articleNotesHttpService.ReinforceArticleNoteAsync(Tenant.Current, noteId, ct);
        }


        public async Task<List<ArticleNoteFile>> GetNoteAttachmentsAsync(int noteId, CancellationToken ct)
        {
            return await _articleNotesHttpService.GetNoteAttachmentsAsync(Tenant.Current, noteId, ct);
        }
    }
}
