namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <inheritdoc />
/// <remarks>A plain text without validation and any kind of modifications.</remarks>
public class LabelFieldViewModel : FieldViewModel
{
    /// <inheritdoc />
    internal override void Validate()
    {
    }

    /// <inheritdoc />
    public override bool Is<TValidationRule>() => false;

    /// <inheritdoc />
    public override void ResetToDefault()
    {
    }
}
