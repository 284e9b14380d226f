/*
 * Extends map chapter entries and topic links with per-user progress figures for display, and
 * gives chapter entries UI flags for extra data and expansion. Equality and hashing of chapter
 * entries depend only on Name. Two entries with the same name therefore count as the same key in
 * sets and dictionaries, whatever their progress values.
 */
using System;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Pass;
using MapChapterEntry = Nornetix.Core.BusinessLogic.SkillMaster.MapChapterEntry;

namespace Nornetix.Core.Presentation.TechniqueGuide
{
    public sealed class MapChapterEntryExtended : MapChapterEntry, IEquatable<MapChapterEntryExtended>, IChapter, IAverageUserProgress
    {
        public decimal AverageLevel { get; set; }

        public int SmProgress { get; set; }

        public int TaskProgress { get; set; }

        public bool HasAdditionalData { get; set; }

        public bool Expanded { get; set; }

        public bool Equals(MapChapterEntryExtended other)
        {
            return string.Equals(Name, other.Name);
        }

        /// <summary>
        /// Only another MapChapterEntryExtended can be equal; a plain MapChapterEntry with the same
        /// name is not.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MapChapterEntryExtended && Equals((MapChapterEntryExtended) obj);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }

    public sealed class MapTopicLinkExtended : MapTopicLink, IUserProgress
    {
        public decimal Level { get; set; }

        public int SmProgress { get; set; }

        public int TaskProgress { get; set; }
    }
}
