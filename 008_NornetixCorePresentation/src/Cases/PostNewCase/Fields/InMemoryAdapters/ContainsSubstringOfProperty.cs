/*
 * Matches an item when its selected string property contains the query; string.Contains is ordinal
 * and case-sensitive, so an empty query matches every item.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.InMemoryAdapters;

/// <summary>
/// Match per property: Item)property value(. Substring(query).
/// </summary>
public class ContainsSubstringOfProperty<T> : IMatchStrategy<T>
{
    public ContainsSubstringOfProperty(Func<T, string> getTargetProperty)
    {
        this.getTargetProperty = getTargetProperty;
    }

    public bool Matched(T item, string query) => this.getTargetProperty(item).Contains(query);

    private readonly Func<T, string> getTargetProperty;
}
