/*
 * Per-option poll vote details, namely country counts and experts, each looked up by tenant, poll
 * and option.
 */
using Nornetix.Core.Data.Polls;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Http.Resources
{
    public interface IPollOptionDetailsResource
    {
        Task<VoteCountriesInfo> GetCountriesCount(string tenant, int pollId, int optionId, CancellationToken ct);
        Task<VoteExperts> GetExperts(string tenant, int pollId, int optionId, CancellationToken ct);
    }
}
