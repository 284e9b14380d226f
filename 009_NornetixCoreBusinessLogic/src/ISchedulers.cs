/*
 * Exposes two Rx schedulers, one for UI work and one for background work.
 */
using System.Reactive.Concurrency;

namespace Nornetix.Core.BusinessLogic;

public interface ISchedulers
{
    IScheduler UI { get; }

    IScheduler Background { get; }
}
