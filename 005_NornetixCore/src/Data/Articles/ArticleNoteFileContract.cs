/*
 * Describes one file attached to a note, tied to it by PostNoteId, with storage paths for the file
 * and for its thumbnail.
 */
using System;

namespace Nornetix.Core.Data.Articles;

public class ArticleNoteFileContract
{
	public int PostNoteFileId { get; set; }
	public int PostNoteId { get; set; }
	public int UserId { get; set; }
	public int UploadFileTypeId { get; set; }
	public string BacketPath { get; set; }
	public string ImageThumbnailFileBacketPath { get; set; }
	public string Name { get; set; }
	public bool IsPublic { get; set; }
	public DateTime ActionDate { get; set; }
}
