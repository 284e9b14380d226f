/*
 * Exposes a field's height trait that changes with its data.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithDataDrivenHeight
{
    IDataDrivenHeight Height { get; }
}
