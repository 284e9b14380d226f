/*
 * Filter groups: general, quality and personal; General is the default value.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Enums
{
    public enum FilterGroupItem
    {
        General,
        Quality,
        Personal
    }
}
