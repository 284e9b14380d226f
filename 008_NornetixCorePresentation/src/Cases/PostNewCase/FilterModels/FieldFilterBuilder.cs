/*
 * Second step of the field filter chain: it holds the field selector and turns a condition into a
 * FieldFilter, either a custom predicate or a bool test through CastTo.
 */
using System;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class FieldFilterBuilder<TItem, TProperty>
{
    private readonly Func<TItem, FieldViewModel<TProperty>> getProperty;

    public FieldFilterBuilder(Func<TItem, FieldViewModel<TProperty>> getProperty)
    {
        this.getProperty = getProperty;
    }

    public IObservableFilter<TItem> Is(Func<TProperty, bool> condition)
    {
        return new FieldFilter<TProperty, TItem>(getProperty, condition);
    }

    /// <summary>
    /// IsTrue and IsFalse are typed as IFilter even though they build a FieldFilter, while Is keeps
    /// the IObservableFilter type. IsFalse negates the same cast.
    /// </summary>
    public IFilter<TItem> IsTrue()
    {
        return new FieldFilter<TProperty, TItem>(getProperty, x => x.CastTo<bool>());
    }

    public IFilter<TItem> IsFalse()
    {
        return new FieldFilter<TProperty, TItem>(getProperty, x => !x.CastTo<bool>());
    }
}
