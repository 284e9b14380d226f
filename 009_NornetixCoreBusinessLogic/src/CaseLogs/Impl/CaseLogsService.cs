/*
 * Case log operations for the current tenant, each delegated to the case logs HTTP service. These
 * cover counting and paging a topic's case logs, fetching one, adding, updating and deleting, and
 * listing faculty members and hospitals. Adding turns a service error with code INVALID_REQUEST
 * into a failed ActionResult carrying the server's errors and rethrows all other errors. Updating
 * reports success only for an HTTP 200 status, and both methods return the ActionResult type from
 * the account logic.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.Data.CaseLogs;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Infrastructure.Exceptions;

namespace Nornetix.Core.BusinessLogic.CaseLogs.Impl
{
    public class CaseLogsService : ICaseLogsService
    {
        private readonly ICaseLogsHttpService _caselogsHttpService;

        public CaseLogsService(ICaseLogsHttpService caselogsHttpService)
        {
            _caselogsHttpService = caselogsHttpService;
        }

        /// <summary>
        /// Unlike the other methods here, this count call takes no cancellation token.
        /// </summary>
        public Task<int> GetTopicCaseLogsCount(string topicId)
        {
            return _caselogsHttpService.GetTopicCaseLogsCountAsync(Tenant.Current, topicId);
        }

        public Task<TakeResult<CaseLog>> GetTopicCaseLogsList(string topicId, TakeOptions options, CancellationToken ct)
        {
            return _caselogsHttpService.GetCaseLogsListAsync(Tenant.Current, topicId, options, ct);
        }

        public async Task<BusinessLogic.Account.ActionResult> AddNewCaseLog(CaseLog caseLog, CancellationToken ct)
        {
            try
            {
                await _caselogsHttpService.AddNewCaseLog(Tenant.Current, caseLog, ct);
            }
            catch (WellKnownServiceException e)
            {
                // Validation errors come back as a result the caller can display, and any other
                // exception keeps its stack trace through the bare throw.
                if (e.ErrorCode == "INVALID_REQUEST") return new Account.ActionResult() { Success = false, Errors = e.Error.Errors };
                throw;
            }

            return new BusinessLogic.Account.ActionResult() { Success = true };
        }

        public async Task<BusinessLogic.Account.ActionResult> UpdateCaseLog(CaseLog caseLog, CancellationToken ct)
        {
            var updateResult = await _caselogsHttpService.UpdateCaseLogAsync(Tenant.Current, caseLog, ct);

            // Any other status, including other 2xx codes, gives Success false with Errors left
            // unset.
            if(updateResult == HttpStatusCode.OK)
            {
                return new BusinessLogic.Account.ActionResult() { Success = true };
            }

            return new BusinessLogic.Account.ActionResult() { Success = false };
        }

        public Task<CaseLog> GetTopicCaseLogById(string topicId, string caseLogId, CancellationToken ct)
        {
            return _caselogsHttpService.GetTopicCaseLogByIdAsync(Tenant.Current, topicId, caseLogId, ct);
        }

        public Task<TakeResult<UserInfo>> GetFacultyMembers(TakeOptions options, CancellationToken ct)
        {
            return _caselogsHttpService.GetFacultyMembersAsync(Tenant.Current, options, ct);
        }

        public Task<IEnumerable<ObjectLink>> GetHospitals(CancellationToken ct)
        {
            return _caselogsHttpService.GetHospitalsAsync(Tenant.Current, ct);
        }

        public Task DeleteCaseLog(string caseLogId, CancellationToken ct)
        {
            return _caselogsHttpService.DeleteCaseLogAsync(Tenant.Current, caseLogId, ct);
        }
    }
}
