/*
 * Exposes a field's trait holding the asynchronous operation it runs.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithExecution
{
    IExecution Execution { get; }
}
