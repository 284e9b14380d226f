namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation;

/// <summary>
/// Typed validation rule for a single value.
/// </summary>
public interface IValidationRule<T> : IValidationRule
{
    bool IsValid(T item);
}

/// <summary>
/// Any validation rule, whatever it checks.
/// </summary>
public interface IValidationRule
{
}
