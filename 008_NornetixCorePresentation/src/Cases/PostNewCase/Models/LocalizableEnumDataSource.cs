namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// A fixed list of labelled values with Localizable{T}.Undefined for no selection.
/// </summary>
public class LocalizableEnumDataSource<T> : DataSource<Localizable<T>>
{
    public LocalizableEnumDataSource(params Localizable<T>[] items)
        : base(Localizable<T>.Undefined, items)
    {
    }
}
