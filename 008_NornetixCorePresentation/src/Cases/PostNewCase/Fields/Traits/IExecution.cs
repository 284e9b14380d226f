/*
 * Holds the IAsyncOperation that a field runs, exposed read-only.
 */
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface IExecution
{
    IAsyncOperation Operation { get; }
}
