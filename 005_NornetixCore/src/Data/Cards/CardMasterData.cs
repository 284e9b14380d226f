/*
 * Bundles overall card statistics with lists of sections and items.
 */
namespace Nornetix.Core.Data.Cards;

public class CardMasterData
{
	public CardsStatistic Statistic { get; set; }
	public IList<CardMasterSection> Sections { get; set; }
	public IList<CardMasterItem> Items { get; set; }
}
