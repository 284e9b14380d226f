/*
 * A stored note or highlight in a topic, as plain data. It holds the selected range by start and
 * end position, RangySelection, its style and text, flags and counters, and its attached files.
 * IsNote and IsHighlight are nullable and independent of each other, so a record may set both,
 * either or neither. TopicNoteFiles starts empty.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Data.Topics
{
    /// <summary>
    /// A note or highlight a user made in a topic, with its attached files.
    /// </summary>
    public class TopicNoteContract
    {
        public int TopicNoteId { get; set; }

        public int TopicId { get; set; }

        public int UserId { get; set; }

        public string Style { get; set; }

        public string Text { get; set; }

        public string RangySelection { get; set; }

        public int StartPosition { get; set; }

        public int EndPosition { get; set; }

        public bool IsPublic { get; set; }

        public int? Number { get; set; }

        public bool? IsNote { get; set; }

        public bool? IsHighlight { get; set; }

        public int? HighlightNumber { get; set; }

        public bool IsPreferendSection { get; set; }

        public string HighlightText { get; set; }

        public int SpecialtyId { get; set; }

        public int? ReinforceCounter { get; set; }

        public DateTime ActionDate { get; set; }

        public List<TopicNoteFileContract> TopicNoteFiles { get; set; } = new List<TopicNoteFileContract>();
    }
}
