/*
 * Declares a tenant-scoped, cancellable fetch of activity items that match a filter, limited by
 * take options.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Activity;

public interface IActivityHttpService
{
    Task<TakeResult<ActivityItem>> GetActivity(Tenant tenant, ActivityFilter filter, TakeOptions options, CancellationToken ct);
}
