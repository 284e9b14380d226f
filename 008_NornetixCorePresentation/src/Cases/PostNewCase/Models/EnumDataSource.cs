using System.Reflection;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// Offers the values of an enum; for an enum marked [HasUndefined] its zero value is the
/// placeholder for no selection and is not offered.
/// </summary>
public class EnumDataSource<T> : IDataSource<T> where T : struct, Enum
{
    public EnumDataSource()
    {
        var hasUndefined = typeof(T).GetCustomAttribute<HasUndefinedAttribute>() is not null;
        Items = new EnumValues<T>()
            .Where(x => !hasUndefined || !x.Equals(default(T)))
            .ToArray();
    }

    public T Undefined => default;

    public T[] Items { get; }

    public void Dispose()
    {
    }
}
