using System.Collections;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// A fixed, ordered list of values with their display texts.
/// </summary>
public class LocalizableEnumValues<T> : IEnumerable<Localizable<T>>
{
    private readonly Localizable<T>[] values;

    public LocalizableEnumValues(params Localizable<T>[] values)
    {
        this.values = values;
    }

    public IEnumerator<Localizable<T>> GetEnumerator() => ((IEnumerable<Localizable<T>>)values).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
