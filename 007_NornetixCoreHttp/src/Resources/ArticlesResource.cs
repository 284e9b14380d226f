/*
 * Reads articles from the API through the shared IClient, which sends every request to protected
 * URLs. The methods fetch one article by id, fetch one by PubMed id, fetch a page of list items
 * from a URL the caller gives, or look up only an article's id by PubMed id. Each method returns
 * the deserialized Data of the response.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;
using static Nornetix.Core.Http.Misc.RestSharpExtensions;

namespace Nornetix.Core.Http.Resources;

public class ArticlesResource
{
    private readonly IClient client;

	public ArticlesResource(IClient client)
	{
		this.client = client;
	}

    public async Task<ArticleItem> Get(string id, CancellationToken ct)
    {
        // The id is put into the {id} path placeholder instead of being concatenated into the
        // string.
        var request = new RestRequest("/api/articles/{id}", HttpMethod.Get)
            .AddUrlSegment("id", id);
        var result = await client.ExecuteRequestToProtectedUrl<ArticleItem>(request, ct).ConfigureAwait(false);

        return result.Data;
    }

    public async Task<ArticleItem> GetByPubmedId(string pubmedId, CancellationToken ct)
    {
        // Sends the PubMed id as a query parameter on the collection route and expects a single
        // ArticleItem back.
        var request = new RestRequest("/api/articles", HttpMethod.Get)
            .AddQueryParameter("pubmedId", pubmedId);
        var result = await client.ExecuteRequestToProtectedUrl<ArticleItem>(request, ct).ConfigureAwait(false);

        return result.Data;
    }

    /// <summary>
    /// The route comes from the caller. Content segments and take options are added through the
    /// RestSharpExtensions helpers, and the flag and the two modes become query parameters.
    /// </summary>
    public async Task<TakeResult<ArticleListItem>> GetArticles(string url, IList<ContentSegment> segments, bool targetOnly,
        SortMode sortMode, ArticlesDisplayMode displayMode, TakeOptions options, CancellationToken ct)
    {
        var request = new RestRequest(url, HttpMethod.Get)
            .AddSegments(segments)
            .AddQueryParameter("targetOnly", targetOnly)
            .AddQueryParameter("sortMode", sortMode)
            .AddQueryParameter("displayMode", displayMode)
            .AddTakeOptions(options);
        var result = await client.ExecuteRequestToProtectedUrl<TakeResult<ArticleListItem>>(request, ct).ConfigureAwait(false);
        return result.Data;
    }

    public async Task<ObjectId> GetIdByPubmedId(string pubmedId, CancellationToken ct)
    {
        // Unlike GetByPubmedId, this returns only the ObjectId, and the PubMed id goes in the path
        // rather than the query.
        var request = new RestRequest("/api/articles/by-pmid/{pubmedId}/id", HttpMethod.Get)
            .AddUrlSegment("pubmedId", pubmedId);
        var result = await client.ExecuteRequestToProtectedUrl<ObjectId>(request, ct);

        return result.Data;
    }
}
