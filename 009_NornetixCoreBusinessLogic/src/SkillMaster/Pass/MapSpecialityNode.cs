/*
 * Progress-map node whose hidden SubSpeciality and Sections replace the base properties with
 * progress-map types; identity is the subspeciality Id alone, sections are ignored, and
 * SubSpeciality must be set on both sides.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Pass
{
	public class MapSpecialityNode : SkillMaster.MapSpecialityNode, IEquatable<MapSpecialityNode>
	{
		public new MapSpecialityEntry SubSpeciality { get; set; }
		public new List<MapSectionEntry> Sections { get; set; }

		public bool Equals(MapSpecialityNode other)
		{
			return string.Equals(SubSpeciality.Id, other.SubSpeciality.Id);
		}

		public override bool Equals(object obj)
		{
			return obj is MapSpecialityNode && Equals((MapSpecialityNode) obj);
		}

		public override int GetHashCode()
		{
			return SubSpeciality.Id.GetHashCode();
		}
	}
}
