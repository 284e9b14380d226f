/*
 * Typed calls for topic endpoints built on IClient. Each method builds a RestRequest, fills the
 * {tenant} and other placeholders from its arguments, and sends it through the protected path, so
 * the client needs an authenticator. It returns the deserialized Data, or nothing for the tracking
 * call.
 */
using System.Net.Http;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.DataContracts.Topics;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class TopicsResource
    {
        private readonly IClient _client;

        public TopicsResource(
            IClient client)
        {
            _client = client;
        }

        public async Task<TakeResult<TopicContract>> List(
            string url,
            TakeOptions options,
            CancellationToken ct)
        {
            // The caller supplies the full resource URL; only the take options are added to it.
            IRestRequest request = new RestRequest(url, HttpMethod.Get);
            request.AddTakeOptions(options);

            var response = await _client
                .ExecuteRequestToProtectedUrl<TakeResult<TopicContract>>(request, ct)
                .ConfigureAwait(false);

            return response.Data;
        }

        public async Task<TopicContract> Get(
            string tenant,
            string id,
            CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/topics/{id}", HttpMethod.Get);

            // nameof keeps the segment names equal to the placeholders {tenant} and {id}; renaming
            // a parameter would break the substitution.
            request
                .AddUrlSegment(nameof(tenant), tenant)
                .AddUrlSegment(nameof(id), id);

            var response = await _client
                .ExecuteRequestToProtectedUrl<TopicContract>(request, ct)
                .ConfigureAwait(false);

            return response.Data;
        }

        public async Task<TakeResult<TopicListItem>> GetHighYieldTopics(
            string tenant,
            string specialtyId,
            TakeOptions options,
            CancellationToken ct)
        {
            IRestRequest request = new RestRequest(
                "{tenant}/api/topics/highyield",
                HttpMethod.Get);

            // specialtyId is sent as the query parameter named specialty, next to whatever the
            // take options add.
            request
                .AddUrlSegment(nameof(tenant), tenant)
                .AddQueryParameter("specialty", specialtyId)
                .AddTakeOptions(options);

            var response = await _client
                .ExecuteRequestToProtectedUrl<TakeResult<TopicListItem>>(request, ct)
                .ConfigureAwait(false);

            return response.Data;
        }

        public async Task TrackOfflineTopicsLoad(
            string tenant,
            int loadingType,
            CancellationToken ct)
        {
            var request = new RestRequest(
                "{tenant}/api/topics/trackOfflineTopicsLoad/{loadingType}",
                HttpMethod.Post);

            // The integer loadingType goes straight into the path, so for example 3 gives
            // .../trackOfflineTopicsLoad/3.
            request.AddUrlSegment(nameof(tenant), tenant)
                   .AddUrlSegment(nameof(loadingType), loadingType);

            // The POST carries no body and its response is not read.
            await _client
                .ExecuteRequestToProtectedUrl(request, ct)
                .ConfigureAwait(false);
        }
    }
}
