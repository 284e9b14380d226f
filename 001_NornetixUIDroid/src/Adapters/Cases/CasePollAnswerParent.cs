using System.Collections.Generic;
using Nornetix.Core.Data.Polls;
using XamDroid.ExpandableRecyclerView;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    /// <summary>
    /// One answer of a poll not yet voted on, as a parent row of the expandable answer list; its one
    /// child is the row for adding references to that answer.
    /// </summary>
    public class CasePollAnswerParent : IParentObject
    {
        public CasePollAnswerParent(Option option)
        {
            Option = option;
            ChildObjectList = new List<object> { option };
        }

        public Option Option { get; }

        public List<object> ChildObjectList { get; set; }
    }
}
