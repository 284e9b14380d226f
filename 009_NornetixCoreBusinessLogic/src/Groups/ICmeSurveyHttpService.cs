using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    /// <summary>
    /// Provides access to CME survey via HTTP.
    /// </summary>
    public interface ICmeSurveyHttpService
    {
        /// <summary>
        /// Get a CME survey from the server by CME ID.
        /// </summary>
        Task<CmeSurvey> GetById(Tenant tenant, int cmeId, CancellationToken ct);

        /// <summary>
        /// Save the CME survey as a draft (incomplete results).
        /// </summary>
        /// <param name="results">Course evaluation results.</param>
        Task SaveDraft(Tenant tenant, int cmeId, CmeSurveyResults results, CancellationToken ct);

        /// <summary>
        /// Submit the complete CME survey.
        /// </summary>
        /// <param name="results">Course evaluation results.</param>
        Task Submit(Tenant tenant, int cmeId, CmeSurveyResults results, CancellationToken ct);
    }
}
