/*
 * Chapter of the progress map with average level and progress figures; equality and hashing use
 * only Id, so two entries with the same Id but different progress are equal, and any non-chapter
 * object, including null, is unequal.
 */
using System;
using System.Collections.Generic;

using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Pass
{
	public class MapChapterEntry : ObjectLink, IEquatable<MapChapterEntry>, IChapter, IAverageUserProgress
	{
		public decimal AverageLevel { get; set; }
		public int SmProgress { get; set; }
		public int TaskProgress { get; set; }

		public List<TechniqueGuideLink> Topics { get; set; }

		public bool Expanded { get; set; }

		public bool Equals(MapChapterEntry other)
		{
			return string.Equals(Id, other.Id);
		}

		public override bool Equals(object obj)
		{
			return obj is MapChapterEntry && Equals((MapChapterEntry)obj);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
