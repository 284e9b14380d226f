/*
 * Filters an item by testing the current value of the BehaviorSubject it selects. Every emission
 * of that subject is reported as an applicability change for the item, and the subscriber
 * re-evaluates the filter itself.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class BehaviorSubjectFilter<TProperty, TItem> : IObservableFilter<TItem>
{
    private readonly Func<TItem, BehaviorSubject<TProperty>> getProperty;

    private readonly Func<TProperty, bool> condition;

    public BehaviorSubjectFilter(
        Func<TItem, BehaviorSubject<TProperty>> getProperty,
        Func<TProperty, bool> condition)
    {
        this.getProperty = getProperty;
        this.condition = condition;
    }

    public bool IsApplicable(TItem item) =>
        condition(getProperty(item).Value);

    /// <summary>
    /// Subscribing emits the item at once, because a BehaviorSubject replays its current value to
    /// each new subscriber. The item is emitted even when the condition's result has not changed.
    /// Disposing the returned subscription detaches it from the subject.
    /// </summary>
    public IObservable<TItem> TrackApplicabilityChangedFor(TItem item) =>
        Observable.Create<TItem>(subject => getProperty(item)
            .Subscribe(_ => subject.OnNext(item)));
}
