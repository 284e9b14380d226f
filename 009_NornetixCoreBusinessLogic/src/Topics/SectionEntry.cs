/*
 * Holds one section of the topic tree, a title and its chapters, sitting between a speciality and
 * its topics.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Topics
{
    public class SectionEntry
    {
        public string Title { get; private set; }        
        public List<ChapterEntry> Chapters { get; private set; }

        public SectionEntry(string title, List<ChapterEntry> chapters)
        {
            Title = title;            
            Chapters = chapters;
        }
    }
}
