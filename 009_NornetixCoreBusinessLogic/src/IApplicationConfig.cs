/*
 * Declares read-only settings that list the activity types, post types, main search types and
 * group resources the application supports, plus a flag for tagged content.
 */
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic
{
    public interface IApplicationConfig
    {
        IReadOnlyCollection<ItemType> SupportedActivityTypes { get; }

        IReadOnlyCollection<PostType> SupportedPostTypes { get; }

        IReadOnlyCollection<string> SupportedMainSearchTypes { get; }

        IReadOnlyCollection<string> SupportedGroupResources { get; }

        bool SupportsTaggedContent { get; }
    }
}
