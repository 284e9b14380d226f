/*
 * Reads PassPeak items and specialties for a tenant through the injected client. Each request
 * fills the {tenant} placeholder, and {id} where present, with AddUrlSegment rather than string
 * interpolation. Each await uses ConfigureAwait(false) before Data is returned.
 */
using Nornetix.Core.Data.PassPeak;
using Nornetix.Core.HttpServices.Tools;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
	public class PassPeakResource
	{
		private readonly IClient _client;

		public PassPeakResource(IClient client)
		{
			_client = client;
		}

		public async Task<ItemsResponse> GetItems(string tenant, string modifiedSinceRevision, CancellationToken ct)
		{
			// The trailing slash is part of the requested path. The caller's revision string is
			// sent under the query name sinceRevision.
			var request = new RestRequest("{tenant}/api/passpeak/")
				.AddUrlSegment("tenant", tenant)
				.AddQueryParameter("sinceRevision", modifiedSinceRevision);

			var response = await _client.ExecuteRequestToProtectedUrl<ItemsResponse>(request, ct)
				.ConfigureAwait(false);
			return response.Data;
		}

		public async Task<Item> GetItem(string tenant, string id, CancellationToken ct)
		{
			var request = new RestRequest("{tenant}/api/passpeak/{id}", HttpMethod.Get)
				.AddUrlSegment("tenant", tenant)
				.AddUrlSegment("id", id);

			var response = await _client.ExecuteRequestToProtectedUrl<Item>(request, ct)
				.ConfigureAwait(false);
			return response.Data;
		}

		public async Task<SpecialtyItem> Specialty(string tenant, string specialtyId, CancellationToken ct)
		{
			// The placeholder is named id even though the argument is a specialty id, so
			// AddUrlSegment must use "id" to match it.
			var request = new RestRequest("{tenant}/api/passpeak/specialties/{id}", HttpMethod.Get)
				.AddUrlSegment("tenant", tenant)
				.AddUrlSegment("id", specialtyId);

			var response = await _client.ExecuteRequestToProtectedUrl<SpecialtyItem>(request, ct)
				.ConfigureAwait(false);
			return response.Data;
		}

		/// <summary>
		/// The response is deserialized straight into a list with no wrapper, unlike GetItems,
		/// which returns an ItemsResponse.
		/// </summary>
		public async Task<IList<SpecialtyItem>> Specialties(string tenant, CancellationToken ct)
		{
			var request = new RestRequest("{tenant}/api/passpeak/specialties")
				.AddUrlSegment("tenant", tenant);

			var response = await _client.ExecuteRequestToProtectedUrl<IList<SpecialtyItem>>(request, ct)
				.ConfigureAwait(false);
			return response.Data;
		}
	}
}
