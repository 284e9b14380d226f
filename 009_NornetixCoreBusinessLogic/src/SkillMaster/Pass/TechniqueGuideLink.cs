/*
 * A progress-map topic link with level and progress values and a public Expanded field; equality
 * and hashing use Id only, so changing level or progress does not affect set or dictionary
 * lookups.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Nornetix.Core.Data.Common;
using Newtonsoft.Json;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Pass
{
	public class TechniqueGuideLink : ObjectLink, IEquatable<TechniqueGuideLink>, IUserProgress
	{
		public bool Expanded;

		public decimal Level { get; set; }
		public int SmProgress { get; set; }
		public int TaskProgress { get; set; }

		public bool Equals(TechniqueGuideLink other)
		{
			return string.Equals(Id, other.Id);
		}

		public override bool Equals(object obj)
		{
			return obj is TechniqueGuideLink && Equals((TechniqueGuideLink)obj);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
