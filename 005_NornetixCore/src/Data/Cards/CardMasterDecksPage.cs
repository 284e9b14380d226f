/*
 * One page of decks as a TakeResult, alongside the list of sections.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Cards;

public class CardMasterDecksPage
{
	public IList<CardMasterSection> Sections { get; set; }
	public TakeResult<CardMasterItem> Decks { get; set; }
}
