/*
 * Section of the progress map with average figures; Chapters is hidden with new, so code holding
 * the base type reads the base list, not this one. Two sections are equal when their names match
 * and their chapter counts match, a null list counting as 0.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Pass
{
	public class MapSectionEntry : SkillMaster.MapSectionEntry, IEquatable<MapSectionEntry>, IAverageUserProgress
	{
		public decimal AverageLevel { get; set; }
		public int SmProgress { get; set; }
		public int TaskProgress { get; set; }

		public new List<MapChapterEntry> Chapters { get; set; }
		public int? SpecialtyId { get; set; }

		public bool Equals(MapSectionEntry other)
		{
			return string.Equals(Name, other.Name)
				&& (Chapters?.Count ?? 0) == (other.Chapters?.Count ?? 0);
		}

		public override bool Equals(object obj)
		{
			return obj is MapSectionEntry && Equals((MapSectionEntry) obj);
		}

		public override int GetHashCode()
		{
			// XOR of the name hash and the chapter count, built from the same values that Equals
			// compares.
			return Name.GetHashCode() ^ (Chapters?.Count ?? 0);
		}
	}
}
