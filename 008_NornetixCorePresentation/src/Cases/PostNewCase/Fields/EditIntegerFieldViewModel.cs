using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using IntFromString = Nornetix.CrossCutting.Data.Primitives.IntFromString;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// A view model for number fields.
/// </summary>
public class EditIntegerFieldViewModel : EditTextFieldViewModel
{
    /// <inheritdoc />
    public EditIntegerFieldViewModel()
        : base("")
    {
        // Digits only; CurrentInt passes 0 as the fallback for text it can't read as a number,
        // such as the empty default.
        ValidationRules.Add(new NumbersOnlyRule());
        KeyboardStyle = KeyboardStyle.Numbers;
    }

    /// <summary>
    /// Gets current number.
    /// </summary>
    public int CurrentInt => new IntFromString(CurrentValue, 0).Int;
}
