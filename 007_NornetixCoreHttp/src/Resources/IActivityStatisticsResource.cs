/*
 * Fetches a user's rank in a tenant for one activity type and one time period.
 */
namespace Nornetix.Core.Http.Resources;

using Data.ActivityStatistics;

public interface IActivityStatisticsResource
{
    Task<RankInfo> GetRankAsync(
        string tenant, int userId, ActivityType activityType, TimePeriod timePeriod, CancellationToken ct);
}
