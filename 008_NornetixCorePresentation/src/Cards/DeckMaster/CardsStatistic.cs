/*
 * Value type with four integer deck figures: percent taken, average mastery, and taken and pending
 * card counts.
 */
namespace Nornetix.Core.Presentation.Cards.DeckMaster;

public struct CardsStatistic
{
	public int PercentTaken { get; set; }

	public int AverageMastery { get; set; }

	public int CardsTaken { get; set; }

	public int CardsPending { get; set; }
}
