/*
 * A named map section grouping its chapters.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class MapSectionEntry
	{
		public string Name { get; set; }
		public List<MapChapterEntry> Chapters { get; set; }
	}
}
