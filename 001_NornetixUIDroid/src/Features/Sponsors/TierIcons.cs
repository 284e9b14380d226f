/*
 * Maps a sponsor tier to the drawable resource id of its badge, falling back to the bronze badge.
 */
using Nornetix.Core.Data.Events;

namespace Nornetix.UI.Droid.Features.Sponsors
{
    /// <summary>
    /// The badge drawable of each sponsor tier.
    /// </summary>
    public static class TierIcons
    {
        public static int GetIconResourceId(SponsorTierType type)
        {
            switch (type)
            {
                case SponsorTierType.Diamond:
                    return Resource.Drawable.ic_tier_diamond;
                case SponsorTierType.Platinum:
                    return Resource.Drawable.ic_tier_platinum;
                case SponsorTierType.Gold:
                    return Resource.Drawable.ic_tier_gold;
                // Every value other than Diamond, Platinum and Gold gets the bronze badge.
                default:
                    return Resource.Drawable.ic_tier_bronze;
            }
        }
    }
}
