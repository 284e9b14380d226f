/*
 * Summarizes an article for list views. It has the same metadata as ArticleItem, without body,
 * notes or links, plus evidence, a PDF flag and progress.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Data.Articles;

public class ArticleListItem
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
	public EvidenceType EvidenceType { get; set; }
	public Level Level { get; set; }
	public ArticleEvidence Evidence { get; set; }

	public bool HasPdf { get; set; }
	/// <summary>
	/// Nullable, so unset progress stays distinct from a progress of zero.
	/// </summary>
	public int? Progress { get; set; }
}
