/*
 * Reads and edits a tenant's case logs over HTTP: counts and pages of case logs per topic, single
 * case logs, faculty members and hospitals, plus add, update and delete. Every method builds a
 * tenant-relative path with tenant.Url and hands the request to the base class's
 * ExecuteRequestToProtectedUrl. Depending on the call, it returns the deserialized Data, the
 * status code or nothing. Paged calls attach the caller's TakeOptions through AddTakeOptions.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.CaseLogs;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;
using System.Net;
using HttpMethod = System.Net.Http.HttpMethod;

namespace Nornetix.Core.HttpServices.Services.CaseLogs.Impl
{
    public class CaseLogsHttpService : BaseHttpService, ICaseLogsHttpService
    {
        public CaseLogsHttpService(IClient client) : base(client)
        {
        }

        /// <inheritdoc cref="ICaseLogsHttpService.GetTopicCaseLogsCountAsync"/>
        public async Task<int> GetTopicCaseLogsCountAsync(Tenant tenant, string topicId)
        {
            var request = new RestRequest(tenant.Url($"api/caselogs/{topicId}/count"), HttpMethod.Get);
            var response = await ExecuteRequestToProtectedUrl<int>(request);
            // Data holds the count deserialized from the response for this topic.
            return response.Data;
        }

        /// <inheritdoc cref="ICaseLogsHttpService.GetCaseLogsListAsync"/>
        public async Task<TakeResult<CaseLog>> GetCaseLogsListAsync(
            Tenant tenant,
            string topicId,
            TakeOptions options,
            CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/caselogs/{topicId}/list"), HttpMethod.Get);
            request.AddTakeOptions(options);

            // The result is a TakeResult page of case logs for the topic, shaped by the
            // TakeOptions added above.
            var response = await ExecuteRequestToProtectedUrl<TakeResult<CaseLog>>(request, ct);

            return response.Data;
        }

        /// <inheritdoc cref="ICaseLogsHttpService.AddNewCaseLog"/>
        public Task AddNewCaseLog(Tenant tenant, CaseLog newCaseLog, CancellationToken ct)
        {
            // New case logs go through AddJsonBody, while the update below uses AddBody. The Task
            // is returned without awaiting, so any failure surfaces at the caller's await.
            var request = new RestRequest(tenant.Url($"api/caselogs/"), HttpMethod.Post)
                .AddJsonBody(newCaseLog);

            return ExecuteRequestToProtectedUrl(request, ct);

        }

        /// <inheritdoc cref="ICaseLogsHttpService.UpdateCaseLogAsync"/>
        public async Task<HttpStatusCode> UpdateCaseLogAsync(Tenant tenant, CaseLog newCaseLog, CancellationToken ct)
        {
            // Updates use PUT to the collection path with no id in the URL, so the case log in the
            // body is all the server receives; only the status code is returned.
            var request = new RestRequest(tenant.Url($"api/caselogs"), HttpMethod.Put)
                .AddBody(newCaseLog);

            var response = await ExecuteRequestToProtectedUrl(request);

            return response.StatusCode;
        }

        /// <inheritdoc cref="ICaseLogsHttpService.GetTopicCaseLogByIdAsync"/>
        public async Task<CaseLog> GetTopicCaseLogByIdAsync(
            Tenant tenant,
            string topicId,
            string caseLogId,
            CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/caselogs/{topicId}/caselog/{caseLogId}"), HttpMethod.Get);
            var response = await ExecuteRequestToProtectedUrl<CaseLog>(request, ct);

            return response.Data;
        }

        /// <inheritdoc cref="ICaseLogsHttpService.GetFacultyMembersAsync"/>
        public async Task<TakeResult<UserInfo>> GetFacultyMembersAsync(
            Tenant tenant,
            TakeOptions options,
            CancellationToken ct)
        {
            // Faculty members are paged the same way as case logs and returned as UserInfo items.
            var request = new RestRequest(tenant.Url($"api/caselogs/facultymembers"), HttpMethod.Get);
            request.AddTakeOptions(options);

            var response = await ExecuteRequestToProtectedUrl<TakeResult<UserInfo>>(request, ct);

            return response.Data;
        }

        /// <inheritdoc cref="ICaseLogsHttpService.GetHospitalsAsync"/>
        public async Task<IEnumerable<ObjectLink>> GetHospitalsAsync(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/caselogs/hospitals"), HttpMethod.Get);

            // Hospitals come back as ObjectLink items in one unpaged sequence.
            var response = await ExecuteRequestToProtectedUrl<IEnumerable<ObjectLink>>(request, ct);

            return response.Data;
        }

        public async Task DeleteCaseLogAsync(Tenant tenant, string caseLogId, CancellationToken ct)
        {
            // Deletion is addressed by case log id alone, unlike the single lookup above, which
            // also puts the topic id in the path.
            var request = new RestRequest(tenant.Url($"api/caselogs/{caseLogId}"), HttpMethod.Delete);

            await ExecuteRequestToProtectedUrl(request, ct);
        }
    }
}
