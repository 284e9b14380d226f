/*
 * A user's note or highlight on a test question, with the selected text range, desktop and mobile
 * positions, visibility, numbering, specialty and attachments.
 */
using System;
using System.Collections.Generic;

using Nornetix.Core.BusinessLogic.Note;

namespace Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models
{
    public class QuestionNote : INote<INoteAttachment>
    {
        public int TestQuestionId { get; set; }

        public int UserId { get; set; }

        public string Style { get; set; }

        public string Text { get; set; }
        
        public string RangySelection { get; set; }
        
        public int StartPosition { get; set; }
        
        public int EndPosition { get; set; }
        
	    public bool IsPublic { get; set; }
	    
	    public int? Number { get; set; }
	    
	    public DateTime ActionDate { get; set; }
	    
	    /// <summary>
	    /// IsNote and IsHighlight are nullable, so either may be unset rather than false.
	    /// </summary>
	    public bool? IsNote { get; set; }

	    public bool? IsHighlight { get; set; }
	    
	    public int? HighlightNumber { get; set; }

	    public bool IsPreferendSection { get; set; }

	    public string HighlightText { get; set; }

	    public int SpecialtyId { get; set; }

	    public int? MobileStartPosition { get; set; }

	    public int? MobileEndPosition { get; set; }

	    public int? ReinforceCounter { get; set; }

        public int NoteId { get; set; }

        /// <summary>
        /// Starts as an empty list, so attachments can be added to a new note without a null check.
        /// </summary>
        public List<INoteAttachment> NoteAttachments { get; set; } = new List<INoteAttachment>();
    }
}
