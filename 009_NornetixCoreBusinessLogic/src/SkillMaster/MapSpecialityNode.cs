/*
 * Top-level map node: a subspeciality and its sections.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class MapSpecialityNode
	{
		public MapSpecialityEntry SubSpeciality { get; set; }
		public List<MapSectionEntry> Sections { get; set; }
	}
}
