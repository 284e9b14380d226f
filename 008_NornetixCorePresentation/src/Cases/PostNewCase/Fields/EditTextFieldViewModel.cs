namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// A basic close view model for a plain text field.
/// </summary>
public class EditTextFieldViewModel : FieldViewModel<string>
{
    /// <summary>
    /// Gets or sets a suggested value.
    /// </summary>
    public string SuggestedValue { get; set; } = string.Empty;

    /// <inheritdoc />
    public EditTextFieldViewModel(string defaultValue = "") 
        : base(() => defaultValue)
    {
    }
  
    /// <summary>
    /// A style of a keyboard to use.
    /// </summary>
    public KeyboardStyle KeyboardStyle { get; set; }
}
