/*
 * Lists the cases of one group. Initialize asks the case service for a resource link built from
 * the group's id and stores it. The GetLink override then hands that stored link to the base
 * listing without any further request. Initialize therefore has to run before the base class asks
 * for the link; until then the task it returns carries null.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Groups
{
    public class GroupCasesViewModel : CaseListingViewModel, IHasInitializer<ObjectLink>, ITrackable
    {
        private IResourceLink link;
        
        public GroupCasesViewModel(ICasesService service) : base(service)
        {
        }

        public void Initialize(ObjectLink group)
        {
            link = Service.GroupCasesLink(group.Id);
        }

        /// <summary>
        /// Untyped entry point. An argument that is not an ObjectLink makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public void Initialize(object parameters)
        {
            Initialize((ObjectLink)parameters);
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.GroupCases };
        }

        /// <summary>
        /// Returns the link captured in Initialize as an already-completed task, so nothing is
        /// awaited here.
        /// </summary>
        protected override Task<IResourceLink> GetLink(CancellationToken ct)
        {
            return Task.FromResult(link);
        }
    }
}
