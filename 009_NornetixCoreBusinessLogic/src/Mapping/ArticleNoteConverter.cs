/*
 * Converts article notes and their attached files between the business-logic model and the data
 * contract, in both directions. Each note converter passes its attachment list to the matching
 * file converter, so a note and its files convert together. The file id has a different name on
 * each side: NoteAttachmentId on the model, PostNoteFileId on the contract.
 */
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.Data.Articles;

namespace Nornetix.Core.BusinessLogic.Mapping;

public static class ArticleNoteConverter
{
    /// <summary>
    /// Copies the file fields by name, except that NoteAttachmentId becomes PostNoteFileId.
    /// </summary>
    public static ArticleNoteFileContract AsArticleNoteFileContract(this ArticleNoteFile file)
    {
        return new ArticleNoteFileContract
        {
            PostNoteFileId = file.NoteAttachmentId,
            UserId = file.UserId,
            UploadFileTypeId = file.UploadFileTypeId,
            BacketPath = file.BacketPath,
            ImageThumbnailFileBacketPath = file.ImageThumbnailFileBacketPath,
            Name = file.Name,
            IsPublic = file.IsPublic,
            ActionDate = file.ActionDate
        };
    }

    /// <summary>
    /// Expects every attachment to be an ArticleNoteFile: for any other type the as-cast yields
    /// null, and the field reads in AsArticleNoteFileContract then throw NullReferenceException. A
    /// null NoteAttachments list makes Select throw ArgumentNullException. ReinforceCounter is
    /// copied only in the reverse direction, by AsArticleNote.
    /// </summary>
    public static ArticleNoteContract AsArticleNoteContract(this ArticleNote note)
    {
        return new ArticleNoteContract
        {
            PostNoteId = note.NoteId,
            PostId = note.PostId,
            UserId = note.UserId,
            Style = note.Style,
            Text = note.Text,
            RangySelection = note.RangySelection,
            StartPosition = note.StartPosition,
            EndPosition = note.EndPosition,
            IsPublic = note.IsPublic,
            Number = note.Number,
            IsNote = note.IsNote,
            IsHighlight = note.IsHighlight,
            HighlightNumber = note.HighlightNumber,
            HighlightText = note.HighlightText,
            SpecialtyId = note.SpecialtyId,
            MobileStartPosition = note.MobileStartPosition,
            MobileEndPosition = note.MobileEndPosition,
            ActionDate = note.ActionDate,
            NoteAttachments = note.NoteAttachments.Select(attachment => (attachment as ArticleNoteFile)!.AsArticleNoteFileContract()).ToList()
        };
    }

    /// <summary>
    /// The contract's PostNoteFileId goes into the constructor as the attachment id, and the other
    /// fields are copied by name.
    /// </summary>
    public static ArticleNoteFile AsArticleNoteFile(this ArticleNoteFileContract contract)
    {
        return new ArticleNoteFile(contract.PostNoteFileId)
        {
            UserId = contract.UserId,
            UploadFileTypeId = contract.UploadFileTypeId,
            BacketPath = contract.BacketPath,
            ImageThumbnailFileBacketPath = contract.ImageThumbnailFileBacketPath,
            Name = contract.Name,
            IsPublic = contract.IsPublic,
            ActionDate = contract.ActionDate
        };
    }

    /// <summary>
    /// ToList&lt;INoteAttachment&gt; gives the list INoteAttachment elements so it fits the model's
    /// NoteAttachments property. A null NoteAttachments list on the contract throws
    /// ArgumentNullException from Select.
    /// </summary>
    public static ArticleNote AsArticleNote(this ArticleNoteContract contract)
    {
        return new ArticleNote
        {
            NoteId = contract.PostNoteId,
            PostId = contract.PostId,
            UserId = contract.UserId,
            Style = contract.Style,
            Text = contract.Text,
            RangySelection = contract.RangySelection,
            StartPosition = contract.StartPosition,
            EndPosition = contract.EndPosition,
            IsPublic = contract.IsPublic,
            Number = contract.Number,
            IsNote = contract.IsNote,
            IsHighlight = contract.IsHighlight,
            HighlightNumber = contract.HighlightNumber,
            HighlightText = contract.HighlightText,
            SpecialtyId = contract.SpecialtyId,
            MobileStartPosition = contract.MobileStartPosition,
            MobileEndPosition = contract.MobileEndPosition,
            ReinforceCounter = contract.ReinforceCounter,
            ActionDate = contract.ActionDate,
            NoteAttachments = contract.NoteAttachments.Select(attachment => attachment.AsArticleNoteFile()).ToList<INoteAttachment>()
        };
    }
}
