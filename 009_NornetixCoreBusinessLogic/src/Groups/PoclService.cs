/*
 * Fetches point-of-care learning data through an injected HTTP service, adding Tenant.Current to
 * each call. It can get a program by id, a page of activity items for a bunch, or the latest
 * program. Token-free overloads pass CancellationToken.None.
 */
using Nornetix.Core.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class PoclService : IPoclService
    {
        private readonly IPoclHttpService _poclHttpService;

        public PoclService(IPoclHttpService poclHttpService)
        {
            _poclHttpService = poclHttpService;
        }

        public Task<PoclInfo> GetById(int id, int bunchSize)
            => GetById(id, bunchSize, CancellationToken.None);

        public async Task<PoclInfo> GetById(int id, int bunchSize, CancellationToken ct)
            => await _poclHttpService.GetById(Tenant.Current, id, bunchSize, ct);

        public Task<TakeResult<PoclActivityItem>> GetItems(int groupId, string bunch)
            => GetItems(groupId, bunch, CancellationToken.None);

        /// <summary>
        /// Items come back typed as the abstract PoclActivityItem; callers tell the subclasses
        /// apart by ActivityType or by type checks.
        /// </summary>
        public async Task<TakeResult<PoclActivityItem>> GetItems(int groupId, string bunch, CancellationToken ct)
             => await _poclHttpService.GetItems(Tenant.Current, groupId, bunch, ct);

        public Task<PoclInfo> GetLast(int bunchSize)
            => GetLast(bunchSize, CancellationToken.None);

        /// <summary>
        /// Unlike GetById, this takes no id and leaves the choice of program to the HTTP service.
        /// </summary>
        public async Task<PoclInfo> GetLast(int bunchSize, CancellationToken ct)
            => await _poclHttpService.GetLast(Tenant.Current, bunchSize, ct);
    }
}
