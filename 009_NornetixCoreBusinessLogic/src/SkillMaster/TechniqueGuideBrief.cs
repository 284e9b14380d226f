/*
 * Short form of a technique guide with id, speciality, title and authors, returned in TakeResult
 * pages by GetRelatedTechniqueGuides.
 */
using System.Collections.Generic;

using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class TechniqueGuideBrief
	{
		/// <summary>
		/// Id of procedure or algorythim.
		/// </summary>
		public string Id { get; set; }

		public MapSpecialityEntry Speciality { get; set; }

		public string Title { get; set; }

		public IList<UserBrief> Authors { get; set; }

	}
}
