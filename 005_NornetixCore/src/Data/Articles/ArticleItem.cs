/*
 * Holds one article in full detail. It carries the article's metadata, its body text, the user's
 * notes, and links to related resources such as charts, cases, questions, polls and comments.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Data.Articles;

public class ArticleItem
{
	public string Id { get; set; }
	public string Title { get; set; }
	public PostType Type { get; set; }
	public ObjectLink Specialty { get; set; }
	public ObjectLink Topic { get; set; }
	public JournalClub JournalClub { get; set; }
	public string JournalName { get; set; }
	public string JournalPostAuthors { get; set; }
	public DateTime? PubDate { get; set; }
	public string PMID { get; set; }
	public string Tag { get; set; }
	public TextContent Body { get; set; }
	/// <summary>
	/// Starts as an empty list so notes can be added without a null check, but the setter can still
	/// replace it with null.
	/// </summary>
	public List<ArticleNoteContract> ArticleNotes { get; set; } = new List<ArticleNoteContract>();
	public EvidenceType EvidenceType { get; set; }
	public Level Level { get; set; }

	/// <summary>
	/// Get-only and created with the object, so this list is filled in place and never replaced.
	/// </summary>
	public List<ResourceLink> Links { get; } = new();

	public ResourceLink EFootprintChartLink { get; set; }
	public ResourceLink CasesLink { get; set; }
	public ResourceLink QuestionsLink { get; set; }
	public ResourceLink PollSetLink { get; set; }
	public ResourceLink CommentsLink { get; set; }
	public ObjectLink[] Questions { get; set; }
}
