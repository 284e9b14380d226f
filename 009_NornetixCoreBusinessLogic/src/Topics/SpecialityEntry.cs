/*
 * Top level of the topic tree: a speciality with its id, title and sections, each section holding
 * chapters of topic links.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Topics
{
    public class SpecialityEntry
    {
        public string Id { get; private set; }
        public string Title { get; private set; }
        public List<SectionEntry> Sections { get; private set; }

        public SpecialityEntry(string id, string title, List<SectionEntry> sections)
        {
            Id = id;
            Title = title;
            Sections = sections;
        }
    }
}
