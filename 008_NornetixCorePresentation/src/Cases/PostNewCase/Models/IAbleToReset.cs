/*
 * Declares one parameterless Reset call with no result.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface IAbleToReset
{
    void Reset();
}
