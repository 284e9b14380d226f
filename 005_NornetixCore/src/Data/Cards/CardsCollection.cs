/*
 * Holds the listing and breakdown URLs for a card collection.
 */
namespace Nornetix.Core.Data.Cards;

public class CardsCollection
{
	public Uri ListingUrl { get; set; }
	public Uri BreakdownUrl { get; set; }
}
