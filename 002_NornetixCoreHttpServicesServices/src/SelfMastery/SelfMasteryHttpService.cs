/*
 * Reads and writes progress values for items of a given ItemType through the tenant's selfprogress
 * endpoints, with the type placed in the URL path. Get returns a single int. The convenience Save
 * builds a SelfProgressRequest and delegates to the Save that takes a body. GetTopicsProgress
 * fetches a batch, optionally limited by a since time.
 */
using System;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.HttpServices.Services;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using System.Collections.Generic;


namespace Nornetix.Core.HttpServices.Services.SelfMastery
{
    public class SelfMasteryHttpService : BaseHttpService, ISelfMasteryHttpService
    {
        public SelfMasteryHttpService(IClient client) : base(client)
        {
        }

        public async Task<int> Get(Tenant tenant, ComplexId id, ItemType type, CancellationToken ct)
        {
            // A null id is sent as an empty id value; it is not left out.
            var request = new RestRequest(tenant.Url("/api/selfprogress/{type}"), HttpMethod.Get)
                            .AddUrlSegment("type", type)
                            .AddParameter("id", id?.ToString() ?? "");


            return (await ExecuteRequestToProtectedUrl<int>(request, ct)).Data;
        }

        public Task<List<SelfProgressResult>> Save(Tenant tenant, ComplexId id, ItemType type, int progress, bool isAutoUpdate, CancellationToken ct)
        {
            // A null id leaves Id null in the body, and progress is passed through without any
            // range check.
            SelfProgressRequest data = new SelfProgressRequest
            {
                Id = id?.ToString(),
                Progress = progress,
                IsAutoUpdate = isAutoUpdate
            };

            return Save(tenant, type, data, ct);
        }

        public async Task<List<SelfProgressResult>> Save(Tenant tenant, ItemType type, SelfProgressRequest data, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("/api/selfprogress/{type}"), HttpMethod.Post)
                                .AddUrlSegment("type", type)
                                .AddBody(data);

            // ConfigureAwait(false) lets the continuation run without returning to the captured
            // synchronization context.
            return (await ExecuteRequestToProtectedUrl<List<SelfProgressResult>>(request, ct).ConfigureAwait(false)).Data;
        }

        public async Task<SelfProgressBatchResponse> GetTopicsProgress(Tenant tenant, DateTime? since, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("/api/selfprogress/topics"));

            // since is left out when it is null. Otherwise it uses the round-trip "o" pattern,
            // which keeps fractional seconds and any Z or offset marker.
            if (since.HasValue)
                request.AddQueryParameter("since", since.Value.ToString("o"));

            return (await ExecuteRequestToProtectedUrl<SelfProgressBatchResponse>(request, ct).ConfigureAwait(false)).Data;
        }
    }
}
