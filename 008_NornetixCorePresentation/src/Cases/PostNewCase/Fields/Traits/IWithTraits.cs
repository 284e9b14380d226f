/*
 * Returns an object's traits as an untyped sequence of objects.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface IWithTraits
{
    IEnumerable<object> Traits();
}
