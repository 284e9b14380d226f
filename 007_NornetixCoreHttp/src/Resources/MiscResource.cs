/*
 * Fetches content breakdown, settings and stats from a URL the caller supplies whole, so no tenant
 * path is built here. Each call goes through the injected client with ConfigureAwait(false) and
 * returns only the deserialized Data.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources;

public class MiscResource
{
	private readonly IClient client;

	public MiscResource(IClient client)
	{
		this.client = client;
	}

	public async Task<ContentBreakdown> GetContentBreakdown(string url, CancellationToken ct)
	{
		var request = new RestRequest(url);
		var response = await client.ExecuteRequestToProtectedUrl<ContentBreakdown>(request, ct).ConfigureAwait(false);

		return response.Data;
	}

	public async Task<ContentSettings> GetContentSettings(string url, CancellationToken ct)
	{
		var request = new RestRequest(url);
		var response = await client.ExecuteRequestToProtectedUrl<ContentSettings>(request, ct).ConfigureAwait(false);

		return response.Data;
	}

	/// <summary>
	/// Stats always use POST. A null filter leaves the request with no body rather than a
	/// serialized null.
	/// </summary>
	public async Task<ContentStats> GetContentStats(string url, ContentFilter filter, CancellationToken ct)
	{
		var request = new RestRequest(url, HttpMethod.Post);

		if (filter != null)
		{
			request.AddBody(filter);
		}

		var response = await client.ExecuteRequestToProtectedUrl<ContentStats>(request, ct).ConfigureAwait(false);

		return response.Data;
	}
}
