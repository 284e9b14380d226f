using System.Collections;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;

/// <summary>
/// A fixed list of enum values with their labels, in the order given; the indexer finds a value's
/// entry (and throws when the list lacks it).
/// </summary>
public class LocalizableEnumValues<T> : IEnumerable<Localizable<T>>
{
    private readonly Localizable<T>[] items;

    public LocalizableEnumValues(params Localizable<T>[] items)
    {
        this.items = items;
    }

    public Localizable<T> this[T value] => items.First(x => x.Value.Equals(value));

    public IEnumerator<Localizable<T>> GetEnumerator() => ((IEnumerable<Localizable<T>>)items).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
