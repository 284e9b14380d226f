/*
 * A card set with its card ids; CardsCount is set separately, and nothing here keeps it equal to
 * Cards.Count.
 */
namespace Nornetix.Core.Data.Cards;

public class CardSet
{
	public int Id { get; set; }
	public string Code { get; set; }
	public string Title { get; set; }
	public CardSetType Type { get; set; }
	public int CardsCount { get; set; }

	public IList<int> Cards { get; set; }
}
