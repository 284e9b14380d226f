/*
 * Tags or untags a skill step by packing its three ids into one pipe-separated id, e.g. 12, 3, 0
 * become "12|3|0", which AsComplexId splits back.
 */
using System.Threading.Tasks;
using System.Threading;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Content
{
    public static class ContentServiceExtension
    {
        public static Task SetSkillStepTag(this IContentService service, int topicId, int skillId, int stepIndex, bool isTagged, CancellationToken ct)
        {
            return service.SetTag(ItemType.SkillStep, $"{topicId}|{skillId}|{stepIndex}", isTagged, ct);
        }
    }
}
