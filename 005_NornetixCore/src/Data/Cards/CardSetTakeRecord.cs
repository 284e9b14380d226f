/*
 * Per-card result in a take: question, int mastery and a get-only breadcrumb list.
 */
namespace Nornetix.Core.Data.Cards;

public class CardSetTakeRecord
{
	public int CardId { get; set; }
	public string Question { get; set; }
	public int Mastery { get; set; }

	public List<BreadcrumbItem> Breadcrumb { get; } = new();
}
