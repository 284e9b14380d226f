/*
 * Client for a tenant's learning-goals API, covering study plan changes, learning scope,
 * reinforcement, customization, weekly topic content and restarting a Symera schedule. Each method
 * builds one request against a path resolved by tenant.Url and awaits the base class's
 * ExecuteRequestToProtectedUrl. Three result shapes recur: some methods return the typed Data,
 * some only the HTTP status code, and some nothing. On writes, scalar inputs are added as
 * RequestBody parameters and object inputs go through AddJsonBody.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsHttpService;
using Nornetix.Core.BusinessLogic.LearningGoals.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.LearningGoals.Implementation
{
    public class LearningGoalsHttpService : BaseHttpService, ILearningGoalsHttpService
    {
        public LearningGoalsHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<LearningGoalsContentSettings> GetContentSettingsAsync(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/learninggoals/contentsettings"), HttpMethod.Get);

            var resp = await ExecuteRequestToProtectedUrl<LearningGoalsContentSettings>(request, ct);
            return resp.Data;
        }

        public async Task<HttpStatusCode> ChangeStudyPlanAsync(Tenant tenant, int changeStudyPlanToId, int changingReasonId, CancellationToken ct)
        {
            // Both ids are added as request-body parameters; the status code is returned instead
            // of any response data.
            var request = new RestRequest(tenant.Url("api/learninggoals/changestudyplan"), HttpMethod.Post)
                          .AddParameter("changeStudyPlanToId", changeStudyPlanToId, ParameterType.RequestBody)
                          .AddParameter("changingReasonId", changingReasonId, ParameterType.RequestBody);

            var resp = await ExecuteRequestToProtectedUrl(request, ct);
            return resp.StatusCode;
        }

        public async Task<HttpStatusCode> ChangeStudyPlanStartDate(Tenant tenant, DateTime studyPlanStartDate, CancellationToken ct)
        {
            // The DateTime goes into the body as a parameter named newStartDate, and its text form
            // is left to RestSharp's serialization.
            var request = new RestRequest(tenant.Url("api/learninggoals/changestartdate"), HttpMethod.Post)
                .AddParameter("newStartDate", studyPlanStartDate, ParameterType.RequestBody);

            var resp = await ExecuteRequestToProtectedUrl(request, ct);
            return resp.StatusCode;
        }

        public async Task<LearningScopeInfo> GetUpdatedLearningScopeAsync(Tenant tenant, GetUpdatedLearningScopeRequest updatedLearningScopeRequest, CancellationToken ct)
        {
            // Posts the request object as JSON and returns the scope sent back; storing a scope is
            // the separate PUT in SaveLearningScopeAsync.
            var request = new RestRequest(tenant.Url($"api/learninggoals/learningscope"), HttpMethod.Post);
            request.AddJsonBody(updatedLearningScopeRequest);

            var resp = await ExecuteRequestToProtectedUrl<LearningScopeInfo>(request, ct);
            return resp.Data;
        }

        public async Task SaveLearningScopeAsync(Tenant tenant, LearningScopeInfo learningScopeInfo, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/learninggoals/savelearningscope"), HttpMethod.Put);
            request.AddJsonBody(learningScopeInfo);

            await ExecuteRequestToProtectedUrl(request, ct);
        }

        public async Task<LearningScopeInfo> SetDefaultLearningScopeAsync(Tenant current, CancellationToken ct)
        {
            // A GET with no body to the defaultlearningscope path, returning the scope it answers
            // with; the tenant parameter is named current here.
            var request = new RestRequest(current.Url($"api/learninggoals/defaultlearningscope"), HttpMethod.Get);

            var resp = await ExecuteRequestToProtectedUrl<LearningScopeInfo>(request, ct);
            return resp.Data;
        }

        public async Task UpdateReinforcementAsync(Tenant tenant, ReinforcementInfo reinforcementInfo, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/learninggoals/updatereinforcement"), HttpMethod.Post);
            request.AddJsonBody(reinforcementInfo);

            await ExecuteRequestToProtectedUrl(request, ct);
        }

        public async Task UpdateCustomizationAsync(Tenant tenant, IEnumerable<StudyPlanCustomization> customization, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/learninggoals/updatecustomization"), HttpMethod.Post);
            // The whole sequence of customizations is serialized as a single JSON array body.
            request.AddJsonBody(customization);

            await ExecuteRequestToProtectedUrl(request, ct);
        }

        public async Task<CustomizationInfo> UpdateCustomizationTypeAsync(Tenant tenant, int newType, CancellationToken ct)
        {
            // The new type is sent as a request-body parameter named newCustomizationPlan, and the
            // updated CustomizationInfo is returned.
            var request = new RestRequest(tenant.Url($"api/learninggoals/updatecustomizationtype"), HttpMethod.Post)
                .AddParameter("newCustomizationPlan", newType, ParameterType.RequestBody);

            var resp = await ExecuteRequestToProtectedUrl<CustomizationInfo>(request, ct);
            return resp.Data;
        }

        public async Task<CustomizationInfo> ResetCustomizationToDefaultAsync(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/learninggoals/resetcustomizationorder"), HttpMethod.Post);

            var resp = await ExecuteRequestToProtectedUrl<CustomizationInfo>(request, ct);
            return resp.Data;
        }

        public async Task<TakeResult<TopicCard>> LoadWeekTopicsContentAsync(Tenant tenant, int weekNumber, string subspecialtyId, TakeOptions options, CancellationToken ct)
        {
            // Paging options go on first, then the week number as originalWeekNumber and the
            // subspecialty as an int; with no parameter type given these are GetOrPost parameters,
            // which a GET sends as query values.
            var request = new RestRequest(tenant.Url($"api/learninggoals/weektopicscontent"), HttpMethod.Get);
            request.AddTakeOptions(options);
            request.AddParameter("originalWeekNumber", weekNumber);
            // Convert.ToInt32 turns "12" into 12 and null into 0, and throws FormatException on
            // text such as "abc" before any request is sent.
            request.AddParameter("subspecialtyId", Convert.ToInt32(subspecialtyId));

            var resp = await ExecuteRequestToProtectedUrl<TakeResult<TopicCard>>(request, ct);
            return resp.Data;
        }

        public async Task<ReinforcementInfo> ResetReinforcementAsync(Tenant tenant, CancellationToken ct)
        {
            // Posts with no body and returns the ReinforcementInfo sent back after the reset.
            var request = new RestRequest(tenant.Url($"api/learninggoals/resetreinforcement"), HttpMethod.Post);

            var resp = await ExecuteRequestToProtectedUrl<ReinforcementInfo>(request, ct);
            return resp.Data;

        }

        public async Task RestartSymeraAsync(Tenant tenant, bool isFlashcardSymera, DateTime startFrom, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/learninggoals/restartsymera"), HttpMethod.Post);
            // The flag and the start date are both request-body parameters; the method returns
            // nothing to the caller.
            request.AddParameter("isFlashcardSymera", isFlashcardSymera, ParameterType.RequestBody);
            request.AddParameter("startFrom", startFrom, ParameterType.RequestBody);

            await ExecuteRequestToProtectedUrl(request, ct);
        }
    }
}
