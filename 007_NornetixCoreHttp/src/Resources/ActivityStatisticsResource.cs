/*
 * Fetches a user's rank for one activity type over one time period from a tenant-specific
 * statistics endpoint.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources;

public class ActivityStatisticsResource : IActivityStatisticsResource
{
    private readonly IClient client;

	public ActivityStatisticsResource(IClient client)
	{
		this.client = client;
	}

    public async Task<RankInfo> GetRankAsync(string tenant, int userId, ActivityType activityType, TimePeriod timePeriod, CancellationToken ct)
    {
        // Create request
        var request = new RestRequest($"{tenant}/api/statistics/{userId}/rank?activityType={(int)activityType}&timePeriod={(int)timePeriod}", HttpMethod.Get);

        // Execute request
        var result = await client.ExecuteRequestToProtectedUrl<RankInfo>(request, ct);

        return result.Data;
    }
}
