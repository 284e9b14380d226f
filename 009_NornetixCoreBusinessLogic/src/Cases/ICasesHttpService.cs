using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Cases
{

	/// <summary>
	/// Provides access to cases data via HTTP.
	/// </summary>
	public interface ICasesHttpService
	{
		/// <summary>
		/// Get a case from the server by its ID.
		/// </summary>
		Task<CaseItem> GetCase(Tenant tenant, string id, CancellationToken ct);

		/// <summary>
		/// Get list of cases
		/// </summary>
		Task<TakeResult<CaseBrief>> GetCases(Tenant tenant, CaseSearchCriteria criteria, TakeOptions options, CancellationToken ct);

        /// <summary>
        /// Returns a plain list, not a TakeResult page, so all owned cases come back in one call.
        /// </summary>
        Task<List<CaseBrief>> GetOwnedCases(Tenant tenant, CancellationToken ct);
	}
}
