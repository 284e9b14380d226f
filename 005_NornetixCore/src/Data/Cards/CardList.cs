/*
 * Wraps a list of card ids, which is null until assigned.
 */
namespace Nornetix.Core.Data.Cards;

public class CardList
{
	public IList<int> Cards { get; set; }
}
