/*
 * Describes one note or highlight a user placed on a post, with its text, selection range,
 * visibility and attached files.
 */
namespace Nornetix.Core.Data.Articles;

public class ArticleNoteContract
{
	public int PostNoteId { get; set; }
	public int PostId { get; set; }
	public int UserId { get; set; }
	public string Style { get; set; }
	public string Text { get; set; }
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
	/// <summary>
	/// Separate nullable mobile positions, set apart from the required StartPosition and
	/// EndPosition.
	/// </summary>
	public int? MobileStartPosition { get; set; }
	public int? MobileEndPosition { get; set; }
	/// <summary>
	/// Empty by default; each attachment's PostNoteId refers back to this note's PostNoteId.
	/// </summary>
	public List<ArticleNoteFileContract> NoteAttachments { get; set; } = new List<ArticleNoteFileContract>();
}
