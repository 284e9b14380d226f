/*
 * Holds the sort options offered for the latest search result and records which one is chosen. Set
 * rebuilds the list from each result. UseSort switches whether a selection is kept across results
 * and returned by Get. ClearSelection unselects every option without changing that switch.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Sorting;

public class SortParameters
{
    private bool _useSort;
    public List<SortOption> Options { get; }

    public SortParameters()
    {
        _useSort = false;
        Options = new List<SortOption>();
    }

    public void Set(KeywordSearchResult searchResult)
    {
        // While sorting is off, every newly built option starts unselected even if its key was
        // selected before.
        var options = searchResult.SortFiltersForResult.Select(f =>
            {
                bool selected = false;
                if (this.Options.Select(c => c.SortItem.SortKey).Contains(f.SortKey))
                {
                    if (_useSort) //if we have sorted, we need to keep information about sorting
                    {
                        selected = Options.First(s => s.SortItem.SortKey == f.SortKey).Selected;
                    }
                }

                return new SortOption
                {
                    SortItem = f,
                    Selected = selected
                };
            })
            .ToList();

        // When the keys match in order, the existing options and their SortItem objects are kept
        // and the newly built ones are discarded.
        if (!this.Options.Select(c => c.SortItem.SortKey).SequenceEqual(options.Select(i => i.SortItem.SortKey)))
        {
            if (Options.Any())
            {
                Options.Clear();
            }

            Options.AddRange(options);
        }
    }

    public void UseSort(bool withSort)
    {
        _useSort = withSort;
    }

    public SortFiltersMapOption? Get()
    {
        SortFiltersMapOption? option = null;
        // Returns null while sorting is off, even if an option is still marked selected.
        if (_useSort)
        {
            if (Options.Any(f => f.Selected))
            {
                option = Options.First(sf => sf.Selected).SortItem;
            }
        }
        return option;
    }

    public void ClearSelection()
    {
        foreach (var option in Options)
        {
            option.Selected = false;
        }
    }
}
