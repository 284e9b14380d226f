using System.Linq;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// An extension class for <see cref="FieldViewModel"/>.
/// </summary>
public static class FieldViewModelExtensions
{
    /// <summary>
    /// Set up the value by its enum ordinal value.
    /// </summary>
    /// <param name="field"><see cref="SelectFieldViewModel{TSourceItem}"/>.</param>
    /// <param name="key">An enum to set.</param>
    /// <typeparam name="T">A type of the enum.</typeparam> 
    public static void SetKey<T>(this SelectFieldViewModel<Localizable<T>> field, T key) =>
        field.Set(field.DataSource.Items.FirstOrDefault(x => x.Value.Equals(key)) ?? field.DataSource.Undefined);

    /// <summary>
    /// A field of the same title, choices and current value, to edit apart from the original.
    /// </summary>
    public static SelectFieldViewModel<T> Clone<T>(this SelectFieldViewModel<T> field)
    {
        var clone = new SelectFieldViewModel<T> { Title = field.Title, DataSource = field.DataSource };
        clone.Init(field.CurrentValue);
        return clone;
    }
}
