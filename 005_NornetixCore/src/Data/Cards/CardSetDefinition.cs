/*
 * Defines a set by title, card count and lookup; CardsLookup is a field that starts null.
 */
using Nornetix.Core.Data.Cards.Lookup;

namespace Nornetix.Core.Data.Cards;

public class CardSetDefinition
{
	public string Title { get; set; }
	public int NumberOfCards { get; set; }
	public FlashCardLookup CardsLookup;
}
