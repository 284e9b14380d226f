/*
 * Calls the monthly evaluation endpoints of a tenant: reading one evaluation, saving results,
 * declining, reading a group's chronology, looking up recipients for a month, and creating an
 * evaluation. Get, Evaluate and Decline take no CancellationToken and use the base overloads
 * without one, while the other methods pass ct through. Paths come from tenant.Url, and typed
 * replies are unwrapped to their Data.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Nornetix.Core.Data;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.HttpServices.Extentions;
using Nornetix.Core.HttpServices.Tools;
using System.Threading;
using System;

namespace Nornetix.Core.HttpServices.Services.Evalmaster
{
    public class MonthlyEvaluationHttpService : BaseHttpService, IMonthlyEvaluationHttpService
    {
        public MonthlyEvaluationHttpService(IClient client) : base(client)
        {
        }

        public async Task<MonthlyEvaluationItem> Get(Tenant tenant, string id)
        {            
            // No HTTP method is passed here, so the request uses the library's default method.
            // GetChronology and GetRecipientLookup do the same.
            var request = new RestRequest(tenant.Url("/api/monthlyevaluations/{id}")).AddUrlSegment("id", id);

            return (await ExecuteRequestToProtectedUrl<MonthlyEvaluationItem>(request)).Data;
        }

        public async Task<EvaluateResponse> Evaluate(Tenant tenant, string id, EvaluationResults results)
        {
            var request = new RestRequest(tenant.Url("/api/monthlyevaluations/{id}/results"), HttpMethod.Put)
                    .AddUrlSegment("id", id)
                    .AddBody(results);

            // The reply's content is not read. The send is awaited first so that the response
            // below is returned only after the request completes.
            await this.ExecuteRequestToProtectedUrl(request);

            // The response is built locally, not from the server. IsDraft echoes the flag sent in
            // results, and Date is the client's UTC clock at the moment the send finished.
            return new EvaluateResponse
                   {
                       IsDraft = results.IsDraft,
                       Date = DateTime.UtcNow
                   };
        }

        public async Task Decline(Tenant tenant, string id)
        {
            var request = new RestRequest(tenant.Url("/api/monthlyevaluations/{id}"), HttpMethod.Delete).AddUrlSegment("id", id);

            await this.ExecuteRequestToProtectedUrl(request);
        }

        public async Task<MonthlyEvaluationChronology> GetChronology(Tenant tenant, string groupId, string memberId, CancellationToken ct)
        {
            // group is always added as a query parameter, while member goes through
            // AddNonDefaultParameter.
            var request = new RestRequest(tenant.Url("/api/monthlyevaluations"))
                            .AddQueryParameter("group", groupId)
                            .AddNonDefaultParameter("member", memberId);
            
            return (await ExecuteRequestToProtectedUrl<MonthlyEvaluationChronology>(request, ct)).Data;
        }

        public async Task<RecipientLookupResult> GetRecipientLookup(Tenant tenant, string groupId, EvaluationType type, MonthOfYear period, CancellationToken ct)
        {
            // The MonthOfYear period is split into separate year and month query parameters, sent
            // alongside group and type.
            var request = new RestRequest(tenant.Url("/api/monthlyevaluation/recipientlookup"))
                            .AddQueryParameter("group", groupId)
                            .AddQueryParameter("type", type)
                            .AddQueryParameter("year", period.Year)
                            .AddQueryParameter("month", period.Month);

            return (await ExecuteRequestToProtectedUrl<RecipientLookupResult>(request, ct)).Data;
        }

        public async Task<ObjectResult> CreateEvaluation(Tenant tenant, CreateMonthlyEvaluationRequest data, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("/api/monthlyevaluations"), HttpMethod.Post)
                            .AddBody(data);

            return (await ExecuteRequestToProtectedUrl<ObjectResult>(request, ct)).Data;
        }
    }
}
