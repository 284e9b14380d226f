/*
 * Exposes a field's loading trait, which also reports busy state.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithLoading
{
    ILoading Loading { get; }
}
