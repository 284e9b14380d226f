/*
 * Declares the tenant-scoped remote calls for case logs. They cover counting and paging a topic's
 * logs, fetching one log by topic and log ID, adding, updating and deleting a log, and listing
 * faculty members and hospitals.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.CaseLogs;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.CaseLogs.Interfaces
{
    public interface ICaseLogsHttpService
    {
        /// <summary>
        /// This count call is the only one here that takes no CancellationToken.
        /// </summary>
        Task<int> GetTopicCaseLogsCountAsync(Tenant tenan, string topicId);
        Task AddNewCaseLog(Tenant tenant, CaseLog newCaseLog, CancellationToken ct);
        /// <summary>
        /// Unlike AddNewCaseLog, the update reports the raw HttpStatusCode, so the caller has to
        /// turn it into success or failure.
        /// </summary>
        Task<System.Net.HttpStatusCode> UpdateCaseLogAsync(Tenant tenant, CaseLog newCaseLog, CancellationToken ct);
        Task<TakeResult<CaseLog>> GetCaseLogsListAsync(Tenant tenant, string topicId, TakeOptions options,
            CancellationToken ct);
        Task<CaseLog> GetTopicCaseLogByIdAsync(Tenant current, string topicId, string caseLogId, CancellationToken ct);
        Task<TakeResult<UserInfo>> GetFacultyMembersAsync(Tenant current, TakeOptions options, CancellationToken ct);
        Task<IEnumerable<ObjectLink>> GetHospitalsAsync(Tenant current, CancellationToken ct);
        Task DeleteCaseLogAsync(Tenant current, string caseLogId, CancellationToken ct);
    }
}
