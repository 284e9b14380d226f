/*
 * Exposes a field's trait that supplies content from a URL endpoint.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

public interface IWithContentFromUrl
{
    IContentFromUrl Content { get; }
}
