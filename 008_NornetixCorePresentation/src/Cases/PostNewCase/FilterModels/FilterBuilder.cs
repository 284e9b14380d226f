/*
 * Entry point of the fluent filter chain. Each method fixes how a property is read from an item
 * and returns the builder for that kind of source: a plain value, a BehaviorSubject, a general
 * observable with a separate current-value getter, or a FieldViewModel. That builder then turns a
 * condition into the filter itself.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class FilterBuilder<TItem>
{
    public FilterBuilder<TItem, TProperty> Property<TProperty>(Func<TItem, TProperty> getProperty)
    {
        return new FilterBuilder<TItem, TProperty>(getProperty);
    }

    public BehaviorObservableFilterBuilder<TItem, TProperty> ObservableProperty<TProperty>(
        Func<TItem, BehaviorSubject<TProperty>> getProperty)
    {
        return new BehaviorObservableFilterBuilder<TItem, TProperty>(getProperty);
    }
        

    /// <summary>
    /// Overload for a general IObservable, which exposes no current value of its own, so
    /// getCurrentValue is passed alongside it for reading the present value.
    /// </summary>
    public ObservableFilterBuilder<TItem, TProperty> ObservableProperty<TProperty>
        (Func<TItem, IObservable<TProperty>> getProperty, Func<TItem, TProperty> getCurrentValue)
    {
        return new ObservableFilterBuilder<TItem, TProperty>(getProperty, getCurrentValue);
    }

    public FieldFilterBuilder<TItem, TProperty> Field<TProperty>(
        Func<TItem, FieldViewModel<TProperty>> getProperty)
    {
        return new FieldFilterBuilder<TItem, TProperty>(getProperty);
    }
}
