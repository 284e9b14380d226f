/*
 * Exposes a field's title as an IText trait, separate from its body text.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithTitle
{
    IText Title { get; }
}
