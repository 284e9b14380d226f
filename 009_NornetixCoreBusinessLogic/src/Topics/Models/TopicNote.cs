/*
 * Data model for a note or highlight on a topic. It holds text positions for web and mobile,
 * highlight fields, a public flag and attachment items. TopicNotesService sends it as is and
 * decides its create and update endpoints from NoteAttachments.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.Data.Topics;

namespace Nornetix.Core.BusinessLogic.Topics.Models;

public class TopicNote : INote<INoteAttachment>, ITopicNote
{
    public int TopicId { get; set; }
    public int UserId { get; set; }
    public string Style { get; set; }
    public string RangySelection { get; set; }
    public int StartPosition { get; set; }
    public int EndPosition { get; set; }
    public bool IsPublic { get; set; }
    public int? Number { get; set; }
    public bool? IsNote { get; set; }
    public bool? IsHighlight { get; set; }
    public int? HighlightNumber { get; set; }
    /// <summary>
    /// Starts as an empty list, so the services' NoteAttachments.Any() checks work on a new note
    /// that never had attachments set.
    /// </summary>
    public List<INoteAttachment> NoteAttachments { get; set; } = new();
    public bool IsPreferendSection { get; set; }
    public string HighlightText { get; set; }
    public int SpecialtyId { get; set; }
    public int NoteId { get; set; }
    public string Text { get; set; }
    public DateTime ActionDate { get; set; }
    public int? MobileStartPosition { get; set; }
    public int? MobileEndPosition { get; set; }
    public int? ReinforceCounter { get; set; }
}
