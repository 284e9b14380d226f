using System.Collections.Generic;
using Android.Widget;
using Nornetix.Core.Data.Groups;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.RequestEvaluation
{
    /// <summary>
    /// Completion filter of the member picker: the adapter it belongs to and the members it
    /// filters.
    /// </summary>
    public class MemberBriefCompletionFilter : Filter
    {
        public MemberBriefAdapter Adapter { get; set; }

        public IEnumerable<GroupMemberBrief> Items { get; set; }
    }
}
