/*
 * Declares the calls of IPoclHttpService without a Tenant, each as a pair of overloads with and
 * without a CancellationToken.
 */
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public interface IPoclService
    {
        Task<PoclInfo> GetById(int id, int bunchSize);
        Task<PoclInfo> GetById(int id, int bunchSize, CancellationToken ct);
        Task<PoclInfo> GetLast(int bunchSize);
        Task<PoclInfo> GetLast(int bunchSize, CancellationToken ct);
        /// <summary>
        /// Takes the bunch as a string, while GetById and GetLast take an int bunchSize.
        /// </summary>
        Task<TakeResult<PoclActivityItem>> GetItems(int groupId, string bunch);
        Task<TakeResult<PoclActivityItem>> GetItems(int groupId, string bunch, CancellationToken ct);
    }
}
