/*
 * Asynchronously resolves a site id and a topic-or-technique id into a NavItem.
 */
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.AppLinks.Handlers;

public interface ITopicOrTechniquePageResolver
{
    Task<NavItem> Resolve(string siteId, string topicOrTechniqueId);
}
