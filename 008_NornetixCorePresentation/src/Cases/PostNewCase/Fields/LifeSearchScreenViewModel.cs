namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <inheritdoc />
public class LifeSearchScreenViewModel<T> : ViewModel
{
    /// <inheritdoc />
    public LifeSearchScreenViewModel(LifeSearchFieldViewModel<T> field)
    {
        // Holds the same field instance, not a copy, so changes made on this screen show on the
        // form.
        Field = field;
    }

    /// <summary>
    /// Gets a field view model.
    /// </summary>
    public LifeSearchFieldViewModel<T> Field { get; }
}
