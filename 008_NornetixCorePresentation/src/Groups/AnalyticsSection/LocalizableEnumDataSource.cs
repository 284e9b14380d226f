using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

/// <summary>
/// Choices of an enum, each with its display text, in the order given; no choice is Undefined.
/// </summary>
public class LocalizableEnumDataSource<T> : DataSource<Localizable<T>>
{
    public LocalizableEnumDataSource(params Localizable<T>[] items)
        : base(Localizable<T>.Undefined, items)
    {
    }
}
