/*
 * Feed retrieval that forwards the filter and paging options, along with the current tenant, to
 * the activity HTTP service; the overload without a token passes CancellationToken.None.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Activity
{
    public class ActivityService : IActivityService
    {
        private readonly IActivityHttpService _http;

        public ActivityService(IActivityHttpService http)
        {
            _http = http;
        }

        public Task<TakeResult<ActivityItem>> GetActivity(ActivityFilter filter, TakeOptions options)
        {
            return GetActivity(filter, options, CancellationToken.None);
        }

        public Task<TakeResult<ActivityItem>> GetActivity(ActivityFilter filter, TakeOptions options, CancellationToken ct)
        {
            // The tenant is read from Tenant.Current on every call, not captured once in the
            // constructor.
            return _http.GetActivity(Tenant.Current, filter, options, ct);
        }
    }
}
