/*
 * Queries the question bank in three ways: it fetches the lookup options for a test purpose,
 * counts the questions that match a lookup, and fetches the questions for a bundle definition.
 * GetQuestions can add an optional scope query parameter. AddQuestionScope builds it by turning
 * the QuestionScopeContract flag set into text through AsContract and GetUniqueFlags. Every
 * network call goes through the injected IClient and returns the response Data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common.Lookup;
using Nornetix.Core.Data.Qbank.Construction;
using Nornetix.Core.Data.Qbank.Lookup;
using Nornetix.Core.Data.QBank.Lookup;
using Nornetix.Core.DataContracts.QBank;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class QuestionsLookupResource
    {
        private readonly IClient _client;

        public QuestionsLookupResource(IClient client)
        {
            _client = client;
        }

        public async Task<ContentLookupOptions> GetAvailableOptions(string tenant, TestPurpose purpose, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/questions/lookup/options", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddQueryParameter("testPurpose", purpose);
            var result = await _client.ExecuteRequestToProtectedUrl<ContentLookupOptions>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<ContentCounting> Count(string tenant, QuestionsLookup lookup, CancellationToken ct)
        {
            // The lookup is posted as the request body, so counting uses POST even though it only
            // reads data.
            var request = new RestRequest("{tenant}/api/questions/lookup/counting", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddBody(lookup);
            var result = await _client.ExecuteRequestToProtectedUrl<ContentCounting>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<IList<QuestionContract>> GetQuestions(string tenant, QuestionBundleDefinition bundle, QuestionScopeContract? scope, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/questions/lookup/bundle", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddBody(bundle);
            request = AddQuestionScope(request, scope);
            var result = await _client.ExecuteRequestToProtectedUrl<IEnumerable<QuestionContract>>(request, ct).ConfigureAwait(false);
            // Null Data stays null; otherwise the sequence is copied into a List so the caller
            // receives an IList.
            return result.Data?.ToList();
        }

        static IRestRequest AddQuestionScope(IRestRequest request, QuestionScopeContract? scope)
        {
            // A null scope leaves the request untouched, so no scope parameter is sent at all.
            if (scope == null)
            {
                return request;
            }

            // Calls the nullable AsContract overload, which unwraps the value already known to be
            // non-null here.
            return request.AddQueryParameter("scope", AsContract(scope));
        }

        /// <summary>
        /// Turns the flag set into the server's text form: zero gives "none", all four flags give
        /// "all", anything else joins single flag names in lower case, e.g. Body|Links gives
        /// "body|links".
        /// </summary>
        static string AsContract(QuestionScopeContract scope)
        {
            if (scope == 0)
            {
                return "none";
            }

            if (scope == QuestionScopeContract.All)
            {
                return "all";
            }

            var splitted = GetUniqueFlags(scope).Cast<QuestionScopeContract>();
            // Each single flag's enum name is lower-cased with ToLower, which uses the current
            // culture.
            return string.Join("|", splitted.Select(x => x.ToString().ToLower()));
        }

        static string AsContract(QuestionScopeContract? scope)
        {
            // Null in gives null out; a non-null value is forwarded to the non-nullable overload.
            if (scope != null)
            {
                return AsContract(scope.Value);
            }

            return null;
        }

        /// <summary>
        /// Yields only the enum members whose value is a single bit and is set in flags.
        /// Enum.GetValues returns members sorted by unsigned magnitude, so flag only ever climbs to
        /// the next power of two at or above each member's value.
        /// </summary>
        static IEnumerable<System.Enum> GetUniqueFlags(System.Enum flags)
        {
            ulong flag = 1;
            foreach (var value in System.Enum.GetValues(flags.GetType()).Cast<System.Enum>())
            {
                ulong bits = System.Convert.ToUInt64(value);
                // Example: if flag is 2 when a member worth 3 comes up, flag climbs to 4, and 4 !=
                // 3, so that combined member is skipped. A member worth 4 then matches exactly.
                while (flag < bits)
                {
                    flag <<= 1;
                }

                // A zero member never passes this check because flag starts at 1, and an exact
                // single-bit member is yielded only if HasFlag finds it set in flags.
                if (flag == bits && flags.HasFlag(value))
                {
                    yield return value;
                }
            }
        }
    }
}
