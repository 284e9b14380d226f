/*
 * Returns the AsyncLock for a given resource id.
 */
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public interface ILocksTable
{
    AsyncLock GetLockFor(string resourceId);
}
