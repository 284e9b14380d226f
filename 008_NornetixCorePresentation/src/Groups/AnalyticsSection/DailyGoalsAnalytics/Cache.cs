/*
 * Memoizes async calls per key, comparing keys with the supplied equals function. It stores the
 * task itself, so callers with an equal key share one request, even while it is still running. A
 * stored task that ended canceled or faulted is dropped and the call runs again. Successful and
 * pending tasks stay, since this class never removes them.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class Cache<TKey, TValue>
{
    private readonly Func<TKey, CancellationToken, Task<TValue>> execute;
    private readonly Func<TKey, TKey, bool> equals;
    private readonly List<KeyValuePair<TKey, Task<TValue>>?> pairs = new();
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public Cache(
        Func<TKey, CancellationToken, Task<TValue>> execute,
        Func<TKey, TKey, bool> equals)
    {
        this.execute = execute;
        this.equals = equals;
    }

    public Task<TValue> Execute(TKey parameters, CancellationToken token)
    {
        // Linear scan over every entry. Entries are only ever added as non-null, so x! holds, and
        // a miss yields a null nullable struct.
        var requested = pairs.FirstOrDefault(x => equals(x!.Value.Key, parameters));

        if (requested != null &&
            requested.Value.Value.Status != TaskStatus.Canceled &&
            requested.Value.Value.Status != TaskStatus.Faulted)
        {
            logger.Debug($"Return data from cache for {parameters}");
            return requested!.Value.Value;
        }

        // Drops the canceled or faulted entry for this key, so the list holds at most one task per
        // key after the add below.
        pairs.RemoveAll(x => equals(x.Value.Key, parameters));

        // The token of the call that starts the work is the one the task runs under; later cache
        // hits return this task whatever token they pass.
        var result = execute(parameters, token);

        pairs.Add(new KeyValuePair<TKey, Task<TValue>>(parameters, result));

        return result;
    }
}
