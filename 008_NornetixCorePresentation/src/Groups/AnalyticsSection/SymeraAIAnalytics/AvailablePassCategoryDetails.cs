/*
 * Keeps one details view model for each PassCategory value, built once in the constructor and
 * enumerated in that order. Set spreads a report's category-to-residents dictionary over them. A
 * category with an entry gets its residents, and a category without one is cleared, so nothing
 * from an earlier report stays visible. Dictionary keys that match no item are never read.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.CrossCutting.Data;
using System.Collections;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics
{
    public class AvailablePassCategoryDetails : IEnumerable<PassCategoryDetailsViewModel>
    {
        private readonly List<PassCategoryDetailsViewModel> items = [];

        public AvailablePassCategoryDetails(INavigationService navigation)
        {
            // One item is created for each value EnumValues yields, and the list is never added to
            // after this.
            foreach (var value in new EnumValues<PassCategory>())
            {
                items.Add(new PassCategoryDetailsViewModel(value, navigation));
            }
        }

        public void Set(Dictionary<PassCategory, List<SymeraResidentInfo>> details)
        {
            foreach (var item in items)
            {
                if (details.TryGetValue(item.Category, out var itemDetails))
                {
                    item.Set(itemDetails);
                }
                else
                {
                    // Clear empties the resident list, the summary and the message recipients.
                    item.Clear();
                }
            }
        }

        public IEnumerator<PassCategoryDetailsViewModel> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
