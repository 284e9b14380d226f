/*
 * Pairs a Validate call with an IsValid flag that reports validity.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IValidatable
{
    bool IsValid { get; }

    void Validate();
}
