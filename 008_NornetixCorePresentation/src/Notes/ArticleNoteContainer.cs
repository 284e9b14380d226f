/*
 * Specializes NoteContainer for article notes: each attachment it creates is a new ArticleNoteFile
 * constructed with -1.
 */
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.BusinessLogic.Note;

namespace Nornetix.Core.Presentation.Notes;

public class ArticleNoteContainer : NoteContainer
{
    public ArticleNoteContainer(INote<INoteAttachment> note) : base(note)
    {
    }

    public override INoteAttachment CreateAttachment()
    {
        return new ArticleNoteFile(-1);
    }
}
