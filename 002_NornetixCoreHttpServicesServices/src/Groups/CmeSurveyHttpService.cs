/*
 * Loads and saves the CME survey tied to one CME id. GetById reads the survey, while SaveDraft and
 * Submit wrap the caller's results in a new CmeSurvey and post it to their own paths. Each call
 * resolves its path through tenant.Url and awaits the base class's ExecuteRequestToProtectedUrl;
 * the two writes return nothing.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.Groups
{
    public class CmeSurveyHttpService : BaseHttpService, ICmeSurveyHttpService
    {
        public CmeSurveyHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<CmeSurvey> GetById(Tenant tenant, int cmeId, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/survey/cme/{cmeId}"), System.Net.Http.HttpMethod.Get);
            var resp = await ExecuteRequestToProtectedUrl<CmeSurvey>(request, ct);
            return resp.Data;
        }

        public async Task SaveDraft(Tenant tenant, int cmeId, CmeSurveyResults results, CancellationToken ct)
        {
            var survey = new CmeSurvey()
            {
                CmeId = cmeId,
                DraftAnswer = results
            };
            var request = new RestRequest(tenant.Url("api/survey/cme/draft"), System.Net.Http.HttpMethod.Post);
            request.AddBody(survey);
            await ExecuteRequestToProtectedUrl(request, ct);
        }

        /// <summary>
        /// The payload matches SaveDraft's, with results placed in DraftAnswer; only the request
        /// path differs.
        /// </summary>
        public async Task Submit(Tenant tenant, int cmeId, CmeSurveyResults results, CancellationToken ct)
        {
            var survey = new CmeSurvey()
            {
                CmeId = cmeId,
                DraftAnswer = results
            };
            var request = new RestRequest(tenant.Url("api/survey/cme/submit"), System.Net.Http.HttpMethod.Post);
            request.AddBody(survey);
            await ExecuteRequestToProtectedUrl(request, ct);
        }
    }
}
