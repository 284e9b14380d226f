/*
 * Second step of the plain filter chain: it holds the property selector and produces Filter
 * objects from a condition.
 */
using System;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class FilterBuilder<TItem, TProperty>
{
    private readonly Func<TItem, TProperty> getProperty;

    public FilterBuilder(Func<TItem, TProperty> getProperty)
    {
        this.getProperty = getProperty;
    }

    public IFilter<TItem> Is(Func<TProperty, bool> condition)
    {
        return new Filter<TItem, TProperty>(getProperty, condition);
    }

    /// <summary>
    /// The CastTo&lt;bool&gt; runs on every evaluation, so the selected property has to be
    /// convertible to bool. IsFalse applies the same cast and negates it.
    /// </summary>
    public IFilter<TItem> IsTrue()
    {
        return new Filter<TItem, TProperty>(getProperty, x => x.CastTo<bool>());
    }

    public IFilter<TItem> IsFalse()
    {
        return new Filter<TItem, TProperty>(getProperty, x => !x.CastTo<bool>());
    }
}
