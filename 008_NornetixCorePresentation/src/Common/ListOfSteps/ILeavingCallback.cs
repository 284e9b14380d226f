/*
 * Asks asynchronously, with cancellation, whether leaving a step may go ahead.
 */
namespace Nornetix.Core.Presentation.Common.ListOfSteps;

using System.Threading.Tasks;

public interface ILeavingCallback
{
    Task<bool> OnLeave(System.Threading.CancellationToken ct);
}
