/*
 * Validation rule that adds a parameterless Revalidate call.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation;

public interface IMultifieldValidationRule : IValidationRule
{
    void Revalidate();
}
