/*
 * Pairs one sort choice from the search result with its selected flag.
 */
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Sorting;

public class SortOption
{
    public SortFiltersMapOption SortItem { get; set; }
    public bool Selected { get; set; }
}
