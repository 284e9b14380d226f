/*
 * Summary of a card set: id, code, title and card count, without ids.
 */
namespace Nornetix.Core.Data.Cards;

public class CardSetInfo
{
	public int Id { get; set; }
	public string Code { get; set; }
	public string Title { get; set; }
	public int CardsCount { get; set; }
}
