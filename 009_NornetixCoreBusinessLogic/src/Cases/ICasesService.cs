using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Cases
{

    /// <summary>
    /// Provides access to cases data and service.
    /// </summary>
    public interface ICasesService
    {

        /// <summary>
        /// Get a case from the server by its ID.
        /// </summary>
        Task<CaseItem> GetCase(string id, CancellationToken ct);

        /// <summary>
        /// Get list of cases
        /// </summary>
        Task<List<CaseBrief>> GetOwnedCases(CancellationToken ct);

        /// <summary>
        /// Get list of cases
        /// </summary>
        Task<TakeResult<CaseBrief>> GetCases(CaseSearchCriteria criteria, TakeOptions options, CancellationToken ct);

        /// <summary>
        /// Pages cases from the URL in the link rather than from search criteria, for example the
        /// link built by GroupCasesLink.
        /// </summary>
        Task<TakeResult<CaseBrief>> List(IResourceLink link, TakeOptions options, CancellationToken ct);

        /// <summary>
        /// Create a link for Cases in a Group hilight
        /// </summary>
        ResourceLink GroupCasesLink(string groupId);
    }
}
