/*
 * Fetches one page of the questions linked to a topic, with paging options and an optional scope
 * filter, and maps the contracts to LinkedQuestion models through AsTakeResult. The
 * AddQuestionScope request extension defined alongside it supplies the scope parameter.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Common;
using Nornetix.Core.DataContracts.Converters;
using Nornetix.Core.DataContracts.QBank;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.QBank
{
    public class QuestionsHttpService : BaseHttpService, IQuestionsHttpService
    {
        public QuestionsHttpService(IClient client) : base(client)
        {
        }

        public async Task<TakeResult<LinkedQuestion>> GetTopicQuestions(Tenant tenant, string topicId, TakeOptions options, QuestionScope? scope, CancellationToken ct)
        {
            // The topic id is placed directly into the path; paging and scope become query
            // parameters.
            var request = new RestRequest(tenant.Url($"api/topics/{topicId}/questions"), HttpMethod.Get)
                .AddTakeOptions(options)
                .AddQuestionScope(scope);
            var response = await ExecuteRequestToProtectedUrl<TakeResult<LinkedQuestionContract>>(request, ct);

            // AsTakeResult applies AsLinkedQuestion to each contract in the page.
            return response.Data
                .AsTakeResult(c => c.AsLinkedQuestion());
        }
    }

    public static class RestRequestExtenstions
    {
        /// <summary>
        /// A null scope leaves the request untouched, so no "scope" parameter is sent. Otherwise
        /// the value is converted by AsContract and added as the "scope" query parameter.
        /// </summary>
        public static IRestRequest AddQuestionScope(this IRestRequest request, QuestionScope? scope)
        {
            if (!scope.HasValue)
            {
                return request;
            }

            return request.AddQueryParameter("scope", scope.AsContract());
        }
    }
}
