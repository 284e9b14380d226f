/*
 * Forwards CME program requests to an injected HTTP service and always adds Tenant.Current as the
 * first argument. Each operation has an overload without a token, which passes
 * CancellationToken.None to the overload that takes one. That overload awaits the HTTP call and
 * returns its result unchanged.
 */
using Nornetix.Core.Data.Common;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class CmeService : ICmeService
    {
        private readonly ICmeHttpService _cmeHttpService;

        public CmeService(ICmeHttpService cmeHttpService)
        {
            _cmeHttpService = cmeHttpService;
        }

        /// <summary>
        /// Callers who use this overload cannot cancel the request.
        /// </summary>
        public Task<CmeInfo> GetById(int groupId, int bunchSize)
            => GetById(groupId, bunchSize, CancellationToken.None);

        /// <summary>
        /// Tenant.Current is read when the method runs, so the tenant in effect at that moment is
        /// the one sent.
        /// </summary>
        public async Task<CmeInfo> GetById(int groupId, int bunchSize, CancellationToken ct)
            => await _cmeHttpService.GetById(Tenant.Current, groupId, bunchSize, ct);

        public Task<TakeResult<TestItem>> GetItems(int groupId, string bunch)
            => GetItems(groupId, bunch, CancellationToken.None);

        /// <summary>
        /// The group id and bunch string are passed through unchanged; no check is made here on an
        /// empty or null bunch.
        /// </summary>
        public async Task<TakeResult<TestItem>> GetItems(int groupId, string bunch, CancellationToken ct)
            => await _cmeHttpService.GetItems(Tenant.Current, groupId, bunch, ct);

        public Task<List<CmeGroupShortInfo>> GetMyCmeGroups()
           => GetMyCmeGroups(CancellationToken.None);

        public async Task<List<CmeGroupShortInfo>> GetMyCmeGroups(CancellationToken ct)
           => await _cmeHttpService.GetMyCmeGroups(Tenant.Current, ct);

        public Task<List<CmeGroupShortInfo>> GetMyCompletedCmeGroups()
           => GetMyCompletedCmeGroups(CancellationToken.None);

        public async Task<List<CmeGroupShortInfo>> GetMyCompletedCmeGroups(CancellationToken ct)
           => await _cmeHttpService.GetMyCompletedCmeGroups(Tenant.Current, ct);
    }
}
