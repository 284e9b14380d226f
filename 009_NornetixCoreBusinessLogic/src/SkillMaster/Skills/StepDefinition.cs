/*
 * A numbered step of a skill definition with a description and bullet tree.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Skills
{
	public class StepDefinition : IStep
	{
		public int Index { get; set; }
		public string Description { get; set; }
		public IList<Bullet> Bullets { get; set; }
	}
}
