/*
 * Holds one note or highlight with its specialty, type, numbering, action time and text, the
 * topic, post, evidence or test question it belongs to, and its attached files.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Data.NotesAndHighlights
{
    /// <summary>
    /// NoteItemExtensions.Clone copies each property listed here, so a new property stays at its
    /// default in clones unless it is added there too.
    /// </summary>
    public class NoteItem
    {
        public int NoteId { get; set; }
        public int SpecialtyId { get; set; }
        public int SubSpecialtyId { get; set; }
        public string SubSpecialtyName { get; set; }
        public bool IsNote { get; set; }
        public bool IsHighlight { get; set; }
        public int NoteType { get; set; }
        public int Number { get; set; }
        public int HighlightNumber { get; set; }
        public DateTime ActionDate { get; set; }
        public string Text { get; set; }
        public int? TopicId { get; set; }
        public int? PostId { get; set; }
        public string EvidencePmid { get; set; }
        public int? TestQuestionId { get; set; }
        public string HighlightText { get; set; }
        public List<NoteFileItem> NoteFileItems { get; set; }
        public int? ReinforceCounter { get; set; }
        public string TopicTitle { get; set; }
    }
}
