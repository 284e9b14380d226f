/*
 * Exposes a field's width trait under the property name Width.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithRequiredWidth
{
    IRequiredWidth Width { get; }
}
