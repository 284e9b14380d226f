/*
 * Tier filter values 0 to 2; Free is the default value.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Enums
{
    public enum TierFilters
    {
        Free = 0,
        Web = 1,
        Peak = 2
    }
}
