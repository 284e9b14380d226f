/*
 * Captures how to observe and how to read one property of an item, then pairs them with a
 * condition to produce an ObservableFilter.
 */
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class ObservableFilterBuilder<TItem, TProperty>(
    Func<TItem, IObservable<TProperty>> getProperty,
    Func<TItem, TProperty> getCurrentValue)
{
    public IObservableFilter<TItem> ShouldBe(Func<TProperty, bool> condition)
        => new ObservableFilter<TProperty, TItem>(getProperty, getCurrentValue, condition);
}
