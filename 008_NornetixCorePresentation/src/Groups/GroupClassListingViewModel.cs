/*
 * Lists the groups of a group class that the caller passes in directly. Initialize stores the
 * class and uses its name as the title, and GetGroupClass returns it without a network request.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Groups
{
    public class GroupClassListingViewModel : GroupsListingViewModel, IHasInitializer<GroupClass>
    {
        private GroupClass groupping;

        public GroupClassListingViewModel(IApiService api, INavigationService navigation) : base(api, navigation)
        {
        }

        public void Initialize(GroupClass parameters)
        {
            groupping = parameters;
            // Because Title is already set here, the `Title ??=` step in the base Load leaves it
            // unchanged.
            Title = parameters.Name;
        }

        protected override Task<GroupClass> GetGroupClass(CancellationToken ct)
        {
            return Task.FromResult(groupping);
        }
    }
}
