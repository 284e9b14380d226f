/*
 * Full view of one flash card: its question, content URL, author, complexity, importance and
 * rating, and where it sits by specialty, topic and breadcrumb.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Data.Cards;

public class Card
{
	public int Id { get; set; }
	public string Question { get; set; }
	public string ContentUrl { get; set; }
	public UserBrief Author { get; set; }
	public Level Complexity { get; set; }
	public EvidenceType Importance { get; set; }
	/// <summary>
	/// Get-only and filled in place, so it starts empty and is never null.
	/// </summary>
	public IList<BreadcrumbItem> Breadcrumb { get; } = new List<BreadcrumbItem>();
	public RatingValue Rating { get; set; }
	public ObjectLink Specialty { get; set; }
	public ObjectLink Topic { get; set; }
}
