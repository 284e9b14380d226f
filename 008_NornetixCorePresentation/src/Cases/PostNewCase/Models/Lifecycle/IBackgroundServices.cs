/*
 * Declares one parameterless Run call with no result.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public interface IBackgroundServices
{
    void Run();
}
