/*
 * Forwards question-lookup requests to the API's QuestionsLookup endpoint group and scopes each
 * call to the current tenant's id. The service keeps no state besides the injected API.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common.Lookup;
using Nornetix.Core.Http;
using Nornetix.Core.Data.Qbank.Construction;
using Nornetix.Core.Data.Qbank.Lookup;

namespace Nornetix.Core.BusinessLogic.QBank
{
    public class QuestionLookupService : IQuestionLookupService
    {
        private readonly IApiService _api;

        public QuestionLookupService(IApiService api)
        {
            _api = api;
        }

        public Task<ContentLookupOptions> GetAvailableOptions(TestPurpose purpose)
        {
            return _api.QuestionsLookup.GetAvailableOptions(Tenant.Current.Id, purpose, CancellationToken.None);
        }

        /// <summary>
        /// This overload passes CancellationToken.None, so the caller cannot cancel the count
        /// request.
        /// </summary>
        public Task<ContentCounting> Count(QuestionsLookup lookup) 
            => Count(lookup, CancellationToken.None);
        
        public Task<ContentCounting> Count(QuestionsLookup lookup, CancellationToken ct)
        {
            return _api.QuestionsLookup.Count(Tenant.Current.Id, lookup, ct);
        }
    }
}
