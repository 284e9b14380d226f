/*
 * Builds observable filters over a BehaviorSubject property that a selector picks from each item.
 * ShouldBe accepts any predicate. IsTrue casts the current value to bool through CastTo, so it
 * only fits properties that can be read as bool.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class BehaviorObservableFilterBuilder<TItem, TProperty>
{
    private readonly Func<TItem, BehaviorSubject<TProperty>> getProperty;

    public BehaviorObservableFilterBuilder(
        Func<TItem, BehaviorSubject<TProperty>> getProperty)
    {
        this.getProperty = getProperty;
    }

    public IObservableFilter<TItem> ShouldBe(Func<TProperty, bool> condition)
    {
        return new BehaviorSubjectFilter<TProperty, TItem>(getProperty, condition);
    }

    public IObservableFilter<TItem> IsTrue()
    {
        return new BehaviorSubjectFilter<TProperty, TItem>(getProperty, x => x.CastTo<bool>());
    }
}
