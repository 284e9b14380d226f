/*
 * Exposes a field's enabled-state trait through a read-only property.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithEnability
{
    IEnability Enability { get; }
}
