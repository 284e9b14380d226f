/*
 * Attachment record for a topic note, whose id is fixed at construction while file name, content
 * bytes and URL stay settable.
 */
using System;
using Nornetix.Core.BusinessLogic.Note;

namespace Nornetix.Core.BusinessLogic.Topics.Models;

public class TopicNoteFile : INoteAttachment
{
    public TopicNoteFile(int noteAttachmentId)
    {
        NoteAttachmentId = noteAttachmentId;
    }

    public int TopicNoteId { get; set; }
    public int UserId { get; set; }
    public int UploadFileTypeId { get; set; }
    public string BacketPath { get; set; }
    public string ImageThumbnailFileBacketPath { get; set; }
    public string Name { get; set; }
    public bool IsPublic { get; set; }
    public DateTime ActionDate { get; set; }
    /// <summary>
    /// With no setter, NoteAttachmentId can be set only through the constructor.
    /// </summary>
    public int NoteAttachmentId { get; }
    public string FileName { get; set; }
    public byte[] FileContent { get; set; }
    /// <summary>
    /// A non-empty FileUrl on any attachment makes SaveTopicNoteAsync choose the
    /// update-with-attachments call.
    /// </summary>
    public string FileUrl { get; set; }
}
