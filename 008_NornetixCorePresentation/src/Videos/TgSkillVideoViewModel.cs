/*
 * Paged list of videos for one technique-guide skill. The collection's loader reads SkillId at
 * each page request, so Initialize must set the id before pages load.
 */
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Resources = Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Videos
{
    public class TgSkillVideoViewModel :
        ViewModel,
        IScreen,
        ITrackable,
        IHasInitializer
    {
        public string SkillId { get; private set; }

        public InfiniteCollectionEx<VideoBrief> AllVideos { get; }

        public TgSkillVideoViewModel(IVideoService videoService)
        {
            // The lambda reads the SkillId property at call time rather than capturing a value, so
            // a later Initialize changes what the following pages request.
            AllVideos = InfiniteCollection.PagedEx((options, ct) => videoService.GetTgSkillVideos(SkillId, options, ct), 10, true);
        }

        public void Initialize(object parameters)
        {
            // Untyped entry used by the factory. Parameters must be a string or null, or the cast
            // throws InvalidCastException.
            Initialize((string)parameters);
        }

        internal void Initialize(string skillId)
        {
            SkillId = skillId;
        }

        public Infrastructure.Analytics.Screen GetScreenInfo()
        {
            return new Infrastructure.Analytics.Screen {
                Name = Resources.Analytics.TechniqueGuideSkillVideosScreen
            };
        }
    }
}
