/*
 * Declares a contract that maps any object to an analytics Screen value.
 */
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Analytics.Resolving;

public interface IScreenResolver
{
    Screen GetScreen(object obj);
}
