/*
 * One take of a card set, linking the set and holding per-card records.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Cards;

public class CardSetTake
{
	public int Id { get; set; }
	public ObjectLink CardSet { get; set; }
	public IList<CardSetTakeRecord> Records { get; set; }
}
