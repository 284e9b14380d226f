/*
 * Mutable contract for a user's note or highlight on a topic. It holds topic, user and specialty
 * ids, a span given by start and end positions, a style, a visibility flag, and nullable numbering
 * and note or highlight flags.
 */
namespace Nornetix.Core.Data.Topics
{
	public interface ITopicNote
	{
		int TopicId { get; set; }
		int UserId { get; set; }
		string Style { get; set; }
		string RangySelection { get; set; }
		int StartPosition { get; set; }
		int EndPosition { get; set; }
		bool IsPublic { get; set; }
		int? Number { get; set; }
		bool? IsNote { get; set; }
		bool? IsHighlight { get; set; }
		int? HighlightNumber { get; set; }
		bool IsPreferendSection { get; set; }
		string HighlightText { get; set; }
		int SpecialtyId { get; set; }
	}
}
