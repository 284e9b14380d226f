/*
 * Declares the tenant-scoped self-progress calls: Get returns an int for an item id and type, the
 * two Save overloads return lists of SelfProgressResult, and GetTopicsProgress takes an optional
 * since date.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;

namespace Nornetix.Core.BusinessLogic.SelfMastery
{
    public interface ISelfMasteryHttpService
    {
        Task<int> Get(Tenant tenant, ComplexId id, ItemType type, CancellationToken ct);

        Task<List<SelfProgressResult>> Save(Tenant tenant, ComplexId id, ItemType type, int progress, bool isAutoUpdate, CancellationToken ct);

        Task<List<SelfProgressResult>> Save(Tenant tenant, ItemType type, SelfProgressRequest data, CancellationToken ct);

        Task<SelfProgressBatchResponse> GetTopicsProgress(Tenant tenant, DateTime? since, CancellationToken ct);
    }
}
