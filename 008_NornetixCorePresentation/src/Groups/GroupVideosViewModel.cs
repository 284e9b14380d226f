/*
 * Lists the videos of one group. Initialize asks the video service for a resource link built from
 * the group's id and stores it. The GetLink override returns that stored link to the base video
 * listing. Initialize must therefore run before the base class requests the link; otherwise the
 * task it returns carries null.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Videos;

namespace Nornetix.Core.Presentation.Groups
{
    public class GroupVideosViewModel : VideoListingViewModel, IHasInitializer<ObjectLink>, ITrackable
    {
        private IResourceLink link;
        
        public GroupVideosViewModel(IVideoService service) : base(service)
        {
        }

        public void Initialize(ObjectLink group)
        {
            link = Service.GroupVideosLink(group.Id);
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
            return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.GroupVideos };
        }

        /// <summary>
        /// Returns the link captured in Initialize as an already-completed task.
        /// </summary>
        protected override Task<IResourceLink> GetLink(CancellationToken ct)
        {
            return Task.FromResult(link);
        }
    }
}
