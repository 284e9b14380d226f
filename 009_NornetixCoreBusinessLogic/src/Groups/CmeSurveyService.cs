/*
 * Loads a CME survey and sends draft or final results through an injected HTTP service, adding
 * Tenant.Current to each call. Overloads without a token pass CancellationToken.None to the ones
 * that take a token.
 */
using Nornetix.Core.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class CmeSurveyService : ICmeSurveyService
    {
        private readonly ICmeSurveyHttpService _cmeSurveyHttpService;

        public CmeSurveyService(ICmeSurveyHttpService cmeSurveyHttpService)
        {
            _cmeSurveyHttpService = cmeSurveyHttpService;
        }

        public Task<CmeSurvey> GetById(int cmeId)
            => GetById(cmeId, CancellationToken.None);

        public async Task<CmeSurvey> GetById(int cmeId, CancellationToken ct)
            => await _cmeSurveyHttpService.GetById(Tenant.Current, cmeId, ct);

        /// <summary>
        /// Draft saving and final submission take the same CmeSurveyResults shape; the only
        /// difference at this level is which HTTP method is called.
        /// </summary>
        public Task SaveDraft(int cmeId, CmeSurveyResults results)
            => SaveDraft(cmeId, results, CancellationToken.None);

        public async Task SaveDraft(int cmeId, CmeSurveyResults results, CancellationToken ct)
            => await _cmeSurveyHttpService.SaveDraft(Tenant.Current, cmeId, results, ct);

        public Task Submit(int cmeId, CmeSurveyResults results)
            => Submit(cmeId, results, CancellationToken.None);

        /// <summary>
        /// The HTTP call is awaited without a catch, so any exception it throws reaches the caller
        /// of Submit.
        /// </summary>
        public async Task Submit(int cmeId, CmeSurveyResults results, CancellationToken ct)
            => await _cmeSurveyHttpService.Submit(Tenant.Current, cmeId, results, ct);
    }
}
