namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// Offers the given values, in the given order, with their display texts.
/// </summary>
public class LocalizableEnumDataSource<T> : IDataSource<Localizable<T>>
{
    public LocalizableEnumDataSource(params Localizable<T>[] items)
    {
        Items = items;
    }

    public Localizable<T> Undefined => Localizable<T>.Undefined;

    public Localizable<T>[] Items { get; }

    public void Dispose()
    {
    }
}
