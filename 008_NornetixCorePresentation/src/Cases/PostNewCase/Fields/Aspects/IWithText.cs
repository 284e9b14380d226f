/*
 * Exposes a field's editable text trait through the Text property.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithText
{
    IText Text { get; }
}
