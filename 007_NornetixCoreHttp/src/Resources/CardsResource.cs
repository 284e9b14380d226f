/*
 * Wraps an injected client to send HTTP requests to tenant-scoped flashcard, card set, card set
 * take and card master endpoints. Each method builds a RestRequest from a route template and fills
 * its placeholders with AddUrlSegment. It then adds any query, body or option parameters and sends
 * the request through ExecuteRequestToProtectedUrl with the caller's cancellation token. Most
 * methods return the deserialized response Data. The rest return nothing, a status code or a
 * boolean. The client is the only shared state, so the methods need no particular call order.
 */
using RestSharp.Portable;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Cards.Lookup;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Common.Lookup;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Infrastructure.Exceptions;
using static Nornetix.Core.Http.Misc.RestSharpExtensions;

namespace Nornetix.Core.Http.Resources
{
    /// <summary>
    /// Each public method maps one call onto one HTTP request; no results are cached between calls.
    /// </summary>
    public class CardsResource
    {
        /// <summary>
        /// Set once in the constructor; every request in this class is executed through it.
        /// </summary>
        private IClient _client;

        #region -- Ctor --

        /// <summary>
        /// The client is stored as passed, so the first request made through a null client fails
        /// there.
        /// </summary>
        public CardsResource(IClient client)
        {
            _client = client;
        }

        #endregion

        #region -- Misc --

        /// <summary>
        /// No HTTP method is given, so the request uses the library's default verb. The {tenant}
        /// placeholder is replaced by the tenant argument.
        /// </summary>
        public async Task<ContentLookupOptions> GetLookupOptions(string tenant, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/lookup/options")
                .AddUrlSegment("tenant", tenant);
            // The generic overload deserializes the response body into the type argument, and Data
            // holds that object.
            var response = await _client.ExecuteRequestToProtectedUrl<ContentLookupOptions>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// The lookup is sent as a JSON body of a POST, so the filter travels in the request body
        /// rather than the query string.
        /// </summary>
        public async Task<ContentCounting> Count(string tenant, FlashCardLookup lookup, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/lookup/counting", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddJsonBody(lookup);
            var response = await _client.ExecuteRequestToProtectedUrl<ContentCounting>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        #endregion

        #region -- CardSets --

        /// <summary>
        /// Posts the definition as JSON and returns the link object that the server answers with.
        /// </summary>
        public async Task<ObjectLink> CreateCardSet(string tenant, CardSetDefinition definition, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/cardsets", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddJsonBody(definition);
            var response = await _client.ExecuteRequestToProtectedUrl<ObjectLink>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// Takes a full address from the caller instead of a template, so no tenant segment is
        /// filled and no body is sent.
        /// </summary>
        public async Task<ObjectLink> CreateCardSet(Uri url, CancellationToken ct)
        {
            IRestRequest request = new RestRequest(url, HttpMethod.Post);
            var response = await _client.ExecuteRequestToProtectedUrl<ObjectLink>(request, ct).ConfigureAwait(false);
            return response.Data;
        }

        /// <summary>
        /// The code goes into the query string. For example, tenant "t1" and code "ABC" give
        /// t1/api/cardsets?code=ABC.
        /// </summary>
        public async Task<ObjectLink> FindCardSet(string tenant, string code, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/cardsets")
                .AddUrlSegment("tenant", tenant)
                .AddQueryParameter("code", code);
            var response = await _client.ExecuteRequestToProtectedUrl<ObjectLink>(request, ct).ConfigureAwait(false);
            return response.Data;
        }

		/// <summary>
		/// The integer id fills the {id} placeholder, so id 42 requests {tenant}/api/cardsets/42.
		/// </summary>
		public async Task<CardSet> GetCardSet(string tenant, int id, CancellationToken ct)
		{
			IRestRequest request = new RestRequest("{tenant}/api/cardsets/{id}")
				.AddUrlSegment("tenant", tenant)
				.AddUrlSegment("id", id);
			var response = await _client.ExecuteRequestToProtectedUrl<CardSet>(request, ct).ConfigureAwait(false);
			return response.Data;
		}

        /// <summary>
        /// Posts with no body to the start route of the given card set and returns the link from
        /// the response.
        /// </summary>
        public async Task<ObjectLink> StartCardSetTake(string tenant, int cardSetId, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/cardsets/{id}/start", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", cardSetId);
            var response = await _client.ExecuteRequestToProtectedUrl<ObjectLink>(request, ct).ConfigureAwait(false);
            return response.Data;
		}
        /// <summary>
        /// Uses the cardsettake route and an explicit GET, unlike the card set routes above.
        /// </summary>
        public async Task<CardSetTake> GetCardSetTake(string tenant, int takeId, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/cardsettake/{id}", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", takeId);
            var response = await _client.ExecuteRequestToProtectedUrl<CardSetTake>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// The non-generic overload reads no response data; the task ends when the request does.
        /// </summary>
        public async Task CompleteCardSetTake(string tenant, int takeId, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/cardsettake/{id}/complete", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", takeId);
            await _client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        #endregion

        #region -- Cards --

        /// <summary>
        /// Fetches a single card by id from the flashcards route.
        /// </summary>
        public async Task<Card> GetCard(string tenant, int id, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/{id}")
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id);
            var response = await _client.ExecuteRequestToProtectedUrl<Card>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// Returns the deserialized list for the topic; what Data holds on an empty response is
        /// left to the client.
        /// </summary>
        public async Task<List<TopicCard>> GetTopicCards(string tenant, int topicId, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/forTopic/{topicId}", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("topicId", topicId);
            var response = await _client.ExecuteRequestToProtectedUrl<List<TopicCard>>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// Uses AddBody rather than AddJsonBody, so the body format follows the request's
        /// serializer settings.
        /// </summary>
        public async Task<TopicCard> SaveNewCard(string tenant, TopicCard card, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/createForTopic", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddBody(card);
            var response = await _client.ExecuteRequestToProtectedUrl<TopicCard>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// Returns the response status code instead of data, so the caller decides what a success
        /// is, for example 200 or 204.
        /// </summary>
        public async Task<HttpStatusCode> DeleteCard(string tenant, int cardId, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/{id}", HttpMethod.Delete)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", cardId);
            // This await has no ConfigureAwait(false), unlike the others, so it resumes on the
            // captured context.
            var result = await _client.ExecuteRequestToProtectedUrl(request, ct);
            return result.StatusCode;
        }
        #region -- Tossed --
        public async Task TossCard(string tenant, int id, bool tossed, CancellationToken ct)
        {
            // One URL serves both directions. With tossed true, POST marks the card; with tossed
            // false, DELETE clears the mark.
            var method = tossed ? HttpMethod.Post : HttpMethod.Delete;
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/{id}/toss", method)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id);
            await _client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }
        /// <summary>
        /// Reports toss state from whether a GET on the toss route succeeds, without reading a
        /// body.
        /// </summary>
        public async Task<bool> IsCardTossed(string tenant, int id, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/{id}/toss", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id);
            // A completed request means the card is tossed. NotFoundException maps to false, and
            // every other exception reaches the caller.
            try { await _client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false); }
            catch (NotFoundException) { return false; }
            return true;
        }
        #endregion
        #region -- Flips --
        /// <summary>
        /// Posts with no body to the flips route of the card; the response is not read.
        /// </summary>
        public async Task FlipCard(string tenant, int id, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/{id}/flips", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id);
            await _client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }
        #endregion
        #region -- Estimations --
        /// <summary>
        /// The response is deserialized as a concrete Dictionary keyed by int and returned through
        /// the IDictionary interface.
        /// </summary>
        public async Task<IDictionary<int, CardInterval>> GetCardIntervals(string tenant, int id, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/{id}/intervals")
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id);
            var response = await _client.ExecuteRequestToProtectedUrl<Dictionary<int, CardInterval>>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        #endregion
        #region -- TimeLog --
        /// <summary>
        /// This method is not async and hands back the client's task directly. Errors while
        /// building the request throw at once, and errors from sending show up on the returned
        /// task.
        /// </summary>
        public Task LogTime(string tenant, int id, TimeInterval[] time, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/flashcards/{id}/timelog", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id)
                .AddBody(new CardTimeLogUpdate() { TimeSpent = time });
            return _client.ExecuteRequestToProtectedUrl(request, ct);
        }
        #endregion
        #endregion

        #region -- CardMaster --

        /// <summary>
        /// The user id is a string and fills the {userId} segment as given.
        /// </summary>
        public async Task<CardMasterData> GetCardMasterData(string tenant, string userId, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/cardmaster/{userId}")
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("userId", userId);
            var response = await _client.ExecuteRequestToProtectedUrl<CardMasterData>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// Reads statistics from the statistic route under the same user path as GetCardMasterData.
        /// </summary>
        public async Task<CardsStatistic> GetCardsStatistic(string tenant, string userId, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/cardmaster/{userId}/statistic")
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("userId", userId);
            var response = await _client.ExecuteRequestToProtectedUrl<CardsStatistic>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// Adds the TakeOptions to the request through the imported AddTakeOptions helper before
        /// sending.
        /// </summary>
        public async Task<CardMasterDecksPage> GetCardMasterDecks(string tenant, string userId, TakeOptions options, CancellationToken ct)
        {
            IRestRequest request = new RestRequest("{tenant}/api/cardmaster/{userId}/decks")
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("userId", userId)
                .AddTakeOptions(options);
            var response = await _client.ExecuteRequestToProtectedUrl<CardMasterDecksPage>(request, ct).ConfigureAwait(false);
            return response.Data;
        }

        #endregion

        #region -- General --

        /// <summary>
        /// The URL is a caller-supplied string used as the resource, and the filter is applied
        /// through AddBreakdownFilter. Passing a literal null as the second argument does not
        /// compile, because it matches both List overloads.
        /// </summary>
        public async Task<CardList> List(string url, ContentBreakdownFilter filter, CancellationToken ct)
        {
            IRestRequest request = new RestRequest(url, HttpMethod.Get)
                .AddBreakdownFilter(filter);
            var response = await _client.ExecuteRequestToProtectedUrl<CardList>(request, ct).ConfigureAwait(false);
            return response.Data;
        }
        /// <summary>
        /// Same as the overload above, but the second parameter adds take options and the response
        /// is a TakeResult of list items.
        /// </summary>
        public async Task<TakeResult<CardListItem>> List(string url, TakeOptions options, CancellationToken ct)
        {
            IRestRequest request = new RestRequest(url, HttpMethod.Get)
                .AddTakeOptions(options);
            var response = await _client.ExecuteRequestToProtectedUrl<TakeResult<CardListItem>>(request, ct).ConfigureAwait(false);
            return response.Data;
        }

        #endregion
    }
}
