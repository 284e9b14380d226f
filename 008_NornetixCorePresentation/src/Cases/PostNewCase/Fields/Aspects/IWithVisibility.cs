/*
 * Exposes a field's visibility trait through a read-only property.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithVisibility
{
    IVisibility Visibility { get; }
}
