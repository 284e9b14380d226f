/*
 * Drives a sort button for keyword search results by reading and changing the SortParameters
 * reached through the supplied delegate on every call, so it always works on the current search.
 * Title and SortDirection are replaying subjects that feed the button's label and arrow.
 * NeedToApplySortOptions tells listeners to rerun the search and carries whether a sort is now
 * set. Options builds one menu entry per sort option plus a trailing "Clear Sorting" entry.
 * Picking a new key selects it as descending, and picking the selected key again flips its
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models;

public class SortButtonViewModel
{
    /// <summary>
    /// Invoked afresh on each use rather than cached, so a replaced parameters object is picked up.
    /// </summary>
    private readonly Func<KeywordSearchParameters> searchParameters;

    public BehaviorSubject<string> Title { get; } = new("Sort by");
    public BehaviorSubject<SortDirection?> SortDirection { get; } = new(null);

    public Subject<SortOptions> NeedToApplySortOptions { get; } = new();

    public SortButtonViewModel(Func<KeywordSearchParameters> searchParameters)
    {
        this.searchParameters = searchParameters;
    }

    public void ToggleSortDirection()
    {
        if (this.searchParameters().SortParameters.Options.Any(s => s.Selected))
        {
            var selected = this.searchParameters().SortParameters.Options.First(c => c.Selected);
            // SortOrder 0 maps to descending and 1 to ascending here; any value other than 0 flips
            // to 0.
            selected.SortItem.SortOrder = selected.SortItem.SortOrder == 0 ? 1 : 0;
            this.SortDirection.OnNext(selected.SortItem.SortOrder == 0 ? Data.Common.SortDirection.Desc : Data.Common.SortDirection.Asc);
            NeedToApplySortOptions.OnNext(new SortOptions(true));
        }
    }

    /// <summary>
    /// Resets only the selection and UI state and emits nothing, so callers such as
    /// ClearSortingAndApplyOptions must trigger the rerun.
    /// </summary>
    public void ClearSorting()
    {
        this.SortDirection.OnNext(null);
        this.Title.OnNext("Sort by");
        this.searchParameters().SortParameters.ClearSelection();
    }

    public void ClearSortingAndApplyOptions()
    {
        this.ClearSorting();
        NeedToApplySortOptions.OnNext(new SortOptions(false));
    }
    
    /// <summary>
    /// The sequence is lazy and builds new view models on each enumeration. Each action looks its
    /// option up by SortKey in the current list, so it keeps working after the list is rebuilt with
    /// the same keys.
    /// </summary>
    public IEnumerable<SortOptionViewModel> Options
    {
        get
        {
            foreach (var sortOption in this.searchParameters().SortParameters.Options)
            {
                yield return new SortOptionViewModel
                {
                    Title = sortOption.SortItem.SortKey,
                    Action = () =>
                    {
                        // Taken when nothing is selected or a different key is selected: the old
                        // selection is cleared and the new key starts descending.
                        if (!this.searchParameters().SortParameters.Options.Any(s => s.Selected) ||
                            sortOption.SortItem.SortKey != this.searchParameters().SortParameters.Options.First(s => s.Selected).SortItem.SortKey)
                        {
                            if (this.searchParameters().SortParameters.Options.Any(s => s.Selected))
                            {
                                this.searchParameters().SortParameters.Options.First(c => c.Selected).Selected = false;
                            }
                            this.searchParameters().SortParameters.Options.First(c => c.SortItem.SortKey == sortOption.SortItem.SortKey).Selected = true;
                            this.searchParameters().SortParameters.Options.First(c => c.SortItem.SortKey == sortOption.SortItem.SortKey).SortItem.SortOrder = 0;
                            this.SortDirection.OnNext(Data.Common.SortDirection.Desc);
                        }
                        else
                        {
                            if (this.searchParameters().SortParameters.Options.First(c => c.SortItem.SortKey == sortOption.SortItem.SortKey).SortItem.SortOrder == 0)
                            {
                                this.searchParameters().SortParameters.Options.First(c => c.SortItem.SortKey == sortOption.SortItem.SortKey).SortItem.SortOrder = 1;
                                this.SortDirection.OnNext(Data.Common.SortDirection.Asc);
                            }
                            else
                            {
                                this.searchParameters().SortParameters.Options.First(c => c.SortItem.SortKey == sortOption.SortItem.SortKey).SortItem.SortOrder = 0;
                                this.SortDirection.OnNext(Data.Common.SortDirection.Desc);
                            }
                        }
                       
                        // The title becomes the chosen key in both branches, and listeners get
                        // true because a sort is now active.
                        this.Title.OnNext(sortOption.SortItem.SortKey);
                        NeedToApplySortOptions.OnNext(new SortOptions(true));
                    }
                };
            }

            yield return new SortOptionViewModel
            {
                Title = "Clear Sorting",
                Action = () =>
                {
                    this.ClearSorting();
                    // False tells listeners that no sort option is set any longer.
                    NeedToApplySortOptions.OnNext(new SortOptions(false));
                },
                Destructive = true
            };
        }
    }

    public class SortOptionViewModel
    {
        public string Title { get; set; }
        public bool Destructive { get; set; }
        public Action Action { get; set; }
    }

    public record SortOptions(bool SortParametersSet);
}
