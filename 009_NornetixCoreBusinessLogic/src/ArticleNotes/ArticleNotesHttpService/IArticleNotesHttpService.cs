/*
 * Declares the tenant-scoped, cancellable remote calls for article notes: create and update, each
 * with and without attachments, plus remove, fetch, reinforce and attachment listing. Creates
 * return an ObjectResult and updates return the HTTP status code, so the caller interprets whether
 * the call succeeded.
 */
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.Data;
using System.Net;

namespace Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesHttpService;

public interface IArticleNotesHttpService
{
    Task<ObjectResult> CreateArticleNoteWithAttachmentsAsync(Tenant current, ArticleNote articleNote,
        CancellationToken ct);
    Task<ObjectResult> CreateArticleNoteAsync(Tenant current, ArticleNote articleNote, CancellationToken ct);
    Task<HttpStatusCode>
        UpdateArticleNoteAndAttachmentsAsync(Tenant tenant, ArticleNote articleNote, CancellationToken ct);

    Task<HttpStatusCode> UpdateArticleNoteAsync(Tenant tenant, ArticleNote articleNote, CancellationToken ct);

    Task RemoveArticleNoteAsync(Tenant current, int articleNoteId, CancellationToken ct);
    Task<ArticleNote> GetArticleNoteAsync(Tenant current, int noteId, CancellationToken ct);
    Task<ArticleNote> ReinforceArticleNoteAsync(Tenant current, int articleNoteRef, CancellationToken ct);
    Task<List<ArticleNoteFile>> GetNoteAttachmentsAsync(Tenant current, int noteId, CancellationToken ct);
}
