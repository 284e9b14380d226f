namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation;

/// <summary>
/// Marks a rule that makes its field required, so the field is shown with an asterisk.
/// </summary>
public interface IRequired : IValidationRule
{
}
