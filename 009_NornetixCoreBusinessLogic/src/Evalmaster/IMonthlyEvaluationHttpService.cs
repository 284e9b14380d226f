/*
 * Declares the HTTP calls for monthly evaluations. They cover fetching, evaluating or declining
 * one evaluation by ID, reading a member's chronology in a group, looking up recipients for a
 * group, type and month, and creating an evaluation.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.Evalmaster;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public interface IMonthlyEvaluationHttpService
    {
        /// <summary>
        /// Get, Evaluate and Decline take no CancellationToken.
        /// </summary>
        Task<MonthlyEvaluationItem> Get(Tenant tenant, string id);

        Task<EvaluateResponse> Evaluate(Tenant tenant, string id, EvaluationResults results);

        Task Decline(Tenant tenant, string id);

        Task<MonthlyEvaluationChronology> GetChronology(Tenant tenant, string groupId, string memberId, CancellationToken ct);

        Task<RecipientLookupResult> GetRecipientLookup(Tenant tenant, string groupId, EvaluationType type, MonthOfYear period, CancellationToken ct);

        Task<ObjectResult> CreateEvaluation(Tenant tenant, CreateMonthlyEvaluationRequest data, CancellationToken ct);
    }
}
