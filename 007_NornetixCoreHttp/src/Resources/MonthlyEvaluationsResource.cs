/*
 * Queries and creates monthly evaluations for a tenant and group through the injected client.
 * Paths carry a {tenant} placeholder that AddUrlSegment fills, and options are added with
 * AddQueryParameter rather than by string interpolation. Two list endpoints answer with a wrapper
 * object, so their responses are deserialized into the nested AssignedSet or SubjectSearchResult
 * and unwrapped before returning.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources;

public class MonthlyEvaluationsResource
{
	/// <summary>
	/// Response shape for the assigned list. Only its Items are passed on to callers.
	/// </summary>
	protected class AssignedSet
	{
		public IList<MonthlyEvaluationBrief> Items { get; set; }
	}

	protected class SubjectSearchResult
	{
		public IList<GroupMemberBrief> Members { get; set; }
	}

	private readonly IClient _client;

	public MonthlyEvaluationsResource(IClient client)
	{
		_client = client;
	}

	public async Task<IList<MonthlyEvaluationBrief>> GetAssigned(String tenant, String groupId, CancellationToken ct)
	{
		var request = new RestRequest("{tenant}/api/monthlyevaluations/assigned")
			.AddUrlSegment("tenant", tenant)
			.AddQueryParameter("group", groupId);

		var response = await _client.ExecuteRequestToProtectedUrl<AssignedSet>(request, ct).ConfigureAwait(false);

		// If Data comes back null, reading Items throws a NullReferenceException instead of
		// returning null.
		return response.Data.Items;
	}

	public async Task<IList<GroupMemberBrief>> GetSubjects(String tenant, String groupId, EvaluationType type, MonthOfYear period, String query, Int32? skip, Int32? take, CancellationToken ct)
	{
		var request = new RestRequest("{tenant}/api/monthlyevaluation/subjectsearch")
			.AddUrlSegment("tenant", tenant)
			.AddQueryParameter("group", groupId)
			.AddQueryParameter("type", type)
			.AddQueryParameter("period", $"{period.Year}.{period.Month}");

		// Optional filters are added only when present. An empty query is dropped just like a null
		// one. A skip or take of 0 is still sent, because only null is checked.
		if (!String.IsNullOrEmpty(query))
		{
			request = request.AddQueryParameter("query", query);
		}
		if (skip != null)
		{
			request = request
				.AddQueryParameter("skip", skip.Value);
		}
		if (take != null)
		{
			request = request
				.AddQueryParameter("take", take.Value);
		}

		var response = await _client.ExecuteRequestToProtectedUrl<SubjectSearchResult>(request, ct).ConfigureAwait(false);

		return response.Data.Members;
	}

	public async Task<ObjectResult> Create(String tenant, CreateMonthlyEvaluationRequest data, CancellationToken ct)
	{
		var request = new RestRequest("{tenant}/api/monthlyevaluations", HttpMethod.Post)
			.AddUrlSegment("tenant", tenant)
			.AddBody(data);

		var response = await _client.ExecuteRequestToProtectedUrl<ObjectResult>(request, ct).ConfigureAwait(false);

		return response.Data;
	}

	public async Task<Timeline> GetTimeline(String tenant, String groupId, CancellationToken ct)
	{
		var request = new RestRequest("{tenant}/api/monthlyevaluation/timeline")
			.AddUrlSegment("tenant", tenant)
			.AddQueryParameter("group", groupId);

		var response = await _client.ExecuteRequestToProtectedUrl<Timeline>(request, ct).ConfigureAwait(false);

		return response.Data;
	}
}
