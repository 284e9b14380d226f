/*
 * A skill's fixed definition with its steps, as attached to a SkillEvaluation.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Skills
{
	public class SkillDefinition
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Symbol { get; set; }
		public int Level { get; set; }
		public IList<StepDefinition> Steps { get; set; }
	}
}
