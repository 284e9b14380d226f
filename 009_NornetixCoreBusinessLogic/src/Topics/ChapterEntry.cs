/*
 * Holds one chapter of the topic tree, a title plus links to its topics, set once in the
 * constructor.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Topics
{
    public class ChapterEntry
    {
        public string Title { get; private set; }
        public List<ObjectLink> Topics { get; private set; }

        public ChapterEntry(string title, List<ObjectLink> topics)
        {
            Title = title;            
            Topics = topics;
        }
    }
}
