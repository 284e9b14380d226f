/*
 * Declares a Save call that returns an IAsyncMethod.
 */
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface ISaveable
{
    IAsyncMethod Save();
}
