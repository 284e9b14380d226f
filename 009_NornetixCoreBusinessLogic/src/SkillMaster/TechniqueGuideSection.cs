/*
 * A named guide section holding its skills.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class TechniqueGuideSection
	{
		public string Name { get; set; }
		
		public List<Skill> Skills { get; set; }
	}
}
