/*
 * Turns a site id and a topic-or-technique id into a navigation target. It looks the id up first
 * in the site's topic map and then in its technique-guide map. A hit in the topic map, or a
 * technique-map entry marked as an approach, opens the topics bundle; any other technique-map
 * entry opens the technique guide. Both topic link handlers share this lookup.
 */
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.Core.Presentation.Topics;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class TopicOrTechniquePageResolver : ITopicOrTechniquePageResolver
    {
        private readonly ITopicsService _topicService;
        private readonly ITechniqueGuideService _techniqueService;

        public TopicOrTechniquePageResolver(ITopicsService topicService, ITechniqueGuideService techniqueService)
        {
            _topicService = topicService;
            _techniqueService = techniqueService;
        }

        public async Task<NavItem> Resolve(string siteId, string topicOrTechniqueId)
        {
            // No map can be loaded without a site, so the result is a completed null page rather
            // than an exception.
            if (string.IsNullOrEmpty(siteId))
                return null;

            var topicLink = (await _topicService.GetTopicMap(siteId)).FindTopic(topicOrTechniqueId);
            if (topicLink != null)
                return Topic(topicOrTechniqueId, topicLink.Title);

            // The technique map is fetched only when the topic map has no entry, so an id present
            // in both maps always opens as a topic with the topic map's title.
            var mapLink = (await _techniqueService.GetMap(siteId)).Find(topicOrTechniqueId);
            if (mapLink != null)
            {
                return mapLink.IsApproach
                    ? Topic(topicOrTechniqueId, mapLink.Title)
                    : Technique(topicOrTechniqueId, mapLink.Title);
            }

            return null;
        }

        private NavItem Topic(string id, string title)
        {
            return NavItem.Create<TopicsBundleViewModel>(new TopicsBundleViewModel.Params
            {
                Topic = new ObjectLink
                {
                    Id = id,
                    Title = title
                }
            });
        }

        private NavItem Technique(string id, string title)
        {
            return NavItem.Create<TechniqueGuideViewModel>(new TechniqueGuideViewModel.Params
            {
                Link = new ObjectLink
                {
                    Id = id,
                    Title = title
                }
            });
        }
    }
}
