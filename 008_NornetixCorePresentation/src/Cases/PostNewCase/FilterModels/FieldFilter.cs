/*
 * Filters an item by a FieldViewModel property. IsApplicable tests the field's CurrentValue.
 * Change tracking emits the item for each value that the field's Value observable pushes.
 */
using System;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class FieldFilter<TProperty, TItem> : IObservableFilter<TItem>
{
    private readonly Func<TItem, FieldViewModel<TProperty>> getProperty;
        
    private readonly Func<TProperty, bool> condition;

    public FieldFilter(
        Func<TItem, FieldViewModel<TProperty>> getProperty,
        Func<TProperty, bool> condition)
    {
        this.getProperty = getProperty;
        this.condition = condition;
    }

    public bool IsApplicable(TItem item) =>
        condition(getProperty(item).CurrentValue);

    /// <summary>
    /// The item is emitted on every push, whether or not the condition result flips, so callers
    /// must call IsApplicable again to learn the new state.
    /// </summary>
    public IObservable<TItem> TrackApplicabilityChangedFor(TItem item) =>
        Observable.Create<TItem>(subject => 
            getProperty(item).Value.Subscribe(_ => subject.OnNext(item)));
}
