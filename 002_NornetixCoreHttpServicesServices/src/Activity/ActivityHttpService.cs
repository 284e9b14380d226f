/*
 * Fetches one page of activity items for a tenant, turning the filter's fields into request
 * parameters and sending the request through the base class's ExecuteRequestToProtectedUrl. Empty
 * filter fields are left off the request rather than sent as empty values.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Activity;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;
using HttpMethod = System.Net.Http.HttpMethod;

namespace Nornetix.Core.HttpServices.Services.Activity
{
    public class ActivityHttpService : BaseHttpService, IActivityHttpService
    {
        public ActivityHttpService(IClient client) : base(client)
        {
        }

        public async Task<TakeResult<ActivityItem>> GetActivity(
            Tenant tenant,
            ActivityFilter filter,
            TakeOptions options,
            CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/activity/advanced"), HttpMethod.Get)
                .AddTakeOptions(options);

            // A null or empty speciality adds no parameter, so the request carries no speciality
            // filter at all.
            if (!string.IsNullOrEmpty(filter.Speciality))
            {
                request = request.AddParameter("speciality", filter.Speciality);
            }

            // The property pattern is false for both a null and an empty array, so either case
            // skips include; posts below follows the same rule.
            if (filter.Include is { Length: > 0 })
            {
                request = request.AddArray("include", filter.Include);
            }

            if (filter.Posts is { Length: > 0 })
            {
                request = request.AddArray("posts", filter.Posts);
            }

            var response = await ExecuteRequestToProtectedUrl<TakeResult<ActivityItem>>(request, ct);

            return response.Data;
        }
    }
}
