/*
 * Wraps a reactive source in a FilteredEditableCollection, building its filter through a
 * FilterBuilder callback.
 */
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public static class FilteredReactiveEnumerableExtensions
{
    public static FilteredEditableCollection<T> ReactiveWhere<T>(this IReactiveEnumerable<T> source,
        Func<FilterBuilder<T>, IFilter<T>> getFilter)
    {
        return new FilteredEditableCollection<T>(source, getFilter);
    }
}
