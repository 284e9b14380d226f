/*
 * Offers the same four operations as IPubmedHttpService, each with a CancellationToken overload
 * and one without.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Pubmed
{
    public interface IPubmedService
    {
        /// <summary>
        /// Search requires non-nullable TakeOptions here, unlike the nullable options in the
        /// messaging and notes interfaces.
        /// </summary>
        Task<TakeResult<SearchResultItem>> Search(string query, TakeOptions options);
        Task<TakeResult<SearchResultItem>> Search(string query, TakeOptions options, CancellationToken ct);

        Task<string[]> Autocomplete(string query);
        Task<string[]> Autocomplete(string query, CancellationToken ct);

        Task<DocumentShortInfo> GetAbstract(int pmid);
        Task<DocumentShortInfo> GetAbstract(int pmid, CancellationToken ct);

        Task<DocumentFullInfo> GetFullArticle(int pmcid);
        Task<DocumentFullInfo> GetFullArticle(int pmcid, CancellationToken ct);
    }
}
