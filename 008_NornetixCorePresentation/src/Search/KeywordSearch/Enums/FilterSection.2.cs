namespace Nornetix.Core.Presentation.Search.KeywordSearch.Enums
{
    public enum FilterSection
    {
        Subspecialty,
        Importance,
        Complexity,
        Tier,
        Rating,
        /// <summary>
        /// DateRangeFrom and DateRangeTo are set apart from DateRange.
        /// </summary>
        DateRangeFrom,
        DateRangeTo,
        Mastery,
        Tagged,
        DateRange
    }
}
