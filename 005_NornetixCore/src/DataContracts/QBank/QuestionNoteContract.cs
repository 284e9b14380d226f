/*
 * Describes a note or highlight on a test question: the note, question and user ids, its style and
 * text, a selection string, start and end positions with separate nullable mobile positions,
 * visibility, numbering, highlight fields, specialty, date, a counter and attached files.
 */
using System;
using System.Collections.Generic;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class QuestionNoteContract
    {
        public int TestQuestionNoteId { get; set; }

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
        /// IsNote and IsHighlight are independent nullable flags, so both can be true, or neither.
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

        /// <summary>
        /// This list starts empty, unlike the other collections in these contracts, so adding files
        /// needs no null check unless null is assigned.
        /// </summary>
        public List<QuestionNoteFileContract> NoteAttachments { get; set; } = new List<QuestionNoteFileContract>();
    }
}
