/*
 * Declares article-note operations without a tenant parameter, unlike the HTTP-level interface.
 * Creating returns an int and saving returns a bool; the other calls remove, fetch or reinforce a
 * note, or list its attachments.
 */
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;

namespace Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Interface;

public interface IArticleNotesService
{
    Task<int> CreateArticleNote(ArticleNote articleNote, CancellationToken ct);
    Task<bool> SaveArticleNoteAsync(ArticleNote articleNote, CancellationToken ct);
    Task RemoveArticleNoteAsync(int articleNoteId, CancellationToken ct);
    Task<ArticleNote> GetArticleNoteAsync(int noteId, CancellationToken none);
    Task<ArticleNote> ReinforceArticleNoteAsync(int noteId, CancellationToken ct);
    Task<List<ArticleNoteFile>> GetNoteAttachmentsAsync(int noteId, CancellationToken none);
}
