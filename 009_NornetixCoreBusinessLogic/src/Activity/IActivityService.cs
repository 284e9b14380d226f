/*
 * Declares fetching activity items by filter and take options, in one overload with a cancellation
 * token and one without; neither takes a tenant.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Activity;

public interface IActivityService
{
    Task<TakeResult<ActivityItem>> GetActivity(ActivityFilter filter, TakeOptions options);

    Task<TakeResult<ActivityItem>> GetActivity(ActivityFilter filter, TakeOptions options, CancellationToken ct);
}
