/*
 * Sponsor tiers numbered from Diamond at 1 through Bronze at 4.
 */
namespace Nornetix.Core.Data.Events
{
    public enum SponsorTierType
    {
        Diamond = 1,
        Platinum,
        Gold,
        Bronze
    }
}
