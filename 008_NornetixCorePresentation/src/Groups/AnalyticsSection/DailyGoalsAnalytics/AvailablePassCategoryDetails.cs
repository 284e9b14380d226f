/*
 * Keeps one detail view model for each PassCategory value that EnumValues yields. All of them
 * share the same navigation service and subscription scope. Set takes a dictionary keyed by
 * category: each category found in it gets its list, and each one absent is cleared. SetFilter
 * passes one filter to every item, and enumeration returns the items in construction order.
 */
using System.Collections;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Data.PassStatistics;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class AvailablePassCategoryDetails : IEnumerable<PassCategoryDetailsViewModel>
{
    private readonly List<PassCategoryDetailsViewModel> items = new();

    public AvailablePassCategoryDetails(INavigationService navigation, CompositeDisposable subscriptions)
    {
        foreach (var item in new EnumValues<PassCategory>())
        {
            items.Add(new PassCategoryDetailsViewModel(item, navigation, subscriptions));
        }
    }

    public void Set(Dictionary<PassCategory, List<DailyReadingResidentInfo>> details)
    {
        foreach (var item in items)
        {
            // A category missing from this call's dictionary is cleared instead of keeping data
            // from an earlier Set call.
            if (details.TryGetValue(item.Category, out var data))
            {
                item.SetData(data);
            }
            else
            {
                item.Clear();
            }
        }
    }

    public IEnumerator<PassCategoryDetailsViewModel> GetEnumerator()
    {
        return items.GetEnumerator();
    }
    
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void SetFilter(ActivityFilter filter)
    {
        foreach (var item in items)
        {
            item.SetFilter(filter);
        }
    }
}
