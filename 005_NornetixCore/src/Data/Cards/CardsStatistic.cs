/*
 * Card totals: cards existing, cards taken, and average mastery as a double.
 */
namespace Nornetix.Core.Data.Cards;

public class CardsStatistic
{
	public int CardsTotal { get; set; }
	public int CardsTaken { get; set; }
	public double AverageMastery { get; set; }
}
