/*
 * Progress-map root listing subspeciality nodes, returned by TechniqueGuideService's short-map
 * calls.
 */
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Pass
{
	public class TechniqueGuideMap
	{
		public List<MapSpecialityNode> SubSpecialities { get; set; }
	}
}
