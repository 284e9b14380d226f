/*
 * Declares the search, autocomplete and article retrieval calls; unlike most HTTP services here,
 * none of them takes a Tenant.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Pubmed
{
    public interface IPubmedHttpService
    {
        Task<TakeResult<SearchResultItem>> Search(string query, TakeOptions options, CancellationToken ct);

        Task<string[]> Autocomplete(string query, CancellationToken ct);

        Task<DocumentShortInfo> GetAbstract(int pmid, CancellationToken ct);

        /// <summary>
        /// Takes a pmcid, whereas GetAbstract takes a pmid.
        /// </summary>
        Task<DocumentFullInfo> GetFullArticle(int pmcid, CancellationToken ct);
    }
}
