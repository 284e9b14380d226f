/*
 * Reads a user's study plans from the tenant's userstudyplans routes: a plan by id, the active
 * plan, a plan's info and progress, and a single day with its progress. Each method builds a GET,
 * executes it with the injected IClient and returns the response Data. GetActive instead unwraps a
 * UserStudyPlanWrapper and turns a ServiceException into null. The tenant, plan id and day go into
 * path segments, while passGroupId and isCustomStudyPlan travel as extra request parameters.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class StudyPlansResource
    {
        private readonly IClient _client;

        public StudyPlansResource(IClient client)
        {
            _client = client;
        }

        public async Task<UserStudyPlan> Get(string tenant, string id, int passGroupId, bool isCustomStudyPlan, CancellationToken ct)
        {
            // passGroupId and isCustomStudyPlan are added with AddParameter rather than as path
            // segments, so they do not appear in the route template.
            var request = new RestRequest("{tenant}/api/userstudyplans/{id}", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id)
                .AddParameter("passGroupId", passGroupId)
                .AddParameter("isCustomStudyPlan", isCustomStudyPlan);
            var result = await _client.ExecuteRequestToProtectedUrl<UserStudyPlan>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<UserStudyPlan> GetActive(string tenant, CancellationToken ct)
        {
            // The try also covers building the request. Only ServiceException is caught, and other
            // exception types still propagate to the caller.
            try
            {
                var request = new RestRequest("{tenant}/api/userstudyplans/active", HttpMethod.Get)
                    .AddUrlSegment("tenant", tenant);
                // The endpoint's payload is a wrapper, and only its Content is handed back.
                var result = await _client.ExecuteRequestToProtectedUrl<UserStudyPlanWrapper>(request, ct).ConfigureAwait(false);
                return result.Data.Content;
            }
            catch (ServiceException)
            {
                // A ServiceException from the call comes back as a null plan instead of an
                // exception.
                return null;
            }
        }

        public async Task<UserStudyPlanInfo> GetInfo(string tenant, string id, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/userstudyplans/{id}/info", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id);
            var result = await _client.ExecuteRequestToProtectedUrl<UserStudyPlanInfo>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<StudyProgress> GetProgress(string tenant, string id, bool isCustomStudyPlan, CancellationToken ct)
        {
            // Progress carries isCustomStudyPlan but, unlike Get, no passGroupId.
            var request = new RestRequest("{tenant}/api/userstudyplans/{id}/progress", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id)
                .AddParameter("isCustomStudyPlan", isCustomStudyPlan);
            var result = await _client.ExecuteRequestToProtectedUrl<StudyProgress>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<UserDayStudy> GetDay(string tenant, string planId, int day, int passGroupId, bool isCustomStudyPlan, CancellationToken ct)
        {
            // The int day fills the {day} segment; for example, day 3 of plan "p" on tenant "t"
            // gives "t/api/userstudyplans/p/days/3".
            var request = new RestRequest("{tenant}/api/userstudyplans/{id}/days/{day}", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", planId)
                .AddUrlSegment("day", day)
                .AddParameter("passGroupId", passGroupId)
                .AddParameter("isCustomStudyPlan", isCustomStudyPlan);
            var result = await _client.ExecuteRequestToProtectedUrl<UserDayStudy>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<DayStudyProgress> GetDayProgress(string tenant, string planId, int day, bool isCustomStudyPlan, CancellationToken ct)
        {
            // Same route as GetDay plus "/progress", and it sends isCustomStudyPlan without
            // passGroupId.
            var request = new RestRequest("{tenant}/api/userstudyplans/{id}/days/{day}/progress", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", planId)
                .AddUrlSegment("day", day)
                .AddParameter("isCustomStudyPlan", isCustomStudyPlan);
            var result = await _client.ExecuteRequestToProtectedUrl<DayStudyProgress>(request, ct).ConfigureAwait(false);
            return result.Data;
        }
    }
}
