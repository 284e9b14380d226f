/*
 * Result of a recipient search, split into group links and member briefs.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class RecipientLookupResult
    {
        public IList<ObjectLink> Groups { get; set; }

        public IList<GroupMemberBrief> Members { get; set; }
    }
}
