/*
 * One user's note or highlight on an article post, holding its selection range, separate mobile
 * positions, visibility, counters and text. NoteAttachments starts as an empty list, so services
 * can call Any() on a new note without a null check. That list decides which create and save
 * endpoint ArticleNotesService uses.
 */
using Nornetix.Core.BusinessLogic.Note;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.ArticleNotes.Models
{
    public class ArticleNote : INote<INoteAttachment>
    {
        public int NoteId { get; set; }
        public int PostId { get; set; }
        public int UserId { get; set; }
        public string Style { get; set; }
        public string RangySelection { get; set; }
        public int StartPosition { get; set; }
        public int EndPosition { get; set; }
        public bool IsPublic { get; set; }
        public int? Number { get; set; }
        public DateTime ActionDate { get; set; }
        public bool? IsNote { get; set; }
        public bool? IsHighlight { get; set; }
        public int? HighlightNumber { get; set; }
        public string HighlightText { get; set; }
        public int SpecialtyId { get; set; }
        public int? ReinforceCounter { get; set; }
        public int? MobileStartPosition { get; set; }
        public int? MobileEndPosition { get; set; }

        public string Text { get; set; }

        public List<INoteAttachment> NoteAttachments { get; set; } = new List<INoteAttachment>();
    }
}
