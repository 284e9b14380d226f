/*
 * One deck entry, giving its card set, section, completion date and mastery, and counts of new,
 * due and future cards.
 */
namespace Nornetix.Core.Data.Cards;

public class CardMasterItem
{
	public int Id { get; set; }
	public int Section { get; set; }
	public CardSetInfo CardSet { get; set; }
	public DateTime? CompletedOn { get; set; }
	public int AverageMastery { get; set; }

	public int NewCardsCount { get; set; }
	public int DueCardsCount { get; set; }
	public int FutureCardsCount { get; set; }

	/// <summary>
	/// URLs exist for the new, due and new-plus-due variants; future cards have a count but no URL.
	/// </summary>
	public Uri NewCardsVariantUrl { get; set; }
	public Uri DueCardsVariantUrl { get; set; }
	public Uri NewAndDueCardsVariantUrl { get; set; }
}
