/*
 * Names the sections of the custom filter tree; CustomFilterModel labels each section node with
 * one of these values.
 */
namespace Nornetix.Core.Presentation.Search.KeywordSearch.Enums
{
    public enum FilterSection
    {
        Subspecialty,
        Importance,
        Complexity,
        Teams,
        Media,
        Tier,
        Rating,
        DateRangeFrom,
        DateRangeTo,
        Mastery,
        Tagged,
        DateRange
    }
}
