/*
 * Exposes a field's checkmark trait through a single read-only property.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithCheckmark
{
    ICheckmark Checkmark { get; }
}
