/*
 * Declares the case-log operations of ICaseLogsHttpService without a Tenant parameter. Add and
 * update return an ActionResult rather than nothing or an HttpStatusCode, and delete needs only
 * the case-log ID, not the topic ID.
 */
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data;
using Nornetix.Core.Data.CaseLogs;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.CaseLogs.Interfaces
{
    public interface ICaseLogsService
    {
        Task<int> GetTopicCaseLogsCount(string topicId);
        Task<ActionResult> AddNewCaseLog(CaseLog caseLog, CancellationToken ct);
        Task<ActionResult> UpdateCaseLog(CaseLog caseLog, CancellationToken ct);
        Task DeleteCaseLog(string caseLogId, CancellationToken ct);
        Task<TakeResult<CaseLog>> GetTopicCaseLogsList(string topicId, TakeOptions options, CancellationToken ct);
        /// <summary>
        /// Needs both the topic ID and the case-log ID, although DeleteCaseLog takes the case-log
        /// ID alone.
        /// </summary>
        Task<CaseLog> GetTopicCaseLogById(string topicId, string caseLogId, CancellationToken ct);
        Task<TakeResult<UserInfo>> GetFacultyMembers(TakeOptions options, CancellationToken ct);
        Task<IEnumerable<ObjectLink>> GetHospitals(CancellationToken ct);
    }
}
