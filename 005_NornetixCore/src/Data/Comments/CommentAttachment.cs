/*
 * Describes one attachment of a comment, keyed by its own id and the comment's id.
 */
using System;

namespace Nornetix.Core.Data.Comments
{
	public class CommentAttachment
	{
		public int CommentAttachmentId { get; set; }

		public int CommentId { get; set; }

		public DateTime CreatedOn { get; set; }

		public int AttachmentType { get; set; }

		public string? AttachmentUrl { get; set; }

		public string? ThumbnailUrl { get; set; }

		/// <summary>
		/// Nullable, unlike CommentAttachmentId, so it may be absent.
		/// </summary>
		public int? AttachmentId { get; set; }
	}
}
