/*
 * A non-observable filter: an item passes when the condition holds for the property value, which
 * is read from the item each time it is checked.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class Filter<TItem, TProperty> : IFilter<TItem>
{
    private readonly Func<TItem, TProperty> getProperty;

    private readonly Func<TProperty, bool> condition;

    public Filter(
        Func<TItem, TProperty> getProperty,
        Func<TProperty, bool> condition)
    {
        this.getProperty = getProperty;
        this.condition = condition;
    }

    public bool IsApplicable(TItem item) => condition(getProperty(item));
}
