/*
 * Identifies a card by tenant and card id, with an optional card set id.
 */
namespace Nornetix.Core.Presentation.Cards;

public struct CardIdentity
{
    public string Tenant { get; set; }
    public int CardId { get; set; }
    public int? CardSetId { get; set; }
}
