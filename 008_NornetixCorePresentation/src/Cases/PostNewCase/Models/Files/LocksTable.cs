/*
 * Hands out one AsyncLock per resource id, creating it on the first request and returning the same
 * one afterwards.
 */
using System.Collections.Generic;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files
{
    public class LocksTable : ILocksTable
    {
        private readonly Dictionary<string, AsyncLock> locks = new Dictionary<string, AsyncLock>();
        private readonly object criticalSection = new object();
        public AsyncLock GetLockFor(string resourceId)
        {
            // The monitor makes lookup and insert a single step, so concurrent callers asking for
            // a new id share one AsyncLock. Entries are never removed.
            lock (criticalSection)
            {
                AsyncLock locker;
                if (locks.TryGetValue(resourceId, out locker)) return locker;
                locker = new AsyncLock();
                locks[resourceId] = locker;
                return locker;
            }
        }
    }
}
